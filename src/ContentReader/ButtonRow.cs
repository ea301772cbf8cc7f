/*
 * Connects a button's Click event to the list's OnRowClick handler and uses a flag so the handler
 * is attached at most once; initialize and resume attach it, and pause and Destroy detach it.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Widget;
using App.Parsing;

namespace ContentReader {
	public sealed class ButtonRow : Button, IListLifecycle, IListInitializable, IChildHost {
		/// <summary>
		/// True while the handler is attached; each attach or detach checks this flag and flips it,
		/// so a repeated call does nothing.
		/// </summary>
		private bool mDidInitialize = false;
		public ButtonRow (Context context, IAttributeSet attrs) : base (context, attrs)
			{
			}
			
		public ButtonRow (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle)
			{
			}
			
		public bool Childed { get { return true; } }
		
		public void initialize (ListView lstView)
			{
			if (!mDidInitialize)
				{
				mDidInitialize = true;
				this.Click += new System.EventHandler (lstView.OnRowClick);
				}
			}
		
		public void Destroy (ListView lstView)
			{
			if (mDidInitialize)
				{
				mDidInitialize = false;
				// A new delegate instance still removes the one added earlier, because C#
				// delegates compare equal when their target and method match.
				this.Click -= new System.EventHandler (lstView.OnRowClick);
				}
			}
			
		public void resume (ListView lstView)
			{
			if (!mDidInitialize)
				{
				mDidInitialize = true;
				this.Click += new System.EventHandler (lstView.OnRowClick);
				}
			}
		
		public void pause (ListView lstView)
			{
			if (mDidInitialize)
				{
				mDidInitialize = false;
				this.Click -= new System.EventHandler (lstView.OnRowClick);
				}
			}
		}
	}
