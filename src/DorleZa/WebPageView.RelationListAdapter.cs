/*
 * Supplies row data and views for lists inside the web page view: row holder classes and an
 * adapter for content relation items. RelationListAdapter keeps an item array together with the id
 * of the request it came from; SetItems replaces both and then refreshes the list. getCount,
 * showItem and GetItem3 all read that array, and a null array acts as an empty list. Each holder
 * caches a row's child views in the row's Tag, and its Run method clears those references.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Webkit;
using Android.Provider;
using Android.Preferences;
using Android.Net;
using ContentReader;
using App.Parsing;

namespace DorleZa
{
    //--------------------------------------------
    //ページ実装
    // >Webページ
    //--------------------------------------------
    public sealed partial class WebPageView : global::ContentReader.PagerPageView, IWebViewListener, IListRowListener
    {
        sealed partial class PageListAdapter : global::ContentReader.BaseAdapter
        {
            //--------------------------------------------
            //データの各行の格納クラス
            //--------------------------------------------
            sealed class LayoutHolder : Java.Lang.Object, IRunnableDisposable
            {
                /// <summary>
                /// Cached child views of one PageListAdapter row, kept so they are looked up once
                /// per row view and not on every bind.
                /// </summary>
                public global::ContentReader.TextView         TitleView     ;
                public global::ContentReader.ImageRowView     FirstImageRow ;
                public global::ContentReader.ImageRowView     SecondImageRow;
                public global::ContentReader.ImageRowView     ThirdImageRow ;
                public global::ContentReader.TextView         SubtitleView  ;
                public global::ContentReader.ImageUrlRowView  ImageUrlRow   ;
                public global::ContentReader.TextView         FooterView    ;

                /// <summary>
                /// Drops all seven view references so the holder no longer keeps the row's views
                /// alive.
                /// </summary>
                public void Run()
                {
                    TitleView      = null;
                    FirstImageRow  = null;
                    SecondImageRow = null;
                    ThirdImageRow  = null;
                    SubtitleView   = null;
                    ImageUrlRow    = null;
                    FooterView     = null;
                }
            }
        }

        //--------------------------------------------
        //表示データのアダプタ実装
        //--------------------------------------------
        sealed class RelationListAdapter : global::ContentReader.BaseAdapter
        {
            //--------------------------------------------
            //データの各行の格納クラス
            //--------------------------------------------
            sealed class TitleHolder   : Java.Lang.Object, IRunnableDisposable
            {
                public global::ContentReader.TextView         TitleView   ;

                /// <summary>
                /// Clears the cached title view reference.
                /// </summary>
                public void Run()
                {
                    TitleView = null;
                }
            }

            //--59
            long                                                         parentId;
            /// <summary>
            /// Null means no data: getCount returns 0 and GetItem3 returns null.
            /// </summary>
            global::ContentReader.ContentDownloadProcess.ContentRelationItem[]  relationItems;

            //--59
            public RelationListAdapter(long id) : base  (id){}

            //--59
            public global::ContentReader.ContentDownloadProcess.ContentRelationItem GetItem3(int position, out long requestId)
            {
                // There is no bounds check, so position must be below getCount; an out-of-range
                // position throws IndexOutOfRangeException. requestId is the id given to the
                // SetItems call that stored the array.
                if (relationItems != null)
                {
                    requestId=parentId;
                    return relationItems[position];
                }

                // With no items, the caller gets a fixed id read from the embedded table together
                // with a null item.
                requestId=EmbeddedResourceReader.ReadInt32(42092);
                return null;
            }

            //--59
            public void SetItems(global::ContentReader.ListView listView, long requestId, global::ContentReader.ContentDownloadProcess.ContentRelationItem[] items)
            {
                // The id and the array are replaced together before the list is notified, so the
                // refresh sees a matching pair.
                parentId      = requestId;
                relationItems = items    ;

                NotifyDataSetChanged(listView);
            }

            //--59
            protected override int getCount()
            {
                if (relationItems != null)
                {
                    return relationItems.Length;
                }
                return  0;
            }

            //--------------------------------------------
            //--59
            public override void Destroy(global::ContentReader.ListView view)
            {
                base.Destroy(view);

                // After Destroy, getCount returns 0 until SetItems is called again.
                relationItems = null;
            }

            //--59
            protected override int getItemLayoutId(int position)
            {
                // Every row uses the same layout, whatever its position.
                return  EmbeddedResourceReader.ReadInt32(42100);
            }

            //--59
            protected override void showItem(int position, global::ContentReader.RowView rowview)
            {
                // Reads only the title; position comes from the list and must be below the array
                // length.
                var i  = this.relationItems [position];

                //データ行の構造の生成
                TitleHolder row = rowview.Tag as TitleHolder;
                // A recycled row view already carries its holder in Tag, so FindViewById runs only
                // the first time a row view is bound.
                if (row == null)
                {
                    row = new TitleHolder()
                        {
                            TitleView = rowview .FindViewById<global::ContentReader.TextView>(EmbeddedResourceReader.ReadInt32(42104)),
                        };
                    rowview.Tag = row;
                }
                //各データを表示する
                row.TitleView .Text   = i.title;
            }
        }
    }
}
