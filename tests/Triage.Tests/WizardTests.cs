/*
 * Drives the triage wizard through Device as a user would, on the database the app seeds at start.
 * Tests check titles, lists, dialogs and the result's level, TEWS points and advice. Wizard starts
 * the app, opens the wizard from the logo and picks an age row. Run then feeds steps in the
 * wizard's order: three sign lists, the diabetic question for adults, mobility, the typed vitals,
 * AVPU, trauma, overview, bedside tests and the result. A step that goes to a different screen
 * than expected makes every later step act on the wrong screen.
 */
using Android.Host;
using Android.Widget;
using Xunit;

namespace Triage.Tests
{
    /// <summary>
    /// The triage wizard, driven like a user from the main screen on the seeded data.
    /// </summary>
    public class WizardTests
    {
        /// <summary>
        /// Row indexes of the age list in the order the wizard shows it.
        /// </summary>
        private const int AdultMale = 0, AdultFemale = 1, OlderChild = 2, YoungerChild = 3;

        /// <summary>
        /// Each call restarts the app on a new data folder, so one test can run several wizards in
        /// a row with no answers carried over.
        /// </summary>
        private static void Wizard(int age)
        {
            AppTests.StartOnMainScreen();
            Device.Tap("ivLogo");
            Device.Pick(age);
        }

        /// <summary>
        /// A number picks that list row, "next" taps Next, any other text is typed and confirmed.
        /// </summary>
        private static void Run(params object[] steps)
        {
            foreach (var step in steps)
            {
                // The int pattern is tried first, so a boxed row number, such as c[0] from an
                // object array, never reaches the string casts below.
                if (step is int row)
                {
                    Device.Pick(row);
                }
                else if ((string)step == "next")
                {
                    Device.Tap("btnNext");
                }
                else
                {
                    // btnConfirm validates the typed value. An invalid value leaves a dialog up
                    // and the wizard on the same step, where the next step of the sequence would
                    // then land.
                    Device.Type((string)step);
                    Device.Tap("btnConfirm");
                }
            }
        }

        /// <summary>
        /// The view must be a TextView, or the cast throws.
        /// </summary>
        private static string Text(string id) => ((TextView)Device.View(id)).Text;

        /// <summary>
        /// Normal adult vitals from mobility to AVPU, with the given temperature.
        /// </summary>
        private static readonly object[] NormalAdult = { 0, "12", "75", "120", "80", "37", 0 };

        [Fact]
        public void AgeGroup_OpensThatAgesEmergencySigns()
        {
            Wizard(AdultMale);
            // The emergency list is the first screen after the age pick.
            Assert.Contains("ListView lvEmergency\n    [0] TextView tvValue: Obstructed Airway - not breathing", Device.Screen());
            // Back from the first sign list returns to the age list, so another age can be picked
            // without restarting.
            Device.Back();
            Device.Pick(OlderChild);
            Assert.Contains("[0] TextView tvValue: Not breathing or reported apnoea", Device.Screen());
            // Children get their own emergency signs, and the adult's Cardiac arrest is not among
            // them.
            Assert.DoesNotContain("Cardiac arrest", Device.Screen());
        }

        [Fact]
        public void EmergencySign_EndsTheWizardOnTheResult()
        {
            Wizard(AdultMale);
            // Row 4 of the adult male emergency list is Cardiac arrest; an emergency sign goes
            // straight to the result, with no vitals or overview.
            Device.Pick(4);
            var screen = Device.Screen();
            Assert.Contains("ScrollView slUrgency [#EE1D23]\n    TextView lbTitle: EMERGENCY\n    TextView lbTime: IMMEDIATE\n  TextView lbSelectedSign: Sign: Cardiac arrest", screen);
            Assert.DoesNotContain("rlOverview", screen);
        }

