/*
 * Drives the app through Device the way a user would, checking its screen as rendered text. Each
 * test starts it on a new data folder and presses, taps and chooses by visible text or view id.
 * StartOnMainScreen is shared with WizardTests and leaves the app on the main screen with the
 * disclaimer accepted. Device.Log collects the setup messages, which tells a first start apart
 * from a restart.
 */
using System.Collections.Generic;
using Android.Host;
using Xunit;

namespace Triage.Tests
{
    /// <summary>
    /// The app as a user runs it: started by the device stand-in on a data folder of its own.
    /// </summary>
    public class AppTests
    {
        /// <summary>
        /// Starts the app on a fresh data folder and accepts the disclaimer.
        /// </summary>
        public static void StartOnMainScreen()
        {
            // DataFolder.Fresh also repoints HOME, so the app creates and seeds its database in
            // that folder; the disclaimer covers the main screen until it is accepted.
            Device.Start("Android.App", DataFolder.Fresh());
            Device.Press("I accept");
        }

        [Fact]
        public void Start_SetsUpTheDatabaseOnce_ThenOpensTheMainScreenWithTheDisclaimer()
        {
            var shown = new List<string>();
            // Sending log lines into shown records the four setup steps that the first start on an
            // empty folder runs, in order.
            Device.Log = shown.Add;
            var home = DataFolder.Fresh();
            Device.Start("Android.App", home);
            Assert.Equal(new[] { "Initialize start: Check whether the database is up to date", "Initialize start: Remove the old database", "Initialize start: Create the database", "Initialize start: Fill the database" }, shown);
            var screen = Device.Screen();
            Assert.Contains("(MainActivity)", screen);
            Assert.Contains("ImageView ivLogo", screen);
            Assert.Contains("-- dialog: Disclaimer", screen);
            Device.Press("I accept");
            Assert.DoesNotContain("-- dialog", Device.Screen());

            // A second start on the same home finds the database current and logs nothing, yet the
            // disclaimer comes up again.
            shown.Clear();
            Device.Start("Android.App", home);
            // The log is silenced only after the second start, so the empty shown below proves
            // that start logged nothing.
            Device.Log = message => { };
            Assert.Empty(shown);
            Assert.Contains("-- dialog: Disclaimer", Device.Screen());

            // Back on the main screen leaves the app.
            Device.Press("I accept");
            Device.Back();
            Assert.Equal("(the app is closed)\n", Device.Screen());
        }

        [Fact]
        public void About_ShowsTheNameAndVersion_FromTheMainScreenAndTheWizard()
        {
            StartOnMainScreen();
            // Step 0 checks About on the main screen and step 1 checks it in the wizard, which
            // tapping the logo opens; both offer the same single menu entry and dialog.
            for (var step = 0; step < 2; step++)
            {
                if (step == 1)
                {
                    Device.Tap("ivLogo");
                }
                Assert.Equal(new[] { "About" }, Device.Menu());
                Device.Choose("About");
                Assert.Contains("-- dialog: About\n     SATS Medical Calculator\n     Version 2.1\n     [OK]", Device.Screen());
                Device.Press("OK");
                Assert.DoesNotContain("-- dialog", Device.Screen());
            }
            // The loop leaves the app in the wizard because step 1 tapped the logo.
            Assert.Contains("(WizardActivity)", Device.Screen());
        }

        [Fact]
        public void Logo_OpensTheWizardOnTheAgeList()
        {
            StartOnMainScreen();
            Device.Tap("ivLogo");
            // The wizard opens on the four age groups; the bracketed numbers are the row indexes
            // that Device.Pick uses.
            Assert.Contains("(WizardActivity)  [< Up]\n  ListView lvData\n    [0] TextView tvValue: Adult Male\n    [1] TextView tvValue: Adult Female\n    [2] TextView tvValue: Older Child 3-12 years\n    [3] TextView tvValue: Younger Child <3 years\n", Device.Screen());
        }
    }
}
