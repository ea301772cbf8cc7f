/*
 * Builds a message page that shows one string resource, styles its buttons for the current theme
 * and sends each button click to the activity's back navigation with a code chosen by the button.
 * initialize reads repeated records from the parameter text into a ParamItem, and saveCache writes
 * those same records back, so the two must keep the same record layout. The button ids are stored
 * in fields, so pause, resume and Destroy can find the buttons again without keeping references to
 * them. The haveOnClick flag pairs every subscription with a single unsubscription across
 * initialize, pause, resume and Destroy.
 */
using System;

using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Webkit;
using Android.Widget;
using Android.OS;
using Android.Net;
using static ContentReader.DataFile;
using Java.Util.Concurrent.Atomic;
using Android.Views;
using App.Parsing;

namespace DorleZa
{
    //--------------------------------------------
    //ページ実装
    // >メッセージページ
    //--------------------------------------------
    public sealed class MessagePageView : global::ContentReader.PageView
    {
        //--------------------------------------------
        //ページ実装
        // >メッセージページ
        //--------------------------------------------
        public new sealed class ParamItem : global::ContentReader.PageView.ParamItem
        {
            /// <summary>
            /// Android resource identifier resolved from the entry name in the parameter text;
            /// saveCache turns it back into an entry name with GetResourceEntryName.
            /// </summary>
            public      int resourceid;
        }

        //--59
        bool  haveOnClick   ;
        /// <summary>
        /// When set, the page view's own Click event is also wired to OnClick; initialize sets it
        /// for each layout variant.
        /// </summary>
        bool  haveOnLongClick   ;
        int   homeButtonId;
        /// <summary>
        /// Zero means the layout has no second button; pause, resume and Destroy check this before
        /// looking the button up.
        /// </summary>
        int   language1ButtonId;

        //--59
        public MessagePageView(global::Android.Content.Context context, global::Android.Util.IAttributeSet attrs) : base  (context, attrs){}

        //--59
        public MessagePageView(global::Android.Content.Context context, global::Android.Util.IAttributeSet attrs, int defStyle) : base  (context, attrs, defStyle){}


