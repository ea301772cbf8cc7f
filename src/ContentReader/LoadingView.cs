/*
 * Draws a row of ten white dots in which one dot pulses, driven by a one-second animator that
 * repeats without end. show and hide change the visibility and the _runing flag, which starts or
 * stops the animator. pause stops the animator but keeps the flag so that resume can restart it,
 * and Destroy stops it and clears the flag. Each animator tick sets the scale of the pulsing dot
 * and redraws; each repeat moves the pulse on to the next dot.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Graphics;
using Android.Webkit;
using Android.Locations;
using Android.Provider;
using Android.Preferences;
using Android.Views.Animations;
using Android.Animation;
using Square.OkHttp3;
using App.Parsing;

namespace ContentReader
{
	public sealed class LoadingView : View, IDestroyable, IPausable
	{
		public LoadingView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public LoadingView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
		}

		private bool _runing = false;
		private float _left;
		private float _right;
		private float _top;
		private float _bottom;

		readonly private int COUNT = 10;
		private float RADIUS = App.Instance.DipUnit * 20.0f;
		/// <summary>
		/// Counts finished cycles; modulo COUNT it picks the pulsing dot, so after 13 repeats the
		/// pulse is on dot 3.
		/// </summary>
		uint _quotient = 0U;
		private Paint _paint;
		private ValueAnimator _ani;
		private float _scale = 0.0f;

		public void startAnimation()
		{
			if (_paint == null)
			{
				_paint = new Paint();
				_paint.AntiAlias = true;
				_paint.Color = Color.White;
				_paint.SetStyle(Paint.Style.Fill);
			}
			if (_ani == null)
			{
				// A new animator restarts the pulse at the first dot.
				_scale = 0.0f;
				_quotient = 0U;
				_ani = ValueAnimator.OfFloat(new float[]{ 0.0f, 1.0f });
				_ani.SetDuration(1000).SetInterpolator(new LinearInterpolator());
				_ani.RepeatCount = ValueAnimator.Infinite;
				_ani.RepeatMode = ValueAnimatorRepeatMode.Restart;
				_ani.Update += OnUpdate;
				_ani.AnimationRepeat += OnRepeat;
				_ani.Start();
			}
		}

		public void stopAnimation()
		{
			if (_ani != null)
			{
				// The handlers are detached before Dispose so that no callback reaches a released
				// animator; dropping the paint then makes OnDraw draw nothing.
				this.ClearAnimation();
				_ani.RepeatCount = 0;
				_ani.Cancel();
				_ani.End();
				_ani.Update -= OnUpdate;
				_ani.AnimationRepeat -= OnRepeat;
				_ani.SetInterpolator(null);
				_ani.Dispose();
				_ani = null;
			}
			if (_paint != null)
			{
				_paint.Dispose();
				_paint = null;
			}
		}

		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
			_left = PaddingLeft;
			_right = MeasuredWidth - PaddingRight;
			_top = PaddingTop;
			_bottom = MeasuredHeight - PaddingBottom;
		}

		protected override void OnDraw(Canvas canvas)
		{
			base.OnDraw(canvas);
			if (_paint == null)
			{
				return;
			}
			// Each dot is centred in a slot of width dx: with a measured width of 500 and no
			// padding, dx is 50 and the centres fall at 25, 75 and so on up to 475, all at the
			// vertical midpoint of the padded area.
			float dx = _right / COUNT;
			for (var i = 0L; i < COUNT; ++i)
			{
				if (i == _quotient% COUNT)
				{
					canvas.DrawCircle(_left / 2 + i * dx + dx / 2, _top / 2 + _bottom / 2, RADIUS * _scale, _paint);
				}
				else
				{
					canvas.DrawCircle(_left / 2 + i * dx + dx / 2, _top / 2 + _bottom / 2, RADIUS, _paint);
				}
			}
		}

		private void OnUpdate(object sender, ValueAnimator.AnimatorUpdateEventArgs e)
		{
			if (_ani == null)
			{
				return;
			}
			_scale = (float)_ani.AnimatedValue;
			// The scale is held at 0.5 or more, so the pulsing dot grows from half to full radius
			// in each cycle.
			if (_scale < 0.5f)
			{
				_scale = 0.5f;
			}
			Invalidate();
		}

		public void show(int margintop)
		{
			// Expects margin layout parameters. The top margin is applied on every call, but the
			// animation starts only on the first call after a hide.
			var lp = LayoutParameters as ViewGroup.MarginLayoutParams;
			if (!_runing)
			{
				_runing = true;
				this.startAnimation();
			}
			lp.SetMargins(lp.LeftMargin, margintop, lp.RightMargin, lp.BottomMargin);
			this.Visibility = ViewStates.Visible;
		}

		public void hide()
		{
			this.Visibility = ViewStates.Gone;
			if (_runing)
			{
				this.stopAnimation();
				_runing = false;
			}
		}

		private void OnRepeat(object sender, EventArgs e)
		{
			_quotient += 1U;
		}

		public void Destroy(bool recycled)
		{
			if (_runing)
			{
				this.stopAnimation();
				_runing = false;
			}
		}

		public void resume()
		{
			if (_runing)
			{
				this.startAnimation();
			}
		}

		public void pause(AppParamReader paramreader)
		{
			if (_runing)
			{
				this.stopAnimation();
			}
		}
	}
}
