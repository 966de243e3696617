// Stand-in for Mono.Android's adapters and adapter views: an adapter view asks its adapter for every item's view and holds them, so the items are on the screen.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Database;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public interface IAdapter
    {
        int Count { get; }
        Java.Lang.Object GetItem(int position);
        long GetItemId(int position);
        View GetView(int position, View convertView, ViewGroup parent);
        void RegisterDataSetObserver(DataSetObserver observer);
        void UnregisterDataSetObserver(DataSetObserver observer);
    }

    public interface IListAdapter : IAdapter { }

    public interface ISpinnerAdapter : IAdapter
    {
        View GetDropDownView(int position, View convertView, ViewGroup parent);
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        readonly List<DataSetObserver> observers = new List<DataSetObserver>();

        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
        public virtual View GetDropDownView(int position, View convertView, ViewGroup parent) { return GetView(position, convertView, parent); }
        public virtual bool HasStableIds => false;
        public virtual bool IsEnabled(int position) { return true; }

        public virtual bool AreAllItemsEnabled() { return true; }
        public virtual void RegisterDataSetObserver(DataSetObserver observer) { observers.Add(observer); }
        public virtual void UnregisterDataSetObserver(DataSetObserver observer) { observers.Remove(observer); }
        public virtual void NotifyDataSetChanged() { foreach (var o in observers.ToList()) o.OnChanged(); }
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }
        public override Java.Lang.Object GetItem(int position) { return Wrap(this[position]); }

        internal static Java.Lang.Object Wrap(object value)
        {
            return value as Java.Lang.Object ?? (value == null ? null : new Java.Lang.String(value.ToString()));
        }
    }

    public class ArrayAdapter<T> : BaseAdapter<T>
    {
        readonly Context context;
        readonly int resource;
        readonly int textViewResourceId;
        readonly List<T> items;
        int dropDownResource;

        public ArrayAdapter(Context context, int resource) : this(context, resource, 0, new List<T>()) { }
        public ArrayAdapter(Context context, int resource, IList<T> objects) : this(context, resource, 0, objects) { }
        public ArrayAdapter(Context context, int resource, T[] objects) : this(context, resource, 0, objects.ToList()) { }
        public ArrayAdapter(Context context, int resource, int textViewResourceId, IList<T> objects)
        {
            this.context = context;
            this.resource = resource;
            this.textViewResourceId = textViewResourceId;
            items = objects.ToList();
            dropDownResource = resource;
        }

        public override int Count => items.Count;
        public override T this[int position] => items[position];
        public override long GetItemId(int position) { return position; }
        public void AddAll(ICollection<T> more) { items.AddRange(more); NotifyDataSetChanged(); }
        public void Clear() { items.Clear(); NotifyDataSetChanged(); }

        public override View GetView(int position, View convertView, ViewGroup parent) { return Row(resource, position, convertView, parent); }
        public override View GetDropDownView(int position, View convertView, ViewGroup parent) { return Row(dropDownResource, position, convertView, parent); }

        // A framework row (Android.Resource.Layout) is a plain TextView; an app row is inflated and its text view found.
        View Row(int layout, int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            if (view == null)
                view = Android.Resource.Layout.IsFramework(layout) ? new TextView(context) : LayoutInflater.From(context).Inflate(layout, parent, false);
            // When no TextView is found, the row is returned without text, unlike Android's
            // ArrayAdapter, which throws an IllegalStateException.
            var text = textViewResourceId != 0 ? view.FindViewById<TextView>(textViewResourceId) : view as TextView ?? view.Walk().OfType<TextView>().FirstOrDefault();
            if (text != null) text.Text = items[position]?.ToString();
            return view;
        }
    }

    public interface IExpandableListAdapter { }

    public abstract class BaseExpandableListAdapter : Java.Lang.Object, IExpandableListAdapter
    {
        readonly List<DataSetObserver> observers = new List<DataSetObserver>();

        public abstract int GroupCount { get; }
        public abstract int GetChildrenCount(int groupPosition);
        public abstract Java.Lang.Object GetGroup(int groupPosition);
        public abstract Java.Lang.Object GetChild(int groupPosition, int childPosition);
        public abstract long GetGroupId(int groupPosition);
        public abstract long GetChildId(int groupPosition, int childPosition);
        public abstract bool HasStableIds { get; }
        public abstract View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent);
        public abstract View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent);
        public abstract bool IsChildSelectable(int groupPosition, int childPosition);

        public void RegisterDataSetObserver(DataSetObserver observer) { observers.Add(observer); }
    }

    public abstract class AdapterView : ViewGroup
    {
        public const int InvalidPosition = -1;

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public class NothingSelectedEventArgs : EventArgs
        {
            public NothingSelectedEventArgs(AdapterView parent) { Parent = parent; }
            public AdapterView Parent { get; }
        }

        protected AdapterView(Context context) : base(context) { }
        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        internal IAdapter RawAdapter { get; set; }

        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ItemSelectedEventArgs> ItemSelected;
        public event EventHandler<NothingSelectedEventArgs> NothingSelected;

        public View EmptyView { get; set; }
        public int Count => RawAdapter?.Count ?? 0;
        public int SelectedItemPosition { get; protected set; } = InvalidPosition;
        public Java.Lang.Object SelectedItem => SelectedItemPosition >= 0 && SelectedItemPosition < Count ? RawAdapter.GetItem(SelectedItemPosition) : null;
        public long GetItemIdAtPosition(int position) { return RawAdapter?.GetItemId(position) ?? -1; }

        // A tap on item <position> from the Device.
        public virtual bool PerformItemClick(View view, int position, long id)
        {
            ItemClick?.Invoke(this, new ItemClickEventArgs(this, view, position, id));
            return ItemClick != null;
        }

        // The position ItemSelected last told.
        protected int ReportedPosition { get; set; } = InvalidPosition;

        // The choice of item <position> (a spinner's pick): ItemSelected only when it changes.
        public virtual void SetSelection(int position)
        {
            // ItemSelected or NothingSelected runs at once during this call, while Android reports
            // a changed selection later, during layout.
            SelectedItemPosition = position;
            if (position == ReportedPosition)
                return;
            ReportedPosition = position;
            if (position >= 0 && position < Count)
            {
                var view = SelectedItemView(position);
                ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, view, position, RawAdapter.GetItemId(position)));
            }
            else
            {
                NothingSelected?.Invoke(this, new NothingSelectedEventArgs(this));
            }
        }

        internal virtual IEnumerable<View> FooterViews => Enumerable.Empty<View>();

        /// <summary>
        /// Every item's view is built at once, with no convertView to reuse, unlike Android lists,
        /// which create and recycle views only for the rows on screen.
        /// </summary>
        internal void FillFrom(IAdapter adapter)
        {
            RemoveAllViews();
            if (adapter != null)
                for (int i = 0; i < adapter.Count; i++)
                {
                    var item = ItemView(adapter, i);
                    if (item != null) AddView(item);
                }
            foreach (var footer in FooterViews) AddView(footer);
            // With a null adapter the empty view is left as it was, whereas Android shows the
            // empty view when there is no adapter.
            if (adapter == null) return;
            if (EmptyView != null) EmptyView.Visibility = adapter.Count == 0 ? ViewStates.Visible : ViewStates.Gone;
        }

        protected virtual View ItemView(IAdapter adapter, int position) { return adapter.GetView(position, null, this); }

        // The view that shows item <position> once chosen.
        protected virtual View SelectedItemView(int position) { return GetChildAt(position); }

        internal sealed class Observer : DataSetObserver
        {
            readonly AdapterView view;
            public Observer(AdapterView view) { this.view = view; }
            public override void OnChanged() { view.FillFrom(view.RawAdapter); }
        }
    }

    public abstract class AdapterView<T> : AdapterView where T : class, IAdapter
    {
        DataSetObserver observer;

        protected AdapterView(Context context) : base(context) { }
        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public virtual T Adapter
        {
            get { return RawAdapter as T; }
            set
            {
                if (RawAdapter != null && observer != null) RawAdapter.UnregisterDataSetObserver(observer);
                RawAdapter = value;
                if (value != null) value.RegisterDataSetObserver(observer = new Observer(this));
                FillFrom(value);
                OnAdapterSet();
            }
        }

        protected virtual void OnAdapterSet() { }
    }

    public abstract class AbsListView : AdapterView<IListAdapter>
    {
        public interface IOnScrollListener { void OnScroll(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount); void OnScrollStateChanged(AbsListView view, ScrollState scrollState); }

        protected AbsListView(Context context) : base(context) { }
        protected AbsListView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public ChoiceMode ChoiceMode { get; set; }
        /// <summary>
        /// The listener is dropped and never called, unlike Android, which calls it as the list
        /// lays out and scrolls.
        /// </summary>
        public void SetOnScrollListener(IOnScrollListener listener) { }
    }

    public class ListView : AbsListView
    {
        readonly List<View> footers = new List<View>();

        public ListView(Context context) : base(context) { }
        public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public int DividerHeight { get; set; }
        public bool ItemsCanFocus { get; set; }
        internal override IEnumerable<View> FooterViews => footers;
        public void AddFooterView(View v) { footers.Add(v); FillFrom(RawAdapter); }
        public override void SetSelection(int position) { SelectedItemPosition = position; }
    }

    public class GridView : AbsListView
    {
        public GridView(Context context) : base(context) { }
        public GridView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public int NumColumns { get; set; }
    }

    public abstract class AbsSpinner : AdapterView<ISpinnerAdapter>
    {
        protected AbsSpinner(Context context) : base(context) { }
        protected AbsSpinner(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class Spinner : AbsSpinner
    {
        public Spinner(Context context) : base(context) { }
        public Spinner(Context context, IAttributeSet attrs) : base(context, attrs) { }

        // The drop-down items are on the screen; a new adapter selects its first item, told by ItemSelected at the next layout pass (after
        // the runnables posted while the spinner is set up).
        protected override View ItemView(IAdapter adapter, int position)
        {
            return (adapter as ISpinnerAdapter)?.GetDropDownView(position, null, this) ?? adapter.GetView(position, null, this);
        }

        // The spinner shows the chosen item with the adapter's view (its rows on the screen are the drop-down's).
        protected override View SelectedItemView(int position) { return RawAdapter.GetView(position, null, this); }

        protected override void OnAdapterSet()
        {
            SelectedItemPosition = Count > 0 ? 0 : InvalidPosition;
            ReportedPosition = InvalidPosition;
            if (Count > 0)
                Android.OS.Looper.MainLooper.Post(() => Android.OS.Looper.MainLooper.Post(() => { if (ReportedPosition == InvalidPosition) SetSelection(SelectedItemPosition); }));
        }
    }

    public class ExpandableListView : ListView
    {
        public class GroupClickEventArgs : EventArgs
        {
            public GroupClickEventArgs(bool handled, ExpandableListView parent, View clickedView, int groupPosition, long id) { Handled = handled; Parent = parent; ClickedView = clickedView; GroupPosition = groupPosition; Id = id; }
            public bool Handled { get; set; }
            public ExpandableListView Parent { get; }
            public View ClickedView { get; }
            public int GroupPosition { get; }
            public long Id { get; }
        }

        public class ChildClickEventArgs : EventArgs
        {
            public ChildClickEventArgs(bool handled, ExpandableListView parent, View clickedView, int groupPosition, int childPosition, long id) { Handled = handled; Parent = parent; ClickedView = clickedView; GroupPosition = groupPosition; ChildPosition = childPosition; Id = id; }
            public bool Handled { get; set; }
            public ExpandableListView Parent { get; }
            public View ClickedView { get; }
            public int GroupPosition { get; }
            public int ChildPosition { get; }
            public long Id { get; }
        }

        public class GroupExpandEventArgs : EventArgs { public GroupExpandEventArgs(int groupPosition) { GroupPosition = groupPosition; } public int GroupPosition { get; } }
        public class GroupCollapseEventArgs : EventArgs { public GroupCollapseEventArgs(int groupPosition) { GroupPosition = groupPosition; } public int GroupPosition { get; } }

        BaseExpandableListAdapter expandable;
        readonly HashSet<int> expanded = new HashSet<int>();

        public ExpandableListView(Context context) : base(context) { }
        public ExpandableListView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<GroupClickEventArgs> GroupClick;
        public event EventHandler<ChildClickEventArgs> ChildClick;
        public event EventHandler<GroupExpandEventArgs> GroupExpand;
        public event EventHandler<GroupCollapseEventArgs> GroupCollapse;

        public void SetAdapter(IExpandableListAdapter adapter)
        {
            expandable = adapter as BaseExpandableListAdapter;
            expandable?.RegisterDataSetObserver(new ExpandableObserver(this));
            Refill();
        }

        public IExpandableListAdapter ExpandableListAdapter => expandable;
        public bool IsGroupExpanded(int group) { return expanded.Contains(group); }
        /// <summary>
        /// This always returns true and always raises GroupExpand, whereas Android returns false
        /// and changes nothing when the group is already expanded; CollapseGroup below does the
        /// same for collapsing.
        /// </summary>
        public bool ExpandGroup(int group) { expanded.Add(group); Refill(); GroupExpand?.Invoke(this, new GroupExpandEventArgs(group)); return true; }
        public bool CollapseGroup(int group) { expanded.Remove(group); Refill(); GroupCollapse?.Invoke(this, new GroupCollapseEventArgs(group)); return true; }

        // Groups, and the children of expanded groups, are on the screen.
        void Refill()
        {
            RemoveAllViews();
            if (expandable == null) return;
            for (int g = 0; g < expandable.GroupCount; g++)
            {
                AddView(expandable.GetGroupView(g, expanded.Contains(g), null, this));
                if (!expanded.Contains(g)) continue;
                int n = expandable.GetChildrenCount(g);
                for (int c = 0; c < n; c++) AddView(expandable.GetChildView(g, c, c == n - 1, null, this));
            }
        }

        // A tap on group <g> from the Device: the handlers, else the group expands or collapses.
        public bool PerformGroupClick(int group)
        {
            // The group position stands in for the adapter's group id and the clicked view is
            // null, where Android passes GetGroupId's value and the tapped view; PerformChildClick
            // below likewise passes the child position as the id.
            var args = new GroupClickEventArgs(false, this, null, group, group);
            GroupClick?.Invoke(this, args);
            if (args.Handled && GroupClick != null) return true;
            return IsGroupExpanded(group) ? CollapseGroup(group) : ExpandGroup(group);
        }

        public bool PerformChildClick(int group, int child)
        {
            var args = new ChildClickEventArgs(true, this, null, group, child, child);
            ChildClick?.Invoke(this, args);
            return ChildClick != null;
        }

        sealed class ExpandableObserver : DataSetObserver
        {
            readonly ExpandableListView view;
            public ExpandableObserver(ExpandableListView view) { this.view = view; }
            public override void OnChanged() { view.Refill(); }
        }
    }
}

namespace Android.Database
{
    public abstract class DataSetObserver : Java.Lang.Object
    {
        public virtual void OnChanged() { }
    }
}
