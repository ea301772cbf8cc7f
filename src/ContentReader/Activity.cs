/*
 * Hosts a stack of page views inside one root view group, restores that stack after the activity
 * is recreated, and pools row views for lists. addPage inflates a layout, attaches it to the root
 * and pushes a random unique id onto mUniqueIdList; the last id in that list marks the current
 * page, which goBack pops and the menu and lookup methods consult. saveCache writes the version,
 * the time and every page's layout name and parameters into the AppParamReader as
 * key/separator/value text, and OnCreate parses that text back into pages only when the
 * process-wide App.Instance state shows a reload. Resume, pause, destroy and async save results
 * act only when App.Instance.ActivityUniqueId still equals this instance's mUniqueId, so a stale
 * instance cannot overwrite the shared state. The row pool hands out inflated RowView objects per
 * list id and layout, reusing detached ones that recycleRowView has flagged.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using App.Parsing;

namespace ContentReader
{
    /// <summary>
    /// Base activity that subclasses specialise by overriding the layout, menu, version and
    /// AppParamReader members; the page stack and lifecycle handling live here.
    /// </summary>
    public class Activity : Android.App.Activity
    {
        /// <summary>
        /// Fresh random id given to each instance in OnCreate and published to
        /// App.Instance.ActivityUniqueId; the can* checks and displayResult compare the two to tell
        /// whether this instance is still the live one.
        /// </summary>
        private long mUniqueId = 0;
        public long UniqueId { get { return mUniqueId; } }
        /// <summary>
        /// Rotating cursor into mRecycleRowViewList used by getRowView so each search resumes after
        /// the previous position instead of at the front.
        /// </summary>
        private int mRecycleRowViewIndex = EmbeddedResourceReader.ReadInt32(38012);
        /// <summary>
        /// Ids of the pages in the order addPage pushed them; the last entry is the current page,
        /// and teardown walks the list from its end.
        /// </summary>
        private List<long> mUniqueIdList = new List<long>();
        /// <summary>
        /// Row view pool searched by getRowView, flagged by recycleRowView and emptied per list by
        /// removeRowView.
        /// </summary>
        private List<RowEntry> mRecycleRowViewList = new List<RowEntry>();
        #region "abstract property"
        /// <summary>
        /// Id of the view group that holds every page view; every lookup in this class calls
        /// FindViewById with it, so it must exist in the ActivityLayoutId layout.
        /// </summary>
        protected virtual int ViewRootId { get { return EmbeddedResourceReader.ReadInt32(37592); } }
        /// <summary>
        /// Layout passed to SetContentView in OnCreate before any page is added.
        /// </summary>
        protected virtual int ActivityLayoutId { get { return EmbeddedResourceReader.ReadInt32(37596); } }
        /// <summary>
        /// Page pushed when nothing was restored in OnCreate and after an expired pause in
        /// OnResumeSub.
        /// </summary>
        protected virtual int TopPageLayoutId { get { return EmbeddedResourceReader.ReadInt32(37600); } }
        /// <summary>
        /// Menu resource inflated by OnCreateOptionsMenu; a value of 0 means no menu is inflated.
        /// </summary>
        protected virtual int MenuId { get { return EmbeddedResourceReader.ReadInt32(37604); } }
        /// <summary>
        /// Written as the VERSION entry by saveCache; OnCreate drops a saved stack whose version
        /// differs from this value.
        /// </summary>
        protected virtual int ApplicationVersion { get { return EmbeddedResourceReader.ReadInt32(37608); } }
        public virtual AdView AdViewSmall { get { return null; } }
        public virtual AdView AdViewBig { get { return null; } }
        #endregion
        #region "function"
        /// <summary>
        /// Pushes a new page: inflates the layout without a parent, tags it with its layout id and
        /// a new unique id, attaches it to the root, records the id, then applies the optional
        /// param item before initialize runs.
        /// </summary>
        public void addPage(int layoutid, PageView.ParamItem paramitem = null)
        {
            long uniqueid = Codec.UniqueRandomLong();
            // The inflater is looked up through GetSystemService with a name from ResourceStrings,
            // and the parent is ViewGroupHolder.Value; the page is attached to the root explicitly
            // afterwards.
            PageView pageview = PageViewCast.AsPageView(LayoutInflaterCaster.AsLayoutInflater(this.GetSystemService(ResourceStrings.ReadString(54))).Inflate(layoutid, ViewGroupHolder.Value));
            pageview.LayoutId = layoutid;
            pageview.UniqueId = uniqueid;
            this.FindViewById<ViewGroup>(ViewRootId).AddView(pageview);
            // The id is appended only after the view is attached, so the list order matches the
            // order of pages in the root.
            mUniqueIdList.Add(uniqueid);
            if (paramitem != null)
            {
                pageview.setParamItem(paramitem);
            }
            pageview.initialize(null, StringHolder.Value);
        }
        /// <summary>
        /// Restore variant used by OnCreate: instead of a param item it hands the reader and the
        /// page's saved parameter text to initialize.
        /// </summary>
        public void addPage(int layoutid, AppParamReader paramreader, string valuetext)
        {
            long uniqueid = Codec.UniqueRandomLong();
            PageView pageview = PageViewCast.AsPageView(LayoutInflaterCaster.AsLayoutInflater(this.GetSystemService(ResourceStrings.ReadString(54))).Inflate(layoutid, ViewGroupHolder.Value));
            pageview.LayoutId = layoutid;
            pageview.UniqueId = uniqueid;
            this.FindViewById<ViewGroup>(ViewRootId).AddView(pageview);
            mUniqueIdList.Add(uniqueid);
            pageview.initialize(paramreader, valuetext);
        }
        /// <summary>
        /// Asks each page child of the root, in child order, to resolve the id;
        /// PageView.getPageView may answer for a nested page, and the first non-null answer wins,
        /// otherwise null.
        /// </summary>
        public PageView getPageView(long uniqueid)
        {
            ViewGroup root = this.FindViewById<ViewGroup>(ViewRootId);
            for (int i = EmbeddedResourceReader.ReadInt32(37612), len = root.ChildCount; i < len; i += EmbeddedResourceReader.ReadInt32(37616))
            {
                PageView target = PageViewCast.AsPageView(root.GetChildAt(i));
                if (target != null)
                {
                    PageView item;
                    item = target.getPageView(uniqueid);
                    if (item != null)
                    {
                        return item;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Same search keyed by an int system id; a caller passing an int value reaches this
        /// overload, so a unique id must be passed as a long to reach the other one.
        /// </summary>
        public PageView getPageView(int systemid)
        {
            ViewGroup root = this.FindViewById<ViewGroup>(ViewRootId);
            for (int i = EmbeddedResourceReader.ReadInt32(37620), len = root.ChildCount; i < len; i += EmbeddedResourceReader.ReadInt32(37624))
            {
                PageView target = PageViewCast.AsPageView(root.GetChildAt(i));
                if (target != null)
                {
                    PageView item;
                    item = target.getPageView(systemid);
                    if (item != null)
                    {
                        return item;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Resolves the current page: takes the id at a fixed offset from the end of mUniqueIdList,
        /// finds the root child carrying that id and returns that child's own getCurrentPageView
        /// result, which can be a nested page; null when the list is too short or no child matches.
        /// </summary>
        public PageView getCurrentPageView()
        {
            if (mUniqueIdList != null)
            {
                if (mUniqueIdList.Count > EmbeddedResourceReader.ReadInt32(37628))
                {
                    long uniqueid = mUniqueIdList[mUniqueIdList.Count - EmbeddedResourceReader.ReadInt32(37632)];
                    ViewGroup root = this.FindViewById<ViewGroup>(ViewRootId);
                    for (int i = EmbeddedResourceReader.ReadInt32(37636), len = root.ChildCount; i < len; i += EmbeddedResourceReader.ReadInt32(37640))
                    {
                        PageView target = PageViewCast.AsPageView(root.GetChildAt(i));
                        if (target != null)
                        {
                            if (target.UniqueId == uniqueid)
                            {
                                return target.getCurrentPageView();
                            }
                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Same walk as getCurrentPageView but yields the resolved page's LayoutId; when the
        /// matching child has no current page the loop stops and the resource-defined fallback id
        /// is returned.
        /// </summary>
        public int getCurrentPageViewLayoutId()
        {
            if (mUniqueIdList != null)
            {
                if (mUniqueIdList.Count > EmbeddedResourceReader.ReadInt32(37644))
                {
                    long uniqueid = mUniqueIdList[mUniqueIdList.Count - EmbeddedResourceReader.ReadInt32(37648)];
                    ViewGroup root = this.FindViewById<ViewGroup>(ViewRootId);
                    for (int i = EmbeddedResourceReader.ReadInt32(37652), len = root.ChildCount; i < len; i += EmbeddedResourceReader.ReadInt32(37656))
                    {
                        PageView target = PageViewCast.AsPageView(root.GetChildAt(i));
                        if (target != null)
                        {
                            if (target.UniqueId == uniqueid)
                            {
                                PageView item;
                                item = target.getCurrentPageView();
                                if (item == null)
                                {
                                    break;
                                }
                                return item.LayoutId;
                            }
                        }
                    }
                }
            }
            return EmbeddedResourceReader.ReadInt32(37660);
        }
        #endregion
        /// <summary>
        /// Receives results posted through App.displayResult; the only case handled is the
        /// save-cache request queued by saveCacheAsync, and the save runs only if the app is not
        /// marked destroyed and this instance is still the one whose id was current.
        /// </summary>
        public virtual bool displayResult(int displayresulttype, long uniqueid, object value)
        {
            if (displayresulttype == CategoryConfig.SaveCacheResultType)
            {
                //GCで消えていたときは処理をしない
                if (!App.Instance.Destroyed)
                {
                    //非同期の処理と同一クラスのインスタンス
                    if (App.Instance.ActivityUniqueId == mUniqueId)
                    {
                        saveCache(EmbeddedResourceReader.ReadInt32(37664) != 0);
                    }
                }
            }
            return EmbeddedResourceReader.ReadInt32(37668) != 0;
        }
        //スマートフォンの回転でリロードされた
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            //スマートフォンの回転は再構築不要
            bool again = App.Instance.ActivityUniqueId == EmbeddedResourceReader.ReadInt32(37672);
            bool createflg = EmbeddedResourceReader.ReadInt32(37676) != 0;
            mUniqueId = Codec.UniqueRandomLong();
            App.Instance.Destroyed = EmbeddedResourceReader.ReadInt32(37680) != 0;
            App.Instance.ActivityUniqueId = mUniqueId;
            App.Instance.Activity = this;
            App.Instance.PauseActivity = ActivityHolder.Value;
            // The content view is set before initialize and addPage, since both depend on
            // FindViewById finding the root view group.
            SetContentView(ActivityLayoutId);
            // Create your application here
            initialize();
            AppParamReader apr = AppParamReader;
            if (again)
            {
                String param = apr.read();
                if (param != null)
                {
                    int i = EmbeddedResourceReader.ReadInt32(37684);
                    int len1 = param.Length;
                    int pageid = EmbeddedResourceReader.ReadInt32(37688);
                    String layout = StringHolder.Value;
                    String addparam = StringHolder.Value;
                    //完了しましたなどの１回だけ表示をひっくり返されても表示しない
                    apr.delete();
                    // Parses text shaped like KEY sep51 VALUE sep50 … BREAK sep51, as written by
                    // saveCache: the key is located with a binary search over PARAMITEMTYPES_TEXT
                    // and mapped to its type through PARAMITEMTYPES_INDEX, then i moves past the
                    // key separator.
                    do
                    {
                        int p1 = apr.indexofParam(param, AppConstants.CharConstant51, i);
                        int param1item = apr.PARAMITEMTYPES_INDEX[Codec.BinarySearchRange(apr.PARAMITEMTYPES_TEXT, param, i, p1 - i)];
                        i = p1 + EmbeddedResourceReader.ReadInt32(37692);
                        //画面構成保存
                        if (param1item == ContentReader.AppParamReader.PARAMITEMTYPE_BREAK)
                        {
                            createflg = EmbeddedResourceReader.ReadInt32(37696) != 0;
                            addPage(App.Context.Resources.GetIdentifier(layout, AppConstants.StringConstant30, App.Context.PackageName), apr, addparam);
                            pageid = EmbeddedResourceReader.ReadInt32(37700);
                            layout = StringHolder.Value;
                            addparam = StringHolder.Value;
                        }
                        //通常の保存
                        else
                        {
                            // Every entry other than BREAK carries a value that runs up to the
                            // next CharConstant50 separator.
                            p1 = apr.indexofParam(param, AppConstants.CharConstant50, i);
                            if (param1item == ContentReader.AppParamReader.PARAMITEMTYPE_VERSION)
                            {
                                // saveCache writes VERSION before any page, so a version mismatch
                                // stops parsing before anything has been pushed.
                                if (ApplicationVersion == Codec.ParseIntRange(param, i, p1))
                                {
                                }
                                else
                                {
                                    //最後の保存を破棄
                                    break;
                                }
                            }
                            else if (param1item == ContentReader.AppParamReader.PARAMITEMTYPE_UPDATEDATE)
                            {
                                // Keeps the save only while it is newer than now minus
                                // IntSetting06; with a window W and a save time T, the check
                                // passes while now − W < T and the save is discarded once now
                                // reaches T + W.
                                if (Codec.UnixTimeNow() - AppConstants.IntSetting06 < Codec.ParseIntRange(param, i, p1))
                                {
                                }
                                else
                                {
                                    //最後の保存を破棄
                                    break;
                                }
                            }
                            else if (param1item == ContentReader.AppParamReader.PARAMITEMTYPE_COUNT)
                            {
                                pageid = Codec.ParseIntRange(param, i, p1);
                            }
                            else if (param1item == ContentReader.AppParamReader.PARAMITEMTYPE_LAYOUT)
                            {
                                // Reads back the layout entry name that saveCache encoded with
                                // convertParam.
                                layout = apr.substringParam(param, i, p1);
                            }
                            else if (param1item == ContentReader.AppParamReader.PARAMITEMTYPE_PARAM)
                            {
                                // Reads back the page parameters that saveCache encoded with
                                // convertParam; this text goes to initialize when the BREAK entry
                                // arrives.
                                addparam = apr.substringParam(param, i, p1);
                            }
                            // Moves past the value separator so the next loop iteration starts on
                            // a key.
                            i = p1 + EmbeddedResourceReader.ReadInt32(37704);
                        }
                    } while (i < len1);
                }
            }
            else
            {
                //最後の保存を削除
                apr.delete();
            }
            // Falls back to the top page when no saved page was rebuilt.
            if (!createflg)
            {
                addPage(TopPageLayoutId);
            }
        }
        /// <summary>
        /// Hook for subclasses; runs after the content view exists and before any page is added or
        /// restored.
        /// </summary>
        protected virtual void initialize() { }
        /// <summary>
        /// Resume handling is gated by canResume, so a stale instance does not rewrite the shared
        /// App.Instance state.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            OnResumeSub(canResume());
        }
        /// <summary>
        /// Lets a subclass resume with its own flag in place of canResume; it calls the platform
        /// base directly, so the no-argument override is bypassed.
        /// </summary>
        protected virtual void OnResume(bool resumeflg)
        {
            base.OnResume();
            OnResumeSub(resumeflg);
        }
        /// <summary>
        /// When resumeflg is set and the recorded pause is older than the IntSetting06 window,
        /// every page is torn down and the stack restarts from the top page; in every resumeflg
        /// case this instance then becomes the active one and the pause time is cleared. Pages are
        /// resumed unless the stack was just rebuilt.
        /// </summary>
        private void OnResumeSub(bool resumeflg)
        {
            bool createpageview = EmbeddedResourceReader.ReadInt32(37708) != 0;
            ViewGroup root = this.FindViewById<ViewGroup>(ViewRootId);
            if (resumeflg)
            {
                //一時停止した時間を超えていたら削除
                if (App.Instance.PauseUpdateDate != 0)
                {
                    if (Codec.UnixTimeNow() - AppConstants.IntSetting06 >= App.Instance.PauseUpdateDate)
                    {
                        createpageview = EmbeddedResourceReader.ReadInt32(37712) != 0;
                        if (mUniqueIdList != null)
                        {
                            // Walks the ids from newest to oldest, destroying the matching root
                            // child for each; the inner loop breaks after RemoveViewAt because
                            // removal shifts the remaining children and invalidates len.
                            for (int i = mUniqueIdList.Count - EmbeddedResourceReader.ReadInt32(37716); i >= EmbeddedResourceReader.ReadInt32(37736); i -= EmbeddedResourceReader.ReadInt32(37732))
                            {
                                long uniqueid = mUniqueIdList[i];
                                for (int j = EmbeddedResourceReader.ReadInt32(37720), len = root.ChildCount; j < len; j += EmbeddedResourceReader.ReadInt32(37728))
                                {
                                    PageView target = PageViewCast.AsPageView(root.GetChildAt(j));
                                    if (target != null)
                                    {
                                        if (target.UniqueId == uniqueid)
                                        {
                                            // The view is detached from the root before Destroy
                                            // and Dispose run on it.
                                            root.RemoveViewAt(j);
                                            target.Destroy(EmbeddedResourceReader.ReadInt32(37724) != 0);
                                            target.Dispose();
                                            break;
                                        }
                                    }
                                }
                            }
                            mUniqueIdList.Clear();
                        }
                        // An expired stack must not be restored later, so the saved text is
                        // deleted as well.
                        AppParamReader.delete();
                        addPage(TopPageLayoutId);
                    }
                }
                App.Instance.Activity = this;
                App.Instance.PauseActivity = ActivityHolder.Value;
                // Resets the pause time so a later resume does not treat the old pause as expired.
                App.Instance.PauseUpdateDate = EmbeddedResourceReader.ReadInt32(37740);
                TimerQueue.WakeActive();
            }
            // A freshly rebuilt stack skips this, so only pages that survived the pause receive
            // resume().
            if (!createpageview)
            {
                for (int i = EmbeddedResourceReader.ReadInt32(37744), len1 = root.ChildCount; i < len1; i += EmbeddedResourceReader.ReadInt32(37748))
                {
                    PageView pageview = PageViewCast.AsPageView(root.GetChildAt(i));
                    if (pageview != null)
                    {
                        pageview.resume();
                    }
                }
            }
        }
        /// <summary>
        /// Subclasses need to return a reader: OnCreate, saveCache, OnResumeSub and OnDestroySub
        /// call methods on this value without a null check.
        /// </summary>
        protected virtual AppParamReader AppParamReader { get { return null; } }
        /// <summary>
        /// Pause handling is gated by canPause, the same instance check that resume uses.
        /// </summary>
        protected override void OnPause()
        {
            base.OnPause();
            OnPauseSub(canPause());
        }
        protected virtual void OnPause(bool pauseflg)
        {
            base.OnPause();
            OnPauseSub(pauseflg);
        }
        /// <summary>
        /// Saves the page stack in pause mode, stamps the pause time that OnResumeSub later
        /// compares against IntSetting06, and moves this instance from Activity to PauseActivity.
        /// </summary>
        private void OnPauseSub(bool pauseflg)
        {
            if (pauseflg)
            {
                saveCache(EmbeddedResourceReader.ReadInt32(37752) != 0);
                App.Instance.PauseUpdateDate = Codec.UnixTimeNow();
                App.Instance.Activity = ActivityHolder.Value;
                App.Instance.PauseActivity = this;
            }
        }
        /// <summary>
        /// Serializes the stack in the order OnCreate parses it: VERSION, UPDATEDATE and COUNT
        /// entries, then for each page child a LAYOUT entry, an optional PARAM entry and a BREAK
        /// marker, ending with output().
        /// </summary>
        public void saveCache(bool pauseflg)
        {
            //最後の画面情報保存
            AppParamReader apr = AppParamReader;
            ViewGroup root = this.FindViewById<ViewGroup>(ViewRootId);
            apr.append(apr.PARAMITEMTYPES_TEXT[ContentReader.AppParamReader.PARAMITEMTYPE_VERSION]);
            apr.append(AppConstants.CharConstant51);
            apr.append(ApplicationVersion);
            apr.append(AppConstants.CharConstant50);
            apr.append(apr.PARAMITEMTYPES_TEXT[ContentReader.AppParamReader.PARAMITEMTYPE_UPDATEDATE]);
            apr.append(AppConstants.CharConstant51);
            apr.append(Codec.UnixTimeNow());
            apr.append(AppConstants.CharConstant50);
            apr.append(apr.PARAMITEMTYPES_TEXT[ContentReader.AppParamReader.PARAMITEMTYPE_COUNT]);
            apr.append(AppConstants.CharConstant51);
            apr.append(root.ChildCount);
            apr.append(AppConstants.CharConstant50);
            for (int i = EmbeddedResourceReader.ReadInt32(37756), len = root.ChildCount; i < len; i += EmbeddedResourceReader.ReadInt32(37764))
            {
                PageView pageview = PageViewCast.AsPageView(root.GetChildAt(i));
                if (pageview != null)
                {
                    // Each page writes its state straight into apr; the text appended after
                    // paramlen is captured by getParam and then cut off by resetting Length, so it
                    // can be written again in escaped form inside a PARAM entry.
                    int paramlen = apr.Length;
                    string param = StringHolder.Value;
                    // pauseflg chooses between the page's pause() and saveCache() serializers.
                    if (pauseflg)
                    {
                        pageview.pause(apr);
                    }
                    else
                    {
                        pageview.saveCache(apr, EmbeddedResourceReader.ReadInt32(37760) != 0);
                    }
                    param = apr.getParam(paramlen);
                    apr.Length = paramlen;

                    apr.append(apr.PARAMITEMTYPES_TEXT[ContentReader.AppParamReader.PARAMITEMTYPE_LAYOUT]);
                    apr.append(AppConstants.CharConstant51);
                    // The layout is stored by resource entry name rather than numeric id; OnCreate
                    // turns the name back into an id with GetIdentifier.
                    apr.append(apr.convertParam(App.Context.Resources.GetResourceEntryName(pageview.LayoutId)));
                    apr.append(AppConstants.CharConstant50);
                    // When no parameter text was captured the PARAM entry is left out, and the
                    // restore then passes StringHolder.Value as the parameter text.
                    if (param != null)
                    {
                        apr.append(apr.PARAMITEMTYPES_TEXT[ContentReader.AppParamReader.PARAMITEMTYPE_PARAM]);
                        apr.append(AppConstants.CharConstant51);
                        apr.append(apr.convertParam(param));
                        apr.append(AppConstants.CharConstant50);
                    }
                    // The BREAK key and its separator end the page record and make OnCreate push
                    // the page.
                    apr.append(apr.PARAMITEMTYPES_TEXT[ContentReader.AppParamReader.PARAMITEMTYPE_BREAK]);
                    apr.append(AppConstants.CharConstant51);
                }
            }
            apr.output();
        }
        /// <summary>
        /// Shows or hides the action bar's up affordance; OnOptionsItemSelected routes one menu
        /// item id to goBack.
        /// </summary>
        public void setBackEnable(bool enabled)
        {
            ActionBar.SetDisplayHomeAsUpEnabled(enabled);
        }
        /// <summary>
        /// For the key code matching the resource value, goBack is tried first; when it reports
        /// false a resource-defined result is returned, otherwise the event falls through to the
        /// base handler.
        /// </summary>
        public override bool OnKeyDown([GeneratedEnum]Keycode keyCode, KeyEvent e)
        {
            if ((int)keyCode == EmbeddedResourceReader.ReadInt32(37768))
            {
                if (!goBack(EmbeddedResourceReader.ReadInt32(37772)))
                {
                    return EmbeddedResourceReader.ReadInt32(37776) != 0;
                }
            }
            return base.OnKeyDown(keyCode, e);
        }
        /// <summary>
        /// Pops the current page if it allows it and tells the page below which layout was left,
        /// with resulttype and the popped page's param item, then refreshes the menu for it.
        /// </summary>
        public bool goBack(int resulttype = 0)
        {
            if (mUniqueIdList != null)
            {
                if (mUniqueIdList.Count > EmbeddedResourceReader.ReadInt32(37780))
                {
                    // lastlayoutid keeps its initial value unless a page is actually removed; the
                    // check against 0 further down decides whether the page below is notified.
                    int lastlayoutid = EmbeddedResourceReader.ReadInt32(37784);
                    //前のページが破棄される前にパラメータを取っておく
                    long id = mUniqueIdList[mUniqueIdList.Count - EmbeddedResourceReader.ReadInt32(37788)];
                    PageView.ParamItem additem = null;
                    ViewGroup root = this.FindViewById<ViewGroup>(ViewRootId);
                    for (int i = EmbeddedResourceReader.ReadInt32(37792), len1 = root.ChildCount; i < len1; i += EmbeddedResourceReader.ReadInt32(37812))
                    {
                        PageView target = PageViewCast.AsPageView(root.GetChildAt(i));
                        if (target != null)
                        {
                            if (target.UniqueId == id)
                            {
                                // The current page can veto going back; the method then returns at
                                // once and nothing is removed.
                                if (!target.canBack())
                                {
                                    return EmbeddedResourceReader.ReadInt32(37796) != 0;
                                }
                                // The page is removed only while the stack is longer than this
                                // threshold, so the bottom page stays in place.
                                if (mUniqueIdList.Count > EmbeddedResourceReader.ReadInt32(37800))
                                {
                                    //最後以外が対象
                                    lastlayoutid = target.LayoutId;
                                    // Layout id and param item are read before Destroy and
                                    // Dispose, since the page object is finished after that.
                                    additem = target.getParamItem();
                                    root.RemoveViewAt(i);
                                    target.Destroy(EmbeddedResourceReader.ReadInt32(37804) != 0);
                                    target.Dispose();
                                    // Drops the last id so the next id from the end becomes the
                                    // current page.
                                    mUniqueIdList.RemoveAt(mUniqueIdList.Count - EmbeddedResourceReader.ReadInt32(37808));
                                }
                                break;
                            }
                        }
                    }
                    //戻れる時はリスト更新
                    if (lastlayoutid != 0)
                    {
                        if (mUniqueIdList.Count > EmbeddedResourceReader.ReadInt32(37816))
                        {
                            id = mUniqueIdList[mUniqueIdList.Count - EmbeddedResourceReader.ReadInt32(37820)];
                            for (int i = EmbeddedResourceReader.ReadInt32(37824), len1 = root.ChildCount; i < len1; i += EmbeddedResourceReader.ReadInt32(37832))
                            {
                                PageView target = PageViewCast.AsPageView(root.GetChildAt(i));
                                if (target != null)
                                {
                                    if (target.UniqueId == id)
                                    {
                                        // The nested current page of the new top page receives
                                        // OnActive, and refreshMenu is passed its layout id, which
                                        // matches getCurrentPageViewLayoutId so the menu is
                                        // rebuilt.
                                        PageView pageview = target.getCurrentPageView();
                                        pageview.OnActive(lastlayoutid, resulttype, additem);
                                        refreshMenu(pageview.LayoutId);
                                        return EmbeddedResourceReader.ReadInt32(37828) != 0;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return EmbeddedResourceReader.ReadInt32(37836) != 0;
        }
        /// <summary>
        /// Inflates the subclass menu only when MenuId is non-zero, then defers to the base.
        /// </summary>
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            int menuid = MenuId;
            if (menuid != 0)
            {
                MenuInflater.Inflate(menuid, menu);
            }
            return base.OnCreateOptionsMenu(menu);
        }

        /// <summary>
        /// Sets every item's visibility to one resource-defined flag, then lets the current page
        /// adjust the menu; the reset has to come first or the page's changes would be overwritten.
        /// </summary>
        public override bool OnPrepareOptionsMenu(IMenu menu)
        {
            base.OnPrepareOptionsMenu(menu);
            PageView pageview = getCurrentPageView();
            for (int i = EmbeddedResourceReader.ReadInt32(37840), len = menu.Size(); i < len; i += EmbeddedResourceReader.ReadInt32(37848))
            {
                menu.GetItem(i).SetVisible(EmbeddedResourceReader.ReadInt32(37844) != 0);
            }
            if (pageview != null)
            {
                pageview.beforeShowMenu(menu);
            }
            return EmbeddedResourceReader.ReadInt32(37852) != 0;
        }
        /// <summary>
        /// Rebuilds the options menu only when layoutid is the current page's layout, so a page
        /// that is not on top cannot trigger it; the return value tells which case occurred.
        /// </summary>
        public virtual bool refreshMenu(int layoutid)
        {
            if (getCurrentPageViewLayoutId() != layoutid)
            {
                return EmbeddedResourceReader.ReadInt32(37856) != 0;
            }
            InvalidateOptionsMenu();
            return EmbeddedResourceReader.ReadInt32(37860) != 0;
        }
        #region "Default refreshStyle"
        public void refreshStyle()
        {
            refreshStyleChild(this.FindViewById<ViewGroup>(ViewRootId));
        }
        /// <summary>
        /// Depth-first walk: a child passing the WidgetStateCast check gets refreshStyle, and any
        /// child that is a ViewGroup is then descended into, so a view can be both refreshed and
        /// searched.
        /// </summary>
        public void refreshStyleChild(ViewGroup view)
        {
            for (int i = EmbeddedResourceReader.ReadInt32(37864), len = view.ChildCount; i < len; i += EmbeddedResourceReader.ReadInt32(37868))
            {
                View child = view.GetChildAt(i);
                IStyleRefreshable irefresh;
                if ((irefresh = WidgetStateCast.AsWidgetState(child)) != null)
                {
                    irefresh.refreshStyle();
                }
                ViewGroup childviewgroup;
                if ((childviewgroup = ViewGroupCast.AsViewGroup(child)) != null)
                {
                    refreshStyleChild(childviewgroup);
                }
            }
        }
        #endregion
        /// <summary>
        /// Hook for subclasses that host ads; empty here.
        /// </summary>
        public virtual void refreshAd() { }
        /// <summary>
        /// One item id, read from resources, is routed to goBack as a back action; every other item
        /// goes to the current page first and only reaches the base when the page does not handle
        /// it.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == EmbeddedResourceReader.ReadInt32(37872))
            {
                if (!goBack(EmbeddedResourceReader.ReadInt32(37876)))
                {
                    return EmbeddedResourceReader.ReadInt32(37880) != 0;
                }
            }
            else
            {
                PageView pageview = getCurrentPageView();
                if (pageview != null)
                {
                    if (pageview.OnMenuItemSelected(item))
                    {
                        return EmbeddedResourceReader.ReadInt32(37884) != 0;
                    }
                }
            }
            return base.OnOptionsItemSelected(item);
        }
        /// <summary>
        /// Page teardown always runs; the destroy flag from canDestory only controls whether the
        /// shared App.Instance state is also released.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            OnDestroySub(canDestory());
        }
        protected virtual void OnDestroy(bool destoryflg)
        {
            base.OnDestroy();
            OnDestroySub(destoryflg);
        }
        /// <summary>
        /// Destroys pages from newest to oldest, breaking after each removal because the children
        /// shift, then clears the id list and replaces it with LongListHolder.Value.
        /// </summary>
        private void OnDestroySub(bool destoryflg)
        {
            //インスタンスにpageviewを格納しているので常にここを通る
            if (mUniqueIdList != null)
            {
                ViewGroup root = this.FindViewById<ViewGroup>(ViewRootId);
                for (int i = mUniqueIdList.Count - EmbeddedResourceReader.ReadInt32(37888); i >= EmbeddedResourceReader.ReadInt32(37908); i -= EmbeddedResourceReader.ReadInt32(37904))
                {
                    long uniqueid = mUniqueIdList[i];
                    for (int c = EmbeddedResourceReader.ReadInt32(37892), len = root.ChildCount; c < len; c += EmbeddedResourceReader.ReadInt32(37900))
                    {
                        PageView target = PageViewCast.AsPageView(root.GetChildAt(c));
                        if (target != null && target.UniqueId == uniqueid)
                        {
                            root.RemoveViewAt(c);
                            target.Destroy(EmbeddedResourceReader.ReadInt32(37896) != 0);
                            target.Dispose();
                            break;
                        }
                    }
                }
                mUniqueIdList.Clear();
                mUniqueIdList = LongListHolder.Value;
            }
            // Only the live instance deletes the saved stack, clears the App references and
            // releases the temporary objects, so a stale instance being destroyed after a newer
            // one has started leaves that newer state alone.
            if (destoryflg)
            {
                this.AppParamReader.delete();
                App.Instance.Activity = ActivityHolder.Value;
                App.Instance.PauseActivity = ActivityHolder.Value;
                App.Instance.releaseObjectTempWait(EmbeddedResourceReader.ReadInt32(37912) != 0);
            }
        }
        /// <summary>
        /// Returns the instance-id match while the app is not marked destroyed; once Destroyed is
        /// set the resource-defined result is returned.
        /// </summary>
        protected virtual bool canResume()
        {
            if (!App.Instance.Destroyed)
            {
                //非同期の処理と同一クラスのインスタンス
                return App.Instance.ActivityUniqueId == mUniqueId;
            }
            return EmbeddedResourceReader.ReadInt32(37916) != 0;
        }
        /// <summary>
        /// Same rule as canResume, applied to pausing.
        /// </summary>
        protected virtual bool canPause()
        {
            if (!App.Instance.Destroyed)
            {
                //非同期の処理と同一クラスのインスタンス
                return App.Instance.ActivityUniqueId == mUniqueId;
            }
            return EmbeddedResourceReader.ReadInt32(37920) != 0;
        }
        /// <summary>
        /// A stale instance gets the resource-defined refusal; the live one sets Destroyed, which
        /// from then on changes what canResume, canPause and displayResult decide.
        /// </summary>
        protected virtual bool canDestory()
        {
            if (App.Instance.ActivityUniqueId != mUniqueId)
            {
                return EmbeddedResourceReader.ReadInt32(37924) != 0;
            }
            App.Instance.Destroyed = EmbeddedResourceReader.ReadInt32(37928) != 0;
            return EmbeddedResourceReader.ReadInt32(37932) != 0;
        }
        /// <summary>
        /// しばらく使わないときに戻ってくる時もやり直すと思われるため、破棄しておく
        /// Activity.Finish時のみDestroyed=trueにしてOSがスマートフォンの回転時はbundleでインスタンス情報を保持してるみたい
        /// </summary>
        public override void Finish()
        {
            // Destroyed is set before base.Finish so that callbacks triggered by finishing already
            // see it.
            App.Instance.Destroyed = EmbeddedResourceReader.ReadInt32(37936) != 0;
            base.Finish();
        }

        #region "Default find view"
        /// <summary>
        /// Climbs the parent chain recursively and returns the first ancestor whose id matches,
        /// cast with as, so an ancestor of the wrong type yields null without the search
        /// continuing; reaching a parent that is not a ViewGroup yields default.
        /// </summary>
        public static T FindViewParentById<T>(View view, int id) where T : View
        {
            ViewGroup parent;
            if ((parent = ViewGroupCast.AsViewGroup(view.Parent)) == null)
            {
                return default(T);
            }
            if (parent.Id == id)
            {
                return (parent) as T;
            }
            return FindViewParentById<T>(parent, id);
        }
        /// <summary>
        /// Like FindViewParentById, but at each level it also checks the ancestor's direct
        /// children, so it can find a sibling of the view or of any of its ancestors; the ancestor
        /// itself is checked before its children.
        /// </summary>
        public static T FindViewParentChildById<T>(View view, int id) where T : View
        {
            ViewGroup parent;
            if ((parent = ViewGroupCast.AsViewGroup(view.Parent)) == null)
            {
                return default(T);
            }
            if (parent.Id == id)
            {
                return (parent) as T;
            }
            for (int i = EmbeddedResourceReader.ReadInt32(37940), len = parent.ChildCount; i < len; i += EmbeddedResourceReader.ReadInt32(37944))
            {
                View childview = parent.GetChildAt(i);
                if (childview.Id == id)
                {
                    return (childview) as T;
                }
            }
            return FindViewParentChildById<T>(parent, id);
        }
        /// <summary>
        /// Tests whether viewparent is somewhere in the parent chain of view by recursing upward; a
        /// null view or a missing parent ends the search with the resource-defined result.
        /// </summary>
        public static bool isParentView(View view, View viewparent)
        {
            if (view == null)
            {
                return EmbeddedResourceReader.ReadInt32(37948) != 0;
            }
            IViewParent parent = view.Parent;
            if (parent == null)
            {
                return EmbeddedResourceReader.ReadInt32(37952) != 0;
            }
            if (parent.Equals(viewparent))
            {
                return EmbeddedResourceReader.ReadInt32(37956) != 0;
            }
            return isParentView(ViewCaster.AsView(parent), viewparent);
        }
        #endregion
        /// <summary>
        /// Queues a save-cache request carrying the current ActivityUniqueId; it comes back through
        /// displayResult, which saves only if that id still belongs to the receiving instance.
        /// </summary>
        public static void saveCacheAsync()
        {
            //活動中なので表示結果を無効にしてキャッシュ保存する
            //スマートフォン回転したら使えない
            App.DisplayResultItem displayresult = new App.DisplayResultItem { displayresulttype = CategoryConfig.SaveCacheResultType, activityuniqueid = App.Instance.ActivityUniqueId };
            App.displayResult(displayresult);
        }
        #region "RowView"
        /// <summary>
        /// Pool entry tying an inflated row view to the list id and row layout it was made for;
        /// Reusable is only set by recycleRowView, and a new entry starts with the bool default of
        /// false.
        /// </summary>
        private sealed class RowEntry
        {
            public bool Reusable;
            public long ListId;
            public int RowLayoutId;
            public RowView RowView;
            /// <summary>
            /// Clears the list id and drops the row view; if the view is detached and its Tag
            /// passes the AdSlotCast check, the tag is cleared first and the slot is run and
            /// disposed.
            /// </summary>
            public void Release()
            {
                ListId = EmbeddedResourceReader.ReadInt32(52412);
                if (RowView != null)
                {
                    if (RowView.Parent == null)
                    {
                        IRunnableDisposable slot;
                        if ((slot = AdSlotCast.AsAdSlot(RowView.Tag)) != null)
                        {
                            RowView.Tag = JavaObjectHolder.Value;
                            slot.Run();
                            slot.Dispose();
                        }
                    }
                    RowView = RowViewHolder.Value;
                }
            }
        }
        public delegate void CheckedChangeDelegete(int layoutid, bool @checked);
        public delegate void TypeChangeDelegete(int layoutid, int type);
        /// <summary>
        /// Searches the pool once around, starting after the last cursor position, for an entry
        /// with the same list id and layout that is flagged reusable and has no parent; a hit
        /// updates the flags and returns the existing view, otherwise a new row is inflated, added
        /// to the pool and returned with recycled set from another flag.
        /// </summary>
        public RowView getRowView(long listid, int rowlayoutid, out bool recycled)
        {
            RowEntry item = null;
            for (int count = EmbeddedResourceReader.ReadInt32(37960), len = mRecycleRowViewList.Count; count < len; count += EmbeddedResourceReader.ReadInt32(37980))
            {
                // The cursor moves before each read and is reset once it reaches the pool size,
                // which also fixes a cursor left past the end after removeRowView shrinks the
                // pool.
                mRecycleRowViewIndex += EmbeddedResourceReader.ReadInt32(37964);
                if (mRecycleRowViewIndex >= len)
                {
                    mRecycleRowViewIndex = EmbeddedResourceReader.ReadInt32(37968);
                }
                item = mRecycleRowViewList[mRecycleRowViewIndex];
                //ConvertViewを再利用
                if (item.ListId == listid)
                {
                    if (item.RowLayoutId == rowlayoutid)
                    {
                        if (item.Reusable)
                        {
                            //Createは取得済みのConvertViewは再利用してはいけない
                            if (item.RowView.Parent == null)
                            {
                                recycled = EmbeddedResourceReader.ReadInt32(37972) != 0;
                                item.Reusable = EmbeddedResourceReader.ReadInt32(37976) != 0;
                                return item.RowView;
                            }
                        }
                    }
                }
            }
            recycled = EmbeddedResourceReader.ReadInt32(37984) != 0;
            item = new RowEntry { ListId = listid, RowLayoutId = rowlayoutid, RowView = RowViewCast.AsRowView(LayoutInflaterCaster.AsLayoutInflater(this.GetSystemService(ResourceStrings.ReadString(54))).Inflate(rowlayoutid, ViewGroupHolder.Value)) };
            mRecycleRowViewList.Add(item);
            return item.RowView;
        }
        /// <summary>
        /// Flags every pooled entry of the given list, so getRowView may hand their detached views
        /// out again.
        /// </summary>
        public void recycleRowView(long listid)
        {
            for (int i = EmbeddedResourceReader.ReadInt32(37988), len = mRecycleRowViewList.Count; i < len; i += EmbeddedResourceReader.ReadInt32(37996))
            {
                RowEntry item = mRecycleRowViewList[i];
                if (item.ListId == listid)
                {
                    item.Reusable = EmbeddedResourceReader.ReadInt32(37992) != 0;
                }
            }
        }
        /// <summary>
        /// Walks the pool from the end so that RemoveAt does not shift entries that have not been
        /// visited yet; each entry is released before it is removed.
        /// </summary>
        public void removeRowView(long listid)
        {
            for (int i = mRecycleRowViewList.Count - EmbeddedResourceReader.ReadInt32(38000); i >= EmbeddedResourceReader.ReadInt32(38008); i -= EmbeddedResourceReader.ReadInt32(38004))
            {
                RowEntry item = mRecycleRowViewList[i];
                if (item.ListId == listid)
                {
                    item.Release();
                    mRecycleRowViewList.RemoveAt(i);
                }
            }
        }
        #endregion
    }
}
