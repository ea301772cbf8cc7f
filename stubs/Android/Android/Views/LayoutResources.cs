// Reads the app's Android resource files for the stand-in host, as aapt and the framework would use them: layout/*.xml
// (LayoutInflater, Activity.SetContentView), menu/*.xml (MenuInflater), values/*.xml strings and drawable/*.xml.
// The files are found in the "Resources" folder beside the app assembly (the app project copies them there); the app
// assembly is the one holding the generated Resource class (a class named Resource with a nested Layout class of
// constants). A resource id maps to a file through the name of its field in that class, and android:id="@+id/x" to
// Resource.Id.x. An element name is a class: a full name (ContentReader.ListView) is looked up in the loaded
// assemblies, a short one (LinearLayout, View) in Android.Widget / Android.Views / Android.Webkit; the view is created
// through its (Context, IAttributeSet) constructor and its child elements are added to it in order.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Widget;

namespace Android.Views
{
    public static class LayoutResources
    {
        static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        static readonly object sync = new object();
        static readonly Dictionary<string, Type> viewTypes = new Dictionary<string, Type>();
        static readonly Dictionary<string, XElement> files = new Dictionary<string, XElement>();
        static Type resourceClass;
        static string folder;
        static Dictionary<int, string> strings;

        // The app's generated Resource class, or null while no loaded assembly has one.
        public static Type ResourceClass
        {
            get
            {
                lock (sync)
                {
                    if (resourceClass != null) return resourceClass;
                    foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                    {
                        if (assembly == typeof(LayoutResources).Assembly || assembly.IsDynamic) continue;
                        foreach (Type type in TypesOf(assembly))
                        {
                            if (type.Name != "Resource" || !type.IsClass) continue;
                            Type layout = type.GetNestedType("Layout");
                            if (layout == null || !layout.GetFields(BindingFlags.Public | BindingFlags.Static).Any(f => f.IsLiteral)) continue;
                            resourceClass = type;
                            return type;
                        }
                    }
                    return null;
                }
            }
        }

        // The resource folder: "Resources" beside the app assembly, else beside the running program.
        public static string Folder
        {
            get
            {
                lock (sync)
                {
                    if (folder != null) return folder;
                    Type rc = ResourceClass;
                    string near = rc == null || string.IsNullOrEmpty(rc.Assembly.Location) ? null : Path.Combine(Path.GetDirectoryName(rc.Assembly.Location), "Resources");
                    string found = near != null && Directory.Exists(near) ? near : Path.Combine(AppContext.BaseDirectory, "Resources");
                    if (Directory.Exists(found)) folder = found;
                    return found;
                }
            }
        }

        // The builder of a layout resource (for LayoutInflater), or null when the id names no layout file.
        public static Func<Context, ViewGroup, View> LayoutBuilder(int layoutResId)
        {
            string file = FileOf("Layout", "layout", layoutResId);
            if (file == null) return null;
            return (context, root) => Build(context, Load(file), root, false);
        }

        // The builder of a menu resource (for MenuInflater), or null when the id names no menu file.
        public static Action<Context, IMenu> MenuBuilder(int menuResId)
        {
            string file = FileOf("Menu", "menu", menuResId);
            if (file == null) return null;
            return (context, menu) => FillMenu(menu, Load(file));
        }

        // The root element of a resource file, parsed once (the trees are only read).
        static XElement Load(string file)
        {
            lock (sync)
            {
                if (!files.TryGetValue(file, out XElement root)) files[file] = root = XDocument.Load(file).Root;
                return root;
            }
        }

        // A <string> of values/*.xml by its Resource.String id.
        public static bool TryGetString(int id, out string value)
        {
            Dictionary<int, string> map;
            lock (sync)
            {
                if (strings == null)
                {
                    var loaded = new Dictionary<int, string>();
                    string values = Path.Combine(Folder, "values");
                    if (Directory.Exists(values))
                        foreach (string file in Directory.GetFiles(values, "*.xml"))
                            foreach (XElement e in XDocument.Load(file).Root.Elements("string"))
                            {
                                int sid = IdOf("String", (string)e.Attribute("name"));
                                if (sid != 0) loaded[sid] = e.Value;
                            }
                    if (ResourceClass != null) strings = loaded;
                    map = loaded;
                }
                else map = strings;
            }
            return map.TryGetValue(id, out value);
        }

        // A drawable/*.xml resource by its Resource.Drawable id, as a blank drawable; null when there is no such file.
        public static Drawable GetDrawable(int id) => FileOf("Drawable", "drawable", id) == null ? null : new ColorDrawable();

