/*
 * Lays out text through one walk that OnMeasure and OnDraw both run. The text is split at
 * LineBreakChar into paragraphs, and each paragraph is broken to the view width with
 * Paint.BreakText. The breaks are then moved so that characters from two sets neither end nor
 * start a line, and the walk stops at MaxLines. OnMeasure turns the walk into a height that
 * reserves at least TotalLines lines, while OnDraw paints each line and appends StringConstant16
 * when text is cut off. Both methods read their settings from getInfo on every call.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Util;
using Android.Graphics;
using App.Parsing;

namespace ContentReader
{
    /// <summary>
    /// Text view that lays out its own lines for the ids that getInfo recognises, and otherwise
    /// behaves as the platform text view. Colours follow CategoryConfig.IsDarkTheme.
    /// </summary>
    public sealed class TextView : Android.Widget.TextView, IStyleRefreshable
    {
        public TextView(Android.Content.Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            init();
        }

        public TextView(Android.Content.Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
        }

        void init()
        {
            applyStyle();
        }

        /// <summary>
        /// Re-reads the theme through applyStyle, then invalidates so the new colours are drawn.
        /// </summary>
        public void refreshStyle()
        {

            applyStyle();
            Invalidate();
        }

        void applyStyle()
        {
            // There are three cases by view id. Two ids share one text colour pair, a third id
            // also gets a themed background drawable, and every other id takes the default pair.
            if (this.Id == EmbeddedResourceReader.ReadInt32(39068) || this.Id == EmbeddedResourceReader.ReadInt32(39072))
            {
                SetTextColor(CategoryConfig.IsDarkTheme ? AppConstants.ColorConstant06 : AppConstants.ColorConstant05);
            }
            else if (this.Id == EmbeddedResourceReader.ReadInt32(39076))
            {
                if (CategoryConfig.IsDarkTheme)
                {
                    SetTextColor(AppConstants.ColorConstant06);
                    // Context.GetDrawable(int) exists only on newer platform levels, so below the
                    // level read here the older Resources.GetDrawable overload is used. The light
                    // branch repeats this split with its own level and drawable ids.
                    if ((int)Android.OS.Build.VERSION.SdkInt < EmbeddedResourceReader.ReadInt32(39080))
                    {
                        Background = Context.Resources.GetDrawable(EmbeddedResourceReader.ReadInt32(39084));
                    }
                    else
                    {
                        Background = Context.GetDrawable(EmbeddedResourceReader.ReadInt32(39088));
                    }
                }
                else
                {
                    SetTextColor(AppConstants.ColorConstant05);
                    if ((int)Android.OS.Build.VERSION.SdkInt < EmbeddedResourceReader.ReadInt32(39092))
                    {
                        Background = Context.Resources.GetDrawable(EmbeddedResourceReader.ReadInt32(39096));
                    }
                    else
                    {
                        Background = Context.GetDrawable(EmbeddedResourceReader.ReadInt32(39100));
                    }
                }
            }
            else
            {
                SetTextColor(CategoryConfig.IsDarkTheme ? AppConstants.ColorConstant03 : AppConstants.ColorConstant04);
            }

        }


        /// <summary>
        /// Per-id layout settings, where the default all-zero value means no custom layout.
        /// TotalLines is the least number of lines the measured height reserves, and MaxLines is
        /// the last line drawn. Each line after the first moves the baseline down by BaseTextSize
        /// plus LineSpacing.
        /// </summary>
        private struct LineMetrics
        {
            public int TotalLines;
            public int MaxLines;
            public float BaseTextSize;
            public float LineSpacing;
            public Color HighlightColor;
        }

        /// <summary>
        /// Returns filled settings only for the two recognised ids; any other id gets the default
        /// struct, whose MaxLines of 0 sends OnMeasure and OnDraw to the base class. LineSpacing is
        /// the current TextSize divided by a read factor, so it scales with the text size.
        /// </summary>
        private static LineMetrics getInfo(TextView ctrl)
        {
            LineMetrics ret = new LineMetrics();
            if (ctrl.Id == EmbeddedResourceReader.ReadInt32(39104))
            {
                ret.TotalLines = EmbeddedResourceReader.ReadInt32(39108);
                ret.MaxLines = EmbeddedResourceReader.ReadInt32(39112);
                ret.BaseTextSize = ctrl.TextSize;
                ret.LineSpacing = ctrl.TextSize / EmbeddedResourceReader.ReadSingle(39116);
                // This is the same pair as applyStyle's default branch; OnDraw paints every line
                // with it instead of the text colour applyStyle set.
                ret.HighlightColor = CategoryConfig.IsDarkTheme ? AppConstants.ColorConstant03 : AppConstants.ColorConstant04;
            }
            else if (ctrl.Id == EmbeddedResourceReader.ReadInt32(39120))
            {
                ret.TotalLines = EmbeddedResourceReader.ReadInt32(39124);
                ret.MaxLines = EmbeddedResourceReader.ReadInt32(39128);
                ret.BaseTextSize = ctrl.TextSize;
                ret.LineSpacing = ctrl.TextSize / EmbeddedResourceReader.ReadSingle(39132);
                ret.HighlightColor = CategoryConfig.IsDarkTheme ? AppConstants.ColorConstant03 : AppConstants.ColorConstant04;
            }
            return ret;
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {

            // The base measure runs first so that the fallback return keeps the platform's
            // measured size and Baseline below reflects the current text.
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);

            LineMetrics info = getInfo(this);
            if (info.MaxLines == 0)
            {
                return;
            }
            bool eol = false;
            int lineCounter = 1;
            int totalLines = info.TotalLines;
            int max_line_num = info.MaxLines;
            int textLengthCounter = this.TopPaddingOffset;
            int keepTextLengthCounter = 0;
            int width = MeasureSpec.GetSize(widthMeasureSpec);
            // runningTextHeight starts at the first line's baseline and grows by textLineHeight
            // per line, so it always holds the current line's baseline y.
            float textLineHeight = info.BaseTextSize + info.LineSpacing;
            float runningTextHeight = this.TopPaddingOffset + this.Baseline;
            char lastChar = AppConstants.NoCharSentinel;
            // A leading '@' shifts every index by one, which is why startIdx begins at 1 for the
            // first paragraph and at 0 for later ones.
            string myText = '@' + this.Text;
            int textLength = myText.Length;
            int myTextLength = textLength;
            Paint textPaint = this.Paint;
            while (true)
            {

                // Each outer pass handles one paragraph. keepTextLengthCounter is its first index,
                // and textLengthCounter is the index of the break character ending it, or the text
                // length for the last paragraph.
                textLengthCounter = myText.IndexOf(AppConstants.LineBreakChar, keepTextLengthCounter);
                if (textLengthCounter < 0)
                    textLengthCounter = myTextLength;
                if (textLengthCounter - keepTextLengthCounter > 0)
                {
                    // startIdx then grows by each line's length, so keepTextLengthCounter +
                    // startIdx is always the index where the next line begins.
                    int startIdx = keepTextLengthCounter == 0 ? 1 : 0;

                    while (true)
                    {
                        // BreakText measures forward from the line start toward the paragraph end
                        // and returns how many characters fit in width. A result of 0 means the
                        // paragraph is used up, which is how every paragraph but the last ends.
                        int lineLength = textPaint.BreakText(myText, keepTextLengthCounter + startIdx,
                                                        textLengthCounter, true, width,
                                                        null);
                        if (lineLength == 0)
                        {
                            break;
                        }

                        // Break adjustment runs only before the last allowed line, and only while
                        // text remains after this line. First it steps back over trailing
                        // characters found in CharArrayConstant06 so they do not end the line. The
                        // shorter length is kept only if at least two characters stay on the line.
                        if (max_line_num > 0 && lineCounter < max_line_num && myTextLength > keepTextLengthCounter + startIdx + lineLength)
                        {
                            int delIdx = lineLength;
                            do
                            {
                                lastChar = myText[keepTextLengthCounter + startIdx + delIdx - 1];
                                // Array.BinarySearch needs CharArrayConstant06 and
                                // CharArrayConstant05 to stay sorted; otherwise members are missed
                                // and these rules silently skip them.
                                if (System.Array.BinarySearch(AppConstants.CharArrayConstant06, lastChar) < 0)
                                    break;
                                delIdx -= 1;
                            } while (delIdx - 1 > 0);
                            if (delIdx - 1 > 0)
                            {
                                lineLength = delIdx;
                            }
                            // Second rule: a character from CharArrayConstant05 should not start
                            // the next line. When it would, this line's last character is carried
                            // down with it. The break is left alone when that last character lies
                            // in CharConstant07..LastDigitChar or CharConstant33..CharConstant34.
                            if (myTextLength > keepTextLengthCounter + startIdx + lineLength)
                            {
                                lastChar = myText[keepTextLengthCounter + startIdx + lineLength];
                                if (System.Array.BinarySearch(AppConstants.CharArrayConstant05, lastChar) >= 0)
                                {
                                    lastChar = myText[keepTextLengthCounter + startIdx + lineLength - 1];
                                    if (!((lastChar >= AppConstants.CharConstant07 && lastChar <= AppConstants.LastDigitChar) || (lastChar >= AppConstants.CharConstant33 && lastChar <= AppConstants.CharConstant34)))
                                    {
                                        delIdx = lineLength - 1;
                                        // If the line itself ends in a run of CharArrayConstant05
                                        // characters, the run and the character before it all move
                                        // down. Example: lineLength is 10, characters 8, 9 and 10
                                        // are in the set and 7 is not. delIdx goes 9, 8, 7 and
                                        // stops, so lineLength becomes 7 and characters 7 to 10
                                        // move down.
                                        if (System.Array.BinarySearch(AppConstants.CharArrayConstant05, lastChar) >= 0)
                                        {
                                            delIdx = delIdx - 1;
                                            while (delIdx > 0)
                                            {
                                                lastChar = myText[keepTextLengthCounter + startIdx + delIdx];
                                                if (System.Array.BinarySearch(AppConstants.CharArrayConstant05, lastChar) < 0)
                                                {
                                                    break;
                                                }
                                                delIdx = delIdx - 1;
                                            }
                                        }
                                        // A zero length would leave the line empty, so the break
                                        // moves only if at least one character stays.
                                        if (delIdx > 0)
                                        {
                                            lineLength = delIdx;
                                        }
                                    }
                                }
                            }
                        }
                        // MaxLines is reached, so the whole walk ends and any remaining text is
                        // not counted.
                        if (lineCounter >= max_line_num)
                        {
                            eol = true;
                            break;
                        }
                        // Everything left in the whole text fit on this line.
                        if (myTextLength <= keepTextLengthCounter + startIdx + lineLength)
                            break;
                        startIdx += lineLength;
                        runningTextHeight += textLineHeight;
                        lineCounter++;
                    }
                }

                // Stop at MaxLines or once the last paragraph is done.
                if (eol || (textLengthCounter >= myTextLength))
                    break;

                // A paragraph of zero length, from two adjacent line breaks, still takes a blank
                // line unless MaxLines is already reached.
                if (textLengthCounter - keepTextLengthCounter == 0)
                {
                    if (lineCounter >= max_line_num)
                    {
                        break;
                    }
                    runningTextHeight += textLineHeight;
                    lineCounter++;
                }
                // The +1 skips the break character itself.
                keepTextLengthCounter = textLengthCounter + 1;

            }
            for (int i = lineCounter; i < totalLines; i++)
            {
                runningTextHeight += textLineHeight;
            }
            // Width is the spec size as given. Height is the final baseline plus bottom padding
            // plus one more LineSpacing.
            SetMeasuredDimension(width, (int)(runningTextHeight
                    + this.BottomPaddingOffset + info.LineSpacing));
        }

        /// <summary>
        /// Repeats OnMeasure's walk step for step, drawing each line at x 0. Any change to the
        /// breaking rules must be made in both methods, or the drawn lines will not match the
        /// measured height.
        /// </summary>
        protected override void OnDraw(Canvas canvas)
        {
            LineMetrics info = getInfo(this);
            if (info.MaxLines == 0)
            {
                base.OnDraw(canvas);
                return;
            }
            bool eol = false;
            int lineCounter = 1;
            int totalLines = info.TotalLines;
            int max_line_num = info.MaxLines;
            int textLengthCounter = this.TopPaddingOffset;
            int keepTextLengthCounter = 0;
            int width = Width;
            float textLineHeight = info.BaseTextSize + info.LineSpacing;
            float runningTextHeight = this.TopPaddingOffset + this.Baseline;
            char lastChar = AppConstants.NoCharSentinel;
            string myText = '@' + this.Text;
            int textLength = myText.Length;
            int myTextLength = textLength;
            Paint textPaint = this.Paint;
            // The marker width is taken from the same Paint that is then given HighlightColor for
            // all lines and the marker.
            float dotheadWidth = textPaint.MeasureText(AppConstants.StringConstant16);
            textPaint.Color = info.HighlightColor;
            while (true)
            {
                textLengthCounter = myText.IndexOf(AppConstants.LineBreakChar, keepTextLengthCounter);
                if (textLengthCounter < 0)
                    textLengthCounter = myTextLength;
                if (textLengthCounter - keepTextLengthCounter > 0)
                {
                    int startIdx = keepTextLengthCounter == 0 ? 1 : 0;
                    while (true)
                    {
                        int lineLength = textPaint.BreakText(myText, keepTextLengthCounter + startIdx,
                                                        textLengthCounter, true, width,
                                                        null);
                        if (lineLength == 0)
                        {
                            break;
                        }

                        bool hasdothead = false;
                        float dotheadoffset = 0;
                        // On the last allowed line with text still left, the line is broken again
                        // into width minus the marker width. dotheadoffset is the width of what is
                        // drawn, so the marker sits right after the text. The adjustment below
                        // skips this line because lineCounter is not below MaxLines.
                        if (lineCounter >= max_line_num && myTextLength > keepTextLengthCounter + startIdx + lineLength)
                        {
                            hasdothead = true;
                            lineLength = textPaint.BreakText(myText, keepTextLengthCounter + startIdx,
                                                            textLengthCounter, true, width - dotheadWidth,
                                                            null);
                            dotheadoffset = textPaint.MeasureText(myText, keepTextLengthCounter + startIdx, keepTextLengthCounter + startIdx + lineLength);
                        }
                        if (max_line_num > 0 && lineCounter < max_line_num && myTextLength > keepTextLengthCounter + startIdx + lineLength)
                        {
                            int delIdx = lineLength;
                            do
                            {
                                lastChar = myText[keepTextLengthCounter + startIdx + delIdx - 1];
                                if (System.Array.BinarySearch(AppConstants.CharArrayConstant06, lastChar) < 0)
                                    break;
                                delIdx -= 1;
                            } while (delIdx - 1 > 0);
                            if (delIdx - 1 > 0)
                            {
                                lineLength = delIdx;
                            }
                            if (myTextLength > keepTextLengthCounter + startIdx + lineLength)
                            {
                                lastChar = myText[keepTextLengthCounter + startIdx + lineLength];
                                if (System.Array.BinarySearch(AppConstants.CharArrayConstant05, lastChar) >= 0)
                                {
                                    lastChar = myText[keepTextLengthCounter + startIdx + lineLength - 1];
                                    if (!((lastChar >= AppConstants.CharConstant07 && lastChar <= AppConstants.LastDigitChar) || (lastChar >= AppConstants.CharConstant33 && lastChar <= AppConstants.CharConstant34)))
                                    {
                                        delIdx = lineLength - 1;
                                        if (System.Array.BinarySearch(AppConstants.CharArrayConstant05, lastChar) >= 0)
                                        {
                                            delIdx = delIdx - 1;
                                            while (delIdx > 0)
                                            {
                                                lastChar = myText[keepTextLengthCounter + startIdx + delIdx];
                                                if (System.Array.BinarySearch(AppConstants.CharArrayConstant05, lastChar) < 0)
                                                {
                                                    break;
                                                }
                                                delIdx = delIdx - 1;
                                            }
                                        }
                                        if (delIdx > 0)
                                        {
                                            lineLength = delIdx;
                                        }
                                    }
                                }
                            }
                        }

                        // Draws from the line start up to start plus lineLength, with
                        // runningTextHeight as the baseline.
                        canvas.DrawText(myText, keepTextLengthCounter + startIdx, keepTextLengthCounter + startIdx + lineLength,
                                                    0, runningTextHeight,
                                                    textPaint);
                        if (hasdothead)
                        {
                            canvas.DrawText(AppConstants.StringConstant16, 0, AppConstants.StringConstant16.Length,
                                            dotheadoffset, runningTextHeight,
                                            textPaint);
                        }
                        // Nothing after MaxLines is drawn.
                        if (lineCounter >= max_line_num)
                        {
                            eol = true;
                            break;
                        }
                        if (myTextLength <= keepTextLengthCounter + startIdx + lineLength)
                            break;
                        startIdx += lineLength;
                        runningTextHeight += textLineHeight;
                        lineCounter++;
                    }
                }

                if (eol || (textLengthCounter >= myTextLength))
                    break;

                // Same blank-line rule as in OnMeasure, keeping drawn baselines in step with the
                // measured height.
                if (textLengthCounter - keepTextLengthCounter == 0)
                {
                    if (lineCounter >= max_line_num)
                    {
                        break;
                    }
                    runningTextHeight += textLineHeight;
                    lineCounter++;
                }
                keepTextLengthCounter = textLengthCounter + 1;
            }

        }

    }
}
