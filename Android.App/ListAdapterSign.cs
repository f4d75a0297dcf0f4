/*
 * Binds a list of Sign objects to list rows, each showing the sign's name as HTML on a background
 * that alternates between rows, plus an info icon. GetView inflates or reuses a row and stores the
 * sign's ExternalId as a tag on the icon. imgInfo_Click reads that tag back, finds the matching
 * sign in the same items list and shows a modal dialog with the sign's information.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Text;
using Android.Views;
using Android.Widget;
using Shared.Common;

namespace Android.App
{
    public class ListAdapterSign : BaseAdapter<Sign>
    {
        Activity context;
        List<Sign> items;

        public ListAdapterSign(Activity context, List<Sign> items)
            : base()
        {
            this.context = context;
            this.items = items;
        }

        /// <summary>
        /// The row position doubles as the item id, so ids are not stable if the list's contents
        /// change.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public override Sign this[int position]
        {
            get { return items[position]; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            Sign item = items[position];

            View zeile;

            zeile = convertView;

            // The click handler is attached only when a row is newly inflated, because a recycled
            // convertView already carries it and attaching it again would run the handler twice
            // per tap.
            if (zeile == null)
            {
                zeile = context.LayoutInflater.Inflate(Resource.Layout.ListItemSign, null);

                var imgInfo = zeile.FindViewById<ImageView>(Resource.Id.imgInfo);
                imgInfo.Click += imgInfo_Click;
            }

            // Both branches set a background on every call, since a recycled row may still carry
            // the other shade: position 0 gets listitem, position 1 gets listitemgray, and so on.
            if (position % 2 == 0)
            {
                zeile.FindViewById<TextView>(Resource.Id.tvValue).SetBackgroundDrawable(context.Resources.GetDrawable(Resource.Drawable.listitem));
            }
            else
            {
                zeile.FindViewById<TextView>(Resource.Id.tvValue).SetBackgroundDrawable(context.Resources.GetDrawable(Resource.Drawable.listitemgray));
            }

            zeile.FindViewById<TextView>(Resource.Id.tvValue).SetText(Html.FromHtml(item.Name), TextView.BufferType.Spannable);

            // The tag is rewritten on each call, so a recycled row's icon always points at the
            // sign currently shown in that row.
            zeile.FindViewById<ImageView>(Resource.Id.imgInfo).SetTag(Resource.String.library_name, item.ExternalId);

            return zeile;
        }

        public void imgInfo_Click(object s, EventArgs e)
        {
            var externalId = (int)(s as View).GetTag(Resource.String.library_name);
            // SingleOrDefault throws when two items share this ExternalId, so ids are expected to
            // be unique within items.
            Sign sign = items.Where(i => i.ExternalId == externalId).SingleOrDefault();

            AlertDialog.Builder dialog = new AlertDialog.Builder(context);

            ScrollView scroll = new ScrollView(context);
            scroll.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.FillParent);

            LinearLayout layout = new LinearLayout(context);
            layout.Orientation = Orientation.Vertical;
            layout.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.WrapContent);
            layout.SetPadding(20, 20, 20, 20);

            TextView info = new TextView(context);
            info.SetTextAppearance(context, Resource.Style.normalText);
            // A null, empty or whitespace-only Information falls back to a fixed placeholder text
            // instead of rendering empty HTML.
            if (string.IsNullOrWhiteSpace(sign.Information))
            {
                info.SetText("No information available", TextView.BufferType.Spannable);
            }
            else
            {
                info.SetText(Html.FromHtml(sign.Information), TextView.BufferType.Spannable);
            }
            layout.AddView(info);

            // Only the sign with this ExternalId gets an extra image below its text.
            if (sign.ExternalId == 690)
            {
                ImageView img = new ImageView(context);
                img.SetImageDrawable(context.Resources.GetDrawable(Resource.Drawable.sign_690_1));
                layout.AddView(img);
            }

            scroll.AddView(layout);

            AlertDialog infoDialog = dialog.Create();
            infoDialog.SetTitle("Information");
            infoDialog.SetView(scroll);
            // The handler is empty, and tapping the button is enough to close the dialog. Because
            // the dialog is not cancelable, this button is the only way out.
            infoDialog.SetButton("OK", (sender, eventArgs) =>
            {
            });
            infoDialog.SetCancelable(false);
            infoDialog.Show();
        }
    }
}
