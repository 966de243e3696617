// Stand-in for Mono.Android's Android.Content.Res: Resources reads the text of a string id from the app's values/*.xml.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Android.Content.Res
{
    public class Configuration : Java.Lang.Object
    {
        public Java.Util.Locale Locale => Java.Util.Locale.Default;
    }

    public class Resources : Java.Lang.Object
    {
        public Configuration Configuration { get; } = new Configuration();

        public class NotFoundException : Java.Lang.RuntimeException
        {
            public NotFoundException(string message) : base(message) { }
        }

        public Android.Util.DisplayMetrics DisplayMetrics => Android.Util.DisplayMetrics.Screen;

        // Colours and dimensions are read from the app's values/*.xml.
        public int GetColor(int id) { return Android.Graphics.Color.ParseColor(Value("color", NameOf("Color", id)) ?? "#000000").ToArgb(); }
        /// <summary>
        /// A dimension name missing from values gives 0 here, where Android throws
        /// Resources.NotFoundException.
        /// </summary>
        public float GetDimension(int id) { var v = Value("dimen", NameOf("Dimension", id)); return v == null ? 0 : Android.Views.LayoutXml.Dimension(v); }
        // A <transition> of drawable/<name>.xml is a TransitionDrawable of its items' drawables.
        public Android.Graphics.Drawables.Drawable GetDrawable(int id)
        {
            string name = NameOf("Drawable", id);
            string file = name == null ? null : Path.Combine(Folder, "drawable", name + ".xml");
            XElement root = file != null && File.Exists(file) ? XDocument.Load(file).Root : null;
            if (root?.Name.LocalName == "transition")
                return new Android.Graphics.Drawables.TransitionDrawable(root.Elements("item")
                    .Select(i => GetDrawable(IdOf("Drawable", ((string)i.Attribute((XNamespace)"http://schemas.android.com/apk/res/android" + "drawable")).Substring("@drawable/".Length)))).ToArray());
            return new Android.Graphics.Drawables.ResourceDrawable(id);
        }
        public Android.Graphics.Drawables.Drawable GetDrawable(int id, Theme theme) { return GetDrawable(id); }
        /// <summary>
        /// The package argument is ignored, and the name is looked up only in the Resource classes
        /// of the loaded assemblies.
        /// </summary>
        public int GetIdentifier(string name, string type, string package) { return IdOf(char.ToUpperInvariant(type[0]) + type.Substring(1), name); }

        public class Theme : Java.Lang.Object { }

        static string Value(string tag, string name)
        {
            string values = Path.Combine(Folder, "values");
            if (name == null || !Directory.Exists(values)) return null;
            foreach (string file in Directory.GetFiles(values, "*.xml"))
            {
                XElement found = XDocument.Load(file).Root.Elements(tag).FirstOrDefault(e => (string)e.Attribute("name") == name);
                if (found != null) return found.Value.Trim();
            }
            return null;
        }

        // The app's Resources folder (holding values/strings.xml); the Device points it at the app's own.
        public static string Folder { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        public string GetString(int id)
        {
            string name = NameOf("String", id);
            string values = Path.Combine(Folder, "values");
            if (name != null && Directory.Exists(values))
            {
                foreach (string file in Directory.GetFiles(values, "*.xml"))
                {
                    XElement found = XDocument.Load(file).Root.Elements("string").FirstOrDefault(e => (string)e.Attribute("name") == name);
                    if (found != null)
                        return found.Value;
                }
            }
            // An unknown string id throws a plain Java.Lang.RuntimeException here, where Android
            // throws Resources.NotFoundException with this message.
            throw new Java.Lang.RuntimeException("String resource ID #0x" + id.ToString("x") + " not found");
        }

        // The value of a name in the app's Resource class (Resource.Id, Resource.Layout, ...), or 0.
        internal static int IdOf(string kind, string name)
        {
            foreach (Type type in ResourceTypes(kind))
            {
                FieldInfo field = type.GetField(name, BindingFlags.Public | BindingFlags.Static);
                if (field != null && field.FieldType == typeof(int))
                    return (int)field.GetValue(null);
            }
            return 0;
        }

        static System.Collections.Generic.IEnumerable<Type> ResourceTypes(string kind)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type resource = assembly.IsDynamic ? null : assembly.GetType(assembly.GetName().Name + ".Resource");
                Type nested = resource?.GetNestedType(kind);
                if (nested != null) yield return nested;
            }
        }

        // The field name of an id in the app's Resource class (Resource.String, Resource.Id, ...).
        internal static string NameOf(string kind, int id)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                foreach (Type type in types)
                {
                    if (type.Name != kind || type.DeclaringType == null || type.DeclaringType.Name != "Resource")
                        continue;
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Static))
                    {
                        if (field.FieldType == typeof(int) && (int)field.GetValue(null) == id)
                            return field.Name;
                    }
                }
            }
            return null;
        }
    }

    // The app's Assets folder (the Device points it at the app's own).
    public class AssetManager : Java.Lang.Object
    {
        public static string Folder { get; set; } = Path.Combine(AppContext.BaseDirectory, "Assets");

        public Stream Open(string fileName)
        {
            var path = Path.Combine(Folder, fileName);
            if (!File.Exists(path)) throw new Java.IO.FileNotFoundException(fileName);
            return File.OpenRead(path);
        }
    }
}