        [Fact]
        public void SignLists_NextMovesOn_PickSetsTheFloor_AndPregnancySignsAreTheFemales()
        {
            Wizard(AdultMale);
            // Next with nothing picked moves on to the following sign list.
            Run("next");
            Assert.DoesNotContain("Pregnancy", Device.Screen());
            Run("next");
            Assert.DoesNotContain("Pregnancy", Device.Screen());
            // Picking a row on the third list leaves the sign lists, and for an adult the diabetic
            // question follows.
            Device.Pick(1);
            Assert.Equal("Is the patient diabetic?", Text("lbTitle"));

            Wizard(AdultFemale);
            Run("next");
            Assert.Contains("[20] TextView tvValue: Pregnancy and abdominal trauma", Device.Screen());
            Run("next");
            Assert.Contains("[7] TextView tvValue: Pregnancy and trauma", Device.Screen());
            // Next on the third list with nothing picked, then row 1 answers No to the diabetic
            // question.
            Run("next", 1);
            Run(NormalAdult);
            // Trauma row 1, then Next on the overview; with no sign and normal vitals the result
            // is ROUTINE.
            Run(1, "next");
            Assert.Equal("ROUTINE", Text("lbTitle"));
        }

        [Fact]
        public void InfoIcon_ShowsTheSignsInformation()
        {
            Wizard(YoungerChild);
            // The second argument is the row whose info icon is tapped; this younger child sign
            // has no information text.
            Device.Tap("imgInfo", 8);
            Assert.Contains("-- dialog: Information\n     TextView: No information available\n     [OK]", Device.Screen());
            // Back leaves the information dialog open, and only OK closes it.
            Device.Back();
            Assert.Contains("-- dialog: Information", Device.Screen());
            Device.Press("OK");
            // Two Nexts reach the third list, where row 6 has both a text and an image.
            Run("next", "next");
            Device.Tap("imgInfo", 6);
            Assert.Contains("     TextView: The size of the burn needs to be determined", Device.Screen());
            Assert.Contains("     ImageView (sign_690_1)\n     [OK]", Device.Screen());
            Device.Press("OK");
            Assert.DoesNotContain("-- dialog", Device.Screen());
        }

        [Fact]
        public void DiabeticQuestion_IsAskedOfAdultsOnly()
        {
            Wizard(AdultFemale);
            // Three Nexts pass every sign list without a pick, which leads to the diabetic
            // question.
            Run("next", "next", "next");
            Assert.Contains("TextView lbTitle: Is the patient diabetic?\n  ListView lvDiabetic\n    [0] TextView tvValue: Yes\n    [1] TextView tvValue: No", Device.Screen());

            Wizard(OlderChild);
            Run("next", "next", "next");
            // Children go from the sign lists straight to mobility.
            Assert.Equal("Check Mobility", Text("lbTitle"));

            // A child picked first and then left for an adult gets the adult's wizard.
            Wizard(YoungerChild);
            Device.Back();
            // Picking the adult rebuilds the steps for that age, so the diabetic question comes
            // back.
            Device.Pick(AdultMale);
            Run("next", "next", "next");
            Assert.Equal("Is the patient diabetic?", Text("lbTitle"));
        }

        [Fact]
        public void NumericEntry_ConfirmsByButtonDoneOrEnter_AndValidates()
        {
            Wizard(AdultMale);
            // With no sign, diabetic No and mobility row 0, the first typed entry is the
            // respiration rate.
            Run("next", "next", "next", 1, 0);
            Assert.Equal("Measure Respiration Rate", Text("lbTitle"));
            Assert.Equal("/ min", Text("lbValueType"));
            // 4 is below the allowed range of 5 to 150, so a validation dialog appears and the
            // step stays.
            Run("4");
            Assert.Contains("-- dialog: Validation error\n     The value must be 5 till 150", Device.Screen());
            Device.Press("OK");
            Assert.Equal("Measure Respiration Rate", Text("lbTitle"));
            // Both text that is not a number and an empty field get the required-field dialog
            // instead of the range check.
            foreach (var typed in new[] { "twelve", "" })
            {
                Run(typed);
                Assert.Contains("-- dialog: Required numeric field", Device.Screen());
                Device.Press("OK");
            }
            Run("12");
            Device.Type("75");
            // Done on the keyboard confirms the value the same way btnConfirm does.
            Device.ImeDone();
            Assert.Equal("Systolic Blood Pressure", Text("lbTitle"));
            Device.Type("120");
            // The Enter key confirms as well.
            Device.EnterKey();
            Assert.Equal("Diastolic Blood Pressure", Text("lbTitle"));
            // Back shows systolic again with the value typed earlier still in the field.
            Device.Back();
            Assert.Equal("120", Text("etVitalSign"));
        }

