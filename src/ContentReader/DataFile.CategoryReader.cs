/*
 * Keeps the category settings in a text data file and derives the visible category list from them.
 * getCategorySettingItems parses the file into CategorySettingItem records, or builds a default
 * list of CategoryCount entries through ResolveCategory when the file is missing or empty. output
 * compares a current CategoryItem array with the settings and returns null when nothing visible
 * changed; otherwise it rebuilds the array and rewrites the file. addCategory makes an ID visible
 * or appends it, then rewrites the file. Both writers emit each record as Gamma, Beta, Alpha
 * tag/value pairs, the order the parser depends on.
 */
using Android.Content;
using Android.OS;
using Android.Preferences;
using App.Parsing;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace ContentReader
{
    public static partial class DataFile
    {
        public sealed partial class CategoryReader : ParamReader
        {
            #region メソッド

            /// <summary>
            /// 有効カテゴリ一覧取得
            /// </summary>
            /// <param name="categoryitems">対象カテゴリ</param>
            /// <param name="categorysettingitems">対象カテゴリ設定一覧</param>
            /// <returns>有効なカテゴリ一覧</returns>
            public CategoryItem[] output(CategoryItem[] categoryitems, CategorySettingItem[] categorysettingitems)
            {
                // Becomes true when a visible setting's ID differs from the CategoryItem at the
                // same position, or when there are more visible settings than current items.
                bool changeflg = false;

                // 取得カテゴリ数
                int length = 0;

                // First pass: counts the visible settings and compares them in order against
                // categoryitems; once changeflg is set, only the count continues. Example: items
                // [1, 2] with visible settings [1, 2, 5] set changeflg at the third setting,
                // because length 2 is past the array end.
                for (int i = 0, ie = categorysettingitems.Length; i < ie; i++)
                {
                    // カテゴリ設定
                    CategorySettingItem item = categorysettingitems[i];

                    if (item.visibleflg)
                    {
                        if (!changeflg)
                        {
                            if (length >= categoryitems.Length || categoryitems[length].sitecontentid != item.sitecontentid)
                            {
                                changeflg = true;
                            }
                        }
                        length++;
                    }
                }

                // Nothing has changed only when every visible ID matched in order and the counts
                // are equal. Items [1, 2, 3] against visible [1, 2] keep changeflg false but fail
                // the count check, so the list is rebuilt. A null return also skips the file
                // write.
                if (!changeflg)
                {
                    if (length == categoryitems.Length)
                    {
                        return null;
                    }
                }

                // The incoming array is replaced, not edited; the caller gets the new one as the
                // return value.
                categoryitems = new CategoryItem[length];

                StringBuilder buffer = new StringBuilder();

                // Reset so that the second pass reuses length as the write index into the new
                // array.
                length = 0;

                // Second pass: fills the new array with visible settings in settings order and
                // serializes each kept setting as three pairs. These are tagNames[CodeGamma] with
                // the flag character, tagNames[CodeBeta] with the invariant-culture ID, and
                // tagNames[CodeAlpha] with the category passed through convertParam. Each tag is
                // followed by CharConstant51 and each value by CharConstant50.
                for (int i = 0, ie = categorysettingitems.Length; i < ie; i++)
                {
                    // カテゴリ設定
                    CategorySettingItem item = categorysettingitems[i];

                    if (item.visibleflg)
                    {
                        // カテゴリ
                        CategoryItem categoryitem = new CategoryItem { sitecontentid = item.sitecontentid, category = item.category };

                        categoryitems[length++] = categoryitem;
                    }
                    else
                    {
                        // A hidden setting whose ID lies within
                        // CategoryConfig.MinPageSize..MaxPageSize inclusive is left out of the
                        // file, so the next getCategorySettingItems no longer returns it. Hidden
                        // settings outside that range are kept and written with the CharConstant07
                        // flag.
                        if (item.sitecontentid >= CategoryConfig.MinPageSize && item.sitecontentid <= CategoryConfig.MaxPageSize)
                        {
                            continue;
                        }
                    }

                    // カテゴリ
                    buffer.Append(tagNames[CodeGamma]);
                    buffer.Append(AppConstants.CharConstant51);
                    buffer.Append(item.visibleflg ? AppConstants.FlagTrueChar : AppConstants.CharConstant07);
                    buffer.Append(AppConstants.CharConstant50);
                    buffer.Append(tagNames[CodeBeta]);
                    buffer.Append(AppConstants.CharConstant51);
                    buffer.Append(item.sitecontentid.ToString(CultureInfo.InvariantCulture));
                    buffer.Append(AppConstants.CharConstant50);
                    buffer.Append(tagNames[CodeAlpha]);
                    buffer.Append(AppConstants.CharConstant51);
                    buffer.Append(convertParam(item.category));
                    buffer.Append(AppConstants.CharConstant50);
                }

                string value = buffer.ToString();

                buffer.Length = 0;

                // ファイルに書き込み
                FileOperations.SaveTextAtomicAsync(dataDirectory + DATAFILES_TEXT[DATAFILEINDEX_CATEGORY], value,
                        EmbeddedResourceReader.ReadInt32(44772) != 0);

                // Holds only the visible categories, in the same order as their settings.
                return categoryitems;
            }
            /// <summary>
            /// カテゴリ設定取得
            /// </summary>
            /// <param name="sitecontentid">コンテンツID</param>
            /// <param name="output">カテゴリ名</param>
            /// <returns>設定値</returns>
            private int ResolveCategory(int sitecontentid, out string output)
            {
                // 格納値
                int resultvalue = EmbeddedResourceReader.ReadInt32(44776);

                // Maps a default-list position to the value stored as that entry's sitecontentid
                // and to its label. Position 0, and each position equal to CategoryCount minus a
                // resource value, get a fixed value from resources or CategoryConfig; any other
                // position maps to itself. output stays null unless a branch or the switch below
                // sets it.
                output = null;

                if (sitecontentid == 0)
                {
                    // デフォルト設定
                    resultvalue = EmbeddedResourceReader.ReadInt32(44780);
                }
                else if (sitecontentid == CategoryCount - EmbeddedResourceReader.ReadInt32(44784))
                {
                    resultvalue = CategoryConfig.InitialCapacity;
                    output = App.Context.GetString(EmbeddedResourceReader.ReadInt32(44788));
                }
                else if (sitecontentid == CategoryCount - EmbeddedResourceReader.ReadInt32(44792))
                {
                    resultvalue = CategoryConfig.TimeoutSeconds;
                    output = App.Context.GetString(EmbeddedResourceReader.ReadInt32(44796));
                }
                else if (sitecontentid == CategoryCount - EmbeddedResourceReader.ReadInt32(44800))
                {
                    resultvalue = CategoryConfig.RetryLimit;
                    output = App.Context.GetString(EmbeddedResourceReader.ReadInt32(44804));
                }
                else if (sitecontentid == CategoryCount - EmbeddedResourceReader.ReadInt32(44808))
                {
                    resultvalue = CategoryConfig.BufferSize;
                    output = App.Context.GetString(EmbeddedResourceReader.ReadInt32(44812));
                }
                else if (sitecontentid == CategoryCount - EmbeddedResourceReader.ReadInt32(44816))
                {
                    resultvalue = CategoryConfig.ColumnWidth;
                    output = App.Context.GetString(EmbeddedResourceReader.ReadInt32(44820));
                }
                else if (sitecontentid == CategoryCount - EmbeddedResourceReader.ReadInt32(44824))
                {
                    resultvalue = CategoryConfig.GrowthFactor;
                    output = App.Context.GetString(EmbeddedResourceReader.ReadInt32(44828));
                }
                else
                {
                    // Positions without a special value keep their own number. For example, entry
                    // 12 gets sitecontentid 12 unless 12 equals one of the CategoryCount-relative
                    // positions.
                    resultvalue = sitecontentid;
                }

                // Runs after the chain, so for positions 0 through 9 the label chosen here
                // replaces any label set above. Other positions keep the chain's label, or null
                // when only the else branch applied.
                switch (sitecontentid)
                {
                    case 0:
                        output = App.Context.GetString(EmbeddedResourceReader.ReadInt32(44832));
                        break;
                    case 1:
                        output = App.Context.GetString(EmbeddedResourceReader.ReadInt32(44836));
                        break;
                    case 2:
                        output = App.Context.GetString(EmbeddedResourceReader.ReadInt32(44840));
                        break;
                    case 3:
                        output = App.Context.GetString(EmbeddedResourceReader.ReadInt32(44844));
                        break;
                    case 4:
                        output = App.Context.GetString(EmbeddedResourceReader.ReadInt32(44848));
                        break;
                    case 5:
                        output = App.Context.GetString(EmbeddedResourceReader.ReadInt32(44852));
                        break;
                    case 6:
                        output = App.Context.GetString(EmbeddedResourceReader.ReadInt32(44856));
                        break;
                    case 7:
                        output = App.Context.GetString(EmbeddedResourceReader.ReadInt32(44860));
                        break;
                    case 8:
                        output = App.Context.GetString(EmbeddedResourceReader.ReadInt32(44864));
                        break;
                    case 9:
                        output = App.Context.GetString(EmbeddedResourceReader.ReadInt32(44868));
                        break;
                }
                // In getCategorySettingItems this value, not the position, becomes the entry's
                // sitecontentid.
                return resultvalue;
            }
            /// <summary>
            /// カテゴリ追加
            /// </summary>
            /// <param name="sitecontentid">コンテンツID</param>
            /// <param name="category">カテゴリ名</param>
            /// <param name="categorysettingitems">カテゴリ設定一覧</param>
            /// <returns>カテゴリを追加できた場合はtrue</returns>
            public bool addCategory(int sitecontentid, string category, out CategorySettingItem[] categorysettingitems)
            {
                bool flg = false;

                bool visibleflg = false;

                // Starts from the settings as stored in the file, or from the default list when
                // the file is empty, not from any list the caller holds.
                CategorySettingItem[] items = getCategorySettingItems();

                categorysettingitems = null;

                // 追加対象のカテゴリ設定検索
                for (int i = 0, ie = items.Length; i < ie; i++)
                {
                    // カテゴリ設定
                    CategorySettingItem item = items[i];

                    // Only the first setting with a matching ID is considered.
                    if (item.sitecontentid == sitecontentid)
                    {
                        flg = true;
                        // An already visible category counts as found but unchanged, which leads
                        // to a false return below without rewriting the file.
                        if (item.visibleflg)
                        {
                            break;
                        }
                        // Records that a hidden entry was switched to visible, the only found case
                        // that goes on to rewrite the file.
                        visibleflg = true;
                        // 表示するように変更
                        item.visibleflg = true;
                        break;
                    }
                }

                // When the ID is not found, a new visible setting is appended, unless the list
                // already has MaxCategoryCount or more entries.
                if (!flg)
                {
                    // 追加対象が見つからない場合

                    if (items.Length >= CategoryConfig.MaxCategoryCount)
                    {
                        // これ以上カテゴリを追加できない場合
                        return false;
                    }

                    // New categories go to the end of the list and are visible from the start.
                    CategorySettingItem item1 = new CategorySettingItem();

                    visibleflg = true;

                    item1.sitecontentid = sitecontentid;
                    item1.category = category;
                    item1.visibleflg = true;

                    // カテゴリ設定追加
                    Array.Resize(ref items, items.Length + 1);
                    items[items.Length - 1] = item1;
                }
                else if (!visibleflg)
                {
                    // Reached when the ID was found and was already visible.
                    return false;
                }

                StringBuilder buffer = new StringBuilder();

                // Uses the same record layout as output, but writes every setting, including
                // hidden ones in the page-size range.
                for (int i = 0, ie = items.Length; i < ie; i++)
                {
                    // カテゴリ設定
                    CategorySettingItem item = items[i];

                    // カテゴリ
                    buffer.Append(tagNames[CodeGamma]);
                    buffer.Append(AppConstants.CharConstant51);
                    buffer.Append(item.visibleflg ? AppConstants.FlagTrueChar : AppConstants.CharConstant07);
                    buffer.Append(AppConstants.CharConstant50);
                    buffer.Append(tagNames[CodeBeta]);
                    buffer.Append(AppConstants.CharConstant51);
                    buffer.Append(item.sitecontentid.ToString(CultureInfo.InvariantCulture));
                    buffer.Append(AppConstants.CharConstant50);
                    buffer.Append(tagNames[CodeAlpha]);
                    buffer.Append(AppConstants.CharConstant51);
                    buffer.Append(convertParam(item.category));
                    buffer.Append(AppConstants.CharConstant50);
                }

                string value = buffer.ToString();

                buffer.Length = 0;

                // ファイルに書き込み
                FileOperations.SaveTextAtomicAsync(dataDirectory + DATAFILES_TEXT[DATAFILEINDEX_CATEGORY], value,
                        EmbeddedResourceReader.ReadInt32(44936) != 0);

                // The out parameter stays null on every false return. It is set to the full list,
                // hidden entries included, only after the write has been requested.
                categorysettingitems = items;

                return true;
            }
            /// <summary>
            /// カテゴリ設定一覧の取得
            /// </summary>
            /// <returns>カテゴリ設定一覧</returns>
            public CategorySettingItem[] getCategorySettingItems()
            {
                // Reads the category data file; both flags passed to the reader come from
                // resources.
                string value = FileOperations.ReadTextFile(dataDirectory + DATAFILES_TEXT[DATAFILEINDEX_CATEGORY],
                        EmbeddedResourceReader.ReadInt32(44944) != 0, EmbeddedResourceReader.ReadInt32(44948) != 0);

                CategorySettingItem[] items = CategorySettingArrayHolder.Value;

                // A missing or empty file falls back to a default list of CategoryCount entries,
                // which is not written to the file here.
                if (value == null || value.Length == 0)
                {
                    items = new CategorySettingItem[CategoryCount];

                    for (int i = 0, ie = items.Length; i < ie; i++)
                    {
                        // All default entries share one visibility flag read from resources.
                        CategorySettingItem item = new CategorySettingItem { visibleflg = EmbeddedResourceReader.ReadInt32(44956) != 0 };

                        // The position i is passed, not an ID; ResolveCategory turns it into the
                        // entry's sitecontentid and fills its category label.
                        item.sitecontentid = ResolveCategory(i, out item.category);

                        items[i] = item;
                    }

                    return items;
                }

                // visibleflg and key_sitecontentid carry pending values between tags. A record is
                // completed only when its CodeAlpha tag is reached, so its Gamma and Beta pairs
                // must come first, as the writers emit them. If a record lacks one of them, the
                // value from the previous record is reused.
                bool visibleflg = false;

                int index = 0, last = value.Length;

                int key_sitecontentid = 0;

                List<CategorySettingItem> settingitems = new List<CategorySettingItem>();

                // Each pass reads one tag/value pair. The tag runs up to CharConstant51 and is
                // looked up in tagNames, then mapped through LabelCodes; the value runs up to the
                // next CharConstant50. The loop is entered only with a non-empty value, because
                // the empty case returned above.
                do
                {
                    // パラメータ名の終了位置取得
                    int nextindex = indexofParam(value, AppConstants.CharConstant51, index);

                    // 現在位置のパラメータ名取得
                    int id = LabelCodes[Codec.FindExactRange(tagNames, value, index, nextindex - index)];

                    // パラメータ値開始位置
                    index = nextindex + EmbeddedResourceReader.ReadInt32(44976);

                    // パラメータ値終了位置
                    nextindex = indexofParam(value, AppConstants.CharConstant50, index);

                    // Only the first character of the value is checked; anything other than
                    // FlagTrueChar reads as hidden.
                    if (id == CodeGamma)
                    {
                        // v(visibleflg)
                        visibleflg = value[index] == AppConstants.FlagTrueChar;
                    }
                    else if (id == CodeBeta)
                    {
                        // sitecontentid
                        key_sitecontentid = Codec.ParseIntRange(value, index, nextindex);
                    }
                    else if (id == CodeAlpha)
                    {
                        // category
                        CategorySettingItem item = new CategorySettingItem
                        {
                            visibleflg = visibleflg,
                            sitecontentid = key_sitecontentid,
                            category = substringParam(value, index, nextindex),
                        };

                        // カテゴリ設定
                        settingitems.Add(item);
                    }

                    // パラメータ値終了位置の項目区切りの文字列を飛ばす
                    index = nextindex + EmbeddedResourceReader.ReadInt32(44980);

                } while (index < last);

                // Settings come back in file order, one for each CodeAlpha pair. The category text
                // is read back with substringParam from what the writers emitted through
                // convertParam.
                items = settingitems.ToArray();

                settingitems.Clear();

                return items;
            }

            #endregion
        }
    }
}
