/*
 * Builds, at construction, the two lookup tables ApplicationExecuter uses for its parameter types:
 * an array of Japanese display labels and an array of the matching type codes. The two arrays are
 * parallel, with 49 entries each, so the label at position i belongs to the code at position i.
 * The codes follow the alphabetical order of their constant names. They are static readonly fields
 * of this class, and the runtime sets those before any instance constructor runs, so the arrays
 * already receive their loaded values here.
 */
namespace ContentReader {

    public static partial class DataFile {
        public sealed partial class ApplicationExecuter : AppParamReader {

            /// <summary>
            /// Every construction allocates new arrays with new, so changing one instance's tables
            /// leaves another instance's tables unchanged.
            /// </summary>
            public ApplicationExecuter() {
                // Labels must stay in the same order as PARAMITEMTYPES_INDEX below. Inserting or
                // removing one here without the matching change there moves every later label onto
                // the wrong code.
                PARAMITEMTYPES_TEXT = new string[] {
                    "聞き",
                    "広告挿入位置",
                    "本文長",
                    "指定ブレーク数",
                    "カテゴリ",
                    "カテゴリ位置",
                    "カテゴリ変更フラグ",
                    "列フラグ",
                    "コンテンツ表示数",
                    "コンテンツ表示更新日時",
                    "クッキー",
                    "件数",
                    "ドメインハッシュ値",
                    "ドメイン名称",
                    "先頭ハッシュ値",
                    "必ず先頭に表示する位置",
                    "フィットあり",
                    "フィットフラグ",
                    "ハッシュ値",
                    "ハッシュ値グループ",
                    "時間帯",
                    "本文",
                    "画像ハッシュ値",
                    "画像リンク先",
                    "画像URL",
                    "レイアウト",
                    "読込中フラグ",
                    "ID",
                    "メンバーフラグ",
                    "メッセージ",
                    "取得ページ数",
                    "パラメータ",
                    "位置",
                    "リファクター",
                    "リソース",
                    "サイトコンテンツID",
                    "サムネイルハッシュ値",
                    "サムネイル画像URL",
                    "タイトル",
                    "番号",
                    "ユニークID",
                    "更新日時",
                    "URL",
                    "オリジナルURL",
                    "値",
                    "バージョン",
                    "動画フラグ",
                    "表示タイプ",
                    "非表示フラグ",
                };

                // Stores the int values the PARAMITEMTYPE_ fields hold when this line runs, so the
                // array does not refer back to the fields. Any entry added to either array needs
                // its partner at the same position in the other, so both arrays keep the same
                // length.
                PARAMITEMTYPES_INDEX = new int[] {
                    PARAMITEMTYPE_ADCOOKIE,
                    PARAMITEMTYPE_ADPOSITION,
                    PARAMITEMTYPE_BODYLENGTH,
                    PARAMITEMTYPE_BREAK,
                    PARAMITEMTYPE_CATEGORY,
                    PARAMITEMTYPE_CATEGORYPOSITION,
                    PARAMITEMTYPE_CHANGECATEGORYFLG,
                    PARAMITEMTYPE_COLUMNFLG,
                    PARAMITEMTYPE_CONTENTDISPLAYCOUNT,
                    PARAMITEMTYPE_CONTENTDISPLAYUPDATEDATE,
                    PARAMITEMTYPE_COOKIE,
                    PARAMITEMTYPE_COUNT,
                    PARAMITEMTYPE_DOMAINHASH,
                    PARAMITEMTYPE_DOMAINNAME,
                    PARAMITEMTYPE_FIRSTHASH,
                    PARAMITEMTYPE_FIRSTVISIBLEPOSITION,
                    PARAMITEMTYPE_FITEXISTSFLG,
                    PARAMITEMTYPE_FITFLG,
                    PARAMITEMTYPE_HASH,
                    PARAMITEMTYPE_HASHGROUP,
                    PARAMITEMTYPE_HOURTYPE,
                    PARAMITEMTYPE_HTMLTEXT,
                    PARAMITEMTYPE_IMAGEHASH,
                    PARAMITEMTYPE_IMAGEREFERER,
                    PARAMITEMTYPE_IMAGESRC,
                    PARAMITEMTYPE_LAYOUT,
                    PARAMITEMTYPE_LOADINGFLG,
                    PARAMITEMTYPE_LOCALID,
                    PARAMITEMTYPE_MEMBERFLG,
                    PARAMITEMTYPE_MESSAGE,
                    PARAMITEMTYPE_PAGENO,
                    PARAMITEMTYPE_PARAM,
                    PARAMITEMTYPE_POSITION,
                    PARAMITEMTYPE_REFERER,
                    PARAMITEMTYPE_RESOURCE,
                    PARAMITEMTYPE_SITECONTENTID,
                    PARAMITEMTYPE_THUMBNAILIMAGEHASH,
                    PARAMITEMTYPE_THUMBNAILIMAGEURL,
                    PARAMITEMTYPE_TITLE,
                    PARAMITEMTYPE_TOP,
                    PARAMITEMTYPE_UNIQUEID,
                    PARAMITEMTYPE_UPDATEDATE,
                    PARAMITEMTYPE_URL,
                    PARAMITEMTYPE_URLORIGINAL,
                    PARAMITEMTYPE_VALUE,
                    PARAMITEMTYPE_VERSION,
                    PARAMITEMTYPE_VIDEOFLG,
                    PARAMITEMTYPE_VIEWTYPE,
                    PARAMITEMTYPE_VISIBLEFLG,
                };
            }

        }
    }
}