        [Fact]
        public void PickLists_TraumaAndOverview()
        {
            // Without a sign trauma is asked, in the age's order.
            Wizard(OlderChild);
            Run("next", "next", "next");
            Assert.Contains("[0] TextView tvValue: Normal for age\n    [1] TextView tvValue: Unable to move as normal", Device.Screen());
            // Mobility row 0, then respiration rate, heart rate and temperature; a child has no
            // blood pressure steps.
            Run(0, "20", "90", "37");
            Assert.Contains("TextView lbTitle: Check AVPU\n  ListView lvVitalSigns\n    [0] TextView tvValue: Alert\n    [1] TextView tvValue: Reacts to Voice\n    [2] TextView tvValue: Reacts to Pain\n    [3] TextView tvValue: Unresponsive\n    [4] TextView tvValue: Confused", Device.Screen());
            // AVPU Alert; with no sign picked, the trauma question comes next.
            Run(0);
            Assert.Equal("Trauma", Text("lbTitle"));
            Assert.Contains("[0] TextView tvValue: No\n    [1] TextView tvValue: Yes", Device.Screen());
            // Yes on trauma; the overview lists each answered vital with its unit.
            Run(1);
            Assert.Contains("TextView lbTitle: Overview\n  TableLayout tlVitals\n    TextView label1: Mobility | TextView value1: Normal for age\n    TextView label1: RR | TextView value1: 20 / min\n    TextView label1: HR | TextView value1: 90 / min\n    TextView label1: Temp | TextView value1: 37 °C\n    TextView label1: AVPU | TextView value1: Alert\n    TextView label1: Trauma | TextView value1: Yes\n  Button btnNext: Next", Device.Screen());

            // A sign with a trauma flag answers the question itself, and Back passes over it.
            Wizard(AdultMale);
            // Next past the emergency list, row 4 of the second list, then diabetic No.
            Run("next", 4, 1);
            Run(NormalAdult);
            Assert.Equal("Overview", Text("lbTitle"));
            // Back from the overview goes to AVPU, because the sign already answered trauma.
            Device.Back();
            Assert.Equal("Check AVPU", Text("lbTitle"));
            Run(0);
            // Blood pressure shows on one row as systolic over diastolic, and trauma shows No, the
            // value the sign carries.
            Assert.Contains("    TextView label1: SBP | TextView value1: 120 / 80 mmHg\n    TextView label1: Temp | TextView value1: 37 °C\n    TextView label1: AVPU | TextView value1: Alert\n    TextView label1: Trauma | TextView value1: No\n  Button btnNext: Next", Device.Screen());
        }

