/*
 * Launcher activity that compares the database version stored in shared preferences with
 * BaseRepository.DatabaseVersion on each start. If they match, it goes straight to MainActivity;
 * otherwise it attaches a DatabaseUpdaterFragment and shows a progress dialog. The fragment
 * reports back through the TaskCallbacks methods. onProgressUpdate shows the messages in the
 * dialog, and onPostExecute closes the dialog, stores the current version and opens MainActivity.
 */
using Android.App;
using Android.Content.PM;
using Android.Text;
using Android.Views;
using Android.Widget;

using Android.App.Base;

namespace Android.App
{
    [Activity(Label = "SATS", MainLauncher = true, ScreenOrientation = ScreenOrientation.Portrait)]
    public class StartActivity : BaseActivity, Android.App.Helper.DatabaseUpdaterFragment.TaskCallbacks
    {
        private ProgressDialog databaseUpdaterFragmentDialog;
        private Android.App.Helper.DatabaseUpdaterFragment databaseUpdaterFragment;
        protected override void OnStart()
        {
            CheckDatabase();
            base.OnStart();
        }

        private void CheckDatabase()
        {
            // A missing key yields -1, which takes the update path unless
            // BaseRepository.DatabaseVersion is itself -1.
            int databaseVersion = SharedPreferences.GetInt("Database", -1);

            // should no database exist, create it
            if (databaseVersion == BaseRepository.DatabaseVersion)
            {
                StartMainActivity();
            }
            else
            {
                // or initailize
                databaseUpdaterFragment = FragmentManager.FindFragmentByTag<Android.App.Helper.DatabaseUpdaterFragment>("DatabaseUpdaterFragmentTask");
                // The tag lookup reuses a fragment still attached from an earlier start. A new one
                // is added under the same tag only when none is found, so no second update task is
                // added.
                if (databaseUpdaterFragment == null)
                {
                    databaseUpdaterFragment = new Android.App.Helper.DatabaseUpdaterFragment();
                    FragmentManager.BeginTransaction().Add(databaseUpdaterFragment, "DatabaseUpdaterFragmentTask").Commit();
                }
                // A restart keeps the dialog it already shows.
                if (databaseUpdaterFragmentDialog == null)
                {
                    CreateDatabaseUpdateDialog();
                }
            }
        }

        private void CreateDatabaseUpdateDialog()
        {
            databaseUpdaterFragmentDialog = new ProgressDialog(this);
            databaseUpdaterFragmentDialog.SetTitle("Initialize start");
            databaseUpdaterFragmentDialog.SetMessage("Check whether the database is up to date");
            databaseUpdaterFragmentDialog.SetCancelable(false);
            databaseUpdaterFragmentDialog.Show();
        }

        #region DatabaseUpdaterFragment.TaskCallbacks Members

        /// <summary>
        /// The dialog is already shown by CheckDatabase, so nothing is prepared here.
        /// </summary>
        public void onPreExecute()
        {
        }

        public void onProgressUpdate(string message)
        {
            // The dialog is recreated or shown again when needed before its message is set, so
            // progress stays visible even if the dialog is missing or hidden.
            if (databaseUpdaterFragmentDialog == null)
            {
                CreateDatabaseUpdateDialog();
            }
            else if (!databaseUpdaterFragmentDialog.IsShowing)
            {
                databaseUpdaterFragmentDialog.Show();
            }

            databaseUpdaterFragmentDialog.SetMessage(message);
        }

        public void onPostExecute()
        {
            // Close Waitscreen
            if (databaseUpdaterFragmentDialog.IsShowing)
            {
                databaseUpdaterFragmentDialog.Dismiss();
            }

            // Set the version of the internal Database in the settings
            SharedPreferencesEditor.PutInt("Database", BaseRepository.DatabaseVersion).Commit();

            // start app
            StartMainActivity();
        }

        #endregion

        /// <summary>
        /// Both the matching-version path and the finished update pass through here, so the
        /// ShowDisclaimer flag is set to true on every launch that reaches MainActivity.
        /// </summary>
        private void StartMainActivity()
        {
            SharedPreferencesEditor.PutBoolean("ShowDisclaimer", true).Commit();
            StartActivity(typeof(MainActivity));
            // Finished, so Back from MainActivity leaves the app.
            Finish();
        }
    }
}
