// Stands in for the simple widgets of Android.Widget in Mono.Android: TextView (text, colour, size in sp, measured with
// the Paint font model), Button, CompoundButton/CheckBox (a change of the check raises CheckedChange), ImageView
// (measured at its bitmap's or drawable's size), and Toast, which has no screen to show on: Show records the toast in
// Toast.Shown. Nothing is drawn or touched here.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class TextView : View
    {
        const float DefaultTextSizeSp = 14f;
        readonly TextPaint paint = new TextPaint();
        string text = "";

        public TextView(Context context) : base(context) { Init(); }
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { Init(); }
        public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { Init(); }
        void Init() => paint.TextSize = DefaultTextSizeSp * (Resources.DisplayMetrics?.ScaledDensity ?? 1f);

        public string Text
        {
            get => text;
            set
            {
                text = value ?? "";
                RequestLayout();
                Invalidate();
            }
        }
        public void SetText(int resid) => Text = Context.GetString(resid);

        public TextPaint Paint => paint;
        public virtual void SetTextColor(Color color)
        {
            paint.Color = color;
            Invalidate();
        }

        // Read in pixels; set in scaled pixels (sp), as TextView.setTextSize(float).
        public float TextSize
        {
            get => paint.TextSize;
            set
            {
                paint.TextSize = value * (Resources.DisplayMetrics?.ScaledDensity ?? 1f);
                RequestLayout();
                Invalidate();
            }
        }

        public int LineHeight => (int)Math.Ceiling(paint.Descent() - paint.Ascent());
        public override int Baseline => PaddingTop + (int)Math.Ceiling(-paint.Ascent());
        protected override int TopPaddingOffset => 0;
        protected override int BottomPaddingOffset => 0;

        // The text is broken into lines at the available width; the view wraps those lines unless told its size.
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            int hpad = PaddingLeft + PaddingRight, vpad = PaddingTop + PaddingBottom;
            int textWidth = (int)Math.Ceiling(paint.MeasureText(text));
            int width = MeasureSpec.GetMode(widthMeasureSpec) == MeasureSpecMode.Exactly ? MeasureSpec.GetSize(widthMeasureSpec)
                : ResolveSize(Math.Max(textWidth + hpad, SuggestedMinimumWidth), widthMeasureSpec);
            int height = Math.Max(Lines(width - hpad).Count * LineHeight + vpad, SuggestedMinimumHeight);
            SetMeasuredDimension(width, ResolveSize(height, heightMeasureSpec));
        }

        List<(int, int)> Lines(int width)
        {
            var lines = new List<(int, int)>();
            int start = 0;
            while (start < text.Length)
            {
                int nl = text.IndexOf('\n', start);
                int end = nl < 0 ? text.Length : nl;
                do
                {
                    // Breaks at a character count, not at word boundaries as Android's text layout
                    // does; each line takes at least one character, so a very narrow width still
                    // moves on.
                    int n = width > 0 ? Math.Max(1, paint.BreakText(text, start, end, true, width, null)) : end - start;
                    lines.Add((start, start + n));
                    start += n;
                } while (start < end);
                start = end + 1;
                if (nl >= 0 && start == text.Length) lines.Add((start, start));
            }
            if (lines.Count == 0) lines.Add((0, 0));
            return lines;
        }
    }

    public class Button : TextView
    {
        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public Button(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
    }

    public abstract class CompoundButton : Button
    {
        bool isChecked;
        protected CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected CompoundButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public virtual bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                Invalidate();
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
            }
        }
        public virtual void Toggle() => Checked = !Checked;

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }
            public bool IsChecked { get; }
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public CheckBox(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
    }

    public class ImageView : View
    {
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public Drawable Drawable { get; private set; }
        public virtual void SetImageBitmap(Bitmap bm) => SetImageDrawable(bm == null ? null : new BitmapDrawable(Resources, bm));
        public virtual void SetImageDrawable(Drawable drawable)
        {
            if (Drawable == drawable) return;
            Drawable = drawable;
            RequestLayout();
            Invalidate();
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            int w = Math.Max(0, Drawable?.IntrinsicWidth ?? 0) + PaddingLeft + PaddingRight;
            int h = Math.Max(0, Drawable?.IntrinsicHeight ?? 0) + PaddingTop + PaddingBottom;
            SetMeasuredDimension(ResolveSize(Math.Max(w, SuggestedMinimumWidth), widthMeasureSpec), ResolveSize(Math.Max(h, SuggestedMinimumHeight), heightMeasureSpec));
        }
    }

    public enum ToastLength { Short = 0, Long = 1 }

    public class Toast : Java.Lang.Object
    {
        static readonly List<Toast> shown = new List<Toast>();
        // Every toast shown in this process, oldest first.
        public static IReadOnlyList<Toast> Shown { get { lock (shown) return shown.ToArray(); } }

        public Toast(Context context) { Context = context; }
        public Context Context { get; }
        public string Text { get; private set; }
        public ToastLength Duration { get; set; }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(context) { Text = text, Duration = duration };
        public virtual void Show() { lock (shown) shown.Add(this); }
    }
}