        [Fact]
        public void AdditionalInvestigations_GiveTheSignsAndTemperaturesAdvice()
        {
            Wizard(AdultFemale);
            // Third list row 4 (Abdominal pain) for an adult female, diabetic No, and normal
            // vitals except a temperature of 39, which is over 38.5. Because the sign answers
            // trauma, the last Next is the overview's.
            Run("next", "next", 4, 1, 0, "12", "75", "120", "80", "39", 0, "next");
            Assert.Contains("  TableLayout tlAdditionalInvestigations\n    TextView lbMessage: Do pregnancy and dipstick tests because of Abdominal pain\n    TextView lbMessage: Give paracetamol because temperature is over 38.5°C\n", Device.Screen());
            // Each advice appears both in the result's table and in its own Message dialog, one
            // after another.
            Assert.Contains("-- dialog: Message\n     Do pregnancy and dipstick tests because of Abdominal pain\n     [OK] \n-- dialog: Message\n     Give paracetamol", Device.Screen());

            Wizard(AdultMale);
            Run("next", "next", 4, 1);
            Run(NormalAdult);
            Run("next");
            // The same sign for a man leaves out the pregnancy test.
            Assert.Contains("TextView lbMessage: Do dipstick test because of Abdominal pain", Device.Screen());

            Wizard(YoungerChild);
            // Third list row 6 (the burn sign) for a younger child, with a temperature of 34,
            // which brings the warming advice.
            Run("next", "next", 6, 0, "30", "100", "34", 0, "next");
            Assert.Contains("TextView lbMessage: Check with SHCP for analgesia initiation. If burn occurred within 3 hours", Device.Screen());
            Assert.Contains("TextView lbMessage: Warm child with blankets if available and discuss with SHCP", Device.Screen());
        }

        [Fact]
        public void BedsideTests_GlucoseDipstickAndSpO2()
        {
            // Diabetic: the five-band glucose list, then the dipstick; SpO2 as the rate scored.
            Wizard(AdultMale);
            // Diabetic Yes puts the glucose list after the overview, followed by the dipstick and
            // then SpO2.
            Run("next", "next", "next", 0, 0, "25", "75", "120", "80", "37", 0, 1, "next");
            Assert.Contains("TextView lbTitle: Check Glucose level\n  ListView lvDiabetic\n    [0] TextView tvValue: Greater than or equal to 17\n    [1] TextView tvValue: 11 till 16.9\n    [2] TextView tvValue: 3.1 till 10.9\n    [3] TextView tvValue: Less than or equal to 3\n    [4] TextView tvValue: Not available", Device.Screen());
            Run(0);
            Assert.Contains("TextView lbTitle: Promot for Dipstick Result\n  ListView lvDiabetic\n    [0] TextView tvValue: + Ketonuria\n    [1] TextView tvValue: - Ketonuria\n    [2] TextView tvValue: Not available", Device.Screen());
            Run(0);
            Assert.Contains("TextView lbTitle: Check SpO2\n  ListView lvDiabetic\n    [0] TextView tvValue: Less than or equal to 94%", Device.Screen());
            // SpO2 at or below 94% adds the O2 advice, and the result lists the bedside answers
            // with SpO2 first.
            Run(0);
            var screen = Device.Screen();
            Assert.Contains("TextView lbTitle: VERY URGENT", screen);
            Assert.Contains("TextView lbMessage: Check with SHCP to give O2", screen);
            Assert.Contains("    TextView lbGlucose: Bedside tests\n    TableLayout tlGlucose\n      TextView lbLabel: SpO2 | TextView value1: Less than or equal to 94%\n      TextView lbLabel: Glucose level | TextView value1: Greater than or equal to 17\n", screen);

            // A sign that asks for the low-glucose check: not available warns on the result.
            Wizard(AdultMale);
            // Second list row 2 for a non-diabetic adult; its check offers three glucose choices.
            Run("next", 2, 1);
            Run(NormalAdult);
            Run("next");
            Assert.Contains("[0] TextView tvValue: Less than or equal to 3\n    [1] TextView tvValue: Greater than 3\n    [2] TextView tvValue: Not available", Device.Screen());
            // Not available brings up a warning dialog, and the result still shows it as the
            // glucose answer.
            Run(2);
            Assert.Contains("-- dialog: Message\n     Please be aware that the one (or multiple) of the required tests is not available", Device.Screen());
            Assert.Contains("TextView lbLabel: Glucose level | TextView value1: Not available", Device.Screen());
        }

