// Stands in for Android.Views.LayoutInflater and MenuInflater of Mono.Android. A layout or menu is built from the app's
// XML file (LayoutResources) unless the host registered a builder for its id that makes the view tree (or fills the
// menu); the inflaters run it with Android's root/attach rules. An id with neither is a missing resource, as on Android.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;

namespace Android.Views
{
    public class LayoutInflater : Java.Lang.Object
    {
        static readonly Dictionary<int, Func<Context, ViewGroup, View>> layouts = new Dictionary<int, Func<Context, ViewGroup, View>>();

        public LayoutInflater(Context context) { Context = context; }
        public Context Context { get; }

        // Registers the builder of a layout: it gets the inflating context and the would-be parent (for its layout
        // parameters) and returns the root of the new tree.
        public static void Register(int layoutResId, Func<Context, ViewGroup, View> builder)
        {
            lock (layouts) layouts[layoutResId] = builder;
        }
        public static bool IsRegistered(int layoutResId) { lock (layouts) return layouts.ContainsKey(layoutResId); }

        public static LayoutInflater From(Context context)
            => context.GetSystemService(Context.LayoutInflaterService) as LayoutInflater ?? new LayoutInflater(context);

        public virtual View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        // With attachToRoot the new tree is added to root and root is returned; otherwise the new tree is returned.
        public virtual View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            Func<Context, ViewGroup, View> builder;
            lock (layouts) layouts.TryGetValue(resource, out builder);
            if (builder == null) builder = LayoutResources.LayoutBuilder(resource);
            if (builder == null) throw new Resources.NotFoundException("Resource ID #0x" + resource.ToString("x"));
            View view = builder(Context, root);
            if (root != null && attachToRoot)
            {
                root.AddView(view);
                return root;
            }
            return view;
        }
    }

    public class MenuInflater : Java.Lang.Object
    {
        static readonly Dictionary<int, Action<Context, IMenu>> menus = new Dictionary<int, Action<Context, IMenu>>();

        public MenuInflater(Context context) { Context = context; }
        public Context Context { get; }

        // Registers the builder of a menu resource: it adds the items to the menu it is given.
        public static void Register(int menuResId, Action<Context, IMenu> builder)
        {
            lock (menus) menus[menuResId] = builder;
        }

        public virtual void Inflate(int menuRes, IMenu menu)
        {
            Action<Context, IMenu> builder;
            lock (menus) menus.TryGetValue(menuRes, out builder);
            if (builder == null) builder = LayoutResources.MenuBuilder(menuRes);
            if (builder == null) throw new Resources.NotFoundException("Resource ID #0x" + menuRes.ToString("x"));
            builder(Context, menu);
        }
    }
}
