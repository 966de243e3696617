// Stand-in for the Android Support Design library (Android.Support.Design.Widget): TabLayout, a strip of tabs; tapping a tab selects it and tells the listeners.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Support.Design.Widget
{
    /// <summary>
    /// Keeps its tabs in a list and shows each tab's view in a horizontal LinearLayout inside the
    /// scroll view. A Tab made by NewTab is bound to this layout, and AddTab accepts only tabs
    /// bound to it. The first tab added becomes selected. Tapping a tab's view calls Select, which
    /// tells the listeners: reselected if the tab was already selected, otherwise unselected for
    /// the old tab and then selected for the new one.
    /// </summary>
    [Android.Runtime.Register("android/support/design/widget/TabLayout")]
    public class TabLayout : HorizontalScrollView
    {
        readonly List<Tab> tabs = new List<Tab>();
        readonly List<IOnTabSelectedListener> listeners = new List<IOnTabSelectedListener>();
        LinearLayout strip;
        Tab selected;

        public TabLayout(Context context) : base(context)
        {
            Init(context);
        }

        public TabLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(context);
        }

        void Init(Context context)
        {
            strip = new LinearLayout(context);
            strip.Orientation = Orientation.Horizontal;
            AddView(strip);
        }

        public Tab NewTab()
        {
            return new Tab(this);
        }

        // The first tab added is selected.
        public void AddTab(Tab tab)
        {
            if (tab.Parent != this)
                throw new Java.Lang.IllegalArgumentException("Tab belongs to a different TabLayout.");
            tabs.Add(tab);
            strip.AddView(tab.TabView);
            if (selected == null)
                SelectTab(tab);
        }

        public Tab GetTabAt(int index)
        {
            return index < 0 || index >= tabs.Count ? null : tabs[index];
        }

        public void AddOnTabSelectedListener(IOnTabSelectedListener listener)
        {
            if (!listeners.Contains(listener))
                listeners.Add(listener);
        }

        void SelectTab(Tab tab)
        {
            Tab previous = selected;
            if (previous == tab)
            {
                foreach (IOnTabSelectedListener listener in listeners.ToArray())
                    listener.OnTabReselected(tab);
                return;
            }
            selected = tab;
            if (previous != null)
            {
                previous.TabView.Selected = false;
                foreach (IOnTabSelectedListener listener in listeners.ToArray())
                    listener.OnTabUnselected(previous);
            }
            tab.TabView.Selected = true;
            foreach (IOnTabSelectedListener listener in listeners.ToArray())
                listener.OnTabSelected(tab);
        }

        public interface IOnTabSelectedListener
        {
            void OnTabSelected(Tab tab);
            void OnTabUnselected(Tab tab);
            void OnTabReselected(Tab tab);
        }

        public sealed class Tab : Java.Lang.Object
        {
            readonly TextView label;

            internal Tab(TabLayout parent)
            {
                Parent = parent;
                // The tab on the strip: its text, or its custom view; tapping it selects the tab.
                TabView = new LinearLayout(parent.Context);
                label = new TextView(parent.Context);
                TabView.AddView(label);
                TabView.Click += (sender, e) => Select();
            }

            internal TabLayout Parent { get; }

            internal LinearLayout TabView { get; }

            public Java.Lang.Object Tag { get; private set; }

            public View CustomView { get; private set; }

            public int Position
            {
                get { return Parent.tabs.IndexOf(this); }
            }

            public Tab SetTag(Java.Lang.Object tag)
            {
                Tag = tag;
                return this;
            }

            public Tab SetText(string text)
            {
                label.Text = text;
                return this;
            }

            public Tab SetCustomView(View view)
            {
                TabView.RemoveAllViews();
                CustomView = view;
                TabView.AddView(view ?? label);
                return this;
            }

            public Tab SetCustomView(int layoutResId)
            {
                return SetCustomView(LayoutInflater.From(Parent.Context).Inflate(layoutResId, TabView, false));
            }

            public void Select()
            {
                if (Position < 0)
                    throw new Java.Lang.IllegalArgumentException("Tab not attached to a TabLayout");
                Parent.SelectTab(this);
            }
        }
    }
}
