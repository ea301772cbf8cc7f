/*
 * Connects a check box's CheckedChange event to the list's OnCheckChange handler, with a flag that
 * keeps the handler attached at most once, and marks changes made in code through setChecked so
 * handlers can tell them apart from user taps.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Util;
using Android.Widget;
using App.Parsing;

namespace ContentReader {
	public sealed class CheckRowView : CheckBox, IListLifecycle, IListInitializable, IChildHost, IChangeable {
		/// <summary>
		/// True while OnCheckChange is subscribed; initialize and resume set it, and pause and
		/// Destroy clear it, so calls in a repeated or mixed order never add the handler twice.
		/// </summary>
		private bool mDidInitialize = false;
		private bool mIsChanging = false;
		public CheckRowView (Context context, IAttributeSet attrs) : base (context, attrs) {
			// Changed starts false, so it reads true only while a setChecked call is running.
			mIsChanging = false;
			}
			
		public CheckRowView (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle) {
			mIsChanging = false;
			}
			
		public bool Childed { get { return true; } }
		
		public bool Changed { get { return mIsChanging; } }
		
		public void initialize (ListView lstView)
			{
			if (!mDidInitialize)
				{
				mDidInitialize = true;
				this.CheckedChange += new System.EventHandler<Android.Widget.CompoundButton.CheckedChangeEventArgs> (lstView.OnCheckChange);
				}
			}
			
		public void Destroy (ListView lstView)
			{
			if (mDidInitialize)
				{
				mDidInitialize = false;
				this.CheckedChange -= new System.EventHandler<Android.Widget.CompoundButton.CheckedChangeEventArgs> (lstView.OnCheckChange);
				}
			}
			
		public void resume (ListView lstView)
			{
			if (!mDidInitialize)
				{
				mDidInitialize = true;
				this.CheckedChange += new System.EventHandler<Android.Widget.CompoundButton.CheckedChangeEventArgs> (lstView.OnCheckChange);
				}
			}
	   
		public void pause (ListView lstView)
			{
			if (mDidInitialize)
				{
				mDidInitialize = false;
				this.CheckedChange -= new System.EventHandler<Android.Widget.CompoundButton.CheckedChangeEventArgs> (lstView.OnCheckChange);
				}
			}
			
		public void setChecked (bool @checked) {
			mIsChanging = true;
			this.Checked = @checked;
			mIsChanging = false;
			}
		}			
	}