        //--59
        public override void initialize(global::ContentReader.AppParamReader paramreader, System.String valuetext)
        {
            base.initialize(paramreader, valuetext);

            // When both arguments are given, the item is parsed from text; otherwise the item
            // stored by an earlier setParamItem is reused.
            ParamItem item=null;
            if ((paramreader != null) && (valuetext != null))
            {
                #region ヘッダの解析
                // Start offset of the first record within valuetext.
                var ix=EmbeddedResourceReader.ReadInt32(3140) ;
                var length=valuetext.Length ;
                var executer=paramreader as ApplicationExecuter;
                item = new ParamItem();
                do
                {
                    // Each pass reads one record: the type name ends at the CharConstant51
                    // separator and the value ends at the CharConstant50 terminator, and ix moves
                    // past each delimiter by a fixed offset.
                    var end        = paramreader.indexofParam(valuetext, AppConstants.CharConstant51 , ix);
                    // BinarySearchRange looks the name up in PARAMITEMTYPES_TEXT, so that array
                    // must stay sorted; the index it finds maps through PARAMITEMTYPES_INDEX to a
                    // type code.
                    var type       = executer.PARAMITEMTYPES_INDEX[Codec.BinarySearchRange(executer.PARAMITEMTYPES_TEXT, valuetext, ix, end-ix)];
                    ix  = end+EmbeddedResourceReader.ReadInt32(3144);
                    end        = paramreader.indexofParam(valuetext, AppConstants.CharConstant50, ix);
                    // Only resource and value records fill the item; records of any other known
                    // type are read and skipped.
                    if (type==ApplicationExecuter.PARAMITEMTYPE_RESOURCE)
                    {
                        // GetIdentifier looks up the entry name in this app's package and returns
                        // 0 when no such resource exists.
                        item.resourceid = global::ContentReader.App.Context.Resources.GetIdentifier(paramreader.substringParam(valuetext, ix, end), AppConstants.StringConstant31, global::ContentReader.App.Context.PackageName        );
                    }
                    else
                    if (type==ApplicationExecuter.PARAMITEMTYPE_VALUE)
                    {
                        item.value = paramreader.substringParam(valuetext, ix, end);
                    }
                    // The do-while runs at least once, so the text must hold at least one record;
                    // the loop ends once ix reaches or passes the end of the text.
                    ix     = end+EmbeddedResourceReader.ReadInt32(3148);
                }
                while(ix<length);

                // Stored so that calls with null arguments and saveCache can reach the same item.
                setParamItem(item);
            }else
            {
                item = getParamItem() as ParamItem;
            }
            #endregion

            #region ボタン
            Button homeButton;
            Button language1Button;
            // Two particular resource ids select the layout that has a second button. Each branch
            // decides which buttons are used, whether the page itself takes clicks, and the
            // visibility of a container layout.
            if (item.resourceid==EmbeddedResourceReader.ReadInt32(3152) || item.resourceid==EmbeddedResourceReader.ReadInt32(3156))
            {
                haveOnLongClick          = EmbeddedResourceReader.ReadInt32(3160) != 0;
                homeButtonId             = EmbeddedResourceReader.ReadInt32(3164);
                language1ButtonId        = EmbeddedResourceReader.ReadInt32(3168);

                FindViewById<LinearLayout>(EmbeddedResourceReader.ReadInt32(3172)).Visibility=(ViewStates)EmbeddedResourceReader.ReadInt32(3176);
            }else
            {
                haveOnLongClick   = EmbeddedResourceReader.ReadInt32(3180) != 0;
                homeButtonId      = EmbeddedResourceReader.ReadInt32(3184);

                FindViewById<LinearLayout>(EmbeddedResourceReader.ReadInt32(3188)).Visibility=(ViewStates)EmbeddedResourceReader.ReadInt32(3192);
            }

            homeButton =FindViewById<Button>(homeButtonId);
            language1Button = (language1ButtonId!=0) ? FindViewById<Button>(language1ButtonId   ) : null;

            // The theme chooses the drawables and text colour. Within each theme, older platforms
            // load drawables through Resources.GetDrawable, and newer ones through
            // Context.GetDrawable, which Android added in API level 21.
            if (CategoryConfig.IsDarkTheme)
            {
                if ((int)Android.OS.Build.VERSION.SdkInt<EmbeddedResourceReader.ReadInt32(3196))
                {
                    FindViewById<LinearLayout>(EmbeddedResourceReader.ReadInt32(3200)).Background = base.Context.Resources.GetDrawable(EmbeddedResourceReader.ReadInt32(3204));
                    homeButton.Background = base.Context.Resources.GetDrawable(EmbeddedResourceReader.ReadInt32(3208));
                    if (language1Button!=null)
                    {
                        language1Button.Background= base.Context.Resources.GetDrawable(EmbeddedResourceReader.ReadInt32(3212));
                    }
                }else
                {
                    FindViewById<LinearLayout>(EmbeddedResourceReader.ReadInt32(3216)).Background = base.Context.GetDrawable(EmbeddedResourceReader.ReadInt32(3220));
                    homeButton.Background= base.Context.GetDrawable(EmbeddedResourceReader.ReadInt32(3224));
                    if (language1Button!=null)
                    {
                        language1Button.Background= base.Context.GetDrawable(EmbeddedResourceReader.ReadInt32(3228));
                    }
                }
                homeButton.SetTextColor(AppConstants.ColorConstant08);
                if(language1Button!=null)
                {
                    language1Button.SetTextColor(AppConstants.ColorConstant08);
                }
            }else
            {
                if((int)Android.OS.Build.VERSION.SdkInt<EmbeddedResourceReader.ReadInt32(3232))
                {
                    FindViewById<LinearLayout>(EmbeddedResourceReader.ReadInt32(3236)).Background = base.Context.Resources.GetDrawable(EmbeddedResourceReader.ReadInt32(3240));
                    homeButton.Background= base.Context.Resources.GetDrawable(EmbeddedResourceReader.ReadInt32(3244));
                    if (language1Button!=null)
                    {
                        language1Button.Background= base.Context.Resources.GetDrawable(EmbeddedResourceReader.ReadInt32(3248));
                    }
                }else
                {
                    FindViewById<LinearLayout>(EmbeddedResourceReader.ReadInt32(3252)).Background = base.Context.GetDrawable(EmbeddedResourceReader.ReadInt32(3256));
                    homeButton.Background= base.Context.GetDrawable(EmbeddedResourceReader.ReadInt32(3260));
                    if (language1Button!=null)
                    {
                        language1Button.Background= base.Context.GetDrawable(EmbeddedResourceReader.ReadInt32(3264));
                    }
                }
                homeButton.SetTextColor(AppConstants.ColorConstant07);
                if(language1Button!=null)
                {
                    language1Button.SetTextColor(AppConstants.ColorConstant07);
                }
            }

            // Subscribes only if the handlers are not already attached; resume uses the same
            // check.
            if (!haveOnClick)
            {
                haveOnClick=true;

                if (haveOnLongClick)
                {
                    base.Click     +=OnClick;
                }
                homeButton.Click += OnClick;
                if (language1Button!=null)
                {
                    language1Button.Click += OnClick;
                }
            }
            #endregion

            // The message text comes straight from the resource id resolved above or restored from
            // the stored item.
            FindViewById<global::ContentReader.TextView>(EmbeddedResourceReader.ReadInt32(3272) ).SetText(item.resourceid);

            ActivityCast.AsActivity(base.Context).refreshMenu(LayoutId);
        }