        [Fact]
        public void LowGlucose_ForcesEmergency()
        {
            Wizard(AdultMale);
            // Diabetic Yes with normal vitals, so the glucose list follows the overview.
            Run("next", "next", "next", 0);
            Run(NormalAdult);
            // Glucose row 3, at or below 3, makes the result EMERGENCY even though the vitals
            // score 0 points.
            Run(1, "next", 3);
            Assert.Equal("EMERGENCY", Text("lbTitle"));
            Assert.Equal("TEWS points: 0", Text("lbPoints"));

            Wizard(OlderChild);
            // A child sign on the third list that asks for the glucose check; row 0 on that list
            // is at or below 3.
            Run("next", "next", 3, 0, "20", "90", "37", 0, "next", 0);
            Assert.Equal("EMERGENCY", Text("lbTitle"));
        }

        [Fact]
        public void Result_ShowsLevelSignPointsAdviceAndVitals_ThenFinishes()
        {
            Wizard(AdultMale);
            // Third list row 2 (closed fracture), diabetic No, mobility row 2 and a heart rate of
            // 130. The heart rate alone scores 3 of the 6 points.
            Run("next", "next", 2, 1, 2, "12", "130", "120", "80", "37", 0, "next");
            var screen = Device.Screen();
            Assert.Contains("  ScrollView slUrgency [#F7931D]\n    TextView lbTitle: VERY URGENT\n    TextView lbTime: 10 MINS\n  TextView lbSelectedSign: Sign: Fracture - closed (no break in skin)\n  TextView lbPoints: TEWS points: 6\n", screen);
            // The result pairs two vitals per row, with value and unit in separate views, unlike
            // the overview.
            Assert.Contains("    TableLayout tlVitals\n      TextView label1: RR | TextView value1: 12 | TextView lbValueType: / min | TextView label2: HR | TextView value2: 130 | TextView unit2: / min\n      TextView label1: SBP | TextView value1: 120 / 80 | TextView lbValueType: mmHg | TextView label2: Temp | TextView value2: 37 | TextView unit2: °C\n", screen);
            // With no advice and no bedside tests, those sections are left out.
            Assert.DoesNotContain("lbAdditionalInvestigations", screen);
            Assert.DoesNotContain("lbGlucose", screen);
            // Tapping the sign shows its full name in a dialog.
            Device.Tap("lbSelectedSign");
            Assert.Contains("-- dialog: Sign\n     Fracture - closed (no break in skin)\n     [OK]", Device.Screen());
            Device.Press("OK");
            // Finish closes the wizard and returns to the main screen.
            Device.Tap("btnFinish");
            Assert.Contains("(MainActivity)", Device.Screen());
        }

        [Fact]
        public void Level_FollowsThePointThresholds()
        {
            // No sign: mobility, AVPU, trauma and temperature give the points.
            var cases = new[]
            {
                new object[] { 2, "37", 0, 1, "ROUTINE", "#74C044", "4 HOURS" },
                new object[] { 2, "37", 0, 0, "URGENT", "#FFDC01", "1 HOUR" },
                new object[] { 2, "37", 2, 1, "URGENT", "#FFDC01", "1 HOUR" },
                new object[] { 2, "37", 3, 1, "VERY URGENT", "#F7931D", "10 MINS" },
                new object[] { 2, "37", 3, 0, "VERY URGENT", "#F7931D", "10 MINS" },
                new object[] { 2, "34", 3, 1, "EMERGENCY", "#EE1D23", "IMMEDIATE" },
            };
            // A case holds the mobility row, temperature, AVPU row and trauma row, then the
            // expected title, banner colour and time.
            foreach (var c in cases)
            {
                Wizard(AdultMale);
                // Each case restarts the wizard, goes past all lists with diabetic No, and keeps
                // the other vitals at normal adult values.
                Run("next", "next", "next", 1, c[0], "12", "75", "120", "80", c[1], c[2], c[3], "next");
                Assert.Contains($"ScrollView slUrgency [{c[5]}]\n    TextView lbTitle: {c[4]}\n    TextView lbTime: {c[6]}\n", Device.Screen());
            }
        }

