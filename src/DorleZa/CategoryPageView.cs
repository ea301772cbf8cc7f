using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;
using ContentReader;
using static ContentReader.DataFile;
using static ContentReader.DataFile.CategoryReader;
using App.Parsing;
using BaseAdapter = ContentReader.BaseAdapter;
using ListView = ContentReader.ListView;
using TextView = ContentReader.TextView;

namespace DorleZa
{
    /// <summary>
    /// Page of the category pager that shows a draggable list of category settings. Check box
    /// changes go straight into the adapter's array, and the array is written out again when the
    /// page is paused.
    /// </summary>
    public sealed class CategoryPageView : PagerPageView, IListRowListener
    {
        /// <summary>
        /// Scroll offset read back from saved text by the adapter constructor and applied to the
        /// list once the adapter is set.
        /// </summary>
        private struct ScrollPosition
        {
            public int FirstVisible;
            public int Top;
        }
        /// <summary>
        /// Adapter over the category setting array. Progress holds the row being dragged, and
        /// SetBounds moves it one swap at a time.
        /// </summary>
        private sealed class CategoryAdapter : BaseAdapter, IRangeControl, DragAdapter
        {
            public override bool Recycled
            {
                get
                {
                    return false;
                }
            }

            private int selectedno;
            public int Progress
            {
                get
                {
                    return selectedno;
                }
                set
                {
                    selectedno = value;
                }
            }

            private CategorySettingItem[] categorysettingitems = null;
            public CategorySettingItem[] SettingItems
            {
                get
                {
                    return categorysettingitems;
                }
            }

            protected override int getCount()
            {
                // With no array yet, the count comes from a stored resource value rather than from
                // an array length.
                return categorysettingitems == null ? EmbeddedResourceReader.ReadInt32(40504) : (int)CategorySettingItemLength.GetLength(categorysettingitems);
            }

            public bool IsUnloaded
            {
                get
                {
                    // Destroy puts the holder array in place, so this is true only after Destroy
                    // and before SetSettingItems hands in new data.
                    return categorysettingitems == CategorySettingArrayHolder.Value;
                }
            }

            /// <summary>
            /// Rebuilds the array and the scroll position from saved text. The text is a run of
            /// name/value pairs, and a BREAK entry closes each item. When paramreader or valuetext
            /// is null, the array stays null and the scroll position stays at its defaults.
            /// </summary>
            public CategoryAdapter(long uniqueid, AppParamReader paramreader, string valuetext, out ScrollPosition layoutparam) : base(uniqueid)
            {
                selectedno = EmbeddedResourceReader.ReadInt32(40580);
                layoutparam = new ScrollPosition();
                if (paramreader != null)
                {
                    if (valuetext != null)
                    {
                        bool visibleflg = EmbeddedResourceReader.ReadInt32(40584) != 0;
                        int textindex = EmbeddedResourceReader.ReadInt32(40588);
                        int textlength = valuetext.Length;
                        int sitecontentid = EmbeddedResourceReader.ReadInt32(40592);
                        int categorysettingitemno = EmbeddedResourceReader.ReadInt32(40596);
                        string category = StringHolder.Value;
                        // Assumes paramreader is an ApplicationExecuter, because the type tables
                        // are read from it.
                        ApplicationExecuter executer = paramreader as ApplicationExecuter;
                        do
                        {
                            int paramend = paramreader.indexofParam(valuetext, AppConstants.CharConstant51, textindex);
                            // The name between textindex and the next separator is looked up in
                            // the sorted name table, and the match gives the item type.
                            int paramitemtype = executer.PARAMITEMTYPES_INDEX[Codec.BinarySearchRange(executer.PARAMITEMTYPES_TEXT, valuetext, textindex, paramend - textindex)];
                            textindex = paramend + EmbeddedResourceReader.ReadInt32(40600);
                            // BREAK carries no value. It stores the fields gathered so far into
                            // the next slot and resets them for the next item.
                            if (paramitemtype == ApplicationExecuter.PARAMITEMTYPE_BREAK)
                            {
                                var categorysettingitem = new CategorySettingItem()
                                {
                                    visibleflg = visibleflg,
                                    sitecontentid = sitecontentid,
                                    category = category,
                                };
                                // COUNT must come before the first BREAK, or the array is still
                                // null at this point.
                                categorysettingitems[categorysettingitemno] = categorysettingitem;
                                categorysettingitemno += EmbeddedResourceReader.ReadInt32(40604);
                                visibleflg = EmbeddedResourceReader.ReadInt32(40608) != 0;
                                sitecontentid = EmbeddedResourceReader.ReadInt32(40612);
                                category = StringHolder.Value;
                            }
                            else
                            {
                                paramend = paramreader.indexofParam(valuetext, AppConstants.CharConstant50, textindex);
                                // Every other type has a value that runs up to the value
                                // terminator.
                                if (paramitemtype == ApplicationExecuter.PARAMITEMTYPE_COUNT)
                                {
                                    int count = Codec.ParseIntRange(valuetext, textindex, paramend);
                                    categorysettingitems = new CategorySettingItem[count];
                                }
                                else if (paramitemtype == ApplicationExecuter.PARAMITEMTYPE_VISIBLEFLG)
                                {
                                    // Only the exact "true" character sets the flag, and any other
                                    // character clears it.
                                    visibleflg = (valuetext[textindex] == AppConstants.FlagTrueChar);
                                }
                                else if (paramitemtype == ApplicationExecuter.PARAMITEMTYPE_SITECONTENTID)
                                {
                                    sitecontentid = Codec.ParseIntRange(valuetext, textindex, paramend);
                                }
                                else if (paramitemtype == ApplicationExecuter.PARAMITEMTYPE_CATEGORY)
                                {
                                    category = paramreader.substringParam(valuetext, textindex, paramend);
                                }
                                else if (paramitemtype == ApplicationExecuter.PARAMITEMTYPE_FIRSTVISIBLEPOSITION)
                                {
                                    layoutparam.FirstVisible = Codec.ParseIntRange(valuetext, textindex, paramend);
                                }
                                else if (paramitemtype == ApplicationExecuter.PARAMITEMTYPE_TOP)
                                {
                                    layoutparam.Top = Codec.ParseIntRange(valuetext, textindex, paramend);
                                }
                                // Skips past the terminator, so the next name starts at the
                                // following character.
                                textindex = paramend + EmbeddedResourceReader.ReadInt32(40616);
                            }
                        }
                        while (textindex < textlength);
                        NotifyDataSetChanged();
                    }
                }
            }

