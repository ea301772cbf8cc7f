// Stand-in: the app reads its hidden constants from an embedded data block that is not in the
// sources. By the owner's rule nothing here decodes it: every read throws, naming the offset.
using System;

namespace App.Parsing
{
    internal static class EmbeddedResourceReader
    {
        internal static int ReadInt32(int offset)
        {
            throw Missing("ReadInt32", offset);
        }

        internal static long ReadInt64(int offset)
        {
            throw Missing("ReadInt64", offset);
        }

        internal static float ReadSingle(int offset)
        {
            throw Missing("ReadSingle", offset);
        }

        internal static double ReadDouble(int offset)
        {
            throw Missing("ReadDouble", offset);
        }

        static Exception Missing(string method, int offset)
        {
            return new InvalidOperationException("EmbeddedResourceReader." + method + ": the hidden constant at offset " + offset + " is not in the sources");
        }
    }
}
