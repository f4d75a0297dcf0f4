// Stand-in for Android: the device side. It installs the app (finds its Resource class and its
// files beside its assembly), runs the UI queue that the activities, fragments and tasks post to,
// keeps the back stack, the dialogs and the toasts, and takes a user's actions, printing the screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.App;
using Android.Content.Res;
using Android.Views;
using Android.Widget;

namespace Android.Host
{
    public static class Device
    {
        /// <summary>
        /// An action the screen doesn't offer, such as tapping a view that isn't there.
        /// </summary>
        public class ActionNotPossibleException : Exception
        {
            public ActionNotPossibleException(string message) : base(message) { }
        }

        private static readonly object gate = new object();
        private static readonly Queue<Action> queue = new Queue<Action>();
        private static int runningTasks;

        internal static readonly List<Activity> Activities = new List<Activity>();
        internal static readonly List<AlertDialog> Dialogs = new List<AlertDialog>();
        internal static readonly List<string> Toasts = new List<string>();
        internal static bool KeyboardShown;
        internal static string DataFolder;

        /// <summary>
        /// Gets what shows and goes while the app works (a progress dialog's messages).
        /// </summary>
        public static Action<string> Log = message => { };

        public static Activity Top => Activities.LastOrDefault();

        /// <summary>
        /// Starts the app of the given assembly with its data in dataFolder (HOME, with the files
        /// folder Documents), as a device starts an installed app: its launcher activity first.
        /// </summary>
        public static void Start(string appAssembly, string dataFolder)
        {
            lock (gate)
            {
                queue.Clear();
            }
            Activities.Clear();
            Dialogs.Clear();
            Toasts.Clear();
            KeyboardShown = false;
            DataFolder = dataFolder;
            Directory.CreateDirectory(Path.Combine(dataFolder, "Documents"));
            Environment.SetEnvironmentVariable("HOME", dataFolder);

            var app = Assembly.Load(appAssembly);
            Resources.Load(app);
            var launcher = app.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            StartActivity(null, launcher);
            Pump();
        }

        internal static void Post(Action action)
        {
            lock (gate)
            {
                queue.Enqueue(action);
                Monitor.PulseAll(gate);
            }
        }

        internal static void TaskStarted()
        {
            lock (gate)
            {
                runningTasks++;
            }
        }

        /// <summary>
        /// A task's last callback is posted before it counts as ended, so the device never sees
        /// an idle moment in between.
        /// </summary>
        internal static void TaskEnded(Action lastCallback)
        {
            lock (gate)
            {
                queue.Enqueue(lastCallback);
                runningTasks--;
                Monitor.PulseAll(gate);
            }
        }

        /// <summary>
        /// Runs the UI queue until it is empty and no background task runs.
        /// </summary>
        private static void Pump()
        {
            while (true)
            {
                Action next;
                lock (gate)
                {
                    while (queue.Count == 0 && runningTasks > 0)
                    {
                        Monitor.Wait(gate);
                    }
                    if (queue.Count == 0)
                    {
                        return;
                    }
                    next = queue.Dequeue();
                }
                next();
            }
        }

