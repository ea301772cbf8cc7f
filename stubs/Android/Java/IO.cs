// Stands in for Java.IO of Mono.Android: File over the machine's own file system, the filename filter and IOException.
using System.Collections.Generic;

namespace Java.IO
{
    public interface IFilenameFilter : Android.Runtime.IJavaObject { bool Accept(File dir, string name); }

    public class File : Java.Lang.Object
    {
        readonly string path;
        public File(string pathname) { path = pathname ?? throw new System.ArgumentNullException(nameof(pathname)); }
        public string Path => path;
        public string AbsolutePath => System.IO.Path.GetFullPath(path);
        public bool IsDirectory => System.IO.Directory.Exists(path);
        // Like java.io.File.list: the entry names the filter accepts, or null when this is not a directory.
        public string[] List(IFilenameFilter filter)
        {
            if (!IsDirectory) return null;
            var names = new List<string>();
            foreach (string entry in System.IO.Directory.EnumerateFileSystemEntries(path))
            {
                string name = System.IO.Path.GetFileName(entry);
                if (filter == null || filter.Accept(this, name)) names.Add(name);
            }
            return names.ToArray();
        }
        public override string ToString() => path;
    }

    public class IOException : Java.Lang.Exception
    {
        public IOException(string message) : base(message) { }
    }
    public class InterruptedIOException : IOException
    {
        public InterruptedIOException(string message) : base(message) { }
    }
}
