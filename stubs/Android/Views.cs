// Stand-in for Android: Android.Views (views, the layout and menu inflaters reading the app's
// files, keys) and Android.Views.InputMethods (the soft keyboard).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Host;
using Android.Widget;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    public class View
    {
        public const int NoId = -1;

        private readonly Dictionary<int, object> tags = new Dictionary<int, object>();

        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }
        public int Id { get; set; } = NoId;
        public ViewStates Visibility { get; set; } = ViewStates.Visible;
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public object WindowToken => Context;
        internal Color? BackgroundColor { get; private set; }
        internal Drawable Background { get; private set; }
        internal virtual IEnumerable<View> Children => Enumerable.Empty<View>();

        public event EventHandler Click;

        public bool PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
            return Click != null;
        }

        /// <summary>
        /// Padding is dropped here, whereas Android stores it and uses it in measuring and layout.
        /// </summary>
        public void SetPadding(int left, int top, int right, int bottom) { }

        public void SetBackgroundColor(Color color)
        {
            BackgroundColor = color;
            Background = null;
        }

        public void SetBackgroundDrawable(Drawable drawable)
        {
            Background = drawable;
            BackgroundColor = null;
        }

        public void SetTag(int key, object tag)
        {
            tags[key] = tag;
        }

        public object GetTag(int key)
        {
            return tags.TryGetValue(key, out var tag) ? tag : null;
        }

        public bool RequestFocus()
        {
            if (Context is Activity activity)
            {
                activity.CurrentFocus = this;
            }
            // This always returns true, while Android returns false when the view can't take
            // focus, for instance when it isn't focusable.
            return true;
        }

        /// <summary>
        /// This view or the first below it with the id, else null.
        /// </summary>
        public View FindViewById(int id)
        {
            // With id -1 (NoId), this returns the first view that has no id, where Android returns
            // null.
            return Id == id ? this : Children.Select(c => c.FindViewById(id)).FirstOrDefault(v => v != null);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)FindViewById(id);
        }
    }

    public class ViewGroup : View
    {
        private readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context) { }

        internal override IEnumerable<View> Children => children;
        public int ChildCount => children.Count;

        public void AddView(View child)
        {
            // Android throws when the child already has a parent, but here the same view can be
            // added twice or to two groups.
            children.Add(child);
        }

        public class LayoutParams
        {
            public const int FillParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }
        }
    }

    /// <summary>
    /// Builds a view tree from the app's Resources/layout/&lt;Name&gt;.axml.
    /// </summary>
    public class LayoutInflater
    {
        private static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
        private readonly Context context;

        public LayoutInflater(Context context)
        {
            this.context = context;
        }

        public View Inflate(int resource, ViewGroup root)
        {
            return Inflate(resource, root, root != null);
        }

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var view = Build(XElement.Load(Resources.FileOf(resource)));
            if (root != null && attachToRoot)
            {
                root.AddView(view);
                return root;
            }
            return view;
        }

        private View Build(XElement element)
        {
            var type = typeof(View).Assembly.GetTypes().FirstOrDefault(t => t.Name == element.Name.LocalName && (t.Namespace == "Android.Widget" || t.Namespace == "Android.Views"))
                ?? throw new InvalidOperationException($"no view class {element.Name.LocalName}");
            var view = (View)Activator.CreateInstance(type, context);
            // Only the six attributes below are read, and layout_width, layout_height and the rest
            // are skipped, so inflated children keep null LayoutParameters, where Android gives
            // each one its parent's kind of layout params.
            foreach (var attribute in element.Attributes().Where(a => a.Name.Namespace == android))
            {
                var value = attribute.Value;
                var reference = value.StartsWith("@") ? value.Substring(value.IndexOf('/') + 1) : null;
                switch (attribute.Name.LocalName)
                {
                    case "id":
                        view.Id = Resources.IdOf("id", reference);
                        break;
                    case "text":
                        ((TextView)view).Text = value.StartsWith("@string/") ? Resources.ValueOf("string", reference).Value : value;
                        break;
                    case "visibility":
                        view.Visibility = (ViewStates)Enum.Parse(typeof(ViewStates), value, true);
                        break;
                    case "src":
                        ((ImageView)view).SetImageDrawable(context.Resources.GetDrawable(Resources.IdOf("drawable", reference)));
                        break;
                    case "background":
                        if (value.StartsWith("#"))
                        {
                            view.SetBackgroundColor(Color.ParseColor(value));
                        }
                        else
                        {
                            view.SetBackgroundDrawable(context.Resources.GetDrawable(Resources.IdOf("drawable", reference)));
                        }
                        break;
                    case "orientation":
                        ((LinearLayout)view).Orientation = (Widget.Orientation)Enum.Parse(typeof(Widget.Orientation), value, true);
                        break;
                }
            }
            foreach (var child in element.Elements())
            {
                ((ViewGroup)view).AddView(Build(child));
            }
            return view;
        }
    }

    public interface IMenuItem
    {
        int ItemId { get; }
    }

    public interface IMenu
    {
        IMenuItem Add(int groupId, int itemId, int order, string title);
    }

    internal class MenuItem : IMenuItem
    {
        public MenuItem(int itemId, string title)
        {
            ItemId = itemId;
            Title = title;
        }

        public int ItemId { get; }
        public string Title { get; }
    }

    internal class Menu : IMenu
    {
        public readonly List<MenuItem> Items = new List<MenuItem>();

        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            var item = new MenuItem(itemId, title);
            Items.Add(item);
            return item;
        }
    }

    /// <summary>
    /// Fills a menu from the app's Resources/menu/&lt;Name&gt;.xml.
    /// </summary>
    public class MenuInflater
    {
        public void Inflate(int menuRes, IMenu menu)
        {
            XNamespace android = "http://schemas.android.com/apk/res/android";
            // Android also reads groups, submenus, icons and ordering attributes, but here only
            // each item's id and title are kept, each with group and order 0.
            foreach (var item in XElement.Load(Resources.FileOf(menuRes)).Elements("item"))
            {
                var id = (string)item.Attribute(android + "id");
                menu.Add(0, Resources.IdOf("id", id.Substring(id.IndexOf('/') + 1)), 0, (string)item.Attribute(android + "title"));
            }
        }
    }

    public enum Keycode
    {
        Enter = 66
    }

    public enum KeyEventActions
    {
        Down = 0
    }

    public class KeyEvent
    {
        public KeyEvent(KeyEventActions action, Keycode code)
        {
            Action = action;
            KeyCode = code;
        }

        public KeyEventActions Action { get; }
        public Keycode KeyCode { get; }
    }
}

namespace Android.Views.InputMethods
{
    public enum ImeAction
    {
        ImeNull = 0,
        Done = 6
    }

    public enum ShowFlags
    {
        Implicit = 1
    }

    public enum HideSoftInputFlags
    {
        None = 0
    }

    public class InputMethodManager
    {
        public bool ShowSoftInput(View view, ShowFlags flags)
        {
            Device.KeyboardShown = true;
            return true;
        }

        public bool HideSoftInputFromWindow(object windowToken, HideSoftInputFlags flags)
        {
            Device.KeyboardShown = false;
            return true;
        }
    }
}
