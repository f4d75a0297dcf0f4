// Stand-in for Android: Android.App, the activities, dialogs, fragments and the action bar, as far
// as the app uses them.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Host;
using Android.OS;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
    }

    public class Activity : Context
    {
        internal bool Finished;
        internal View Content;

        public Activity()
        {
            LayoutInflater = new LayoutInflater(this);
            MenuInflater = new MenuInflater();
            FragmentManager = new FragmentManager(this);
            ActionBar = new ActionBar();
        }

        public LayoutInflater LayoutInflater { get; }
        public MenuInflater MenuInflater { get; }
        public FragmentManager FragmentManager { get; }
        public ActionBar ActionBar { get; }
        public View CurrentFocus { get; internal set; }

        internal void Launch()
        {
            // This stub never recreates an activity, so OnCreate always gets null, whereas Android
            // passes a saved bundle when it recreates one.
            OnCreate(null);
            Restart();
        }

        internal void Restart()
        {
            OnStart();
            OnResume();
        }

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnResume() { }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        public virtual bool OnCreateOptionsMenu(IMenu menu)
        {
            return true;
        }

        public virtual bool OnOptionsItemSelected(IMenuItem item)
        {
            return false;
        }

        public void SetContentView(int layoutResID)
        {
            CurrentFocus = null;
            Content = LayoutInflater.Inflate(layoutResID, null);
        }

        public View FindViewById(int id)
        {
            return Content?.FindViewById(id);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)FindViewById(id);
        }

        public void StartActivity(Type type)
        {
            Device.StartActivity(this, type);
        }

        public void Finish()
        {
            Device.Finish(this);
        }

        public void RunOnUiThread(Action action)
        {
            // The action is always queued here, unlike Android, which runs it at once when called
            // on the UI thread.
            Device.Post(action);
        }
    }

    public class ActionBar
    {
        internal bool DisplayHomeAsUpEnabled;

        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp)
        {
            DisplayHomeAsUpEnabled = showHomeAsUp;
        }
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; }
    }

    public class AlertDialog
    {
        internal readonly List<KeyValuePair<string, EventHandler<DialogClickEventArgs>>> Buttons = new List<KeyValuePair<string, EventHandler<DialogClickEventArgs>>>();
        internal string Title;
        internal string Message;
        internal View View;
        internal bool Cancelable = true;

        protected internal AlertDialog(Context context)
        {
            Context = context;
        }

        public Context Context { get; }
        public bool IsShowing { get; private set; }

        public void SetTitle(string title)
        {
            Title = title;
        }

        public void SetMessage(string message)
        {
            Message = message;
            if (IsShowing)
            {
                Device.Log($"{Title}: {message}");
            }
        }

        public void SetView(View view)
        {
            View = view;
        }

        public void SetButton(string text, EventHandler<DialogClickEventArgs> handler)
        {
            // Each call adds another button here. In Android the two-argument SetButton always
            // sets the positive button, so a second call replaces the first.
            Buttons.Add(new KeyValuePair<string, EventHandler<DialogClickEventArgs>>(text, handler));
        }

        public void SetCancelable(bool flag)
        {
            Cancelable = flag;
        }

        public void Show()
        {
            if (!IsShowing)
            {
                IsShowing = true;
                Device.Dialogs.Add(this);
                if (Message != null)
                {
                    Device.Log($"{Title}: {Message}");
                }
            }
        }

        public void Dismiss()
        {
            IsShowing = false;
            Device.Dialogs.Remove(this);
        }

        internal void Press(string text)
        {
            var index = Buttons.FindIndex(b => b.Key == text);
            if (index < 0)
            {
                throw new Device.ActionNotPossibleException($"the dialog has no button {text}");
            }
            Buttons[index].Value?.Invoke(this, new DialogClickEventArgs(-1 - index));
            Dismiss();
        }

        public class Builder
        {
            private readonly Context context;

            public Builder(Context context)
            {
                this.context = context;
            }

            public AlertDialog Create()
            {
                return new AlertDialog(context);
            }
        }
    }

    public class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context) : base(context) { }
    }

    public class Fragment
    {
        public Activity Activity { get; private set; }
        /// <summary>
        /// The value is only stored and never read, unlike Android, which keeps a retained fragment
        /// when its activity is recreated.
        /// </summary>
        public bool RetainInstance { get; set; }

        public virtual void OnAttach(Activity activity)
        {
            Activity = activity;
        }

        public virtual void OnCreate(Bundle savedInstanceState) { }
    }

    public class FragmentManager
    {
        private readonly Activity activity;
        private readonly Dictionary<string, Fragment> fragments = new Dictionary<string, Fragment>();

        internal FragmentManager(Activity activity)
        {
            this.activity = activity;
        }

        public T FindFragmentByTag<T>(string tag) where T : Fragment
        {
            return fragments.TryGetValue(tag, out var fragment) ? (T)fragment : null;
        }

        public FragmentTransaction BeginTransaction()
        {
            return new FragmentTransaction(this);
        }

        internal void Attach(Fragment fragment, string tag)
        {
            fragments[tag] = fragment;
            fragment.OnAttach(activity);
            fragment.OnCreate(null);
        }
    }

    /// <summary>
    /// Commit runs the transaction later, on the UI queue, as Android does.
    /// </summary>
    public class FragmentTransaction
    {
        private readonly FragmentManager manager;
        private readonly List<KeyValuePair<string, Fragment>> added = new List<KeyValuePair<string, Fragment>>();

        internal FragmentTransaction(FragmentManager manager)
        {
            this.manager = manager;
        }

        public FragmentTransaction Add(Fragment fragment, string tag)
        {
            added.Add(new KeyValuePair<string, Fragment>(tag, fragment));
            return this;
        }

        public int Commit()
        {
            Device.Post(() => added.ForEach(a => manager.Attach(a.Value, a.Key)));
            // This stub always returns 0, unlike Android, which returns a negative number for a
            // transaction not added to the back stack.
            return 0;
        }
    }
}