        //--59
        public override void pause(global::ContentReader.AppParamReader paramreader)
        {
            // Handlers are detached before the state is written, so a paused page takes no clicks
            // until resume attaches them again.
            base.pause(null);

            if (haveOnClick)
            {
                haveOnClick=false;

                if (haveOnLongClick)
                {
                    base.Click     -=OnClick;
                }
                FindViewById<Button>(homeButtonId).Click -= OnClick;
                if (language1ButtonId!=0)
                {
                    FindViewById<Button>(language1ButtonId).Click -= OnClick;
                }
            }

            saveCache(paramreader, true);
        }

        //--59
        public override void saveCache(global::ContentReader.AppParamReader paramreader, bool pauseflg)
        {
            // Writes records in the layout that initialize reads: type name, CharConstant51,
            // converted value, CharConstant50. The resource record is always written, but the
            // value record is written only when value is non-null, so an item without a value
            // saves one record.
            ParamItem item      = getParamItem() as ParamItem;
            ApplicationExecuter executer  = paramreader as ApplicationExecuter;

            paramreader.append(executer.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_RESOURCE  ]   );
            paramreader.append(AppConstants.CharConstant51   );
            paramreader.append(paramreader.convertParam(global::ContentReader.App.Context.Resources.GetResourceEntryName(item.resourceid)));
            paramreader.append(AppConstants.CharConstant50);
            if (item.value!=null)
            {
                paramreader.append(executer.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_VALUE   ] );
                paramreader.append(AppConstants.CharConstant51   );
                paramreader.append(paramreader.convertParam(item.value));
                paramreader.append(AppConstants.CharConstant50);
            }
        }

        //--59
        public override void resume()
        {
            // Looks the buttons up again by their stored ids and attaches OnClick only if pause or
            // Destroy removed it.
            base.resume();

            if (!haveOnClick)
            {
                haveOnClick=true;

                if (haveOnLongClick)
                {
                    base.Click     +=OnClick;
                }
                FindViewById<Button>(homeButtonId).Click += OnClick;
                if (language1ButtonId!=0)
                {
                    FindViewById<Button>(language1ButtonId).Click += OnClick;
                }
            }
        }

        //ボタンのクリックのハンドル
        public void OnClick(object sender,EventArgs e)
        {
            // Chooses the back-navigation code by the clicked view's id. Any id that matches
            // neither of the two checked ids, including the page view's own id when it is
            // clickable, falls through to the third code.
            var viewId = (sender as View).Id;
            if (viewId==EmbeddedResourceReader.ReadInt32(3288))
            {
                ActivityCast.AsActivity(base.Context).goBack(AppConstants.IntConstant14);
            }else
            if (viewId==EmbeddedResourceReader.ReadInt32(3292))
            {
                ActivityCast.AsActivity(base.Context).goBack(AppConstants.IntConstant13);
            }else
            {
                ActivityCast.AsActivity(base.Context).goBack(AppConstants.IntConstant15);
            }
        }

        //--59
        public override void Destroy(bool recycled)
        {
            // Detaches handlers in the same way as pause, but does not write the cache.
            if (haveOnClick)
            {
                haveOnClick=false;

                if (haveOnLongClick)
                {
                    base.Click     -=OnClick;
                }
                FindViewById<Button>(homeButtonId).Click -= OnClick;
                if (language1ButtonId!=0)
                {
                    FindViewById<Button>(language1ButtonId).Click -= OnClick;
                }
            }
        }
    }
}