            /// <summary>
            /// Writes text in the same layout the constructor reads back. The order is COUNT first,
            /// then VISIBLEFLG, SITECONTENTID and CATEGORY followed by a BREAK for each item, and
            /// the scroll position last. Nothing is written when createflg is false.
            /// </summary>
            public void SaveState(AppParamReader paramreader, ListView listview, bool createflg)
            {
                if (createflg)
                {
                    ApplicationExecuter executer = paramreader as ApplicationExecuter;
                    if (categorysettingitems != null)
                    {
                        paramreader.append(executer.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_COUNT]);
                        paramreader.append(AppConstants.CharConstant51);
                        paramreader.append((int)CategorySettingItemLength.GetLength(categorysettingitems));
                        paramreader.append(AppConstants.CharConstant50);
                        for (int i = EmbeddedResourceReader.ReadInt32(40508), count = (int)CategorySettingItemLength.GetLength(categorysettingitems); i < count; i += EmbeddedResourceReader.ReadInt32(40512))
                        {
                            var categorysettingitem = categorysettingitems[i];
                            paramreader.append(executer.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_VISIBLEFLG]);
                            paramreader.append(AppConstants.CharConstant51);
                            paramreader.append(categorysettingitem.visibleflg ? AppConstants.FlagTrueChar : AppConstants.CharConstant07);
                            paramreader.append(AppConstants.CharConstant50);
                            paramreader.append(executer.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_SITECONTENTID]);
                            paramreader.append(AppConstants.CharConstant51);
                            paramreader.append(categorysettingitem.sitecontentid);
                            paramreader.append(AppConstants.CharConstant50);
                            paramreader.append(executer.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_CATEGORY]);
                            paramreader.append(AppConstants.CharConstant51);
                            // The category text goes through convertParam so that separator
                            // characters inside it cannot split the entry when it is read back.
                            paramreader.append(executer.convertParam(categorysettingitem.category));
                            paramreader.append(AppConstants.CharConstant50);
                            paramreader.append(executer.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_BREAK]);
                            paramreader.append(AppConstants.CharConstant51);
                        }
                    }
                    // The scroll position is saved only when rows are on screen, because the
                    // offset comes from the top of the first child view.
                    if (listview.ChildCount > EmbeddedResourceReader.ReadInt32(40516))
                    {
                        paramreader.append(executer.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_FIRSTVISIBLEPOSITION]);
                        paramreader.append(AppConstants.CharConstant51);
                        paramreader.append(listview.FirstVisiblePosition);
                        paramreader.append(AppConstants.CharConstant50);
                        paramreader.append(executer.PARAMITEMTYPES_TEXT[ApplicationExecuter.PARAMITEMTYPE_TOP]);
                        paramreader.append(AppConstants.CharConstant51);
                        paramreader.append(listview.GetChildAt(EmbeddedResourceReader.ReadInt32(40520)).Top);
                        paramreader.append(AppConstants.CharConstant50);
                    }
                }
            }

            /// <summary>
            /// Replaces the whole array, usually with freshly loaded data, and redraws the rows.
            /// </summary>
            public void SetSettingItems(ListView listview, CategorySettingItem[] category_setting_items)
            {
                this.categorysettingitems = category_setting_items;
                NotifyDataSetChanged(listview);
            }

            /// <summary>
            /// After the base cleanup, the array is set to the holder value so that IsUnloaded
            /// reports the page as unloaded.
            /// </summary>
            public override void Destroy(ListView view)
            {
                base.Destroy(view);
                categorysettingitems = CategorySettingArrayHolder.Value;
            }

            protected override int getItemLayoutId(int position)
            {
                return EmbeddedResourceReader.ReadInt32(40524);
            }

            /// <summary>
            /// Rows are reused. The holder caches child view lookups in the row tag, so
            /// FindViewById runs once for each row view.
            /// </summary>
            protected override void showItem(int position, RowView rowview)
            {
                var item = categorysettingitems[position];
                RowHolder holder = rowview.Tag as RowHolder;
                if (holder == null)
                {
                    holder = new RowHolder()
                    {
                        checkBox = rowview.FindViewById<CheckRowView>(EmbeddedResourceReader.ReadInt32(40528)),
                        label = rowview.FindViewById<TextView>(EmbeddedResourceReader.ReadInt32(40532)),
                        layout = rowview.FindViewById<LinearLayout>(EmbeddedResourceReader.ReadInt32(40536)),
                        image = rowview.FindViewById<ImageRowView>(EmbeddedResourceReader.ReadInt32(40540)),
                    };
                    rowview.Tag = holder;
                }
                holder.checkBox.setChecked(item.visibleflg);
                holder.label.Text = item.category;
                // Rows up to a set position show a different check box and handle visibility from
                // the rows after it, so those leading rows look fixed.
                if (position <= EmbeddedResourceReader.ReadInt32(40544))
                {
                    holder.checkBox.Visibility = (ViewStates)EmbeddedResourceReader.ReadInt32(40548);
                    holder.layout.Visibility = (ViewStates)EmbeddedResourceReader.ReadInt32(40552);
                }
                else
                {
                    holder.checkBox.Visibility = (ViewStates)EmbeddedResourceReader.ReadInt32(40556);
                    holder.layout.Visibility = (ViewStates)EmbeddedResourceReader.ReadInt32(40560);
                }
                holder.image.setBitmapResource(EmbeddedResourceReader.ReadInt32(40564));
                // The row being dragged gets its own visibility. TranslationY is reset because a
                // reused row may still carry the offset of a drag.
                if (selectedno == position)
                {
                    rowview.Visibility = (ViewStates)EmbeddedResourceReader.ReadInt32(40572);
                }
                else
                {
                    rowview.Visibility = (ViewStates)EmbeddedResourceReader.ReadInt32(40568);
                }
                rowview.TranslationY = EmbeddedResourceReader.ReadSingle(40576);
            }

            public void SetVisibleFlag(int position, bool flg)
            {
                categorysettingitems[position].visibleflg = flg;
            }

            /// <summary>
            /// Swaps two neighbouring items while dragging. The dragged row index follows the item
            /// to pos2 so the hidden row moves with it.
            /// </summary>
            public void SetBounds(int pos1, int pos2)
            {
                CategorySettingItem temp = categorysettingitems[pos1];
                categorysettingitems[pos1] = categorysettingitems[pos2];
                categorysettingitems[pos2] = temp;
                selectedno = pos2;
                NotifyDataSetChanged();
            }

            /// <summary>
            /// Cleared when the drag ends: no row counts as dragged any more, so the row is shown
            /// again when it is next bound.
            /// </summary>
            public bool IsSnap
            {
                set
                {
                    if (!value)
                    {
                        selectedno = EmbeddedResourceReader.ReadInt32(40580);
                    }
                }
            }

            /// <summary>
            /// Row view holder. Run swaps each field for a holder value so the holder stops
            /// pointing at the row's child views.
            /// </summary>
            private sealed class RowHolder : Java.Lang.Object, IRunnableDisposable
            {
                public CheckRowView checkBox;
                public TextView label;
                public LinearLayout layout;
                public ImageRowView image;

                public void Run()
                {
                    checkBox = CheckRowViewHolder.Value;
                    label = TextViewHolder.Value;
                    layout = LinearLayoutHolder.Value;
                    image = ImageRowViewHolder.Value;
                }
            }
        }

        public CategoryPageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public CategoryPageView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        /// <summary>
        /// The adapter has to be built before SetSelectionFromTop, because the restored position
        /// only means something once the saved items are in the list.
        /// </summary>
        public override void initialize(AppParamReader paramreader, string valuetext)
        {
            base.initialize(paramreader, valuetext);
            var listview = FindViewById<DraggableListView>(EmbeddedResourceReader.ReadInt32(0));
            listview.HeaderPosition = EmbeddedResourceReader.ReadInt32(4);
            listview.LayoutSortId = EmbeddedResourceReader.ReadInt32(8);
            ScrollPosition layoutparam;
            listview.Adapter = new CategoryAdapter(listview.UniqueId, paramreader, valuetext, out layoutparam);
            listview.Invalidate(); 
            listview.SetSelectionFromTop(layoutparam.FirstVisible, layoutparam.Top);
        }

        /// <summary>
        /// Handles only the pager-write result. It loads the new items and hides the shared loading
        /// view, but only while this page is the visible page in the category view. Returns true
        /// when the result is handled.
        /// </summary>
        public override bool displayResult(int displayresulttype, long uniqueid, object value)
        {
            if (displayresulttype == TopPageView.TopPagerAdapter.DISPLAYRESULTTYPE_PAGER_WRITE)
            {
                var listview = FindViewById<ListView>(Resource.Id.lstView);
                var viewpager = Activity.FindViewParentById<ViewPager>(this, Resource.Id.vpgView);
                var adapter = listview.Adapter as CategoryAdapter;
                // The value is assumed to be a CategorySettingItem array.
                adapter.SetSettingItems(listview, (CategorySettingItem[])value);
                if ((viewpager.Adapter as TopPageView.TopPagerAdapter).ViewType == TopPageView.TopPagerAdapter.VIEWTYPE_CATEGORY)
                {
                    if (viewpager.CurrentItem == this.Position)
                    {
                        Activity.FindViewParentChildById<LoadingView>(viewpager, Resource.Id.viwLoading).hide();
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// The base receives a holder reader, so only this page's own state is written into the
        /// given reader.
        /// </summary>
        public override void pause(AppParamReader paramreader)
        {
            base.pause(AppParamReaderHolder.Value);
            saveCache(paramreader, true);
        }

        public override void saveCache(AppParamReader paramreader, bool pauseflg)
        {
            var listview = FindViewById<ListView>(EmbeddedResourceReader.ReadInt32(36));
            var adapter = listview.Adapter as CategoryAdapter;
            adapter.SaveState(paramreader, listview, pauseflg);
        }

        /// <summary>
        /// True from the time the adapter is destroyed until new data arrives through
        /// displayResult.
        /// </summary>
        public bool IsLoading
        {
            get
            {
                var listview = FindViewById<ListView>(EmbeddedResourceReader.ReadInt32(40));
                return (listview.Adapter as CategoryAdapter).IsUnloaded;
            }
        }

        public CategorySettingItem[] CategorySettingItems
        {
            get
            {
                var listview = FindViewById<ListView>(EmbeddedResourceReader.ReadInt32(44));
                return (listview.Adapter as CategoryAdapter).SettingItems;
            }
        }

        public void OnRowClick(ListView view, int position)
        {
        }

        public void OnRowLongClick(ListView view, int position)
        {
        }

        /// <summary>
        /// Only the model changes here, and the row is not redrawn because the check box already
        /// shows the new state.
        /// </summary>
        public void OnCheckChange(ListView view, int position, bool @checked)
        {
            (view.Adapter as CategoryAdapter).SetVisibleFlag(position, @checked);
        }
    }
}
