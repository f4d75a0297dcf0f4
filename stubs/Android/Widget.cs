// Stand-in for Android: Android.Widget, the views and the list adapter the app uses.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Host;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Widget
{
    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1
    }

    public class TextView : View
    {
        public enum BufferType
        {
            Normal,
            Spannable,
            Editable
        }

        public interface IOnEditorActionListener
        {
            bool OnEditorAction(TextView v, ImeAction actionId, KeyEvent e);
        }

        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(bool handled, ImeAction actionId, KeyEvent e)
            {
                Handled = handled;
                ActionId = actionId;
                Event = e;
            }

            public bool Handled { get; set; }
            public ImeAction ActionId { get; }
            public KeyEvent Event { get; }
        }

        private string text = "";
        private IOnEditorActionListener editorActionListener;
        private EventHandler<EditorActionEventArgs> editorAction;

        public TextView(Context context) : base(context) { }

        public string Text
        {
            get { return text; }
            set { text = value ?? ""; }
        }

        /// <summary>
        /// As on Android, the event and SetOnEditorActionListener share the view's one listener:
        /// each replaces what the other set.
        /// </summary>
        public event EventHandler<EditorActionEventArgs> EditorAction
        {
            add { editorActionListener = null; editorAction += value; }
            remove { editorAction -= value; }
        }

        public void Append(string text)
        {
            Text += text;
        }

        public void SetText(string text, BufferType type)
        {
            Text = text;
        }

        public void SetText(ISpanned text, BufferType type)
        {
            // Spans are lost here and only the plain text is kept, where Android keeps the styled
            // text.
            Text = text.ToString();
        }

        public void SetTextAppearance(Context context, int resId)
        {
            // The style is only looked up, and unlike on Android none of its attributes, such as
            // colour, size or typeface, are applied.
            Resources.ValueOf("style", Resources.NameOf(resId));
        }

        public void SetOnEditorActionListener(IOnEditorActionListener listener)
        {
            editorAction = null;
            editorActionListener = listener;
        }

        /// <summary>
        /// An editor action (an IME action, or a key with its event) goes to the listener set
        /// last: the given one or the EditorAction handlers.
        /// </summary>
        internal void OnEditorAction(ImeAction actionId, KeyEvent e)
        {
            editorActionListener?.OnEditorAction(this, actionId, e);
            editorAction?.Invoke(this, new EditorActionEventArgs(false, actionId, e));
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }

        public int SelectionStart { get; private set; }

        public void SetSelection(int index)
        {
            // Android throws IndexOutOfBoundsException for an index outside the text, but here any
            // value is stored.
            SelectionStart = index;
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }

        public Drawable Drawable { get; private set; }

        public void SetImageDrawable(Drawable drawable)
        {
            Drawable = drawable;
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }

        public Orientation Orientation { get; set; }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
        }
    }

    public class ScrollView : ViewGroup
    {
        public ScrollView(Context context) : base(context) { }
    }

    public class TableLayout : LinearLayout
    {
        public TableLayout(Context context) : base(context) { }
    }

    public class TableRow : LinearLayout
    {
        public TableRow(Context context) : base(context) { }
    }

    public interface IListAdapter
    {
        int Count { get; }
        long GetItemId(int position);
        View GetView(int position, View convertView, ViewGroup parent);
    }

    public abstract class BaseAdapter : IListAdapter
    {
        public abstract int Count { get; }
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }
    }

    public class AdapterView : ViewGroup
    {
        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public AdapterView(Context context) : base(context) { }

        public event EventHandler<ItemClickEventArgs> ItemClick;

        internal virtual View RowAt(int position) => null;

        internal void PerformItemClick(int position)
        {
            var row = RowAt(position) ?? throw new Device.ActionNotPossibleException($"the list has no row {position}");
            ItemClick?.Invoke(this, new ItemClickEventArgs(this, row, position, position));
        }
    }

    /// <summary>
    /// Its rows come from the adapter's GetView, one a position.
    /// </summary>
    public class ListView : AdapterView
    {
        private IListAdapter adapter;

        public ListView(Context context) : base(context) { }

        internal List<View> Rows { get; private set; } = new List<View>();
        internal override IEnumerable<View> Children => Rows;

        public IListAdapter Adapter
        {
            get { return adapter; }
            set
            {
                adapter = value;
                // Every row is built at once with no view to reuse, whereas Android builds rows
                // only as they come on screen and recycles them, and it accepts a null adapter,
                // which throws here.
                Rows = Enumerable.Range(0, value.Count).Select(position => value.GetView(position, null, this)).ToList();
            }
        }

        internal override View RowAt(int position) => position >= 0 && position < Rows.Count ? Rows[position] : null;
    }

    public class Toast
    {
        private readonly string text;

        private Toast(string text)
        {
            this.text = text;
        }

        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            return new Toast(text);
        }

        public void Show()
        {
            // Nothing is shown: the text is recorded on Device.Toasts, and the duration given to
            // MakeText is ignored.
            Device.Toasts.Add(text);
        }
    }
}
