// Stand-in for Mono.Android's layout inflation: reads the app's Resources/layout/<name>.xml, makes each view by its tag and sets the attributes the layouts use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Util;

namespace Android.Views
{
    public static class LayoutXml
    {
        static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        static readonly string[] FrameworkNamespaces = { "Android.Widget", "Android.Views", "Android.Webkit" };

        // Makes a <fragment class=...> of a host (Android.App, support library) and returns its view; registered by each fragment kind.
        public static readonly List<Func<Context, Type, int, ViewGroup, View>> FragmentHosts = new List<Func<Context, Type, int, ViewGroup, View>>();

        static LayoutXml()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Android.App.FragmentManager).TypeHandle);
        }

        public static View Inflate(Context context, int resource, ViewGroup root, bool attachToRoot)
        {
            string name = Resources.NameOf("Layout", resource);
            if (name == null)
                throw new Android.Content.Res.Resources.NotFoundException("Layout resource ID #0x" + resource.ToString("x"));
            var file = Path.Combine(Resources.Folder, "layout", name + ".xml");
            var element = XDocument.Load(file).Root;
            // A merge adds its children to root whatever attachToRoot is; Android accepts a merge
            // only with a root and attachToRoot true.
            if (element.Name.LocalName == "merge")
            {
                foreach (var child in element.Elements()) Add(context, child, root);
                return root;
            }
            var view = Create(context, element, root);
            if (root != null && attachToRoot)
            {
                root.AddView(view);
                return root;
            }
            return view;
        }

        static void Add(Context context, XElement element, ViewGroup parent)
        {
            if (element.Name.LocalName == "include")
            {
                var layout = (string)element.Attribute("layout");
                int id = Resources.IdOf("Layout", layout.Substring(layout.IndexOf('/') + 1));
                var included = Inflate(context, id, parent, false);
                // Only the include's id is carried over; Android also applies visibility and any
                // layout_ attributes set on the include.
                var includeId = (string)element.Attribute(AndroidNs + "id");
                if (includeId != null) included.Id = IdOf(includeId);
                parent.AddView(included);
                return;
            }
            // The element is dropped; Android gives focus to the view that encloses it.
            if (element.Name.LocalName == "requestFocus") return;
            var view = Create(context, element, parent);
            if (view != null && view.Parent == null) parent.AddView(view);
        }

        static View Create(Context context, XElement element, ViewGroup parent)
        {
            var attrs = new AttributeSet(element);
            string tag = element.Name.LocalName;
            int id = IdOf((string)element.Attribute(AndroidNs + "id"));
            View view;
            if (tag == "fragment")
            {
                var typeName = (string)element.Attribute("class") ?? (string)element.Attribute(AndroidNs + "name");
                var type = FindType(typeName) ?? throw new InvalidOperationException("No fragment class " + typeName);
                view = null;
                foreach (var host in FragmentHosts)
                {
                    view = host(context, type, id, parent);
                    if (view != null) break;
                }
                if (view == null) throw new InvalidOperationException("No host for fragment " + typeName);
            }
            else
            {
                if (tag == "view") tag = (string)element.Attribute("class");
                var type = FindType(tag) ?? throw new InvalidOperationException("No view class " + tag);
                view = Construct(type, context, attrs);
            }
            if (id != 0) view.Id = id;
            Apply(view, element);
            if (view is ViewGroup group && tag != "fragment")
                foreach (var child in element.Elements()) Add(context, child, group);
            return view;
        }

        static View Construct(Type type, Context context, IAttributeSet attrs)
        {
            var withAttrs = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
            if (withAttrs != null) return (View)withAttrs.Invoke(new object[] { context, attrs });
            foreach (var ctor in type.GetConstructors())
            {
                var ps = ctor.GetParameters();
                if (ps.Length == 2 && ps[0].ParameterType.IsAssignableFrom(context.GetType()) && ps[1].ParameterType == typeof(IAttributeSet))
                    return (View)ctor.Invoke(new object[] { context, attrs });
            }
            // Falling back to a Context-only constructor goes beyond Android, which requires the
            // (Context, IAttributeSet) one.
            var plain = type.GetConstructors().FirstOrDefault(c => c.GetParameters().Length == 1 && c.GetParameters()[0].ParameterType.IsAssignableFrom(context.GetType()));
            if (plain != null) return (View)plain.Invoke(new object[] { context });
            throw new InvalidOperationException("No (Context, IAttributeSet) constructor on " + type.FullName);
        }

        public static Type FindType(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            var candidates = new List<string>();
            if (!name.Contains('.')) candidates.AddRange(FrameworkNamespaces.Select(n => n + "." + name));
            else
            {
                candidates.Add(name);
                var parts = name.Split('.');
                candidates.Add(string.Join(".", parts.Select(p => char.ToUpperInvariant(p[0]) + p.Substring(1))));
            }
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly.IsDynamic) continue;
                foreach (var candidate in candidates)
                {
                    var type = assembly.GetType(candidate);
                    if (type != null) return type;
                }
            }
            // A library class by its Java name ([Register("android/support/...")]).
            var javaName = name.Replace('.', '/');
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly.IsDynamic) continue;
                Type[] types;
                try { types = assembly.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                var type = types.FirstOrDefault(t => t.GetCustomAttribute<Android.Runtime.RegisterAttribute>()?.Name == javaName);
                if (type != null) return type;
            }
            return null;
        }

        static int IdOf(string value)
        {
            if (string.IsNullOrEmpty(value)) return 0;
            return Resources.IdOf("Id", value.Substring(value.IndexOf('/') + 1));
        }

        // "12dp", "40px", "match_parent", "wrap_content" in pixels at the stand-in's density.
        public static int Dimension(string value)
        {
            if (value == null) return ViewGroup.LayoutParams.WrapContent;
            if (value == "match_parent" || value == "fill_parent") return ViewGroup.LayoutParams.MatchParent;
            if (value == "wrap_content") return ViewGroup.LayoutParams.WrapContent;
            // Every unit but px is scaled by density, so sp ignores font scale and in, mm and pt
            // come out as dp, unlike Android.
            var number = new string(value.TakeWhile(c => char.IsDigit(c) || c == '.' || c == '-').ToArray());
            float amount = float.Parse(number, System.Globalization.CultureInfo.InvariantCulture);
            var unit = value.Substring(number.Length);
            return (int)Math.Round(unit == "px" ? amount : amount * DisplayMetrics.Screen.Density);
        }

        static void Apply(View view, XElement element)
        {
            var width = (string)element.Attribute(AndroidNs + "layout_width");
            var height = (string)element.Attribute(AndroidNs + "layout_height");
            // A missing layout_width becomes match_parent and a missing layout_height
            // wrap_content, where Android fails the inflation.
            if (view.LayoutParameters == null)
                view.LayoutParameters = new ViewGroup.MarginLayoutParams(width == null ? ViewGroup.LayoutParams.MatchParent : Dimension(width), height == null ? ViewGroup.LayoutParams.WrapContent : Dimension(height));
            foreach (var attr in element.Attributes().Where(a => a.Name.Namespace == AndroidNs))
            {
                string value = attr.Value;
                // Only these android: attributes are applied; padding, gravity, textSize and the
                // rest are ignored, though Android would apply them.
                switch (attr.Name.LocalName)
                {
                    case "visibility":
                        view.Visibility = value == "gone" ? ViewStates.Gone : value == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
                        break;
                    case "text":
                        if (view is Android.Widget.TextView text) text.Text = Text(view.Context, value);
                        break;
                    case "hint":
                        if (view is Android.Widget.TextView hinted) hinted.Hint = Text(view.Context, value);
                        break;
                    case "orientation":
                        if (view is Android.Widget.LinearLayout linear) linear.Orientation = value == "horizontal" ? Android.Widget.Orientation.Horizontal : Android.Widget.Orientation.Vertical;
                        break;
                    case "checked":
                        if (view is Android.Widget.CompoundButton check) check.Checked = value == "true";
                        break;
                    case "enabled":
                        view.Enabled = value != "false";
                        break;
                    case "clickable":
                        view.Clickable = value == "true";
                        break;
                    case "tag":
                        view.Tag = new Java.Lang.String(value);
                        break;
                    case "contentDescription":
                        view.ContentDescription = Text(view.Context, value);
                        break;
                    // Only @drawable/, @color/ and # values are applied; others, such as @android:
                    // or ?attr references, are ignored.
                    case "background":
                        if (value.StartsWith("@drawable/"))
                            view.SetBackgroundResource(Resources.IdOf("Drawable", value.Substring("@drawable/".Length)));
                        else if (value.StartsWith("@color/"))
                            view.SetBackgroundColor(new Android.Graphics.Color(view.Resources.GetColor(Resources.IdOf("Color", value.Substring("@color/".Length)))));
                        else if (value.StartsWith("#"))
                            view.SetBackgroundColor(Android.Graphics.Color.ParseColor(value));
                        break;
                    case "alpha":
                        view.Alpha = float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
                        break;
                }
            }
        }

        // A literal, or the text of @string/name in the app's values.
        static string Text(Context context, string value)
        {
            if (value.StartsWith("@string/"))
            {
                int id = Resources.IdOf("String", value.Substring(8));
                return id != 0 ? (context?.Resources ?? new Resources()).GetString(id) : value;
            }
            return value;
        }

        /// <summary>
        /// Exposes none of the element's attributes, so a view's constructor reads nothing from it,
        /// unlike an Android AttributeSet.
        /// </summary>
        sealed class AttributeSet : Java.Lang.Object, IAttributeSet
        {
            readonly XElement element;
            public AttributeSet(XElement element) { this.element = element; }
        }
    }
}