        internal static void StartActivity(Activity from, Type type)
        {
            Post(() =>
            {
                var activity = (Activity)Activator.CreateInstance(type);
                Activities.Add(activity);
                activity.Launch();
                if (from != null && !from.Finished && from.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
                {
                    Remove(from);
                }
            });
        }

        internal static void Finish(Activity activity)
        {
            Post(() =>
            {
                if (activity.Finished)
                {
                    return;
                }
                var wasTop = activity == Top;
                Remove(activity);
                if (wasTop && Top != null)
                {
                    Top.Restart();
                }
            });
        }

        private static void Remove(Activity activity)
        {
            activity.Finished = true;
            Activities.Remove(activity);
            Dialogs.RemoveAll(d => d.Context == activity);
        }

        private static void Act(Action action)
        {
            if (Top == null)
            {
                throw new ActionNotPossibleException("the app is closed");
            }
            Toasts.Clear();
            action();
            Pump();
        }

        private static void ScreenFree()
        {
            if (Dialogs.Any())
            {
                throw new ActionNotPossibleException("a dialog covers the screen");
            }
        }

        private static IEnumerable<View> Shown(View view)
        {
            if (view == null || view.Visibility != ViewStates.Visible)
            {
                yield break;
            }
            yield return view;
            foreach (var child in view.Children.SelectMany(Shown))
            {
                yield return child;
            }
        }

        /// <summary>
        /// The shown view with this id on the top activity, or, with a row, in that row of the
        /// list.
        /// </summary>
        public static View View(string id, int? row = null)
        {
            var root = row == null ? Top?.Content : Rows().ElementAtOrDefault(row.Value) ?? throw new ActionNotPossibleException($"the list has no row {row}");
            var view = Shown(root).FirstOrDefault(v => v.Id == Resources.IdOf("id", id));
            return view ?? throw new ActionNotPossibleException($"no view {id} on the screen");
        }

        private static ListView List()
        {
            return Shown(Top?.Content).OfType<ListView>().FirstOrDefault() ?? throw new ActionNotPossibleException("no list on the screen");
        }

        private static List<View> Rows() => List().Rows;

        public static void Tap(string id, int? row = null) => Act(() =>
        {
            ScreenFree();
            View(id, row).PerformClick();
        });

        public static void Pick(int row) => Act(() =>
        {
            ScreenFree();
            List().PerformItemClick(row);
        });

        private static EditText Field()
        {
            ScreenFree();
            return Top.CurrentFocus as EditText ?? Shown(Top.Content).OfType<EditText>().FirstOrDefault() ?? throw new ActionNotPossibleException("no edit field on the screen");
        }

        public static void Type(string text) => Act(() => Field().Text = text);

        public static void ImeDone() => Act(() => Field().OnEditorAction(Android.Views.InputMethods.ImeAction.Done, null));

        public static void EnterKey() => Act(() => Field().OnEditorAction(Android.Views.InputMethods.ImeAction.ImeNull, new KeyEvent(KeyEventActions.Down, Keycode.Enter)));

        /// <summary>
        /// Presses a button of the dialog on top: its handler runs, then the dialog closes.
        /// </summary>
        public static void Press(string button) => Act(() =>
        {
            var dialog = Dialogs.LastOrDefault() ?? throw new ActionNotPossibleException("no dialog on the screen");
            dialog.Press(button);
        });

        /// <summary>
        /// The back key: it closes a cancelable dialog on top, else goes to the activity.
        /// </summary>
        public static void Back() => Act(() =>
        {
            var dialog = Dialogs.LastOrDefault();
            if (dialog == null)
            {
                Top.OnBackPressed();
            }
            else if (dialog.Cancelable)
            {
                dialog.Dismiss();
            }
        });

        public static void Up() => Act(() =>
        {
            ScreenFree();
            if (!Top.ActionBar.DisplayHomeAsUpEnabled)
            {
                throw new ActionNotPossibleException("the action bar shows no Up");
            }
            Top.OnOptionsItemSelected(new MenuItem(Android.Resource.Id.Home, "Up"));
        });

        /// <summary>
        /// The titles of the options menu of the top activity.
        /// </summary>
        public static List<string> Menu() => OptionsMenu().Items.Select(i => i.Title).ToList();

        private static Menu OptionsMenu()
        {
            var menu = new Menu();
            Top.OnCreateOptionsMenu(menu);
            return menu;
        }

        public static void Choose(string title) => Act(() =>
        {
            ScreenFree();
            Top.OnOptionsItemSelected(OptionsMenu().Items.FirstOrDefault(i => i.Title == title) ?? throw new ActionNotPossibleException($"no menu item {title}"));
        });

        /// <summary>
        /// The screen as a reader sees it: the top activity's shown views in order, list rows
        /// numbered, then the dialogs in the order shown, the toasts and the keyboard.
        /// </summary>
        public static string Screen()
        {
            var screen = new StringBuilder();
            if (Top == null)
            {
                return "(the app is closed)\n";
            }
            var attribute = Top.GetType().GetCustomAttribute<ActivityAttribute>();
            screen.AppendLine($"== {attribute?.Label} ({Top.GetType().Name}){(Top.ActionBar.DisplayHomeAsUpEnabled ? "  [< Up]" : "")}");
            Print(Top.Content, screen, "  ");
            foreach (var dialog in Dialogs)
            {
                screen.AppendLine($"-- dialog: {dialog.Title}");
                if (dialog.Message != null)
                {
                    screen.AppendLine("     " + dialog.Message.Replace("\n", "\n     "));
                }
                Print(dialog.View, screen, "     ");
                screen.AppendLine("     " + string.Concat(dialog.Buttons.Select(b => $"[{b.Key}] ")));
            }
            Toasts.ForEach(toast => screen.AppendLine($"-- toast: {toast}"));
            if (KeyboardShown)
            {
                screen.AppendLine("-- keyboard shown");
            }
            return screen.ToString();
        }

        /// <summary>
        /// A row on one line.
        /// </summary>
        private static string Inline(View row)
        {
            var inner = new StringBuilder();
            foreach (var child in row.Children)
            {
                Print(child, inner, "");
            }
            return inner.ToString().TrimEnd().Replace(Environment.NewLine, " | ");
        }

        private static void Print(View view, StringBuilder screen, string indent)
        {
            if (view == null || view.Visibility != ViewStates.Visible)
            {
                return;
            }
            var id = view.Id == Android.Views.View.NoId ? "" : " " + Resources.NameOf(view.Id);
            var background = view.BackgroundColor == null ? "" : $" [{view.BackgroundColor}]";
            if (view is TextView text)
            {
                if (text.Text == "" && !(view is EditText))
                {
                    return;
                }
                screen.AppendLine($"{indent}{view.GetType().Name}{id}{background}: {text.Text.Replace("\n", "\n" + indent + "  ")}");
            }
            else if (view is ImageView image)
            {
                screen.AppendLine($"{indent}ImageView{id} ({image.Drawable?.Name})");
            }
            else if (view is ListView list)
            {
                screen.AppendLine($"{indent}ListView{id}");
                for (var row = 0; row < list.Rows.Count; row++)
                {
                    screen.AppendLine($"{indent}  [{row}] {Inline(list.Rows[row])}");
                }
            }
            else if (view is TableRow)
            {
                screen.AppendLine(indent + Inline(view));
            }
            else
            {
                if (id != "" || background != "")
                {
                    screen.AppendLine($"{indent}{view.GetType().Name}{id}{background}");
                    indent += "  ";
                }
                foreach (var child in view.Children)
                {
                    Print(child, screen, indent);
                }
            }
        }
    }
}
