// Stand-in for the Android Support Library v7 RecyclerView (Android.Support.V7.Widget): RecyclerView binds a view holder for every item of its adapter, so all the items are on the screen; LinearLayoutManager.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Support.V7.Widget
{
    [Android.Runtime.Register("android/support/v7/widget/RecyclerView")]
    public class RecyclerView : FrameLayout
    {
        Adapter adapter;
        LayoutManager layout;

        public RecyclerView(Context context) : base(context) { }

        public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public void SetLayoutManager(LayoutManager layout)
        {
            this.layout = layout;
            Rebind();
        }

        public void SetAdapter(Adapter adapter)
        {
            if (this.adapter != null)
                this.adapter.Detach(this);
            this.adapter = adapter;
            if (adapter != null)
                adapter.Attach(this);
            Rebind();
        }

        // A view holder for every item, created and bound by the adapter, in order (a layout manager is needed to lay them out, as on a phone).
        internal void Rebind()
        {
            RemoveAllViews();
            if (adapter == null || layout == null)
                return;
            int count = adapter.ItemCount;
            for (int position = 0; position < count; position++)
            {
                ViewHolder holder = adapter.OnCreateViewHolder(this, adapter.GetItemViewType(position));
                holder.AdapterPosition = position;
                adapter.OnBindViewHolder(holder, position);
                AddView(holder.ItemView);
            }
        }

        public abstract class Adapter : Java.Lang.Object
        {
            readonly List<RecyclerView> attached = new List<RecyclerView>();

            public abstract int ItemCount { get; }

            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);

            public abstract void OnBindViewHolder(ViewHolder holder, int position);

            public virtual int GetItemViewType(int position)
            {
                return 0;
            }

            public void NotifyDataSetChanged()
            {
                // Each change creates and binds a new view holder for every item, since nothing is
                // recycled, unlike RecyclerView, which reuses holders.
                foreach (RecyclerView view in attached.ToArray())
                    view.Rebind();
            }

            internal void Attach(RecyclerView view)
            {
                attached.Add(view);
            }

            internal void Detach(RecyclerView view)
            {
                attached.Remove(view);
            }
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            public ViewHolder(View itemView)
            {
                if (itemView == null)
                    throw new ArgumentNullException(nameof(itemView), "itemView may not be null");
                ItemView = itemView;
            }

            public View ItemView { get; }

            // The item's position in the adapter, from its last binding.
            public int AdapterPosition { get; internal set; } = -1;
        }

        public abstract class LayoutManager : Java.Lang.Object
        {
        }
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Horizontal = 0;

        public LinearLayoutManager(Context context, int orientation, bool reverseLayout)
        {
            // Rebind never reads Orientation or ReverseLayout, so items are added in adapter order
            // whatever is set here, unlike the support library's layout.
            Orientation = orientation;
            ReverseLayout = reverseLayout;
        }

        public int Orientation { get; set; }

        public bool ReverseLayout { get; set; }
    }
}
