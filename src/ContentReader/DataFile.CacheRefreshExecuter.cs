/*
 * Holds relation type codes, read as 32-bit integers from embedded resource data at fixed offsets
 * when the class initializes. Bookmark output writes the bookmark and bookmark-remove codes as
 * queue type bytes.
 */
using App.Parsing;

namespace ContentReader
{
    public static partial class DataFile
    {
        public sealed partial class CacheRefreshExecuter
        {
            public static readonly int RELATONTYPE_NORMAL = EmbeddedResourceReader.ReadInt32(44404);
            public static readonly int RELATONTYPE_BOOKMARK = EmbeddedResourceReader.ReadInt32(44408);
            public static readonly int RELATONTYPE_BOOKMARKREMOVE = EmbeddedResourceReader.ReadInt32(44412);
            public static readonly int RELATONTYPE_UPDATE = EmbeddedResourceReader.ReadInt32(44416);
        }
    }
}
