// Stand-in: the app reads its hidden strings from an embedded data block that is not in the
// sources. By the owner's rule nothing here decodes it: every read throws, naming the offset.
using System;

namespace App.Parsing
{
    internal static class ResourceStrings
    {
        internal static string ReadString(int offset)
        {
            throw new InvalidOperationException("ResourceStrings.ReadString: the hidden string at offset " + offset + " is not in the sources");
        }
    }
}
