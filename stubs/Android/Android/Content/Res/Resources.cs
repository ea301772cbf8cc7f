// Stands in for Android.Content.Res of Mono.Android: Resources over a table this host fills in (no .apk resources exist here).
// Names and ids come from the generated Resource classes registered with AddResourceClass (read at lookup time, since the
// app assigns its ids at run time); string values and drawable factories are registered by the launcher or a test.
using System;
using System.Collections.Generic;
using System.Reflection;
using Android.Graphics.Drawables;
using Android.Util;

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        public static Resources Host { get; } = new Resources();

        readonly object sync = new object();
        readonly List<Type> resourceClasses = new List<Type>();
        readonly Dictionary<int, string> strings = new Dictionary<int, string>();
        readonly Dictionary<int, Func<Resources, Drawable>> drawables = new Dictionary<int, Func<Resources, Drawable>>();

        public virtual DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();

        // Registers a generated resource class (one nested class per type: Id, Layout, String, Drawable...).
        public void AddResourceClass(Type resourceClass) { lock (sync) if (!resourceClasses.Contains(resourceClass)) resourceClasses.Add(resourceClass); }
        public void PutString(int id, string value) { lock (sync) strings[id] = value; }
        public void PutDrawable(int id, Func<Resources, Drawable> factory) { lock (sync) drawables[id] = factory; }

        public virtual string GetString(int id)
        {
            lock (sync) if (strings.TryGetValue(id, out string value)) return value;
            if (Android.Views.LayoutResources.TryGetString(id, out string text)) return text;
            throw new NotFoundException("String resource ID #0x" + id.ToString("x"));
        }

        // A new drawable from the registered factory, as Android returns a new drawable per call.
        public virtual Drawable GetDrawable(int id)
        {
            Func<Resources, Drawable> factory;
            lock (sync) drawables.TryGetValue(id, out factory);
            return (factory != null ? factory(this) : Android.Views.LayoutResources.GetDrawable(id)) ?? throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
        }

        // Like Android: 0 when no resource of that type has that name.
        public virtual int GetIdentifier(string name, string defType, string defPackage)
        {
            foreach (var (type, field) in Fields())
                if (field.Name == name && string.Equals(TypeName(type), defType, StringComparison.Ordinal) && field.GetValue(null) is int id)
                    return id;
            return 0;
        }

        public virtual string GetResourceEntryName(int resid)
        {
            foreach (var (type, field) in Fields())
                if (field.GetValue(null) is int id && id == resid && resid != 0) return field.Name;
            throw new NotFoundException("Unable to find resource ID #0x" + resid.ToString("x"));
        }

        IEnumerable<(Type, FieldInfo)> Fields()
        {
            Type[] classes;
            lock (sync) classes = resourceClasses.ToArray();
            foreach (Type rc in classes)
                foreach (Type nested in rc.GetNestedTypes())
                    foreach (FieldInfo field in nested.GetFields(BindingFlags.Public | BindingFlags.Static))
                        if (field.FieldType == typeof(int)) yield return (nested, field);
        }

        // The resource type name Android uses for a generated nested class.
        static string TypeName(Type nested) => nested.Name switch
        {
            "Attribute" => "attr", "Dimension" => "dimen", "Boolean" => "bool", var n => n.ToLowerInvariant(),
        };

        public class NotFoundException : Java.Lang.RuntimeException
        {
            public NotFoundException() { }
            public NotFoundException(string name) : base(name) { }
        }
    }
}
