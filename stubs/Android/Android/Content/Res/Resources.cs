// Stands in for Android.Content.Res of Mono.Android: Resources over the app's resource files (no .apk exists here).
// Names and ids come from the app's generated Resource class (read at lookup time, since the app assigns its ids at
// run time); strings and drawables come from its values/ and drawable/ files (Android.Views.LayoutResources).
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
        public virtual DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();

        public virtual string GetString(int id)
        {
            if (Android.Views.LayoutResources.TryGetString(id, out string text)) return text;
            throw new NotFoundException("String resource ID #0x" + id.ToString("x"));
        }

        // A new drawable per call, as on Android.
        public virtual Drawable GetDrawable(int id)
            => Android.Views.LayoutResources.GetDrawable(id) ?? throw new NotFoundException("Resource ID #0x" + id.ToString("x"));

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
            Type rc = Android.Views.LayoutResources.ResourceClass;
            if (rc != null)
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
            public NotFoundException(string name) : base(name) { }
        }
    }
}