        static View Build(Context context, XElement element, ViewGroup parent, bool attach)
        {
            View view = Create(context, element);
            string width = Attr(element, "layout_width"), height = Attr(element, "layout_height");
            if (parent != null && width != null && height != null) view.LayoutParameters = new ViewGroup.LayoutParams(Dimension(width), Dimension(height));
            if (view is ViewGroup group)
                foreach (XElement child in element.Elements())
                    Build(context, child, group, true);
            if (attach) parent.AddView(view);
            return attach ? parent : view;
        }

        static View Create(Context context, XElement element)
        {
            Type type = ViewType(element.Name.LocalName);
            ConstructorInfo ctor = type?.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
            if (ctor == null) throw new InflateException("Binary XML file: Error inflating class " + element.Name.LocalName);
            View view;
            try { view = (View)ctor.Invoke(new object[] { context, new AttributeSet() }); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
            string id = Attr(element, "id");
            if (id != null && RefName(id) != null) view.Id = RefId(id);
            if (Attr(element, "visibility") == "gone") view.Visibility = ViewStates.Gone;
            if (view is LinearLayout linear && Attr(element, "orientation") == "vertical") linear.Orientation = Orientation.Vertical;
            return view;
        }

        // A menu resource's items (by id) and sub-menus; groups only gather items.
        static void FillMenu(IMenu menu, XElement element)
        {
            foreach (XElement e in element.Elements())
            {
                if (e.Name.LocalName == "group")
                {
                    FillMenu(menu, e);
                    continue;
                }
                if (e.Name.LocalName != "item") continue;
                string id = Attr(e, "id");
                int itemId = id == null ? 0 : RefId(id);
                XElement sub = e.Element("menu");
                if (sub != null) FillMenu(menu.AddSubMenu(0, itemId, 0, null), sub);
                else menu.Add(0, itemId, 0, null);
            }
        }

        // The file of a resource id: the name of its field in the nested class, in the folder of that type.
        static string FileOf(string nested, string dir, int id)
        {
            FieldInfo field = ResourceClass?.GetNestedType(nested)?.GetFields(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(f => f.FieldType == typeof(int) && (int)f.GetValue(null) == id);
            if (field == null) return null;
            string file = Path.Combine(Folder, dir, field.Name + ".xml");
            return File.Exists(file) ? file : null;
        }

        // The id of a name in a nested class of the Resource class (0 when there is none).
        static int IdOf(string nested, string name)
        {
            FieldInfo field = name == null ? null : ResourceClass?.GetNestedType(nested)?.GetField(name, BindingFlags.Public | BindingFlags.Static);
            return field != null && field.FieldType == typeof(int) ? (int)field.GetValue(null) : 0;
        }

        // The Resource.Id value of "@+id/x"; a name the Resource class lacks is an error, as a stale generated class.
        static int RefId(string reference)
        {
            int id = IdOf("Id", RefName(reference));
            if (id == 0) throw new InflateException("No Resource.Id field for " + reference);
            return id;
        }

        static Type ViewType(string name)
        {
            lock (sync)
            {
                if (viewTypes.TryGetValue(name, out Type known)) return known;
                Type type = null;
                if (name.Contains('.'))
                {
                    foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                        if ((type = assembly.GetType(name)) != null) break;
                }
                else
                {
                    Assembly host = typeof(View).Assembly;
                    type = host.GetType("Android.Widget." + name) ?? host.GetType("Android.Views." + name) ?? host.GetType("Android.Webkit." + name);
                }
                if (type != null && typeof(View).IsAssignableFrom(type)) viewTypes[name] = type;
                else type = null;
                return type;
            }
        }

        static IEnumerable<Type> TypesOf(Assembly assembly)
        {
            try { return assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }

        static string Attr(XElement element, string name) => (string)element.Attribute(AndroidNs + name);

        // "@+id/x", "@id/x", "@string/x" -> "x"; Android's own ids (@android:id/x) have no app field.
        static string RefName(string reference) => reference.StartsWith("@android:") ? null : reference.Substring(reference.IndexOf('/') + 1);

        // match_parent or wrap_content, the sizes the layouts use.
        static int Dimension(string value) => value == "match_parent" ? ViewGroup.LayoutParams.MatchParent : ViewGroup.LayoutParams.WrapContent;

        // The attributes of the element a view is inflated from, as Android's XmlPullAttributes.
        sealed class AttributeSet : Java.Lang.Object, IAttributeSet { }
    }

    public class InflateException : Java.Lang.RuntimeException
    {
        public InflateException(string message) : base(message) { }
    }
}
