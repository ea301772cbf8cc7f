// Stands in for Android.Views.LayoutInflater and MenuInflater of Mono.Android. A layout or menu is built from the app's
// XML file (LayoutResources), with Android's root/attach rules. An id without a file is a missing resource, as on Android.
using System;
using Android.Content;
using Android.Content.Res;

namespace Android.Views
{
    public class LayoutInflater : Java.Lang.Object
    {
        public LayoutInflater(Context context) { Context = context; }
        public Context Context { get; }

        public virtual View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        // With attachToRoot the new tree is added to root and root is returned; otherwise the new tree is returned.
        public virtual View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            Func<Context, ViewGroup, View> builder = LayoutResources.LayoutBuilder(resource);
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
        public MenuInflater(Context context) { Context = context; }
        public Context Context { get; }

        public virtual void Inflate(int menuRes, IMenu menu)
        {
            Action<Context, IMenu> builder = LayoutResources.MenuBuilder(menuRes);
            if (builder == null) throw new Resources.NotFoundException("Resource ID #0x" + menuRes.ToString("x"));
            builder(Context, menu);
        }
    }
}
