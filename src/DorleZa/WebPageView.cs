/*
 * Builds a paged content screen and starts loading content into it. Both constructors create the
 * child views, and one of two initialize overloads then configures them. The string overload
 * parses a key/value parameter text into PageEntry records, appends them to pageEntries and loads
 * one entry counted back from the end of that list. The overload taking ContentParamItem records
 * skips parsing and queues a content request built from a single item. Either initialize relies on
 * the lists and borders that InitializeViews created, so it must run after construction.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Provider;
using Android.Database;
using Android.Database.Sqlite;
using Android.Graphics.Drawables;
using Android.Text;
using Java.IO;
using Java.Lang;
using Java.Util;
using Java.Math;
using Java.Net;
using Java.Util.Zip;
using Java.Security;
using Android.Runtime;
using Java.Util.Concurrent;
using Android.Media;
using Android.Views.Animations;
using App.Parsing;
using ContentReader;
using static ContentReader.CityHash;
using static ContentReader.DataFile;
using Object=Java.Lang.Object;
using Integer=Java.Lang.Integer;
using Exception=Java.Lang.Exception;
using Character = Java.Lang.Character;

namespace DorleZa
{
  // WebPage画面
  public sealed partial class WebPageView :ContentReader.PagerPageView, IWebViewListener, IListRowListener
  {
    /// <summary>
    /// Set to a stored flag value by both initialize overloads, before any list or border is
    /// refreshed.
    /// </summary>
    private bool hasPendingRequest;
    private long activeDownloadId;
    private ViewGroup loadingContainer;
    private ContentReader.WebView mainWebView;
    private ContentReader.WebView secondaryWebView;
    private ContentReader.WebView overlayWebView;
    private ContentReader.ListView pageList;
    private ContentReader.ListView contentList;
    private ContentReader.BorderView topBorder;
    private ContentReader.BorderView bottomBorder;
    private ContentReader.BorderView sideBorder;
    private LinearLayout contentLayout;
    /// <summary>
    /// Receives every PageEntry parsed by the string initialize overload. Nothing shown here clears
    /// it, so each further call appends to what is already there, and the entry that gets loaded is
    /// picked relative to the new end.
    /// </summary>
    private List<PageEntry> pageEntries = new List<PageEntry>();
    private List<CategoryItem2> categoryItems = new List<CategoryItem2>();

    // コンストラクタ
    public WebPageView(Context context, IAttributeSet attrs) : base(context, attrs)
    {
      // Both constructors build the child views.
      InitializeViews();
    }
    // コンストラクタ
    public WebPageView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
    {
      InitializeViews();
    }
    // 読込み中ビュー
    public View LoadingView
    {
      // Returns the container inflated in InitializeViews, so it exists as soon as either
      // constructor finishes.
      get { return loadingContainer; }
    }
    // ビュー初期化
    private void InitializeViews()
    {
      //レイアウトインフレータ取得
      LayoutInflater inflater=(LayoutInflater)Context.GetSystemService(ResourceStrings.ReadString(54));
      //一覧ビュー
      contentList = new ContentReader.ListView(Context, AttributeSetHolder.Value);
      pageList = new ContentReader.ListView(Context, AttributeSetHolder.Value);
      //読込み中ビュー
      loadingContainer=(ViewGroup)inflater.Inflate(EmbeddedResourceReader.ReadInt32(1516),ViewGroupHolder.Value);
      //位置
      topBorder = (ContentReader.BorderView)inflater.Inflate(EmbeddedResourceReader.ReadInt32(1520), ViewGroupHolder.Value);
      bottomBorder = (ContentReader.BorderView)inflater.Inflate(EmbeddedResourceReader.ReadInt32(1524), ViewGroupHolder.Value);
      sideBorder = (ContentReader.BorderView)inflater.Inflate(EmbeddedResourceReader.ReadInt32(1528), ViewGroupHolder.Value);
      //ビデオビュー(リスト)
      contentLayout=new LinearLayout(Context, AttributeSetHolder.Value){LayoutParameters=new ViewGroup.LayoutParams(EmbeddedResourceReader.ReadInt32(1532), EmbeddedResourceReader.ReadInt32(1536))};
      // Stored dip amounts are added on top of the existing top and bottom padding. For example,
      // 8.0 with DipUnit 1.5 adds 12 pixels. The int cast truncates, so 2.5 × 1.5 = 3.75 adds only
      // 3.
      contentLayout.SetPadding(contentLayout.PaddingLeft, contentLayout.PaddingTop+(int)(EmbeddedResourceReader.ReadSingle(1540)*ContentReader.App.Instance.DipUnit),
        contentLayout.PaddingRight, contentLayout.PaddingBottom+(int)(EmbeddedResourceReader.ReadSingle(1544)*ContentReader.App.Instance.DipUnit));
      contentLayout.SetGravity((GravityFlags)EmbeddedResourceReader.ReadInt32(1548));
    }
    // パラメータ初期化
    public override void initialize(AppParamReader paramreader,string valuetext)
    {
      // The base initialize runs first, then AttachLists, and only after both are the current
      // activity and view ids registered with DownloadProcess.
      base.initialize(paramreader,valuetext);
      AttachLists();

      //現在ID設定
      //----------------------------------------------------------------------
      DownloadProcess.SetCurrentIds(ActivityCast.AsActivity(Context).UniqueId,UniqueId);

      //状態初期化
      //----------------------------------------------------------------------
      if(paramreader!=null && valuetext!=null)
      {
        // Every field below begins at a stored default. The parse loop overwrites a field only
        // when its key appears in the text.
        bool fit_existsflg=EmbeddedResourceReader.ReadInt32(1552)!=0,fitflg=EmbeddedResourceReader.ReadInt32(1556)!=0,memberflg=EmbeddedResourceReader.ReadInt32(1560)!=0;
        bool columnflg=EmbeddedResourceReader.ReadInt32(1564)!=0,videoflg=EmbeddedResourceReader.ReadInt32(1568)!=0,changecategoryflg=(byte)EmbeddedResourceReader.ReadInt32(1572)!=0;
        // fixcount is the total length of the text, and the loop stops once breakindex reaches or
        // passes it.
        int breakindex=EmbeddedResourceReader.ReadInt32(1576),fixcount = valuetext.Length;
        int localid = EmbeddedResourceReader.ReadInt32(1580), pageno = EmbeddedResourceReader.ReadInt32(1584);
        int index=EmbeddedResourceReader.ReadInt32(1588);
        int updatedate=EmbeddedResourceReader.ReadInt32(1592);long uniqueid=EmbeddedResourceReader.ReadInt32(1596);
        uint128 hash=new uint128(),firsthash = new uint128(), domainhash = new uint128();
        string url=StringHolder.Value,referer=StringHolder.Value,title=StringHolder.Value,domainname=StringHolder.Value,thumbnail_image_url = StringHolder.Value,cookie=StringHolder.Value,htmltext=StringHolder.Value,param=StringHolder.Value;
        ContentReader.DataFile.ApplicationExecuter executer = paramreader as ContentReader.DataFile.ApplicationExecuter;
        PageEntry[] additemdatas = PageEntryArrayHolder.Value;
        LayoutInflater inflater=(LayoutInflater)Context.GetSystemService(ResourceStrings.ReadString(54));
        do{

          //①==================================================
          //パラメータ解析
          int nextbreakindex=paramreader.indexofParam(valuetext,AppConstants.CharConstant51, breakindex);
          // The key runs from breakindex up to the next CharConstant51 separator. Its text is
          // binary-searched in PARAMITEMTYPES_TEXT, and the matching slot of PARAMITEMTYPES_INDEX
          // gives the item type.
          int paramitemtype = executer.PARAMITEMTYPES_INDEX[
            Codec.BinarySearchRange(executer.PARAMITEMTYPES_TEXT,valuetext,breakindex,nextbreakindex-breakindex)];
          // Moves past the key and its separator by a stored step, so breakindex now points at the
          // value or at the next key.
          breakindex=nextbreakindex+EmbeddedResourceReader.ReadInt32(1600);
          // A BREAK key closes the current record. The fields gathered so far become one
          // PageEntry, stored at slot index of the array that the most recent COUNT allocated.
          if(paramitemtype==ContentReader.DataFile.ApplicationExecuter.PARAMITEMTYPE_BREAK){
            PageEntry item=new PageEntry{ShowNext=fit_existsflg,IsPinned=fitflg,IsRead=memberflg,
              IsFavorite=columnflg,IsHidden=videoflg,Rank=localid,Score=pageno,Timestamp=uniqueid,PrimaryHash=hash,FirstHash=firsthash,DomainHash=domainhash,
              Url=url,Referer=referer,Title=title,DomainName=domainname,Summary=thumbnail_image_url,Author=cookie,Category=htmltext,Position=updatedate
            };
            additemdatas[index]=item;
            index+=EmbeddedResourceReader.ReadInt32(1604);

            // After a record is stored, the per-record fields go back to their stored defaults so
            // nothing carries into the next record. param and changecategoryflg are not reset
            // here, so they apply to the whole text and their last occurrence wins.
            fit_existsflg=EmbeddedResourceReader.ReadInt32(1608)!=0;fitflg=EmbeddedResourceReader.ReadInt32(1612)!=0;memberflg=EmbeddedResourceReader.ReadInt32(1616)!=0;
            columnflg=EmbeddedResourceReader.ReadInt32(1620)!=0;videoflg=EmbeddedResourceReader.ReadInt32(1624)!=0;
            localid=EmbeddedResourceReader.ReadInt32(1628);pageno=EmbeddedResourceReader.ReadInt32(1632);updatedate=EmbeddedResourceReader.ReadInt32(1636);uniqueid=EmbeddedResourceReader.ReadInt32(1640);
            hash=new uint128();firsthash=new uint128();domainhash=new uint128();
            url=StringHolder.Value;referer=StringHolder.Value;title=StringHolder.Value;domainname=StringHolder.Value;thumbnail_image_url=StringHolder.Value;cookie=StringHolder.Value;htmltext=StringHolder.Value;
          }else{
            // A value runs up to the next CharConstant50 separator.
            nextbreakindex=paramreader.indexofParam(valuetext, AppConstants.CharConstant50,breakindex);

            if(paramitemtype==ContentReader.DataFile.ApplicationExecuter.PARAMITEMTYPE_COUNT){
              // COUNT allocates a new array of the parsed size. Any records written into an
              // earlier array are dropped, so COUNT has to come before the BREAK keys it is meant
              // to size.
              additemdatas=new PageEntry[Codec.ParseIntRange(valuetext,breakindex,nextbreakindex)];
            }else if(paramitemtype==ContentReader.DataFile.ApplicationExecuter.PARAMITEMTYPE_FITEXISTSFLG){
              // A flag counts as set only when the first character of its value matches
              // FlagTrueChar. Any other character clears it, and characters after the first are
              // never read.
              fit_existsflg=valuetext[breakindex]==AppConstants.FlagTrueChar;
            }else if(paramitemtype==ContentReader.DataFile.ApplicationExecuter.PARAMITEMTYPE_FITFLG){
              fitflg=valuetext[breakindex]==AppConstants.FlagTrueChar;
            }else if(paramitemtype==ContentReader.DataFile.ApplicationExecuter.PARAMITEMTYPE_MEMBERFLG){
              memberflg=valuetext[breakindex]==AppConstants.FlagTrueChar;
            }else if(paramitemtype==ContentReader.DataFile.ApplicationExecuter.PARAMITEMTYPE_COLUMNFLG){
              columnflg=valuetext[breakindex]==AppConstants.FlagTrueChar;
            }else if(paramitemtype==ContentReader.DataFile.ApplicationExecuter.PARAMITEMTYPE_VIDEOFLG){
              videoflg=valuetext[breakindex]==AppConstants.FlagTrueChar;
            }else if(paramitemtype==ContentReader.DataFile.ApplicationExecuter.PARAMITEMTYPE_LOCALID){
              localid=Codec.ParseIntRange(valuetext,breakindex,nextbreakindex);
            }else if(paramitemtype==ContentReader.DataFile.ApplicationExecuter.PARAMITEMTYPE_PAGENO){
              pageno=Codec.ParseIntRange(valuetext,breakindex,nextbreakindex);
            }else if(paramitemtype==ContentReader.DataFile.ApplicationExecuter.PARAMITEMTYPE_UNIQUEID){
              // uniqueid is parsed as a long. Its default comes from a 32-bit read widened to
              // long.
              uniqueid=Codec.ParseLongRange(valuetext,breakindex,nextbreakindex);
            }else if(paramitemtype==ContentReader.DataFile.ApplicationExecuter.PARAMITEMTYPE_HASH){
              // The three hash keys pack their hex text range into bytes, which then build a
              // uint128.
              hash=new uint128(Codec.PackHexBytesRange(valuetext,breakindex,nextbreakindex));
            }else if(paramitemtype==ContentReader.DataFile.ApplicationExecuter.PARAMITEMTYPE_FIRSTHASH){
              firsthash=new uint128(Codec.PackHexBytesRange(valuetext,breakindex,nextbreakindex));
            }else if(paramitemtype==ContentReader.DataFile.ApplicationExecuter.PARAMITEMTYPE_DOMAINHASH){
              domainhash=new uint128(Codec.PackHexBytesRange(valuetext,breakindex,nextbreakindex));
            }else if(paramitemtype==ContentReader.DataFile.ApplicationExecuter.PARAMITEMTYPE_URL){
              // Text values go through paramreader.substringParam rather than a plain Substring,
              // so the reader decides how the raw range is turned into a string.
              url=paramreader.substringParam(valuetext,breakindex,nextbreakindex);
            }else if(paramitemtype==ContentReader.DataFile.ApplicationExecuter.PARAMITEMTYPE_REFERER){
              referer=paramreader.substringParam(valuetext,breakindex,nextbreakindex);
            }else if(paramitemtype==ContentReader.DataFile.ApplicationExecuter.PARAMITEMTYPE_TITLE){
              title=paramreader.substringParam(valuetext,breakindex,nextbreakindex);
            }else if(paramitemtype==ContentReader.DataFile.ApplicationExecuter.PARAMITEMTYPE_DOMAINNAME){
              domainname=paramreader.substringParam(valuetext,breakindex,nextbreakindex);
            }else if(paramitemtype==ContentReader.DataFile.ApplicationExecuter.PARAMITEMTYPE_THUMBNAILIMAGEURL){
              thumbnail_image_url=paramreader.substringParam(valuetext,breakindex,nextbreakindex);
            }else if(paramitemtype==ContentReader.DataFile.ApplicationExecuter.PARAMITEMTYPE_COOKIE){
              cookie=paramreader.substringParam(valuetext,breakindex,nextbreakindex);
            }else if(paramitemtype==ContentReader.DataFile.ApplicationExecuter.PARAMITEMTYPE_HTMLTEXT){
              htmltext=paramreader.substringParam(valuetext,breakindex,nextbreakindex);
            }else if(paramitemtype==ContentReader.DataFile.ApplicationExecuter.PARAMITEMTYPE_UPDATEDATE){
              updatedate=Codec.ParseIntRange(valuetext,breakindex,nextbreakindex);
            }else if(paramitemtype==ContentReader.DataFile.ApplicationExecuter.PARAMITEMTYPE_CHANGECATEGORYFLG){
              changecategoryflg=valuetext[breakindex]==AppConstants.FlagTrueChar;
            }else if(paramitemtype==ContentReader.DataFile.ApplicationExecuter.PARAMITEMTYPE_PARAM){
              param=paramreader.substringParam(valuetext,breakindex,nextbreakindex);
            }
            // Moves past the value and its separator. A key type with no branch here still has its
            // value skipped.
            breakindex=nextbreakindex+EmbeddedResourceReader.ReadInt32(1644);
          }
        }while(breakindex<fixcount);

        // Every slot of the current array is appended, including any slot that no BREAK filled.
        pageEntries.AddRange(additemdatas);
        additemdatas=PageEntryArrayHolder.Value;

        //②==================================================
        hasPendingRequest=EmbeddedResourceReader.ReadInt32(1648)!=0;

        // The relation list gets a fresh adapter keyed only by its own id, whatever entries were
        // parsed.
        contentList.Adapter = new RelationListAdapter(contentList.UniqueId);
        contentList.LayoutParameters = new ViewGroup.LayoutParams(EmbeddedResourceReader.ReadInt32(1652), EmbeddedResourceReader.ReadInt32(1656));
        contentList.refreshStyle();
        // The page list gets an adapter, size and style only when param is not null. It is built
        // from the reader and the param text together with the activity and view ids.
        if(param!=null){
          pageList.Adapter = new PageListAdapter(
            pageList.UniqueId,ActivityCast.AsActivity(Context).UniqueId,UniqueId,paramreader, param);

          pageList.LayoutParameters = new ViewGroup.LayoutParams(EmbeddedResourceReader.ReadInt32(1660), EmbeddedResourceReader.ReadInt32(1664));
          pageList.refreshStyle();
          pageList.refreshSize();
        }
        
        //③==================================================
        topBorder.refreshStyle();
        bottomBorder.refreshStyle();
        sideBorder.refreshStyle();

        // CategorySettingItems is reloaded from a new CategoryReader only when CHANGECATEGORYFLG
        // was read as set, and it is replaced for the whole app.
        if(changecategoryflg){
          CategoryConfig.CategorySettingItems = new CategoryReader().getCategorySettingItems();
        }

        // Loads the entry a stored distance from the end of pageEntries. If that distance exceeds
        // the list's count, the List indexer throws ArgumentOutOfRangeException.
        LoadPageContent(pageEntries[pageEntries.Count-EmbeddedResourceReader.ReadInt32(1668)]);
      }
    }
    // パラメータ初期化
    public void initialize(TitleContentParamReader.ContentParamItem[] contentparamitems)
    {
      // Only the item at a stored index supplies the request. The array must hold that index, and
      // the other items matter only to the page list adapter.
      TitleContentParamReader.ContentParamItem item=contentparamitems[EmbeddedResourceReader.ReadInt32(1672)];

      //状態初期化
      //----------------------------------------------------------------------
      LayoutInflater inflater=(LayoutInflater)Context.GetSystemService(ResourceStrings.ReadString(54));
      hasPendingRequest=EmbeddedResourceReader.ReadInt32(1676)!=0;

      contentList.Adapter = new RelationListAdapter(contentList.UniqueId);
      contentList.LayoutParameters = new ViewGroup.LayoutParams(EmbeddedResourceReader.ReadInt32(1680), EmbeddedResourceReader.ReadInt32(1684));
      contentList.refreshStyle();
      
      // The page list is configured only when the array is longer than a stored threshold.
      // Otherwise it keeps whatever adapter it already had.
      if(contentparamitems.Length>EmbeddedResourceReader.ReadInt32(1688)){
        pageList.Adapter = new PageListAdapter(
          pageList.UniqueId,ActivityCast.AsActivity(Context).UniqueId,UniqueId,contentparamitems);
        pageList.LayoutParameters = new ViewGroup.LayoutParams(EmbeddedResourceReader.ReadInt32(1692), EmbeddedResourceReader.ReadInt32(1696));
        pageList.refreshStyle();
        pageList.refreshSize();
      }
      topBorder.refreshStyle();
      bottomBorder.refreshStyle();
      sideBorder.refreshStyle();
      
      string url=item.url,referer=item.referer;
      // For member items the open flag is a fixed value. For the rest it depends on whether the
      // body length is below CategoryConfig.ColumnMinBodyLength, with the comparison result turned into 1 or 0
      // and checked against a stored value.
      bool memberflg=item.memberflg,els_openflg=item.memberflg
        ? EmbeddedResourceReader.ReadInt32(1704)!=0
        : ((item.bodylength<CategoryConfig.ColumnMinBodyLength)?1:0)==EmbeddedResourceReader.ReadInt32(1700);
      // The request is built from the item's own fields and is never stored in pageEntries. The
      // third argument is null, the page number is a stored constant, and the download type is
      // fixed to DOWNLOADTYPE_NORMAL.
      QueueContentRequest(url,referer,null,memberflg,els_openflg,item.videoflg,item.localid,EmbeddedResourceReader.ReadInt32(1708),item.hash,item.firsthash,item.domainhash,item.updatedate
        ,ContentReader.ContentDownloadProcess.DOWNLOADTYPE_NORMAL);
    }
  }
}
