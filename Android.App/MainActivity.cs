/*
 * Sets up the portrait home screen. OnCreate loads the Main layout, makes the logo open
 * WizardActivity, and shows the disclaimer dialog when the "ShowDisclaimer" preference is true. If
 * that key was never stored, GetBoolean returns its default of false, so the disclaimer only
 * appears after other code writes true under that key. The preferences, the vibrator and the
 * about-menu handler are inherited members of BaseActivity that this class uses without setting
 * them up itself.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Text;
using Android.Content.PM;

using Android.App.Base;

namespace Android.App
{
    /// <summary>
    /// Home screen: shows the disclaimer when asked to and opens the triage wizard when the logo is
    /// tapped.
    /// </summary>
    [Activity(Label = "SATS", ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainActivity : BaseActivity
    {
        /// <summary>
        /// Holds the most recent disclaimer dialog; ShowDisclaimer creates a fresh one on each call
        /// and overwrites this field.
        /// </summary>
        AlertDialog disclaimerDialog;
        protected override void OnCreate(Bundle bundle)
        {
            // The base call has to run, or Android rejects the activity when it starts; it comes
            // before the inherited members are used below.
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.Main);

            // ivLogo can only be found after SetContentView has inflated Main; called earlier,
            // FindViewById would return null and the Click subscription would throw.
            ImageView startView = FindViewById<ImageView>(Resource.Id.ivLogo);
            // The logo image acts as the start button for the wizard.
            startView.Click += ivLogo_Click;

            // Show disclaimer if app is opened for the first time
            if (SharedPreferences.GetBoolean("ShowDisclaimer", false))
            {
                // The flag is cleared right after showing, so rotating or reopening this activity
                // does not show the disclaimer again until StartActivity sets it once more.
                ShowDisclaimer();

                // Set Disclaimer to read
                SharedPreferencesEditor.PutBoolean("ShowDisclaimer", false).Commit();
            }
        }

        private void ShowDisclaimer()
        {
            // The builder is turned into a dialog at once, and the dialog is then set up through
            // AlertDialog's own setters, which must all run before Show.
            disclaimerDialog = new AlertDialog.Builder(this).Create();
            // Unlike the sign info dialog, this one can be dismissed with the back key as well as
            // with its button.
            disclaimerDialog.SetCancelable(true);
            disclaimerDialog.SetTitle("Disclaimer");

            ScrollView scroll = new ScrollView(this);
            // Full width and wrap-content height let the scroll view grow with the text and scroll
            // once the text is taller than the space the dialog gives it.
            scroll.LayoutParameters = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.FillParent, RelativeLayout.LayoutParams.WrapContent);
            // The padding is 10 pixels on each side, so the text does not touch the dialog edges.
            scroll.SetPadding(10, 10, 10, 10);

            TextView text = new TextView(this);
            // Html.FromHtml turns the markup into styled text, with each <br /> as a line break
            // and each <strong> as bold. So the paragraph breaks must be written as tags, because
            // plain newlines in the string would be collapsed.
            text.SetText(Html.FromHtml
                ("SATS Medical Calculator" +
                "<br />" +
                "Version 2.1" +
                "<br />" +
                "© 2013 LORVELOR" +
                "<br />" +
                "<br />" +
                "<strong>Disclaimer</strong>" +
                "<br />" +
                "The material in this application by LORVELOR may be used for general informational, educational and clinical medical purposes as it relates to the categorization of patients and the process of triaging patients according to relevant vital signs and acuity discriminators. If you use this material, you agree to these terms. If you do not agree to them, do not use the application." +
                "<br />" +
                "<br />" +
                "All referenced values, discriminators and indicators are for adults and children, respectively, if not otherwise stated. Referenced values should not be regarded as absolute indicators of health or disease. Reference intervals should be used with caution, since values for healthy individuals often overlap significantly with values for persons with disease. " +
                "<br />" +
                "<br />" +
                "The application and included content is based on the South African Triage Scale, which is a set of protocols currently mandated for the Western Cape Province of South Africa. " +
                "<br />" +
                "<br />" +
                "<strong>Use of Content</strong>" +
                "<br />" +
                "The content includes copyrighted works proprietary to LORVELOR. All content in this application is copyrighted as a collective work of LORVELOR pursuant to applicable copyright law." +
                "<br />" +
                "<br />" +
                "Users of the application may use the content only for their personal, non-commercial use. User may not modify, publish, transmit, transfer or sell, reproduce, create derivative works from, distribute, perform, display, or in any way exploit any of the content, in whole or in part. Content may not be reverse engineered unless specifically authorized by the owner of the applications patent and/or copyright. " +
                "<br />" +
                "<br />" +
                "<strong>Limits on accuracy</strong>" +
                "<br />" +
                "The application was developed by LORVELOR to provide information, clinical support and act as an assistive calculator during the triaging process. Information is believed to be accurate at the time it is created." +
                "<br />" +
                "LORVELOR does not endorse any specific methods of treatment." +
                "<br />" +
                "By the user agrees to the terms & conditions attached to the usage of the application and cannot liable for misdiagnosis or inaccuracies based on the input of external data & the according end result. " +
                "<br />" +
                "All users agree that all access to and use of the application is at their own risk." +
                "<br />" +
                "<br />" +
                "<strong>Medical Disclaimer</strong>" +
                "<br />" +
                "The content is for informational, educational and assistive purposes only and is not a substitute for the professional judgment of the health care professional in diagnosing and treating patients. We do not give medical advice, nor do we provide medical or diagnostic services. Your reliance upon content obtained by you on or through the application is solely at your own risk. " +
                "<br />" +
                "<br />" +
                "<strong>General Disclaimers</strong>" +
                "<br />" +
                "LORVELOR makes no representations or warranties that user access to and use of the application " +
                "<br />" +
                "1) Will be uninterrupted or error-free" +
                "<br />" +
                "2) Is free of viruses, unauthorized code, or other harmful components, or" +
                "<br />" +
                "3) Is completely secure" +
                "<br />" +
                "<br />" +
                "User is responsible for taking all precautions believed necessary or advisable to protect against any claim, damage, loss or hazard that may arise by virtue of your use of the application. When using the application, information will be transmitted over a medium that is beyond the control and jurisdiction of LORVELOR and its suppliers. Accordingly, LORVELOR assumes no liability for or relating to the delay, failure, interruption, or corruption of any data or other information transmitted in with use of the application."
                ), TextView.BufferType.Spannable);

            // The text view is the scroll view's only child, which is the most a ScrollView
            // accepts.
            scroll.AddView(text);

            // The scroll view, not the bare text view, becomes the dialog content, so long text
            // scrolls instead of being cut off.
            disclaimerDialog.SetView(scroll);

            // The accept button has no action; the flag is already cleared when the dialog opens.
            disclaimerDialog.SetButton("I accept", (sender, eventArgs) =>
            {
            });

            disclaimerDialog.Show();
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Menu items are told apart by the resource id they were given in the inflated menu.
            switch (item.ItemId)
            {
                // Only the about item is handled here; every other item goes to the base class.
                case Resource.Id.default_menu_about:
                    // The about handler's return value is passed straight back, so that handler
                    // decides whether the selection counts as consumed.
                    return OptionsMenuAboutSelected(item);
                default:
                    // Unknown items fall through to the base implementation, which keeps any menu
                    // handling the base classes provide.
                    return base.OnOptionsItemSelected(item);
            }
        }

        public void ivLogo_Click(object sender, EventArgs e)
        {
            // A short 40 ms vibration confirms the tap before the wizard opens.
            Vibrator.Vibrate(40);
            // Passing a type starts a new WizardActivity, and this activity stays beneath it on
            // the back stack, so pressing back returns to the home screen.
            StartActivity(typeof(WizardActivity));
        }
    }
}