        [Fact]
        public void TypedValue_ScoresInTheBandThatHoldsIt()
        {
            // Adult heart rate: below 41 scores 2, 41-50 1, 51-100 0, 101-110 1, 111-129 2, above 129 3.
            foreach (var (heartRate, points) in new[] { ("40", "2"), ("41", "1"), ("100", "0"), ("129", "2"), ("130", "3") })
            {
                Wizard(AdultMale);
                // Only the heart rate changes, so the points are its score alone. 129 scores 2 and
                // 130 scores 3, so each band ends at the next band's minimum.
                Run("next", "next", "next", 1, 0, "12", heartRate, "120", "80", "37", 0, 1, "next");
                Assert.Equal("TEWS points: " + points, Text("lbPoints"));
            }
        }

        [Fact]
        public void TopBandEdges_AreScoredInTheTopBand()
        {
            Wizard(OlderChild);
            // Older child with mobility row 0, RR 27, HR 130 and the rest normal, ending on the
            // overview.
            Run("next", "next", "next", 0, "27", "130", "37", 0, 0);
            Assert.Contains("    TextView label1: RR | TextView value1: 27 / min\n    TextView label1: HR | TextView value1: 130 / min\n", Device.Screen());
            Run("next");
            // 130 is above the older child's top heart-rate minimum of 129, so it falls in the top
            // band.
            Assert.Equal("TEWS points: 4", Text("lbPoints"));

            Wizard(AdultMale);
            // A diastolic of 220 passes validation and shows on the overview as typed.
            Run("next", "next", "next", 1, 0, "12", "75", "120", "220", "37", 0, 1);
            Assert.Contains("TextView label1: SBP | TextView value1: 120 / 220 mmHg", Device.Screen());
        }

        [Fact]
        public void BackAndUp_StepThroughTheWizardInReverse()
        {
            Wizard(AdultFemale);
            // Second list row 8, the stroke sign, then diabetic No.
            Run("next", 8, 1);
            Run(NormalAdult);
            // After the normal vitals the trauma question is still asked, so this sign leaves
            // trauma open.
            Assert.Equal("Trauma", Text("lbTitle"));
            Run(0);
            // Up steps back one screen at a time, from the overview through each question to the
            // diabetic question.
            foreach (var title in new[] { "Trauma", "Check AVPU", "Measure Temperature", "Diastolic Blood Pressure", "Systolic Blood Pressure", "Measure Heart Rate", "Measure Respiration Rate", "Check Mobility", "Is the patient diabetic?" })
            {
                Device.Up();
                Assert.Equal(title, Text("lbTitle"));
            }
            // Back from the diabetic question returns to the list where the sign was picked.
            Device.Back();
            Assert.Contains("[8] TextView tvValue: Focal neurology - acute (stroke)", Device.Screen());
            // Back to the emergency list, Up to the age list, and Back from there to the main
            // screen.
            Device.Back();
            Device.Up();
            Assert.Contains("ListView lvData", Device.Screen());
            Device.Back();
            Assert.Contains("(MainActivity)", Device.Screen());

            // A child skips blood pressure back and forth, and leaves the measurements for the
            // list of its sign.
            Wizard(OlderChild);
            // Third list row 5, mobility row 0, RR 20 and HR 90, leaving the child on temperature.
            Run("next", "next", 5, 0, "20", "90");
            Device.Back();
            Assert.Equal("Measure Heart Rate", Text("lbTitle"));
            // With no diabetic question for a child, three Backs go through respiration rate and
            // mobility to the sign list.
            Device.Back();
            Device.Back();
            Device.Back();
            Assert.Contains("ListView lvUrgent", Device.Screen());

            // Up on the result goes to the main screen.
            Device.Pick(0);
            // Row 0 on that list, then full vitals; the result opens with a dialog that OK closes.
            Run(0, "20", "90", "37", 0, "next");
            Device.Press("OK");
            Device.Up();
            Assert.Contains("(MainActivity)", Device.Screen());
        }
    }
}
