/*
 * Gives the app's activities shared access to a private preferences store named Settings, the
 * vibrator service, seven repositories, the default options menu and an about dialog. Each
 * repository property builds its instance on the first read and returns that same instance
 * afterwards, so a repository lasts as long as the activity that made it and is not shared between
 * activities. The preferences, editor and vibrator properties ask the platform again on every
 * read. OptionsMenuAboutSelected is not called anywhere in this class.
 */
using Android.Content;
using Android.OS;
using Android.Views;

using Shared.Repository;

namespace Android.App.Base
{
    /// <summary>
    /// Base of the app's activities: the one preferences store of the app, the vibrator, the
    /// options menu with its about item, and the repositories, each made on first use.
    /// </summary>
    public class BaseActivity : Activity
    {
        /// <summary>
        /// Each field stays null until its property below is first read, and only those properties
        /// assign it.
        /// </summary>
        private BaseRepository baseRepository;
        private AgeRepository ageRepository;
        private SignRepository signRepository;
        private SignTypeRepository signTypeRepository;
        private VitalSignRepository vitalSignRepository;
        private VitalSignScoreRepository vitalSignScoreRepository;
        private VitalSignTypeRepository vitalSignTypeRepository;

        protected ISharedPreferences SharedPreferences
        {
            get { return GetSharedPreferences("Settings", FileCreationMode.Private); }
        }

        /// <summary>
        /// A new editor each time; its changes are stored by Commit.
        /// </summary>
        protected ISharedPreferencesEditor SharedPreferencesEditor
        {
            // Because each read makes a fresh editor, keep the editor in a variable: calling
            // SharedPreferencesEditor.PutInt(...) and then SharedPreferencesEditor.Commit()
            // commits a second, empty editor, and the value is lost.
            get { return SharedPreferences.Edit(); }
        }

        protected Vibrator Vibrator
        {
            get { return (Vibrator)GetSystemService(VibratorService); }
        }

        protected BaseRepository BaseRepository
        {
            // The assignment inside ?? runs only while the field is null, so the first read
            // creates the repository and every later read returns that one.
            get { return baseRepository ?? (baseRepository = new BaseRepository()); }
        }

        protected AgeRepository AgeRepository
        {
            get { return ageRepository ?? (ageRepository = new AgeRepository()); }
        }

        protected SignRepository SignRepository
        {
            get { return signRepository ?? (signRepository = new SignRepository()); }
        }

        protected SignTypeRepository SignTypeRepository
        {
            get { return signTypeRepository ?? (signTypeRepository = new SignTypeRepository()); }
        }

        protected VitalSignRepository VitalSignRepository
        {
            get { return vitalSignRepository ?? (vitalSignRepository = new VitalSignRepository()); }
        }

        protected VitalSignScoreRepository VitalSignScoreRepository
        {
            get { return vitalSignScoreRepository ?? (vitalSignScoreRepository = new VitalSignScoreRepository()); }
        }

        protected VitalSignTypeRepository VitalSignTypeRepository
        {
            get { return vitalSignTypeRepository ?? (vitalSignTypeRepository = new VitalSignTypeRepository()); }
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.DefaultMenu, menu);
            return true;
        }

        /// <summary>
        /// Shows the app's name and version, as the disclaimer states them.
        /// </summary>
        protected bool OptionsMenuAboutSelected(IMenuItem item)
        {
            AlertDialog aboutDialog = new AlertDialog.Builder(this).Create();
            aboutDialog.SetTitle("About");
            aboutDialog.SetMessage("SATS Medical Calculator\nVersion 2.1");
            // With an empty handler, pressing OK only closes the dialog.
            aboutDialog.SetButton("OK", (sender, eventArgs) =>
            {
            });
            aboutDialog.Show();
            return true;
        }
    }
}
