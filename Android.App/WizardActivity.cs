/*
 * Runs a triage wizard inside one activity, where each step swaps the content view and
 * HandleScreens draws the step named by screenCounter. The steps run from age to three sign lists,
 * an adults-only diabetic question, one screen per vital sign type indexed by
 * vitalSignTypeCounter, follow-up tests in AdditionalInvestigations, and the TEWS result screen.
 * Click handlers store answers in shared fields (selectedAge, selectedSign, selectedVitalSigns,
 * vitalSignMeasurementValues, the glucose and SpO2 answers, minimalColor) and then call
 * HandleScreens again, so each later screen reads what earlier ones wrote. HandleBack walks the
 * same sequence in reverse, and TEWS merges the summed vital sign scores with the sign-derived
 * minimum urgency into one category.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

using Android.App.Base;
using Android.App.Helper;

using Google.CloudPrint;

using Shared.Common;
using Shared.Common.Enum;
using Shared.Common.Helper;
using Shared.Rest;

namespace Android.App
{
    /// <summary>
    /// NoHistory drops this activity from the back stack once another activity starts, so after
    /// StartMainActivity the user cannot return to a half-finished wizard with the back key.
    /// </summary>
    [Activity (Label = "SATS", ScreenOrientation = ScreenOrientation.Portrait, NoHistory = true)]			
    public class WizardActivity : BaseActivity, TextView.IOnEditorActionListener
    {
        #region Vars

        /// <summary>
        /// Only DismissOtherDialog reads this field. The dialogs built in TEWS and
        /// imgSignPopup_Click are locals with the same name and are never stored here.
        /// </summary>
        private AlertDialog dialog;
        List<CloudPrinter> printers;

        private Connection _connection;

        #region Storage vars

        /// <summary>
        /// Holds the chosen band (VitalSign) for each vital sign type. Every handler that adds one
        /// first removes entries with the same VitalSignTypeExternalId, so there is at most one per
        /// type. CalculatePoints sums their scores.
        /// </summary>
        private List<VitalSign> selectedVitalSigns = new List<VitalSign>();
        /// <summary>
        /// Holds the raw numbers typed on numeric steps, one per type. AdditionalInvestigations
        /// reads the "Temp" entry, and the overview screens join the "SBP" and "DBP" entries into
        /// one row.
        /// </summary>
        private List<VitalSignMeasurementValue> vitalSignMeasurementValues = new List<VitalSignMeasurementValue>();

        /// <summary>
        /// Filled by Ages. Its indexes match the list view positions that lvAge_ItemClick reads.
        /// </summary>
        private List<Age> ages = new List<Age>();
        /// <summary>
        /// Holds the list shown on the sign screen drawn most recently. The item click handlers
        /// index it by position, so it must match the visible list.
        /// </summary>
        private List<Sign> signs = new List<Sign>();

        /// <summary>
        /// Cache behind vitalSignTypes. Its order sets the order of the measurement steps.
        /// </summary>
        private List<VitalSignType> _vitalSignTypes;

        #endregion

        #region Screen vars

        /// <summary>
        /// The current step. HandleScreens switches on it, and HandleBack and OnOptionsItemSelected
        /// decide where to go from it.
        /// </summary>
        public WizardScreens screenCounter;

        /// <summary>
        /// Set by lvAge_ItemClick. It is the key for every sign and vital sign query by age.
        /// </summary>
        private Age selectedAge;
        private SignType selectedSignType;
        private string resultSignType;
        /// <summary>
        /// The sign chosen on one of the sign lists, or null when the user skipped them with Next.
        /// Entering any sign list resets it to null.
        /// </summary>
        private Sign selectedSign;
        private List<VitalSign> vitalSigns;
        /// <summary>
        /// True for ages with order index 10 or 20. False routes the flow around the diabetic
        /// question and into the child branch of AdditionalInvestigations.
        /// </summary>
        private bool adult = true;
        /// <summary>
        /// Forces the Emergency category in TEWS no matter the points. An emergency sign sets it,
        /// and so does a glucose answer of the lowest range.
        /// </summary>
        private bool emergency = false;
        /// <summary>
        /// Set only for adult ages. For a child it keeps whatever value it had before.
        /// </summary>
        private Gender gender;

        /// <summary>
        /// Index into vitalSignTypes for the Measurements step. It starts at 0. NextMeasurement
        /// moves it forward past types with no bands, and HandleBack moves it back.
        /// </summary>
        public int vitalSignTypeCounter;
        /// <summary>
        /// Set by Measurements. btnConfirm_Click reads it to pick the range check and the bands to
        /// match.
        /// </summary>
        private VitalSignType currentVitalSignType;

        /// <summary>
        /// The lowest urgency the result may show. It comes from the sign type and can be changed
        /// by the dipstick answer. lvDipstick_ItemClick compares it with &gt;, so that logic
        /// depends on the numeric order of the UrgencyLevels members.
        /// </summary>
        private UrgencyLevels minimalColor = UrgencyLevels.Routine;

        /// <summary>
        /// Collects advice lines across repeated passes through AdditionalInvestigations. Some
        /// checks, such as temperature, run on every pass, so TEWS removes duplicates before
        /// showing them.
        /// </summary>
        private List<string> additionalInvestigationMessages = new List<string>();
        /// <summary>
        /// Set once a sign branch has run, so later passes skip the sign checks. The temperature
        /// branches also set it, so a later pass skips the sign checks even when no sign branch
        /// matched on the first.
        /// </summary>
        private bool signHandled = false;
        /// <summary>
        /// Makes the switch on the SpO2 answer run once. The pass after it falls through to TEWS.
        /// </summary>
        private bool spO2Handled;
        /// <summary>
        /// Makes the switch on the diabetic glucose answer run once, so the pass after the dipstick
        /// or redraw moves on to the SpO2 check.
        /// </summary>
        private bool glucose0Handled;

        #region diabetic vars

        private bool diabeticAnswered;
        /// <summary>
        /// Yes is list position 0 on the diabetic screen.
        /// </summary>
        private bool isDiabetic;

        #endregion

        #region glucose vars

        /// <summary>
        /// Index chosen in the five-option glucose list shown to diabetics: 0 is ≥17, 1 is 11–16.9,
        /// 2 is 3.1–10.9, 3 is ≤3, 4 is not available. Null means not asked yet.
        /// </summary>
        int? glucose0Value = null;
        /// <summary>
        /// Index chosen in the three-option glucose list: 0 is ≤3, 1 is &gt;3, 2 is not available.
        /// Null means not asked yet.
        /// </summary>
        int? glucose1Value = null;

        #endregion

        #region SpO2 vars

        /// <summary>
        /// Index chosen in the SpO2 list: 0 is ≤94%, 1 is &gt;94%, 2 is not available. Null means
        /// not asked.
        /// </summary>
        int? spo2Value = null;

        #endregion

        /// <summary>
        /// Set whenever a test answer is "Not available". TEWS then shows a warning that the triage
        /// may be incomplete.
        /// </summary>
        private bool machineNA;

        #endregion

        #endregion

        #region Accessors

        private Connection connection
        {
            get { return _connection ?? (_connection = new Connection(this)); }
        }

        /// <summary>
        /// Loads the vital sign types once per activity instance on first read. Later reads return
        /// the same list, so indexes stay stable while the counter moves.
        /// </summary>
        private List<VitalSignType> vitalSignTypes
        {
            get { return _vitalSignTypes ?? (_vitalSignTypes = VitalSignTypeRepository.Get()); }
        }

        #endregion

        #region Generic methods

        /// <summary>
        /// screenCounter is not assigned before this call, so the first screen drawn is whichever
        /// WizardScreens member has the value zero. If no switch case matches that value, nothing
        /// is drawn.
        /// </summary>
        protected override void OnCreate (Bundle bundle)
        {
            base.OnCreate (bundle);
            // Shows the up arrow on the app icon. OnOptionsItemSelected handles its press as a
            // wizard back step.
            ActionBar.SetDisplayHomeAsUpEnabled (true);
            HandleScreens ();
        }

        /// <summary>
        /// Routes the action bar home press and the about item. Home ends with break, so
        /// base.OnOptionsItemSelected still supplies the return value for it.
        /// </summary>
        public override bool OnOptionsItemSelected (IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:// app icon in action bar clicked
                    Vibrator.Vibrate (20);

                    // On the result screen, up leaves the wizard. On every other step it goes back
                    // one step.
                    if (screenCounter == WizardScreens.TEWS)
                    {
                        this.StartMainActivity ();
                    }
                    else
                    {
                        this.HandleBack ();
                    }

                    break;
                case Resource.Id.default_menu_about:
                    // About is handed to the base class helper and its result returned directly.
                    return OptionsMenuAboutSelected (item);
            }

            return base.OnOptionsItemSelected (item);
        }

        /// <summary>
        /// Does not call the base method, so the back key never finishes the activity by itself.
        /// HandleBack decides where to go.
        /// </summary>
        public override void OnBackPressed ()
        {
            Vibrator.Vibrate (20);
            this.HandleBack ();
        }

        /// <summary>
        /// The one place where children skip the diabetic question. Example: a child picks a very
        /// urgent sign, the handler asks for Sign_Urgent_Diabetic, and this redirects to
        /// Measurements. HandleBack assigns screenCounter directly and so bypasses this check.
        /// </summary>
        private void HandleScreens (WizardScreens nextScreen)
        {
            if (!adult && nextScreen == WizardScreens.Sign_Urgent_Diabetic)
            {
                nextScreen = WizardScreens.Measurements;
            }

            screenCounter = nextScreen;
            HandleScreens ();
        }

        /// <summary>
        /// Redraws the step in screenCounter. Handlers call it after storing an answer so the same
        /// step can run again with new state, as AdditionalInvestigations does after each test
        /// answer.
        /// </summary>
        private void HandleScreens ()
        {
            switch (screenCounter)
            {
                case WizardScreens.Age:
                    Ages ();
                    break;
                case WizardScreens.Sign_Emergency:
                    // Entering a sign list clears any sign chosen before and resets minimalColor,
                    // so backing out of a sign removes its effect on the result.
                    selectedSign = null;
                    minimalColor = UrgencyLevels.Routine;

                    EmergencySigns ();
                    break;
                case WizardScreens.Sign_VeryUrgent:
                    selectedSign = null;
                    minimalColor = UrgencyLevels.Routine;

                    VeryUrgentSigns ();
                    break;
                case WizardScreens.Sign_Urgent:
                    selectedSign = null;
                    minimalColor = UrgencyLevels.Routine;
                    
                    UrgentSigns ();
                    break;
                // No reset happens here, so the sign and minimalColor chosen on the list carry
                // into measurements.
                case WizardScreens.Sign_Urgent_Diabetic:
                    Diabetic ();
                    break;
                case WizardScreens.Measurements:
                    Measurements ();
                    break;
                case WizardScreens.AdditionalInvestigations:
                    AdditionalInvestigations ();
                    break;
                case WizardScreens.TEWS:
                    TEWS ();
                    break;
            }
        }

        /// <summary>
        /// Steps back one screen. It first hides the soft keyboard if a numeric entry field is on
        /// screen, then maps the current step to the one before it.
        /// </summary>
        private void HandleBack ()
        {
            var imm = (InputMethodManager)GetSystemService (Context.InputMethodService);

            // FindViewById returns null when the current layout has no etVitalSign field, so the
            // keyboard is hidden only on numeric entry screens.
            if (FindViewById<EditText> (Resource.Id.etVitalSign) != null)
            {
                imm.HideSoftInputFromWindow (FindViewById<EditText> (Resource.Id.etVitalSign).WindowToken, HideSoftInputFlags.None);
            }

            // Back from the first step leaves the wizard.
            if (screenCounter == WizardScreens.Age)
            {
                StartMainActivity ();
            }
            else if (screenCounter == WizardScreens.Sign_Emergency)
            {
                screenCounter = WizardScreens.Age;
                HandleScreens ();
            }
            else if (screenCounter == WizardScreens.Sign_VeryUrgent)
            {
                screenCounter = WizardScreens.Sign_Emergency;
                HandleScreens ();
            }
            else if (screenCounter == WizardScreens.Sign_Urgent)
            {
                screenCounter = WizardScreens.Sign_VeryUrgent;
                HandleScreens ();
            }
            else if (screenCounter == WizardScreens.Sign_Urgent_Diabetic)
            {
                // Returns to the list the chosen sign came from, using the sign type's name.
                // Example: a sign of type "Urgent" goes back to Sign_Urgent. With no sign, the
                // user passed every list with Next, so back goes to the last list, Sign_Urgent.
                // Sign_VeryUrgent is used when the name matches none.
                screenCounter = WizardScreens.Sign_VeryUrgent;

                if (selectedSign != null)
                {
                    var signType = SignTypeRepository.GetByExternalId (selectedSign.SignTypeExternalId);
                    if (signType.Name == "Emergency")
                    {
                        screenCounter = WizardScreens.Sign_Emergency;
                    }
                    else if (signType.Name == "Very Urgent")
                    {
                        screenCounter = WizardScreens.Sign_VeryUrgent;
                    }
                    else if (signType.Name == "Urgent")
                    {
                        screenCounter = WizardScreens.Sign_Urgent;
                    }
                }
                else
                {
                    screenCounter = WizardScreens.Sign_Urgent;
                }

                HandleScreens ();
            }
            else if (screenCounter == WizardScreens.Measurements)
            {
                // Go back one measurement, skipping types that have no vital signs for this age
                // unless they are an Overview step, and the Trauma step that the selected sign
                // answers itself. When the loop reaches index 0 or below, it
                // redraws the current counter value without checking it further.
                if (vitalSignTypeCounter > 0)
                {
                    vitalSignTypeCounter--;

                    // Worked example: with the counter at 3, the decrement makes it 2. If type 2
                    // has no bands for this age and is not Overview, the loop moves to 1. If type
                    // 1 has bands, the loop stops and 1 is redrawn.
                    while ((!VitalSignRepository.GetByAgeAndVitalSignType (selectedAge, vitalSignTypes [vitalSignTypeCounter]).Any () && ((VitalSignInputType)vitalSignTypes [vitalSignTypeCounter].InputType != VitalSignInputType.Overview))
                        || SignAnswersTrauma (vitalSignTypes [vitalSignTypeCounter]))
                    {
                        vitalSignTypeCounter--;

                        if (vitalSignTypeCounter <= 0)
                        {
                            HandleScreens ();
                            return;
                        }
                    }
                }
                else
                {
                    // At the first measurement, back leaves the Measurements step altogether.
                    currentVitalSignType = null;

                    // Adults saw the diabetic question and return to it. Children never saw it, so
                    // they go back to the list their sign came from.
                    if (adult)
                    {
                        screenCounter = WizardScreens.Sign_Urgent_Diabetic;
                    }
                    else
                    {
                        if (selectedSign != null)
                        {
                            var signType = SignTypeRepository.GetByExternalId (selectedSign.SignTypeExternalId);
                            if (signType.Name == "Emergency")
                            {
                                screenCounter = WizardScreens.Sign_Emergency;
                            }
                            else if (signType.Name == "Very Urgent")
                            {
                                screenCounter = WizardScreens.Sign_VeryUrgent;
                            }
                            else if (signType.Name == "Urgent")
                            {
                                screenCounter = WizardScreens.Sign_Urgent;
                            }
                            // Clears the child's sign on the way back. Entering the sign list
                            // clears it again and resets minimalColor.
                            selectedSign = null;
                        }
                        else
                        {
                            screenCounter = WizardScreens.Sign_Urgent;
                        }
                    }
                }

                // Draws either the earlier measurement or the screen chosen above.
                HandleScreens ();
            }
            else if (screenCounter == WizardScreens.AdditionalInvestigations)
            {
				
            }
            else if (screenCounter == WizardScreens.TEWS)
            {
                // From the result, back leaves the wizard.
                this.StartMainActivity ();
            }
        }

        /// <summary>
        /// Draws the age list. SetContentView builds new views each time, so the click handler is
        /// attached to a fresh ListView and is not added twice.
        /// </summary>
        private void Ages ()
        {
            //Sets the content view with the ages
            SetContentView (Resource.Layout.ListViewActivity);
            ages = AgeRepository.Get ();

            if (ages.Any ())
            {
                ListView lv = FindViewById<ListView> (Resource.Id.lvData);
                lv.Adapter = new ListAdapter (this, ages.Select (s => s.Name).ToList ());
                lv.ItemClick += lvAge_ItemClick;
            }
            else
            {
                // With no ages, only a toast appears and the wizard cannot move forward from this
                // screen.
                Toast.MakeText (this, "No ages found.", ToastLength.Long).Show ();
            }
        }

        /// <summary>
        /// Draws the signs of the type with order index 10 for the chosen age. Next skips the list
        /// without choosing one. If that sign type is missing, signs keeps its old contents and
        /// only a toast is shown.
        /// </summary>
        private void EmergencySigns ()
        {
            SetContentView (Resource.Layout.ListViewButtonActivity);

            Button btnNext = FindViewById<Button> (Resource.Id.btnNext);
            btnNext.Click += btnNextEmergency_Click;

            //Sets the content view with the signs
            var signType = SignTypeRepository.GetByOrderIndex (10);
            // Signs are filtered by both the chosen age and this type, and list positions map
            // directly to the signs list.
            if (signType != null)
            {
                signs = SignRepository.GetByAgeBySignType (selectedAge, signType);

                ListView lv = FindViewById<ListView> (Resource.Id.lvEmergency);
                lv.Adapter = new ListAdapterSign (this, signs);
                lv.ItemClick += lvEmergency_ItemClick;
            }
            else
            {
                Toast.MakeText (this, "No emergency signs found.", ToastLength.Long).Show ();
            }
        }

        /// <summary>
        /// Same pattern as EmergencySigns for the type with order index 20. Choosing a sign here
        /// continues to the diabetic question or measurements instead of ending the wizard.
        /// </summary>
        private void VeryUrgentSigns ()
        {
            SetContentView (Resource.Layout.VeryUrgentListViewButtonActivity);

            Button btnNext = FindViewById<Button> (Resource.Id.btnNext);
            btnNext.Click += btnNextVeryUrgent_Click;

            //Sets the content view with the signs
            var signType = SignTypeRepository.GetByOrderIndex (20);
            // The type with order index 20 supplies this list.
            if (signType != null)
            {
                signs = SignRepository.GetByAgeBySignType (selectedAge, signType);

                ListView lv = FindViewById<ListView> (Resource.Id.lvVeryUrgent);
                lv.Adapter = new ListAdapterSign (this, signs);
                lv.ItemClick += lvVeryUrgent_ItemClick;
            }
            else
            {
                Toast.MakeText (this, "No very urgent signs found.", ToastLength.Long).Show ();
            }
        }

        /// <summary>
        /// Same pattern for the type with order index 30. Its Next button leads to the diabetic
        /// question, which becomes Measurements for children.
        /// </summary>
        private void UrgentSigns ()
        {
            SetContentView (Resource.Layout.UrgentListViewButtonActivity);

            Button btnNext = FindViewById<Button> (Resource.Id.btnNext);
            btnNext.Click += btnNextUrgent_Click;

            //Sets the content view with the signs
            var signType = SignTypeRepository.GetByOrderIndex (30);
            // The type with order index 30 supplies this list.
            if (signType != null)
            {
                signs = SignRepository.GetByAgeBySignType (selectedAge, signType);

                ListView lv = FindViewById<ListView> (Resource.Id.lvUrgent);
                lv.Adapter = new ListAdapterSign (this, signs);
                lv.ItemClick += lvUrgent_ItemClick;
            }
            else
            {
                Toast.MakeText (this, "No urgent signs found.", ToastLength.Long).Show ();
            }
        }

        /// <summary>
        /// Asks the Yes/No diabetic question on the shared list-and-title layout, which the
        /// glucose, dipstick and SpO2 screens reuse. Position 0 means Yes.
        /// </summary>
        private void Diabetic ()
        {
            SetContentView (Resource.Layout.ListViewTextActivity);

            var lbDiabetic = (TextView)FindViewById (Resource.Id.lbTitle);
            // Append adds to any text the layout already holds. Because the layout is freshly
            // inflated, that starts empty unless the layout defines text.
            lbDiabetic.Append ("Is the patient diabetic?");

            ListView lv = FindViewById<ListView> (Resource.Id.lvDiabetic);
            lv.Adapter = new ListAdapter (this, new List<string>
            {
                "Yes",
                "No"
            });
            lv.ItemClick += lvDiabetic_ItemClick;
        }

        /// <summary>
        /// Draws the input for vitalSignTypes[vitalSignTypeCounter]. The counter must be in range.
        /// NextMeasurement ensures this by switching to AdditionalInvestigations once the counter
        /// reaches the end.
        /// </summary>
        protected void Measurements ()
        {
            currentVitalSignType = vitalSignTypes [vitalSignTypeCounter];

            // The input type cast decides the screen: Normal gets numeric entry, Manual gets a
            // pick list of bands, and Overview gets a summary with a Next button.
            if ((VitalSignInputType)currentVitalSignType.InputType == VitalSignInputType.Normal)
            {
                VitalSignTypeAutomatic (currentVitalSignType);
            }
            else if ((VitalSignInputType)currentVitalSignType.InputType == VitalSignInputType.Manual)
            {
                VitalSignTypeManual (currentVitalSignType);

                // When the sign already says trauma yes or no, the Trauma list drawn just above is
                // answered at once. Any earlier Trauma band is removed, the "Yes" or "No" band is
                // added, and the flow moves on.
                if (SignAnswersTrauma (currentVitalSignType))
                {
                    vitalSigns = VitalSignRepository.GetByAgeAndVitalSignType (selectedAge, currentVitalSignType);
                    selectedVitalSigns.RemoveAll (svs => svs.VitalSignTypeExternalId == currentVitalSignType.ExternalId);

                    if (selectedSign.Trauma == Trauma.Has)
                    {
                        selectedVitalSigns.Add (vitalSigns.Where (vs => vs.TextValue == "Yes").SingleOrDefault ());
                    }
                    else if (selectedSign.Trauma == Trauma.Hasnt)
                    {
                        selectedVitalSigns.Add (vitalSigns.Where (vs => vs.TextValue == "No").SingleOrDefault ());
                    }

                    // NextMeasurement draws the following screen itself, so the return leaves that
                    // screen untouched instead of writing this step's title over it.
                    NextMeasurement ();
                    return;
                }
            }
            else if ((VitalSignInputType)currentVitalSignType.InputType == VitalSignInputType.Overview)
            {
                VitalSignTypeOverview ();
            }

            // Every layout that reaches this line must contain lbTitle.
            TextView title = FindViewById<TextView> (Resource.Id.lbTitle);
            title.Text = currentVitalSignType.Name;
        }

        /// <summary>
        /// Runs again from the top after each test answer, because each test handler stores its
        /// answer and calls HandleScreens while screenCounter still names this step. Null answers
        /// show which test to ask next, and the handled flags show which answers have already been
        /// acted on. A step ends either by drawing a test screen and returning, or by moving to
        /// TEWS.
        /// </summary>
        private void AdditionalInvestigations ()
        {
            // Example: selected band scores 3, 2 and 2 sum to 7, so the flow goes straight to the
            // result, which shows Emergency for that score, and no follow-up tests are asked.
            if (CalculatePoints () >= 7)
            {
                this.HandleScreens (WizardScreens.TEWS);
            }
            else
            {
                if (adult)
                {
                    if (selectedSign != null && !signHandled)
                    {
                        // Signs are matched by lowercase substrings of their names. Branches are
                        // tried in order and the first match wins, so a name containing both
                        // "seizure" and "chest pain" takes the glucose branch.
                        var adultSign = selectedSign.Name.ToLower ().Trim ();

                        if (adultSign.Contains ("shortness of breath"))
                        {
                            additionalInvestigationMessages.Add (string.Format ("Check SpO2 because of {0}", selectedSign.Name));
                            signHandled = true;
                        }
                        else if (adultSign.Contains ("level of consciousness") || adultSign.Contains ("seizure") || adultSign.Contains ("poisoning") || (VitalSignScoreRepository.GetByExternalId (
                            selectedVitalSigns.Where (
                                svs => svs.VitalSignTypeExternalId == (vitalSignTypes.Where (vst => vst.Abbreviation == "AVPU").SingleOrDefault ().ExternalId))
                                .SingleOrDefault ().SignScoreExternalId).Score >= 1))
                        {
                            // The condition above also holds when the AVPU band's score is at
                            // least 1. Because || stops early, that lookup runs only when none of
                            // the three name checks matched. With no glucose answer yet, the
                            // three-option test is shown and its answer re-enters this method.
                            if (glucose1Value == null)
                            {
                                ShowGlucoseTest (1);
                                return;
                            }
                            else
                            {
                                // The handover message is added on the pass that has the answer.
                                // An answer of 0 (≤3) forces Emergency and ends at TEWS. Answers 1
                                // and 2 redraw this step, where signHandled now skips the sign
                                // checks, and 2 also sets machineNA.
                                additionalInvestigationMessages.Add (string.Format ("Handover to SHCP because of {0}", selectedSign.Name));
                                signHandled = true;

                                switch (glucose1Value)
                                {
                                    case 0:
                                        emergency = true;
                                        HandleScreens (WizardScreens.TEWS);
                                        return;
                                    case 1:
                                        HandleScreens ();
                                        return;
                                    case 2:
                                        machineNA = true;
                                        HandleScreens ();
                                        return;
                                }
                            }
                        }
                        else if (adultSign.Contains ("coughing blood") || adultSign.Contains ("stabbed neck") || (adultSign.Contains ("haemorrhage") && adultSign.Contains ("uncontrolled")) || (adultSign.Contains ("fracture") && adultSign.Contains ("compound")) || adultSign.Contains ("vomiting fresh blood") || adultSign.Contains ("pregnancy and pv bleed"))
                        {
                            // Every listed bleeding-related sign adds the same HB advice.
                            // Haemorrhage and fracture need both of their words in the name.
                            additionalInvestigationMessages.Add (string.Format ("Check fingerprick HB because of {0}", selectedSign.Name));
                            signHandled = true;
                        }
                        else if (adultSign.Contains ("chest pain"))
                        {
                            additionalInvestigationMessages.Add (string.Format ("Do ECG and handover to SHCP because of {0}", selectedSign.Name));
                            signHandled = true;
                        }
                        else if (adultSign.Contains ("abdominal pain") && gender == Gender.Female)
                        {
                            // The abdominal pain advice depends on the gender set from the age
                            // choice. For adults, gender is always Male or Female.
                            additionalInvestigationMessages.Add (string.Format ("Do pregnancy and dipstick tests because of {0}", selectedSign.Name));
                            signHandled = true;
                        }
                        else if (adultSign.Contains ("abdominal pain") && gender == Gender.Male)
                        {
                            additionalInvestigationMessages.Add (string.Format ("Do dipstick test because of {0}", selectedSign.Name));
                            signHandled = true;
                        }
                    }

                    if (Convert.ToDouble (vitalSignMeasurementValues.Where (vsmv => vsmv.Abbreviation == "Temp").SingleOrDefault ().Value) > 38.5)
                    {
                        additionalInvestigationMessages.Add ("Give paracetamol because temperature is over 38.5°C");
                        signHandled = true;
                    }
                    else if (Convert.ToDouble (vitalSignMeasurementValues.Where (vsmv => vsmv.Abbreviation == "Temp").SingleOrDefault ().Value) < 35.0)
                    {
                        additionalInvestigationMessages.Add ("Warm patient with blankets if available because temperature is under 35.0 °C");
                        signHandled = true;
                    }

                    // Diabetics are asked the five-option glucose test first. On the next pass the
                    // answer is acted on once. Indexes 0 (≥17) and 1 (11–16.9) lead to the
                    // dipstick question, 2 redraws, 3 (≤3) forces Emergency, and 4 sets machineNA
                    // and redraws.
                    if (isDiabetic)
                    {
                        if (glucose0Value == null)
                        {
                            ShowGlucoseTest (0);
                            return;
                        }

                        if (!glucose0Handled)
                        {
                            // The flag is set before acting, so the pass that follows the dipstick
                            // answer or a redraw skips this block and reaches the SpO2 check.
                            glucose0Handled = true;

                            switch (glucose0Value)
                            {
                                case 0:
                                    ShowDipstickTest ();
                                    return;
                                case 1:
                                    ShowDipstickTest ();
                                    return;
                                case 2:
                                    HandleScreens ();
                                    return;
                                case 3:
                                    emergency = true;
                                    HandleScreens (WizardScreens.TEWS);
                                    return;
                                case 4:
                                    machineNA = true;
                                    HandleScreens ();
                                    return;
                            }
                        }
                    }

                    // SpO2 is asked only when the RR band scores at least 1 and it has not been
                    // answered. When the RR score is 0, spo2Value stays null, the switch below
                    // matches no case, and the flow reaches TEWS.
                    if (spo2Value == null)
                    {
                        if (VitalSignScoreRepository.GetByExternalId (
                            selectedVitalSigns.Where (
                            svs => svs.VitalSignTypeExternalId == (vitalSignTypes.Where (vst => vst.Abbreviation == "RR").SingleOrDefault ().ExternalId))
                            .SingleOrDefault ().SignScoreExternalId).Score >= 1)
                        {
                            ShowSPO2Test ();
                            return;
                        }
                    }

                    // The stored SpO2 answer is acted on once. Index 0 adds the O2 advice, 2 sets
                    // machineNA, and every case redraws, so the next pass skips here and goes to
                    // TEWS.
                    if (!spO2Handled)
                    {
                        spO2Handled = true;

                        switch (spo2Value)
                        {
                            case 0:
                                additionalInvestigationMessages.Add ("Check with SHCP to give O2");
                                HandleScreens ();
                                return;
                            case 1:
                                HandleScreens ();
                                return;
                            case 2:
                                machineNA = true;
                                HandleScreens ();
                                return;
                        }
                    }

                    // This point is reached only when no test is pending and every answer has been
                    // handled.
                    this.HandleScreens (WizardScreens.TEWS);
                }
                else
                {
                    // Children follow the same re-entry pattern with their own sign checks. They
                    // have no diabetic glucose or dipstick step and no SpO2 test screen.
                    if (selectedSign != null && !signHandled)
                    {
                        var childSign = selectedSign.Name.ToLower ().Trim ();
                        // The first matching substring branch wins, as in the adult checks.
                        if (childSign.Contains ("inconsolable crying") || childSign.Contains ("severe pain"))
                        {
                            additionalInvestigationMessages.Add (string.Format ("Check with SHCP for analgesia intiation because of {0}", selectedSign.Name));
                            signHandled = true;
                        }
                        else if (childSign.Contains ("more sleepy than normal") || childSign.Contains ("poisoning or overdose") || childSign.Contains ("unwell child with known diabetes") || childSign.Contains ("focal neurology acute") || (VitalSignScoreRepository.GetByExternalId (
                            selectedVitalSigns.Where (
                                svs => svs.VitalSignTypeExternalId == (vitalSignTypes.Where (vst => vst.Abbreviation == "AVPU").SingleOrDefault ().ExternalId))
                                .SingleOrDefault ().SignScoreExternalId).Score >= 1))
                        {
                            // The AVPU score of 1 or more in the condition above sends a child
                            // here too, but only when no listed sign name matched first.
                            if (glucose1Value == null)
                            {
                                ShowGlucoseTest (1);
                                return;
                            }
                            else
                            {
                                signHandled = true;

                                // Here the handover message is added only for answer 1 (>3).
                                // Answer 0 (≤3) forces Emergency instead.
                                switch (glucose1Value)
                                {
                                    case 0:
                                        emergency = true;
                                        HandleScreens (WizardScreens.TEWS);
                                        return;
                                    case 1:
                                        additionalInvestigationMessages.Add (string.Format ("Handover to SHCP because of {0}", selectedSign.Name));
                                        HandleScreens ();
                                        return;
                                    case 2:
                                        machineNA = true;
                                        HandleScreens ();
                                        return;
                                }
                            }
                        }
                        else if (childSign.Contains ("malnutrition") || childSign.Contains ("malnutrition oedema"))
                        {
                            // Malnutrition signs ask the three-option glucose test but add no
                            // message. Only the emergency and machineNA effects of the answer
                            // apply.
                            if (glucose1Value == null)
                            {
                                ShowGlucoseTest (1);
                                return;
                            }
                            else
                            {
                                signHandled = true;

                                switch (glucose1Value)
                                {
                                    case 0:
                                        emergency = true;
                                        HandleScreens (WizardScreens.TEWS);
                                        return;
                                    case 1:
                                        HandleScreens ();
                                        return;
                                    case 2:
                                        machineNA = true;
                                        HandleScreens ();
                                        return;
                                }
                            }
                        }
                        else if (childSign.Contains ("burn"))
                        {
                            additionalInvestigationMessages.Add (string.Format ("Check with SHCP for analgesia initiation. If burn occurred within 3 hours, cool the burnt area.\nCover the burn in clingwrap or clean dry sheet.\n This because of {0}", selectedSign.Name));
                            signHandled = true;
                        }
                        else if (childSign.Contains ("fracture") && childSign.Contains ("open") && childSign.Contains ("threatened"))
                        {
                            // All three words must appear in the sign name for this advice.
                            additionalInvestigationMessages.Add (string.Format ("Check fingerprick HB and handover to SHCP because of {0}", selectedSign.Name));
                            signHandled = true;
                        }
                        else if (childSign.Contains ("some respiratory distress") || (VitalSignScoreRepository.GetByExternalId (
                            selectedVitalSigns.Where (
                                svs => svs.VitalSignTypeExternalId == (vitalSignTypes.Where (vst => vst.Abbreviation == "RR").SingleOrDefault ().ExternalId))
                                .SingleOrDefault ().SignScoreExternalId).Score >= 1))
                        {
                            // This also fires when the RR band scores at least 1, but only when no
                            // earlier child branch matched. Children get only this advice line,
                            // not an SpO2 test screen.
                            additionalInvestigationMessages.Add ("Please check Spo2 because of high resp rate");
                            signHandled = true;
                        }
                        else if (childSign.Contains ("some dehydration"))
                        {
                            additionalInvestigationMessages.Add (string.Format ("Take to ORT corner and advise caregiver to give ORT by cup or spoon. This because of {0}", selectedSign.Name));
                            signHandled = true;
                        }
                        else if (childSign.Contains ("unable") && childSign.Contains ("drink") && childSign.Contains ("feed") && childSign.Contains ("vomits everything"))
                        {
                            // The sign name must contain all four phrases for this branch to
                            // match.
                            additionalInvestigationMessages.Add (string.Format ("Refer to SHCP because of {0}", selectedSign.Name));
                            signHandled = true;
                        }
                        else if (childSign.Contains ("closed fracture"))
                        {
                            // Only reached when no earlier branch matched. That includes the
                            // earlier fracture branch, which needs the words "open" and
                            // "threatened".
                            additionalInvestigationMessages.Add (string.Format ("Check with SHCP for analgesia. Immobolize affected limb with a simple padded splint or triangular bandage. This because of {0}", selectedSign.Name));
                            signHandled = true;
                        }
                    }

                    // Same thresholds as for adults, with child-specific advice.
                    if (Convert.ToDouble (vitalSignMeasurementValues.Where (vsmv => vsmv.Abbreviation == "Temp").SingleOrDefault ().Value) > 38.5)
                    {
                        additionalInvestigationMessages.Add ("Remove excessive clothing and discuss with SHCP because temperature is over 38.5°C ");
                        signHandled = true;
                    }
                    else if (Convert.ToDouble (vitalSignMeasurementValues.Where (vsmv => vsmv.Abbreviation == "Temp").SingleOrDefault ().Value) < 35.0)
                    {
                        additionalInvestigationMessages.Add ("Warm child with blankets if available and discuss with SHCP because temperature is under 35.0 °C ");
                        signHandled = true;
                    }

                    // Apart from the glucose test, the child path always reaches the result on the
                    // same pass.
                    this.HandleScreens (WizardScreens.TEWS);
                }
            }
        }

        /// <summary>
        /// Builds the result screen. It picks the category, lists the de-duplicated advice (each
        /// also shown in its own dialog), shows the measurements and test answers, and warns when a
        /// test was not available. It reads state only and does not change the stored answers.
        /// </summary>
        private void TEWS ()
        {
            SetContentView (Resource.Layout.TextMultipleTextsActivity);

            var buttonLayout = (RelativeLayout)this.FindViewById (Resource.Id.buttonLayout);
            var urgencyPanel = (ScrollView)this.FindViewById (Resource.Id.slUrgency);
            var lbType = (TextView)this.FindViewById (Resource.Id.lbTitle);
            var lbTime = (TextView)this.FindViewById (Resource.Id.lbTime);
            var lbSelectedSign = (TextView)this.FindViewById (Resource.Id.lbSelectedSign);
            var lbPoints = (TextView)this.FindViewById (Resource.Id.lbPoints);

            // CalculatePoints also loads any missing score objects on the selected bands.
            var points = CalculatePoints ();

            // Tapping the sign label opens the full sign name in a dialog. The handler is attached
            // only when a sign exists.
            if (selectedSign != null)
            {
                lbSelectedSign.Append (selectedSign.Name);
                lbSelectedSign.Click += imgSignPopup_Click;
            }
            else
            {
                lbSelectedSign.Append ("-");
            }

            lbPoints.Append (points.ToString ());

            // The first matching rule wins. Examples: 4 points with a very urgent sign gives Very
            // Urgent. 5 points with no sign gives Very Urgent through the 5–6 range. 2 points with
            // no sign gives Routine. Seven or more points, or the emergency flag, always gives
            // Emergency.
            if (minimalColor == UrgencyLevels.Emergency || points >= 7 || emergency)
            {
                resultSignType = "Emergency";
                lbType.Append ("EMERGENCY");
                urgencyPanel.SetBackgroundColor (Color.ParseColor ("#EE1D23"));
                lbTime.Append ("IMMEDIATE");
            }
            else if (minimalColor == UrgencyLevels.VeryUrgent || (points >= 5 && points <= 6))
            {
                resultSignType = "Very Urgent";
                lbType.Append ("VERY URGENT");
                urgencyPanel.SetBackgroundColor (Color.ParseColor ("#F7931D"));
                lbTime.Append ("10 MINS");
            }
            else if (minimalColor == UrgencyLevels.Urgent || (points >= 3 && points <= 4))
            {
                resultSignType = "Urgent";
                lbType.Append ("URGENT");
                urgencyPanel.SetBackgroundColor (Color.ParseColor ("#FFDC01"));
                lbTime.Append ("1 HOUR");
            }
            else
            {
                resultSignType = "Routine";
                lbType.Append ("ROUTINE");
                urgencyPanel.SetBackgroundColor (Color.ParseColor ("#74C044"));
                lbTime.Append ("4 HOURS");
            }

            var inflater = GetSystemService (Context.LayoutInflaterService) as LayoutInflater;
            AlertDialog.Builder builder = new AlertDialog.Builder (this);

            #region Additional Investigations

            TableLayout tlAdditionalInvestigations = (TableLayout)this.FindViewById (Resource.Id.tlAdditionalInvestigations);

            // Removes the duplicate lines added by repeated passes through
            // AdditionalInvestigations.
            additionalInvestigationMessages = additionalInvestigationMessages.Distinct ().ToList ();

            // Each message is added as a row and also shown in its own non-cancelable dialog, so
            // several messages give several dialogs stacked on top of the result.
            foreach (var message in additionalInvestigationMessages)
            {
                var item = inflater.Inflate (Resource.Layout.TextViewActivity, null, false);
                item.FindViewById<TextView> (Resource.Id.lbMessage).Append (message);
                tlAdditionalInvestigations.AddView (item);

                // One builder creates a new dialog on each Create call. This local dialog is not
                // stored in the field of the same name.
                AlertDialog dialog = builder.Create ();

                dialog.SetTitle ("Message");
                dialog.SetMessage (message);
                dialog.SetButton ("OK", (sender, eventArgs) =>
                {
                    return;
                });
                dialog.SetCancelable (false);
                dialog.Show ();
            }

            // With no advice rows, the heading and the table are hidden.
            if (tlAdditionalInvestigations.ChildCount == 0)
            {
                this.FindViewById<TextView> (Resource.Id.lbAdditionalInvestigations).Visibility = ViewStates.Gone;
                tlAdditionalInvestigations.Visibility = ViewStates.Gone;
            }

            #endregion

            #region Overview

            // The overview appears only when at least one band was chosen, but its rows come from
            // the typed measurements in vitalSignMeasurementValues.
            if (selectedVitalSigns.Any ())
            {
                RelativeLayout rlOverview = (RelativeLayout)this.FindViewById (Resource.Id.rlOverview);
                rlOverview.Visibility = ViewStates.Visible;

                TableLayout tlOverview = (TableLayout)FindViewById (Resource.Id.tlVitals);
                var count = 0;

                // Measurements are laid out two per row. An even count fills the left slot, and an
                // odd count fills the right slot, then adds the row and inflates a new one. DBP is
                // skipped and shown after SBP. Example: RR, HR, SBP, DBP, Temp give the rows [RR,
                // HR] and [SBP x / y, Temp].
                var current = inflater.Inflate (Resource.Layout.FourImageViewActivity, null, false);

                foreach (var item in vitalSignMeasurementValues)
                {
                    if (!(item.Abbreviation == "DBP"))
                    {
                        if (count % 2 == 0)
                        {
                            current.FindViewById<TextView> (Resource.Id.label1).Append (item.Abbreviation);
                            if (item.Abbreviation != "SBP")
                            {
                                current.FindViewById<TextView> (Resource.Id.value1).Append (item.Value);
                            }
                            else
                            {
                                current.FindViewById<TextView> (Resource.Id.value1).Append (item.Value + " / " + vitalSignMeasurementValues.Where (vsmv => vsmv.Abbreviation == "DBP").SingleOrDefault ().Value);
                            }
                            current.FindViewById<TextView> (Resource.Id.lbValueType).Append (item.Unit);
                        }
                        else
                        {
                            current.FindViewById<TextView> (Resource.Id.label2).Append (item.Abbreviation);
                            if (item.Abbreviation != "SBP")
                            {
                                current.FindViewById<TextView> (Resource.Id.value2).Append (item.Value);
                            }
                            else
                            {
                                current.FindViewById<TextView> (Resource.Id.value2).Append (item.Value + " / " + vitalSignMeasurementValues.Where (vsmv => vsmv.Abbreviation == "DBP").SingleOrDefault ().Value);
                            }

                            current.FindViewById<TextView> (Resource.Id.unit2).Append (item.Unit);
                            tlOverview.AddView (current);
                            current = inflater.Inflate (Resource.Layout.FourImageViewActivity, null, false);
                        }

                        count++;
                    }
                }

                // A final row holding only a left slot is added when an odd number of measurements
                // were shown. Example: three measurements leave count at 3, so the last half row
                // is added here.
                if (count % 2 == 1 && vitalSignMeasurementValues.Count > 0)
                {
                    tlOverview.AddView (current);
                }

                // Test answers are shown with the same texts as their option lists. The
                // index-to-text mapping here must stay in step with ShowGlucoseTest and
                // ShowSPO2Test.
                if (spo2Value != null || glucose0Value != null || glucose1Value != null)
                {
                    TableLayout tlGlucose = (TableLayout)this.FindViewById (Resource.Id.tlGlucose);

                    if (spo2Value != null)
                    {
                        var item = inflater.Inflate (Resource.Layout.TwoTextViewActivity, null, false);
                        item.FindViewById<TextView> (Resource.Id.lbLabel).Append ("SpO2");
                        switch (spo2Value)
                        {
                            case 0:
                                item.FindViewById<TextView> (Resource.Id.value1).Append ("Less than or equal to 94%");
                                break;
                            case 1:
                                item.FindViewById<TextView> (Resource.Id.value1).Append ("More than 94%");
                                break;
                            case 2:
                                item.FindViewById<TextView> (Resource.Id.value1).Append ("Not available");
                                break;
                        }

                        tlGlucose.AddView (item);
                    }

                    if (glucose0Value != null)
                    {
                        var item = inflater.Inflate (Resource.Layout.TwoTextViewActivity, null, false);
                        item.FindViewById<TextView> (Resource.Id.lbLabel).Append ("Glucose level");
                        switch (glucose0Value)
                        {
                            case 0:
                                item.FindViewById<TextView> (Resource.Id.value1).Append ("Greater than or equal to 17");
                                break;
                            case 1:
                                item.FindViewById<TextView> (Resource.Id.value1).Append ("11 till 16.9");
                                break;
                            case 2:
                                item.FindViewById<TextView> (Resource.Id.value1).Append ("3.1 till 10.9");
                                break;
                            case 3:
                                item.FindViewById<TextView> (Resource.Id.value1).Append ("Smaller than or equal to 3");
                                break;
                            case 4:
                                item.FindViewById<TextView> (Resource.Id.value1).Append ("Not available");
                                break;
                        }

                        tlGlucose.AddView (item);
                    }

                    if (glucose1Value != null)
                    {
                        var item = inflater.Inflate (Resource.Layout.TwoTextViewActivity, null, false);
                        // The diabetic and non-diabetic glucose rows share the same label. Their
                        // ranges tell them apart.
                        item.FindViewById<TextView> (Resource.Id.lbLabel).Append ("Glucose level");
                        switch (glucose1Value)
                        {
                            case 0:
                                item.FindViewById<TextView> (Resource.Id.value1).Append ("Less than or equal to 3");
                                break;
                            case 1:
                                item.FindViewById<TextView> (Resource.Id.value1).Append ("Greater than 3");
                                break;
                            case 2:
                                item.FindViewById<TextView> (Resource.Id.value1).Append ("Not available");
                                break;
                        }

                        tlGlucose.AddView (item);
                    }
                }
                else
                {
                    // With no test answers, the test heading and table are hidden.
                    this.FindViewById<TextView> (Resource.Id.lbGlucose).Visibility = ViewStates.Gone;
                    this.FindViewById<TableLayout> (Resource.Id.tlGlucose).Visibility = ViewStates.Gone;
                }
            }
            else
            {
                // With no selected bands, the whole overview is hidden, including any test
                // answers.
                var rlOverview = (RelativeLayout)this.FindViewById (Resource.Id.rlOverview);
                rlOverview.Visibility = ViewStates.Gone;
            }

            #endregion

            #region Finish

            Button btnFinish = FindViewById<Button> (Resource.Id.btnFinish);
            btnFinish.Text = "Finish";
            // Finish leaves the wizard through StartMainActivity.
            btnFinish.Click += btnFinished_Click;

            #endregion

            #region Machine check

            // A non-cancelable warning is shown when any test answer was "Not available".
            if (machineNA)
            {
                AlertDialog missingTestDialog = builder.Create ();

                missingTestDialog.SetTitle ("Message");
                missingTestDialog.SetMessage ("Please be aware that the one (or multiple) of the required tests is not available to make a complete triage assessment.\n\nThis could lead to the triage being incorrect.\n\nPlease ensure all tests are available to make an accurate and correct triage.");
                missingTestDialog.SetButton ("OK", (sender, eventArgs) =>
                {
                    return;
                });
                missingTestDialog.SetCancelable (false);
                missingTestDialog.Show ();
            }

            #endregion
        }

        #endregion

        #region Button clicks

        /// <summary>
        /// Next moves on without choosing a sign. selectedSign stays null because entering each
        /// list cleared it.
        /// </summary>
        protected void btnNextEmergency_Click (object sender, EventArgs e)
        {
            Vibrator.Vibrate (20);

            this.HandleScreens (WizardScreens.Sign_VeryUrgent);
        }

        protected void btnNextVeryUrgent_Click (object sender, EventArgs e)
        {
            Vibrator.Vibrate (20);

            this.HandleScreens (WizardScreens.Sign_Urgent);
        }

        protected void btnNextUrgent_Click (object sender, EventArgs e)
        {
            Vibrator.Vibrate (20);

            // Asks for the diabetic question, which HandleScreens(WizardScreens) turns into
            // Measurements for children.
            this.HandleScreens (WizardScreens.Sign_Urgent_Diabetic);
        }

        /// <summary>
        /// The Next button on the Overview step moves on like a finished measurement.
        /// </summary>
        protected void btnNextMeasurement_Click (object sender, EventArgs e)
        {
            Vibrator.Vibrate (20);
            NextMeasurement ();
        }

        /// <summary>
        /// Confirms a typed value. It parses it, range-checks it by type abbreviation, maps it to
        /// the band whose bounds hold it, replaces any earlier band and measurement for the type,
        /// hides the keyboard and advances. The button, the editor event and OnEditorAction all
        /// call it, the last with null arguments, which this method does not read.
        /// </summary>
        protected void btnConfirm_Click (object sender, EventArgs e)
        {
            Vibrator.Vibrate (20);

            var etEditText = FindViewById<EditText> (Resource.Id.etVitalSign);
            string inputValue = etEditText.Text;

            AlertDialog.Builder builder = new AlertDialog.Builder (this);

            double value;

            try
            {
                value = Convert.ToDouble (inputValue);

                var error = false;
                var errorTitle = "Validation error";
                var errorMessage = string.Empty;

                // Bounds are inclusive. For RR, 5 and 150 are accepted and 4.9 is rejected. Types
                // with other abbreviations get no range check.
                if (currentVitalSignType.Abbreviation == "RR")
                {
                    if (value < 5 || value > 150)
                    {
                        error = true;
                        errorMessage = "The value must be 5 till 150";
                    }
                }
                if (currentVitalSignType.Abbreviation == "HR")
                {
                    if (value < 10 || value > 300)
                    {
                        error = true;
                        errorMessage = "The value must be 10 till 300";
                    }
                }
                if (currentVitalSignType.Abbreviation == "SBP")
                {
                    if (value < 40 || value > 300)
                    {
                        error = true;
                        errorMessage = "The value must be 40 till 300";
                    }
                }
                if (currentVitalSignType.Abbreviation == "DBP")
                {
                    if (value < 20 || value > 250)
                    {
                        error = true;
                        errorMessage = "The value must be 20 till 250";
                    }
                }
                if (currentVitalSignType.Abbreviation == "Temp")
                {
                    if (value < 25 || value > 45)
                    {
                        error = true;
                        errorMessage = "The value must be 25 till 45";
                    }
                }

                if (error)
                {
                    // Redraws the same measurement screen before showing the dialog. That replaces
                    // the typed text with the previously stored value for this type, or an empty
                    // field.
                    HandleScreens ();

                    AlertDialog errorDialog = builder.Create ();

                    errorDialog.SetTitle (errorTitle);
                    errorDialog.SetMessage (errorMessage);
                    errorDialog.SetButton ("OK", (s, eventArgs) =>
                    {
                        return;
                    });
                    errorDialog.SetCancelable (false);
                    errorDialog.Show ();

                    return;
                }
            }
            catch
            {
                AlertDialog numericDialog = builder.Create ();

                numericDialog.SetTitle ("Required numeric field");
                numericDialog.SetMessage ("It's required to enter a numeric value");
                numericDialog.SetButton ("OK", (s, eventArgs) =>
                {
                    return;
                });
                numericDialog.SetCancelable (false);
                numericDialog.Show ();

                return;
            }

            var vitalSigns = VitalSignRepository.GetByAgeAndVitalSignType (selectedAge, currentVitalSignType);
            // Open-ended bands use strict comparisons and closed bands use inclusive ones.
            // Example: a band with no minimum and a maximum of 9 matches 8 but not 9, and a band
            // from 9 to 14 matches both 9 and 14. SingleOrDefault throws if two bands hold the
            // same value.
            var vitalSign = vitalSigns.Where (vs => (vs.MeasurementMinValue == null && value < vs.MeasurementMaxValue) || (value > vs.MeasurementMinValue && vs.MeasurementMaxValue == null) ||
            (vs.MeasurementMinValue <= value && value <= vs.MeasurementMaxValue)).SingleOrDefault ();
            // Removing earlier bands of this type first means that returning to a step and
            // confirming again replaces the choice instead of adding a second score.
            var existingVSs = selectedVitalSigns.Where (svs => svs.VitalSignTypeExternalId == vitalSign.VitalSignTypeExternalId).ToList ();

            foreach (var existingVS in existingVSs)
            {
                selectedVitalSigns.Remove (existingVS);
            }
            selectedVitalSigns.Add (vitalSign);

            // The earlier measurement is found by the type's external id, the same key passed as
            // the first argument when the new entry is built below.
            var existingVSMs = vitalSignMeasurementValues.Where (vsmv => vsmv.ExternalId == vitalSign.VitalSignTypeExternalId).ToList ();

            foreach (var existingVSM in existingVSMs)
            {
                vitalSignMeasurementValues.Remove (existingVSM);
            }
            // Stores the parsed double as text, so an entry of "37.0" is kept and shown as "37".
            vitalSignMeasurementValues.Add (new VitalSignMeasurementValue (currentVitalSignType.ExternalId, currentVitalSignType.Abbreviation, value.ToString (), currentVitalSignType.Unit));

            var imm = (InputMethodManager)GetSystemService (Context.InputMethodService);

            if (FindViewById<EditText> (Resource.Id.etVitalSign) != null)
            {
                imm.HideSoftInputFromWindow (FindViewById<EditText> (Resource.Id.etVitalSign).WindowToken, HideSoftInputFlags.None);
            }

            // Advances only after the band and the measurement are both stored, because the next
            // step may be the overview that reads them.
            NextMeasurement ();
        }

        protected void btnFinished_Click (object sender, EventArgs e)
        {
            Vibrator.Vibrate (20);

            this.StartMainActivity ();
        }

        #region Clicks

        #region Age clicked

        /// <summary>
        /// Age order index 10 means an adult male and 20 an adult female. Any other index means a
        /// child, and gender keeps its previous value. adult is reset to true first, so the last
        /// choice wins when the user comes back and picks again.
        /// </summary>
        protected void lvAge_ItemClick (object sender, AdapterView.ItemClickEventArgs e)
        {
            Vibrator.Vibrate (20);
            adult = true;

            if (ages[e.Position].OrderIndex == 10)
            {
                gender = Gender.Male;
            }
            else if (ages[e.Position].OrderIndex == 20)
            {
                gender = Gender.Female;
            }
            else
            {
                adult = false;
            }

            selectedAge = ages [e.Position];
            this.HandleScreens (WizardScreens.Sign_Emergency);
        }

        #endregion

        #region Emergency sign clicked

        /// <summary>
        /// An emergency sign ends the wizard at once. It skips measurements and tests, and
        /// emergency forces the Emergency category in TEWS.
        /// </summary>
        protected void lvEmergency_ItemClick (object sender, AdapterView.ItemClickEventArgs e)
        {
            Vibrator.Vibrate (20);

            emergency = true;
            // Indexes signs, which EmergencySigns filled for the list just tapped.
            selectedSign = signs [e.Position];
            this.SetSelectedSignType ();
            this.HandleScreens (WizardScreens.TEWS);
        }

        #endregion

        #region Very urgent sign clicked

        /// <summary>
        /// A very urgent sign raises the minimum urgency and continues to the diabetic question, or
        /// to measurements for children.
        /// </summary>
        protected void lvVeryUrgent_ItemClick (object sender, AdapterView.ItemClickEventArgs e)
        {
            Vibrator.Vibrate (20);

            selectedSign = signs [e.Position];
            this.SetSelectedSignType ();
            this.HandleScreens (WizardScreens.Sign_Urgent_Diabetic);
        }

        #endregion

        #region Urgent sign clicked

        protected void lvUrgent_ItemClick (object sender, AdapterView.ItemClickEventArgs e)
        {
            Vibrator.Vibrate (20);

            selectedSign = signs [e.Position];
            this.SetSelectedSignType ();
            this.HandleScreens (WizardScreens.Sign_Urgent_Diabetic);
        }

        #endregion

        #region Diabetic clicked

        /// <summary>
        /// The answer is the list position: 0 is Yes.
        /// </summary>
        private void lvDiabetic_ItemClick (object sender, AdapterView.ItemClickEventArgs e)
        {
            diabeticAnswered = true;
            isDiabetic = e.Position == 0;

            this.HandleScreens (WizardScreens.Measurements);
        }

        #endregion

        #region Vital signs clicked

        /// <summary>
        /// vitalSigns is the sorted band list of the current manual step, so the tapped position
        /// matches the displayed text.
        /// </summary>
        protected void lvVitalSigns_ItemClick (object sender, AdapterView.ItemClickEventArgs e)
        {
            Vibrator.Vibrate (20);

            var selectedVitalSign = vitalSigns [e.Position];

            // Drops any earlier band of the same type, keeping one per type.
            var existingVitalSigns = selectedVitalSigns.Where (svs => svs.VitalSignTypeExternalId == selectedVitalSign.VitalSignTypeExternalId).ToList ();

            foreach (var svs in existingVitalSigns)
            {
                selectedVitalSigns.Remove (svs);
            }

            selectedVitalSigns.Add (selectedVitalSign);

            NextMeasurement ();
        }

        #endregion

        #region Glucose clicked

        /// <summary>
        /// Stores the list position as the answer code and redraws. screenCounter still names
        /// AdditionalInvestigations, so that method runs again and acts on the answer.
        /// </summary>
        private void lvItemGroup0_Glucose_ItemClick (object sender, AdapterView.ItemClickEventArgs e)
        {
            glucose0Value = e.Position;
            HandleScreens ();
        }

        private void lvItemGroup1_Glucose_ItemClick (object sender, AdapterView.ItemClickEventArgs e)
        {
            glucose1Value = e.Position;
            HandleScreens ();
        }

        #endregion

        #region Dipstick clicked

        /// <summary>
        /// Position 0 (+ ketonuria) sets the minimum to VeryUrgent only when the current value
        /// compares greater. Position 1 (- ketonuria) does the same with Urgent when the glucose
        /// was ≥17 and with Routine when it was 11–16.9. Position 2 sets machineNA. The redraw then
        /// skips the glucose block because glucose0Handled is already set.
        /// </summary>
        private void lvDipstick_ItemClick (object sender, AdapterView.ItemClickEventArgs e)
        {
            if (e.Position == 0)
            {
                if (minimalColor > UrgencyLevels.VeryUrgent)
                {
                    minimalColor = UrgencyLevels.VeryUrgent;
                }
            }
            else if (e.Position == 1)
            {
                if (glucose0Value == 0)
                {
                    if (minimalColor > UrgencyLevels.Urgent)
                    {
                        minimalColor = UrgencyLevels.Urgent;
                    }
                }
                else if (glucose0Value == 1)
                {
                    if (minimalColor > UrgencyLevels.Routine)
                    {
                        minimalColor = UrgencyLevels.Routine;
                    }
                }
            }
            else
            {
                machineNA = true;
            }

            HandleScreens ();
        }

        #endregion

        #region SPO2 clicked

        /// <summary>
        /// The position is stored as the SpO2 code, and the redraw reruns AdditionalInvestigations.
        /// </summary>
        private void lvSPO2_ItemClick (object sender, AdapterView.ItemClickEventArgs e)
        {
            spo2Value = e.Position;
            HandleScreens ();
        }

        #endregion

        #endregion

        #endregion

        #region Sub activities

        /// <summary>
        /// Writes ShowDisclaimer as false to shared preferences, then starts MainActivity. Because
        /// of NoHistory, the wizard is not kept behind it.
        /// </summary>
        private void StartMainActivity ()
        {
            SharedPreferencesEditor.PutBoolean ("ShowDisclaimer", false).Commit ();
            StartActivity (typeof(MainActivity));
        }

        #endregion

        #region VitalSigns

        /// <summary>
        /// Draws the numeric entry screen. If a value for this type was confirmed before, it is
        /// prefilled with the cursor at the end, so stepping back shows the earlier entry.
        /// </summary>
        private void VitalSignTypeAutomatic (VitalSignType vitalSignType)
        {
            //Sets the content view to get automatic vital signs
            SetContentView (Resource.Layout.EditTextButtonActivity);

            EditText etEditText = FindViewById<EditText> (Resource.Id.etVitalSign);
            etEditText.RequestFocus ();
            etEditText.SetOnEditorActionListener (this);

            var existingVital = vitalSignMeasurementValues.Where (vsmv => vsmv.ExternalId == currentVitalSignType.ExternalId).SingleOrDefault ();
            if (existingVital != null)
            {
                etEditText.Text = existingVital.Value;
                etEditText.SetSelection (etEditText.Text.Length);
            }

            InputMethodManager imm = (InputMethodManager)GetSystemService (Context.InputMethodService);
            // Asks for the soft keyboard so the focused field can be typed into straight away.
            imm.ShowSoftInput (FindViewById<EditText> (Resource.Id.etVitalSign), ShowFlags.Implicit);
            // The EditorAction event replaces the listener set above, so its handler takes both the
            // Enter key and IME Done to btnConfirm_Click.
            etEditText.EditorAction += HandleEditorAction;

            TextView lbValueType = FindViewById<TextView> (Resource.Id.lbValueType);
            lbValueType.Append (vitalSignType.Unit);


            Button btnConfirm = FindViewById<Button> (Resource.Id.btnConfirm);
            btnConfirm.Click += btnConfirm_Click;
        }

        /// <summary>
        /// Confirms on IME Done or on an Enter key event. Event is null for pure IME actions, so it
        /// is checked before reading KeyCode.
        /// </summary>
        void HandleEditorAction (object sender, TextView.EditorActionEventArgs e)
        {
            if (e.ActionId == ImeAction.Done || (e.Event != null && e.Event.KeyCode == Keycode.Enter))
            {
                this.btnConfirm_Click (sender, e);
            }
        }

        /// <summary>
        /// Loads the bands for this age and type, attaches each score object, and sorts them by
        /// OrderIndex. The sorted list is stored in vitalSigns so that lvVitalSigns_ItemClick
        /// indexes the same order the list shows.
        /// </summary>
        private void VitalSignTypeManual (VitalSignType vitalSignType)
        {
            //Sets the content view to manually set vital signs
            SetContentView (Resource.Layout.VitalSignsListViewActivity);

            vitalSigns = VitalSignRepository.GetByAgeAndVitalSignType (selectedAge, vitalSignType);

            foreach (var vs in vitalSigns)
            {
                vs.VitalSignScore = VitalSignScoreRepository.GetByExternalId (vs.SignScoreExternalId);
            }

            vitalSigns = vitalSigns.OrderBy (vs => vs.OrderIndex).ToList ();

            ListView lv = FindViewById<ListView> (Resource.Id.lvVitalSigns);
            lv.Adapter = new ListAdapter (this, vitalSigns.Select (s => s.TextValue).ToList ());
            lv.ItemClick += lvVitalSigns_ItemClick;
        }

        /// <summary>
        /// Summarizes the chosen bands so far. Types with a typed number show that number and unit,
        /// SBP is joined with DBP, and the DBP band gets no row of its own. Types without a number
        /// show the band's text.
        /// </summary>
        private void VitalSignTypeOverview ()
        {
            SetContentView (this.Resources.Configuration.Orientation == Android.Content.Res.Orientation.Landscape ? Resource.Layout.TableViewButtonLandscapeActivity : Resource.Layout.TableViewButtonActivity);

            var inflater = GetSystemService (Context.LayoutInflaterService) as LayoutInflater;
            TableLayout tlVitals = (TableLayout)this.FindViewById (Resource.Id.tlVitals);

            foreach (var vitalSign in selectedVitalSigns)
            {
                var vitalSignType = vitalSignTypes.Where (vst => vst.ExternalId == vitalSign.VitalSignTypeExternalId).SingleOrDefault ();
                // Matches the typed value by abbreviation. Picked bands find none and fall to the
                // band-text branch below.
                var vitalSignValue = vitalSignMeasurementValues.Where (vsmv => vsmv.Abbreviation == vitalSignType.Abbreviation).SingleOrDefault ();

                var item = inflater.Inflate (Resource.Layout.FourImageViewActivity, null, false);
                item.FindViewById<TextView> (Resource.Id.label1).Append (vitalSignType.Abbreviation);

                if (vitalSignValue != null)
                {
                    if (vitalSignValue.Abbreviation == "DBP")
                    {
                        // The row inflated for DBP is discarded because its value is already shown
                        // on the SBP row.
                        continue;
                    }
                    else if (vitalSignValue.Abbreviation != "SBP")
                    {
                        item.FindViewById<TextView> (Resource.Id.value1).Append (vitalSignValue.Value + " " + vitalSignType.Unit);
                    }
                    else
                    {
                        item.FindViewById<TextView> (Resource.Id.value1).Append (vitalSignValue.Value + " / " + vitalSignMeasurementValues.Where (vsmv => vsmv.Abbreviation == "DBP").SingleOrDefault ().Value + " " + vitalSignType.Unit);
                    }
                }
                else
                {
                    item.FindViewById<TextView> (Resource.Id.value1).Append (vitalSign.TextValue);
                }

                tlVitals.AddView (item);
            }

            Button btnNext = FindViewById<Button> (Resource.Id.btnNext);
            btnNext.Click += btnNextMeasurement_Click;
        }

        /// <summary>
        /// True for the Trauma type when the chosen sign records trauma yes or no: Measurements
        /// answers that step from the sign and HandleBack passes over it.
        /// </summary>
        private bool SignAnswersTrauma (VitalSignType type)
        {
            return type.Name == "Trauma" && selectedSign != null && selectedSign.Trauma != Trauma.Mixed;
        }

        /// <summary>
        /// Moves forward one type, skipping types with no bands for this age unless they are
        /// Overview. Example: with five types and the counter at 3, it becomes 4. If type 4 has no
        /// bands and is not Overview, it becomes 5, equal to Count, and the flow goes to
        /// AdditionalInvestigations. The Trauma type is not skipped here; Measurements answers it
        /// and calls back.
        /// </summary>
        private void NextMeasurement ()
        {
            vitalSignTypeCounter++;

            while (vitalSignTypeCounter < vitalSignTypes.Count && (!VitalSignRepository.GetByAgeAndVitalSignType (selectedAge, vitalSignTypes [vitalSignTypeCounter]).Any () && ((VitalSignInputType)vitalSignTypes [vitalSignTypeCounter].InputType != VitalSignInputType.Overview)))
            {
                vitalSignTypeCounter++;
            }

            if (vitalSignTypeCounter >= vitalSignTypes.Count)
            {
                this.HandleScreens (WizardScreens.AdditionalInvestigations);
            }
            else
            {
                this.HandleScreens ();
            }
        }

        #endregion

        #region Points

        /// <summary>
        /// Sums the Score of each selected band. Example: bands scoring 2, 0, 1 and 3 give 6.
        /// Scores are loaded first, so bands added from lists that did not attach a score object
        /// are still counted.
        /// </summary>
        private int CalculatePoints ()
        {
            int points = 0;

            SetSignScoresOnVitalSigns ();

            foreach (VitalSign vs in selectedVitalSigns)
            {
                points += vs.VitalSignScore.Score;
            }

            return points;
        }

        /// <summary>
        /// Loads a score object only for bands that lack one, so repeated calls do not query again.
        /// </summary>
        private void SetSignScoresOnVitalSigns ()
        {
            foreach (VitalSign vs in selectedVitalSigns.Where(vs => vs.VitalSignScore == null))
            {
                vs.VitalSignScore = VitalSignScoreRepository.GetByExternalId (vs.SignScoreExternalId);
            }
        }

        private void SetVitalSignTypesOnVitalSigns ()
        {
            foreach (VitalSign vs in selectedVitalSigns.Where(vs => vs.VitalSignType == null))
            {
                vs.VitalSignType = VitalSignTypeRepository.GetByExternalId (vs.VitalSignTypeExternalId);
            }
        }

        #endregion

        #region Dialog

        /// <summary>
        /// Shows the full sign name, which may be cut short on the result screen. Tapping the label
        /// only reaches here when a sign exists.
        /// </summary>
        public void imgSignPopup_Click (object s, EventArgs e)
        {
            AlertDialog.Builder builder = new AlertDialog.Builder (this);
            AlertDialog dialog = builder.Create ();

            dialog.SetTitle ("Sign");
            dialog.SetMessage (selectedSign.Name);
            dialog.SetButton ("OK", (sender, eventArgs) =>
            {
                return;
            });
            dialog.SetCancelable (false);
            dialog.Show ();
        }

        #endregion

        /// <summary>
        /// Draws a glucose question on the shared list layout. Group 0 is the five-option diabetic
        /// scale and group 1 the three-option scale. The tapped position becomes the stored answer
        /// code, so the option order here defines what the codes mean elsewhere. Any other group
        /// leaves the list empty.
        /// </summary>
        private void ShowGlucoseTest (int itemGroup)
        {
            SetContentView (Resource.Layout.ListViewTextActivity);

            var lbTitle = (TextView)FindViewById (Resource.Id.lbTitle);
            lbTitle.Append ("Check Glucose level");

            ListView lv = FindViewById<ListView> (Resource.Id.lvDiabetic);

            if (itemGroup == 0)
            {
                lv.Adapter = new ListAdapter (this, new List<string> 
                {
                    "Greater than or equal to 17",
                    "11 till 16.9",
                    "3.1 till 10.9",
                    "Less than or equal to 3",
                    "Not available"
                });
                lv.ItemClick += lvItemGroup0_Glucose_ItemClick;
            }
            else if (itemGroup == 1)
            {
                lv.Adapter = new ListAdapter (this, new List<string> 
                {
                    "Less than or equal to 3",
                    "Greater than 3",
                    "Not available"
                });
                lv.ItemClick += lvItemGroup1_Glucose_ItemClick;
            }
        }

        /// <summary>
        /// Asks for the dipstick result. Position 0 is + ketonuria, 1 is - ketonuria and 2 is not
        /// available, the codes lvDipstick_ItemClick expects.
        /// </summary>
        private void ShowDipstickTest ()
        {
            SetContentView (Resource.Layout.ListViewTextActivity);

            var lbTitle = (TextView)FindViewById (Resource.Id.lbTitle);
            lbTitle.Append ("Promot for Dipstick Result");

            ListView lv = FindViewById<ListView> (Resource.Id.lvDiabetic);
            lv.Adapter = new ListAdapter (this, new List<string> 
            {
                "+ Ketonuria",
                "- Ketonuria",
                "Not available"
            });
            lv.ItemClick += lvDipstick_ItemClick;
        }

        /// <summary>
        /// Asks for the SpO2 range. Positions 0, 1 and 2 are the codes stored in spo2Value and read
        /// by AdditionalInvestigations and TEWS.
        /// </summary>
        private void ShowSPO2Test ()
        {
            SetContentView (Resource.Layout.ListViewTextActivity);

            var lbTitle = (TextView)FindViewById (Resource.Id.lbTitle);
            lbTitle.Append ("Check SpO2");

            ListView lv = FindViewById<ListView> (Resource.Id.lvDiabetic);
            lv.Adapter = new ListAdapter (this, new List<string> {
                "Less than or equal to 94%",
                "More than 94%",
                "Not available"
            });
            lv.ItemClick += lvSPO2_ItemClick;
        }

        /// <summary>
        /// Sets the minimum urgency from the chosen sign's type name. A name matching none of the
        /// four leaves minimalColor as it was, which is Routine after the sign screen reset it. A
        /// sign must already be chosen.
        /// </summary>
        public void SetSelectedSignType ()
        {
            selectedSignType = SignTypeRepository.GetByExternalId (selectedSign.SignTypeExternalId);

            if (selectedSignType.Name == "Emergency")
            {
                minimalColor = UrgencyLevels.Emergency;
            }
            else if (selectedSignType.Name == "Very Urgent")
            {
                minimalColor = UrgencyLevels.VeryUrgent;
            }
            else if (selectedSignType.Name == "Urgent")
            {
                minimalColor = UrgencyLevels.Urgent;
            }
            else if (selectedSignType.Name == "Routine")
            {
                minimalColor = UrgencyLevels.Routine;
            }
        }

        #region Interface methods

        #region Action listeneres

        /// <summary>
        /// Done confirms the value with null arguments. Returning false lets the editor go on with
        /// its default handling of the action.
        /// </summary>
        public bool OnEditorAction (TextView v, ImeAction actionId, KeyEvent e)
        {
            if (actionId == ImeAction.Done)
            {
                btnConfirm_Click (null, null);
            }

            return false;
        }

        #endregion

        #endregion

        #region Misc

        /// <summary>
        /// Closes only a dialog stored in the field, and only while it is showing.
        /// </summary>
        private void DismissOtherDialog ()
        {
            if (dialog != null && dialog.IsShowing)
            {
                dialog.Dismiss ();
            }
        }

        #endregion
    }
}
