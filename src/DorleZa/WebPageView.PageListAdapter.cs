/*
 * Prepares the pager's options menu before it is shown, and holds the page list adapter, whose
 * array of ContentParamItem entries is either parsed from a parameter string or handed in
 * directly. Integer constants such as start indices, steps, flags and menu item ids are read
 * through EmbeddedResourceReader.ReadInt32 at fixed offsets instead of being written inline. The
 * parsing constructor walks the string field by field, gathers values into locals, and commits one
 * item whenever a break field appears. Selection is an index into the array, set by hash lookup or
 * by GetItem2; ResetCache copies it into currentIndex, which GetItem2 then uses to shift
 * positions.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.Views;

using ContentReader;
using static ContentReader.CityHash;
using static ContentReader.DataFile;

using App.Parsing;

using ContentParamItem = ContentReader.DataFile.TitleContentParamReader.ContentParamItem;

namespace DorleZa
{
	public sealed partial class WebPageView : PagerPageView, IWebViewListener, IListRowListener
	{
		/// <summary>
		/// Runs the base implementation first. The main items are updated only when no overlay web
		/// view is open, while the item looked up at the end is updated in every case.
		/// </summary>
		public override void
		beforeShowMenu(IMenu menu)
		{
			base.beforeShowMenu(menu);

			// openmenu is reassigned to each item whose submenu is touched next, so each SubMenu
			// call acts on the item found just before it.
			IMenuItem openmenu = MenuItemHolder.Value;
			if (overlayWebView == null) {
				// The item's visibility is set only when no download is active and the entry count
				// passes a threshold. It copies ShowNext from the entry found by counting back
				// from the end of pageEntries.
				if (activeDownloadId == 0L) {
					if (EmbeddedResourceReader.ReadInt32(3040) < pageEntries.Count) {
						menu.FindItem(EmbeddedResourceReader.ReadInt32(3044)).
							SetVisible(pageEntries[pageEntries.Count - EmbeddedResourceReader.ReadInt32(3048)].ShowNext);
					}
				}
				menu.FindItem(EmbeddedResourceReader.ReadInt32(3052)).
					SetVisible(EmbeddedResourceReader.ReadInt32(3056) != 0);
				menu.FindItem(EmbeddedResourceReader.ReadInt32(3060)).
					SetVisible(EmbeddedResourceReader.ReadInt32(3064) != 0);
				menu.FindItem(EmbeddedResourceReader.ReadInt32(3068)).
					SetVisible(EmbeddedResourceReader.ReadInt32(3072) != 0);
				openmenu = menu.FindItem(EmbeddedResourceReader.ReadInt32(3076));
				openmenu.SetVisible(EmbeddedResourceReader.ReadInt32(3080) != 0);
				menu.FindItem(EmbeddedResourceReader.ReadInt32(3084)).
					SetVisible(EmbeddedResourceReader.ReadInt32(3088) != 0);
				menu.FindItem(EmbeddedResourceReader.ReadInt32(3092)).
					SetVisible(EmbeddedResourceReader.ReadInt32(3096) != 0);
				// GetItem picks a submenu item by position, using RowSpan as the index, so RowSpan
				// must be below the submenu's item count.
				openmenu.SubMenu.GetItem(CategoryConfig.RowSpan).
					SetChecked(EmbeddedResourceReader.ReadInt32(3100) != 0);
				openmenu = menu.FindItem(EmbeddedResourceReader.ReadInt32(3104));
				// Each boolean setting is turned into 0 or 1 and compared with a stored integer,
				// so a stored value other than 0 or 1 leaves the item unchecked.
				openmenu.SubMenu.FindItem(EmbeddedResourceReader.ReadInt32(3108)).
					SetChecked((CategoryConfig.IsCategoryEnabled ? 1 : 0) == EmbeddedResourceReader.ReadInt32(3112));
				openmenu.SubMenu.FindItem(EmbeddedResourceReader.ReadInt32(3116)).
					SetChecked((CategoryConfig.IsPagerSwipeEnabled ? 1 : 0) == EmbeddedResourceReader.ReadInt32(3120));
				openmenu.SetVisible(EmbeddedResourceReader.ReadInt32(3124) != 0);
			}
			openmenu = menu.FindItem(EmbeddedResourceReader.ReadInt32(3128));
			// ScreenOrientationType is used as a submenu position in the same way as RowSpan
			// above.
			openmenu.SubMenu.GetItem(CategoryConfig.ScreenOrientationType).
				SetChecked(EmbeddedResourceReader.ReadInt32(3132) != 0);
			openmenu.SetVisible(EmbeddedResourceReader.ReadInt32(3136) != 0);
		}

		/// <summary>
		/// Plain mutable record of one page; in this file beforeShowMenu reads only ShowNext from
		/// it.
		/// </summary>
		internal sealed class
		PageEntry
		{
			public bool ShowNext;
			public bool IsPinned;
			public bool IsRead;
			public bool IsFavorite;
			public bool IsHidden;
			public int Rank;
			public int Score;
			public int Position;
			public long Timestamp;
			public uint128 PrimaryHash;
			public uint128 FirstHash;
			public uint128 DomainHash;
			public string Url;
			public string Referer;
			public string Title;
			public string DomainName;
			public string ThumbnailUrl;
			public string Summary;
			public string Author;
			public string Category;
			public string Source;
			public string Language;
		}

		private sealed class
		CategoryItem2
		{
			public int Index;
			public string Label;
		}

		private sealed partial class PageListAdapter :
				BaseAdapter
		{
			/// <summary>
			/// Holds bitmaps keyed by 128-bit hash; ResetCache destroys each one before clearing,
			/// so the cache owns its entries.
			/// </summary>
			private Dictionary<uint128, Bitmap> bitmapCache =
				new Dictionary<uint128, Bitmap>();

			/// <summary>
			/// Snapshot of selectedIndex taken by ResetCache; GetItem2 shifts every position at or
			/// after it by a fixed offset.
			/// </summary>
			private int currentIndex;
			/// <summary>
			/// Index into items; set by the hash constructor, by SelectByHash and on every GetItem2
			/// call, and zero by default.
			/// </summary>
			private int selectedIndex;
			private long sessionId;
			private long endId;
			/// <summary>
			/// Stays null until assigned; the parsing constructor allocates it only when it meets a
			/// count field.
			/// </summary>
			private ContentParamItem[] items;

			/// <summary>
			/// Each pass finds the end of a field name with indexofParam and maps the name to a
			/// type code. Non-break fields then read a value up to a second terminator. Values
			/// build up in the workinfo locals until a break field stores them as one item.
			/// </summary>
			public
			PageListAdapter(
				long buff,
				long sdcardid,
				long datano,
				AppParamReader loader,
				string appparamstr)
				:
				base(buff)
			{
				bool memberflg = EmbeddedResourceReader.ReadInt32(42024) != 0;
				bool videoflg = EmbeddedResourceReader.ReadInt32(42028) != 0;
				int i = EmbeddedResourceReader.ReadInt32(42032);
				int max = appparamstr.Length;
				int workinfo_localid = EmbeddedResourceReader.ReadInt32(42036);
				int workinfo_bodylength = EmbeddedResourceReader.ReadInt32(42040);
				int last_updatedate = EmbeddedResourceReader.ReadInt32(42044);
				int index = EmbeddedResourceReader.ReadInt32(42048);
				uint128 workinfo_hash = default(uint128);
				uint128 workinfo_firsthash = default(uint128);
				uint128 workinfo_domainhash = default(uint128);
				string workinfo_url = StringHolder.Value;
				string workinfo_referer = StringHolder.Value;
				string workinfo_title = StringHolder.Value;
				string workinfo_domainname = StringHolder.Value;
				string workinfo_postthumbnailimageurl = StringHolder.Value;

				// loader has to be an ApplicationExecuter, because executer is used below without
				// a null check.
				ApplicationExecuter executer = loader as ApplicationExecuter;
				sessionId = sdcardid;
				endId = datano;
				do {
					int endid =
						loader.indexofParam(appparamstr,
							AppConstants.CharConstant51, i);
					// The name text between i and endid is found by binary search in
					// PARAMITEMTYPES_TEXT, and the position found indexes the parallel
					// PARAMITEMTYPES_INDEX table.
					int paramtype =
						executer.PARAMITEMTYPES_INDEX[Codec.BinarySearchRange(executer.
							PARAMITEMTYPES_TEXT, appparamstr, i, endid - i)];
					// A break field carries no value, so i moves only past the name terminator.
					i = endid +
						EmbeddedResourceReader.ReadInt32(42052);
					if (paramtype == ApplicationExecuter.
									PARAMITEMTYPE_BREAK)
					{
						ContentParamItem trafi =
							new ContentParamItem();
						trafi.memberflg = memberflg;
						trafi.videoflg = videoflg;
						trafi.localid = workinfo_localid;
						trafi.bodylength = workinfo_bodylength;
						trafi.hash = workinfo_hash;
						trafi.firsthash = workinfo_firsthash;
						trafi.domainhash = workinfo_domainhash;
						trafi.url = workinfo_url;
						trafi.referer = workinfo_referer;
						trafi.title = workinfo_title;
						trafi.domainname = workinfo_domainname;
						trafi.thumbnailimageurl = workinfo_postthumbnailimageurl;
						trafi.updatedate = last_updatedate;
						// items must already have been allocated by a count field and have room at
						// index.
						items[index] = trafi;
						index += EmbeddedResourceReader.ReadInt32(42056);
						// The locals are reset here, so any field not given again before the next
						// break takes the reset value instead of carrying over.
						memberflg = EmbeddedResourceReader.ReadInt32(42060) != 0;
						videoflg = EmbeddedResourceReader.ReadInt32(42064) != 0;
						workinfo_localid = EmbeddedResourceReader.ReadInt32(42068);
						workinfo_bodylength = EmbeddedResourceReader.ReadInt32(42072);
						last_updatedate = EmbeddedResourceReader.ReadInt32(42076);
						workinfo_hash = default(uint128);
						workinfo_firsthash = default(uint128);
						workinfo_domainhash = default(uint128);
						workinfo_url = StringHolder.Value;
						workinfo_referer = StringHolder.Value;
						workinfo_title = StringHolder.Value;
						workinfo_postthumbnailimageurl = StringHolder.Value;
						workinfo_domainname = StringHolder.Value;
					} else {
						// Value fields end at a terminator character that differs from the one
						// ending names.
						endid = loader.indexofParam(appparamstr,
							AppConstants.CharConstant50, i);
						if (paramtype == ApplicationExecuter.
								PARAMITEMTYPE_COUNT)
						{
							// A second count field would replace the array and drop stored items,
							// while index keeps its place.
							items =
								new ContentParamItem[Codec.ParseIntRange(
									appparamstr, i, endid)];
						} else if (paramtype == ApplicationExecuter.
											PARAMITEMTYPE_MEMBERFLG)
						{
							// The flag is true only when the first character of the value is
							// FlagTrueChar; any other text makes it false.
							memberflg =
								(appparamstr[i] ==
									AppConstants.FlagTrueChar);
						} else if (paramtype == ApplicationExecuter.
									PARAMITEMTYPE_VIDEOFLG)
						{
							videoflg =
								(appparamstr[i] ==
									AppConstants.FlagTrueChar);
						} else if (paramtype == ApplicationExecuter.
									PARAMITEMTYPE_LOCALID)
						{
							workinfo_localid =
								Codec.ParseIntRange(appparamstr,
									i, endid);
						} else if (paramtype == ApplicationExecuter.
									PARAMITEMTYPE_BODYLENGTH)
						{
							workinfo_bodylength =
								Codec.ParseIntRange(appparamstr,
									i, endid);
						} else if (paramtype == ApplicationExecuter.
									PARAMITEMTYPE_HASH)
						{
							// The hex text in the range is packed into bytes to build the 128-bit
							// hash; the two hash branches below work the same way.
							workinfo_hash =
								new uint128(Codec.PackHexBytesRange(appparamstr,
									i, endid));
						} else if (paramtype == ApplicationExecuter.
									PARAMITEMTYPE_FIRSTHASH)
						{
							workinfo_firsthash =
								new uint128(Codec.PackHexBytesRange(appparamstr,
									i, endid));
						} else if (paramtype == ApplicationExecuter.
									PARAMITEMTYPE_DOMAINHASH)
						{
							workinfo_domainhash =
								new uint128(Codec.PackHexBytesRange(appparamstr,
									i, endid));
						} else if (paramtype == ApplicationExecuter.
									PARAMITEMTYPE_URL)
						{
							// Text values come from loader.substringParam instead of a plain
							// Substring.
							workinfo_url =
								loader.substringParam(appparamstr,
									i, endid);
						} else if (paramtype == ApplicationExecuter.
									PARAMITEMTYPE_REFERER)
						{
							workinfo_referer =
								loader.substringParam(appparamstr,
									i, endid);
						} else if (paramtype == ApplicationExecuter.
									PARAMITEMTYPE_TITLE)
						{
							workinfo_title =
								loader.substringParam(appparamstr,
									i, endid);
						} else if (paramtype == ApplicationExecuter.
									PARAMITEMTYPE_DOMAINNAME)
						{
							workinfo_domainname =
								loader.substringParam(appparamstr,
									i, endid);
						} else if (paramtype == ApplicationExecuter.
									PARAMITEMTYPE_THUMBNAILIMAGEURL)
						{
							workinfo_postthumbnailimageurl =
								loader.substringParam(appparamstr,
									i, endid);
						} else if (paramtype == ApplicationExecuter.
									PARAMITEMTYPE_UPDATEDATE)
						{
							last_updatedate =
								Codec.ParseIntRange(appparamstr,
									i, endid);
						}
						// Moves past the value terminator; a field of an unknown type is skipped
						// this way, because no branch matches it.
						i = endid +
							EmbeddedResourceReader.ReadInt32(42080);
					}
				} while(i < max);
				// Tells the list to re-read its rows once all items are parsed.
				NotifyDataSetChanged();
			}

			/// <summary>
			/// Keeps a reference to paramitems, and selectedIndex stays at zero.
			/// </summary>
			public
			PageListAdapter(
				long buff,
				long sdcardid,
				long datano,
				ContentParamItem[] paramitems)
				:
				base(buff)
			{
				sessionId = sdcardid;
				endId = datano;
				items = paramitems;
			}

			/// <summary>
			/// Selects the first item, from the loop's start index, whose hash equals hash; if none
			/// matches, selectedIndex stays at zero.
			/// </summary>
			public
			PageListAdapter(
				long buff,
				long sdcardid,
				long datano,
				uint128 hash,
				ContentParamItem[] paramitems)
				:
				base(buff)
			{
				sessionId = sdcardid;
				endId = datano;
				items = paramitems;
				var count = items.Length;
				for (var i = EmbeddedResourceReader.ReadInt32(42084); i < count; i += EmbeddedResourceReader.ReadInt32(42088))
				{
					if (items[i].hash.Equals(hash))
					{
						selectedIndex = i;
						return;
					}
				}
			}

			/// <summary>
			/// Returns the live array, so callers' changes to it are seen by the adapter.
			/// </summary>
			public ContentParamItem[]
			GetItems()
			{
				return items;
			}

			/// <summary>
			/// Positions below currentIndex map directly to array indices; the others are shifted
			/// by a fixed offset. For example, with currentIndex 3, position 2 gives index 2, while
			/// position 3 gives 3 plus the offset. The result also becomes selectedIndex.
			/// </summary>
			public ContentParamItem
			GetItem2(int position)
			{
				selectedIndex = position < currentIndex ?
								position :
								position + EmbeddedResourceReader.ReadInt32(41804);
				return items[selectedIndex];
			}

			/// <summary>
			/// Linear scan; selectedIndex is left unchanged when no hash matches.
			/// </summary>
			public void
			SelectByHash(uint128 hash)
			{
				var count = items.Length;
				for (var i = EmbeddedResourceReader.ReadInt32(41808); i < count; i += EmbeddedResourceReader.ReadInt32(41812))
				{
					if (items[i].hash.Equals(hash))
					{
						selectedIndex = i;
						return;
					}
				}
			}

			/// <summary>
			/// Frees the cached bitmaps, then fixes currentIndex to the current selection before
			/// notifying aview, so the new shift point is in place when the list re-reads its
			/// positions.
			/// </summary>
			public void
			ResetCache(ListView aview)
			{
				if (bitmapCache != null) {
					foreach(Bitmap image in bitmapCache.Values)
					{
						image.Destroy(EmbeddedResourceReader.ReadInt32(41816) != 0);
					}
					bitmapCache.Clear();
				}
				currentIndex = selectedIndex;
				NotifyDataSetChanged(aview);
			}

			/// <summary>
			/// Reports the array length less a fixed constant; items must not be null.
			/// </summary>
			protected override int
			getCount()
			{
				return items.Length - EmbeddedResourceReader.ReadInt32(41820);
			}
		}
	}
}
