/*
 * Supplies a list view with rows built from strings, each parsed as HTML into a text view whose
 * background alternates by position. Count, indexer and item id all read the list given at
 * construction, so a row's id is simply its index.
 */
using System.Collections.Generic;
using Android.Text;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    /// <summary>
    /// Binds a list of texts, which may hold HTML, to rows with alternating backgrounds.
    /// </summary>
    public class ListAdapter : BaseAdapter<string>
    {
        Activity context;
        List<string> items;

        public ListAdapter(Activity context, List<string> items)
            : base()
        {
            this.context = context;
            // The adapter keeps the caller's list itself, not a copy.
            this.items = items;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public override string this[int position]
        {
            get { return items[position]; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // A recycled row is reused as it is; only when none is passed is ListItem inflated.
            View zeile = convertView ?? context.LayoutInflater.Inflate(Resource.Layout.ListItem, null);
            TextView tvValue = zeile.FindViewById<TextView>(Resource.Id.tvValue);

            // Even rows use listitem and odd rows listitemgray, as in ListAdapterSign.
            tvValue.SetBackgroundDrawable(context.Resources.GetDrawable(position % 2 == 0 ? Resource.Drawable.listitem : Resource.Drawable.listitemgray));
            // The Spannable buffer keeps the HTML markup as styled spans.
            tvValue.SetText(Html.FromHtml(items[position]), TextView.BufferType.Spannable);

            return zeile;
        }
    }
}
