/*
 * Draws a row of loading dots in which one dot at a time is offset vertically while the rest sit
 * on a shared baseline. A repeating linear ValueAnimator drives position through animationUpdate.
 * On each repeat, animationRepeat advances index, which picks the moving dot modulo dotcount. The
 * Paint and the animator are created together in startAnimation and released together in
 * stopAnimation, and OnDraw draws nothing while paint is null. startFlg records whether the view
 * should be animating, and attach, visibility changes, resume, pause and Destroy use it to start
 * or stop the animator.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Graphics;
using Android.Animation;
using Android.Runtime;
using App.Parsing;

namespace ContentReader
{
	public sealed class LoadingWebView : Android.Views.View, IDestroyable, IPausable
	{
		/// <summary>
		/// True while the view is meant to animate; pause stops the animator but keeps this set so
		/// resume can restart it.
		/// </summary>
		private bool startFlg;
		/// <summary>
		/// Drawing bounds inside the padding, refreshed in every OnMeasure.
		/// </summary>
		private float startPoint;
		private float topPoint;
		private float endPoint;
		private float bottomPoint;
		/// <summary>
		/// Advanced on each animator repeat; the dot at index modulo dotcount is the one drawn
		/// offset.
		/// </summary>
		private uint index;
		private Paint paint;
		private ValueAnimator animator;
		private readonly int dotcount = App.cfgReaderLoadingDotCnt;
		private float dotsize = App.Instance.DipUnit * App.cfgReaderLoadingDotSize;
		/// <summary>
		/// Offset factor for the active dot, taken from the animator value and folded in
		/// animationUpdate.
		/// </summary>
		private float position = App.cfgReaderLoadingPosMin;

		public LoadingWebView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}
		public LoadingWebView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
			// dotcount can be assigned here despite being readonly because constructors may write
			// readonly fields.
			dotcount = App.cfgReaderLoadingDotCnt;
			dotsize = App.Instance.DipUnit * App.cfgReaderLoadingDotSize;
			position = App.cfgReaderLoadingPosMin;
		}

		public void startAnimation()
		{
			if (paint == null) {
				paint = new Paint();
				paint.AntiAlias = true;
				paint.Color = Color.White;
				paint.SetStyle(Paint.Style.Fill);
			}

			// A running animator is left alone, so repeated calls do not restart it; position and
			// index reset only when a new one is built.
			if (animator == null) {
				position = App.cfgReaderLoadingPosMin;
				index = 0;

				animator = ValueAnimator.OfFloat(new[]{ 0f, 1f });
				animator.SetDuration(App.cfgReaderLoadingDuration);
				animator.SetInterpolator(new Android.Views.Animations.LinearInterpolator());
				animator.RepeatCount = ValueAnimator.Infinite;
				animator.RepeatMode = ValueAnimatorRepeatMode.Restart;
				animator.Update += animationUpdate;
				animator.AnimationRepeat += animationRepeat;
				animator.Start();
			}
		}
		public void stopAnimation()
		{
			if (animator != null) {
				ClearAnimation();
				animator.RepeatCount = 0;
				animator.Cancel();
				animator.End();
				// Handlers are detached and the animator disposed, so the next startAnimation
				// builds a fresh one.
				animator.Update -= animationUpdate;
				animator.AnimationRepeat -= animationRepeat;
				animator.SetInterpolator(null);
				animator.Dispose();
				animator = null;
			}
			// Releasing paint makes OnDraw skip drawing until the animation restarts.
			if (paint != null) {
				paint.Dispose();
				paint = null;
			}
		}

		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
			startPoint = PaddingLeft;
			// endPoint and bottomPoint are positions (measured size minus right or bottom
			// padding), not lengths.
			endPoint = MeasuredWidth - PaddingRight;
			topPoint = PaddingTop;
			bottomPoint = MeasuredHeight - PaddingBottom;
		}

		protected override void OnDraw(Canvas canvas)
		{
			base.OnDraw(canvas);

			if (paint == null) {
				return;
			}

			// Column width per dot: with endPoint 300 and 5 dots, each column is 60 wide.
			var d = endPoint / dotcount;

			for (int i = 0; i < dotcount; i += EmbeddedResourceReader.ReadInt32(38576)) {
				// Only the dot chosen by index has its y shifted by bottomPoint scaled by
				// position; the others share the fixed baseline y.
				if (i == index % dotcount) {
					canvas.DrawCircle(startPoint / EmbeddedResourceReader.ReadSingle(38540) + (d * i) + (d / EmbeddedResourceReader.ReadSingle(38544)), topPoint / EmbeddedResourceReader.ReadSingle(38548) + (bottomPoint / EmbeddedResourceReader.ReadSingle(38552)) - (bottomPoint / EmbeddedResourceReader.ReadSingle(38556)) * position, dotsize, paint);
				}
				else {
					canvas.DrawCircle(startPoint / EmbeddedResourceReader.ReadSingle(38560) + (d * i) + (d / EmbeddedResourceReader.ReadSingle(38564)), topPoint / EmbeddedResourceReader.ReadSingle(38568) + (bottomPoint / EmbeddedResourceReader.ReadSingle(38572)), dotsize, paint);
				}
			}
		}

		private void animationUpdate(object sender, ValueAnimator.AnimatorUpdateEventArgs e)
		{
			// Ignores an update that arrives after stopAnimation has nulled the animator.
			if (animator == null) {
				return;
			}

			position = (float)animator.AnimatedValue;

			// Values past a threshold are reflected by subtracting them from a constant, so the
			// later part of each cycle retraces the offset.
			if (position > EmbeddedResourceReader.ReadSingle(38580)) {
				position = EmbeddedResourceReader.ReadSingle(38584) - position;
			}
			Invalidate();
		}

		protected override void OnAttachedToWindow()
		{
			base.OnAttachedToWindow();

			// Starts on the first attach only; later changes go through the visibility, pause and
			// resume paths.
			if (!startFlg) {
				startFlg = true;
				startAnimation();
			}
		}

		protected override void OnVisibilityChanged(Android.Views.View changedView, Android.Views.ViewStates visibility)
		{
			base.OnVisibilityChanged(changedView, visibility);

			// Only Gone stops the animation; Visible and Invisible both set startFlg and start it.
			if (visibility == Android.Views.ViewStates.Gone) {
				stopAnimation();
				startFlg = false;
			}
			else {
				startFlg = true;
				startAnimation();
			}
		}

		private void animationRepeat(object sender, System.EventArgs e)
		{
			// index is unsigned, so on overflow it wraps instead of going negative, and index %
			// dotcount stays in range.
			index += (uint)EmbeddedResourceReader.ReadInt32(38604);
		}

		public void Destroy(bool recycled)
		{
			if (startFlg) {
				stopAnimation();
				startFlg = false;
			}
		}

		public void resume()
		{
			if (startFlg) {
				startAnimation();
			}
		}
		public void pause(AppParamReader paramreader)
		{
			// startFlg is kept, so a later resume restarts the animator.
			if (startFlg) {
				stopAnimation();
			}
		}
	}
}
