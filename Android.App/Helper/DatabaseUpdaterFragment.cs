using Android.OS;

using Shared.Repository;

namespace Android.App.Helper
{
    /// <summary>
    /// A retained fragment without a view that sets up the local database in a background task
    /// and reports to the activity it is attached to, so the task outlives a configuration change.
    /// </summary>
    public class DatabaseUpdaterFragment : Fragment
    {
        /// <summary>
        /// Implemented by the activity that adds the fragment.
        /// </summary>
        public interface TaskCallbacks
        {
            void onPreExecute();
            void onProgressUpdate(string message);
            void onPostExecute();
        }

        private TaskCallbacks callbacks;

        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);
            callbacks = (TaskCallbacks)activity;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            RetainInstance = true;
            new DatabaseUpdaterTask(this).Execute();
        }

        /// <summary>
        /// Removes an old database file, then creates the tables and seeds them.
        /// </summary>
        private class DatabaseUpdaterTask : AsyncTask<object, string, object>
        {
            private readonly DatabaseUpdaterFragment fragment;

            public DatabaseUpdaterTask(DatabaseUpdaterFragment fragment)
            {
                this.fragment = fragment;
            }

            protected override void OnPreExecute()
            {
                fragment.callbacks.onPreExecute();
            }

            protected override object RunInBackground(params object[] @params)
            {
                var baseRepository = new BaseRepository();

                PublishProgress("Remove the old database");
                baseRepository.DeleteDatabase();

                PublishProgress("Create the database");
                baseRepository.CreateDatabase();

                PublishProgress("Fill the database");
                baseRepository.InsertData();

                return null;
            }

            protected override void OnProgressUpdate(params string[] values)
            {
                fragment.callbacks.onProgressUpdate(values[0]);
            }

            protected override void OnPostExecute(object result)
            {
                fragment.callbacks.onPostExecute();
            }
        }
    }
}
