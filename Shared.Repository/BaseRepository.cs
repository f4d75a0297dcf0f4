/*
 * Creates, seeds and removes a local SQLite database of triage reference data: four age groups,
 * four urgency levels, nine vital-sign categories, four score values, 71 warning signs and 73
 * scored vital-sign options, plus link rows that attach each sign and option to one or more age
 * groups. Every statement runs on one connection, which the Connection property opens on first use
 * and shares with derived classes; DeleteDatabase and the finalizer close it and clear the field.
 * CreateDatabase makes the tables, and InsertData then fills them by passing every object through
 * the public Insert method. Link rows store the ExternalId numbers written into the seed code, so
 * those numbers, not database keys, tie the data together.
 */
using System;
using System.Collections.Generic;
using Shared.Common;
using Shared.Common.Enum;
using System.IO;
using System.Linq;
using SQLite;

namespace Shared.Repository
{
    /// <summary>
    /// Holds one connection for its own methods and, through the protected Connection property, for
    /// any derived class. The public Insert, Update and Delete methods pass objects straight to
    /// that connection. The same class also owns the seed data, so creating the tables and filling
    /// them both use this instance's connection and database file.
    /// </summary>
    public class BaseRepository
    {

        /// <summary>
        /// Keeps the database file in the app's personal folder under a fixed name. DatabaseExists
        /// and DeleteDatabase work on this same path.
        /// </summary>
        private readonly string dbPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "LORVELOR_SATS_2.db3");
        /// <summary>
        /// Starts null and is set by the first read of Connection. DeleteDatabase and the finalizer
        /// close it and set it back to null, so the next read of Connection opens a new connection
        /// instead of handing out a closed one.
        /// </summary>
        private SQLiteConnection connection;

        /// <summary>
        /// Closes the SQLite connection when the repository is garbage collected.
        /// </summary>
        ~BaseRepository()
        {
            // The null-conditional call means an instance that never read Connection finalizes
            // without opening or closing anything.
            this.connection?.Close();
            // Clearing after closing follows the same close-then-clear order that DeleteDatabase
            // uses, so the field is not left holding a connection this class has closed.
            this.connection = null;
        }

        /// <summary>
        /// A fixed schema version number. It is not compared with anything in this class.
        /// </summary>
        public int DatabaseVersion
        {
            // The value is a literal in a get-only property, so every instance reports 2 and no
            // caller can change it.
            get { return 2; }
        }

        /// <summary>
        /// Opens the connection on first use and reuses it after that. Opening it creates the file
        /// at dbPath if the file is missing, so DatabaseExists returns true after any access.
        /// </summary>
        protected SQLiteConnection Connection
        {
            get
            {
                // When the field is set, ?? returns the cached object. When it is null, the
                // assignment inside the parentheses stores the new connection and also yields it,
                // so the first caller and every later caller get the same object until the field
                // is cleared.
                return this.connection ?? (this.connection = new SQLiteConnection(this.dbPath));
            }          
        }

        /// <summary>
        /// This checks only that the file exists. It does not check that the tables exist or hold
        /// data.
        /// </summary>
        public bool DatabaseExists()
        {
            // This reads only the file system and never touches Connection, so calling it does not
            // create the file itself.
            return File.Exists(this.dbPath);
        }

        /// <summary>
        /// In SQLite-net, CreateTable creates a table only when it is missing and adds columns for
        /// new properties, so calling this again keeps existing rows. Tables hold no data until
        /// InsertData runs.
        /// </summary>
        public void CreateDatabase()
        {
            // On a fresh instance this is the first line to read Connection and open it, so the
            // file exists from here on even if a later CreateTable call throws.
            Connection.CreateTable<Age>();
            // AgeSign and AgeVitalSign are the link tables that AddSignToAge and AddVitalSignToAge
            // fill. They are created with the rest so that InsertData can write a link as soon as
            // it has inserted the rows that the link names.
            Connection.CreateTable<AgeSign>();
            Connection.CreateTable<AgeVitalSign>();
            Connection.CreateTable<SignType>();
            Connection.CreateTable<Sign>();
            // VitalSignScore rows are referred to only by the ExternalId that VitalSign rows
            // carry, and InsertData supplies that number itself.
            Connection.CreateTable<VitalSignScore>();
            Connection.CreateTable<VitalSignType>();
            // Between them, these eight calls cover every type that InsertData writes. Age,
            // SignType, VitalSignType, VitalSignScore, Sign and VitalSign come from its
            // initializers and lists, and AgeSign and AgeVitalSign come from the two link helpers.
            Connection.CreateTable<VitalSign>();
        }

        /// <summary>
        /// The existence check makes this do nothing when there is no file.
        /// </summary>
        public void DeleteDatabase()
        {
            if (this.DatabaseExists())
            {
                // A connection left open would go on writing to the deleted file.
                this.connection?.Close();
                // With the field null, the next read of Connection opens a new connection, which
                // creates a fresh empty file at dbPath. CreateDatabase then has to run again
                // before InsertData can use that file.
                this.connection = null;
                // The delete comes after the close, so this repository no longer has the file open
                // when it is removed. If File.Delete throws, the field is already null, and the
                // next read of Connection reopens the file that is still there.
                File.Delete(this.dbPath);
            }
        }

        /// <summary>
        /// Seeds all reference data in one pass. Nothing here checks for rows that already exist,
        /// so running it a second time inserts every age, type, score, sign and link again. It
        /// expects the tables from CreateDatabase to exist already. Link rows are built from the
        /// ExternalId values set in the initializers, not from keys the database assigns.
        /// </summary>
        public void InsertData()
        {
            // Age groups. OrderIndex goes up in steps of 10, which leaves room to slot a new group
            // between two others without renumbering. The ExternalId values 1 to 4 are what the
            // AgeSign and AgeVitalSign link rows store.
            var age1 = new Age()
            {
                ExternalId = 1,
                Name = "Adult Male",
                OrderIndex = 10,
                Information = "Information"
            };
            // The Age objects stay in locals after insertion because the link helpers read
            // ExternalId from them for every sign list and option list further down.
            this.Insert(age1);
            // All four ages carry the same Information text, so only Name and OrderIndex tell the
            // groups apart wherever they are shown.
            var age2 = new Age()
            {
                ExternalId = 2,
                Name = "Adult Female",
                OrderIndex = 20,
                Information = "Information"
            };
            // After this insert the Age table holds both adult groups. They share every sign and
            // option list below, except for the two pregnancy-named signs in each of the very
            // urgent and urgent lists.
            this.Insert(age2);
            // age3 receives the shared child sign lists and, near the end of this method, the
            // older child option sets with ExternalId 510 to 720.
            var age3 = new Age()
            {
                ExternalId = 3,
                Name = "Older Child 3-12 years",
                OrderIndex = 30,
                Information = "Information"
            };
            // age3 and age4 receive exactly the same Sign links, so they differ only in their
            // AgeVitalSign rows.
            this.Insert(age3);
            // age4 receives the same child signs as age3 but has its own younger child option
            // sets, with ExternalId 300 to 500. Its name holds the HTML entity &lt;, as some sign
            // descriptions do.
            var age4 = new Age()
            {
                ExternalId = 4,
                Name = "Younger Child &lt;3 years",
                OrderIndex = 40,
                Information = "Information"
            };
            // The Age table now has four rows, with ExternalId 1 to 4 and OrderIndex 10 to 40, in
            // the same order.
            this.Insert(age4);

            // Urgency levels, from most to least urgent, with their QueueTime values of 0, 10, 60
            // and 240. Each Sign points at one of these through colourN.ExternalId. Changing an
            // ExternalId here therefore moves every sign built from that variable, because the
            // lists below read the property rather than a literal.
            var colour1 = new SignType()
            {               
                ExternalId = 1,
                Name = "Emergency",
                OrderIndex = 10,
                QueueTime = 0               
			};
            // Later code reads only the ExternalId of these four objects. Name, OrderIndex and
            // QueueTime are stored for whatever reads the SignType table.
            this.Insert(colour1);
            // On all four levels OrderIndex equals ExternalId times ten, so sorting by either one
            // gives the same most-to-least urgent order.
            var colour2 = new SignType()
            {                
                ExternalId = 2,
                Name = "Very Urgent",
                OrderIndex = 20,
                QueueTime = 10 
			};
            // Each SignType is inserted straight after its initializer, so the table fills in
            // urgency order: Emergency, Very Urgent, Urgent, Routine.
            this.Insert(colour2);
            var colour3 = new SignType()
            {                
                ExternalId = 3,
                Name = "Urgent",
                OrderIndex = 30,
                QueueTime = 60 
			};
            this.Insert(colour3);
            // Routine has the largest QueueTime. Its 240 is four times the Urgent value of 60 and
            // 24 times the Very Urgent value of 10.
            var colour4 = new SignType()
            {                
                ExternalId = 4,
                Name = "Routine",
                OrderIndex = 40,
                QueueTime = 240 
			};
            this.Insert(colour4);

            // Vital-sign categories. Normal types are scored against value ranges. Manual types
            // are scored by picking one named option. Overview uses the Overview input type and
            // gets no VitalSign rows in this method.
            var mobility = new VitalSignType()
            {               
                ExternalId = 1,
                Name = "Check Mobility",
                Information = "Mobility",
                Abbreviation = "Mobility",               
                InputType = (int)VitalSignInputType.Manual,
                OrderIndex = 10
            };
            // Mobility is first by OrderIndex (10). Every age group gets a set of named mobility
            // options: three for adults and two in each child set.
            this.Insert(mobility);
            // Unit is set only on the five Normal types: respiration rate, heart rate, both blood
            // pressures and temperature. The Manual and Overview types leave it unset, and their
            // options carry names instead of numeric bounds.
            var respirationRate = new VitalSignType()
            {              
                ExternalId = 2,
                Name = "Measure Respiration Rate",
                Information = "Respiration rate",
                Unit = "/ min",
                Abbreviation = "RR",               
                InputType = (int)VitalSignInputType.Normal,
                OrderIndex = 20
            };
            this.Insert(respirationRate);
            // Heart rate has six adult bands and five in each child set, and its bounds are
            // different in all three groups.
            var heartRate = new VitalSignType()
            {               
                ExternalId = 3,
                Name = "Measure Heart Rate",
                Information = "Heart rate",
                Unit = "/ min",
                Abbreviation = "HR",
                InputType = (int)VitalSignInputType.Normal,
                OrderIndex = 30
            };
            // Respiration rate and heart rate share the Unit text "/ min", so a reader of the
            // table cannot tell the two types apart by Unit alone.
            this.Insert(heartRate);
            // In this method, systolic and diastolic options are linked only to the two adult
            // ages.
            var systolic = new VitalSignType()
            {               
                ExternalId = 4,
                Name = "Systolic Blood Pressure",
                Information = "SBP",
                Unit = "mmHg",
                Abbreviation = "SBP",
                InputType = (int)VitalSignInputType.Normal,
                OrderIndex = 40
            };
            // Systolic and diastolic have different ExternalId values (4 and 5), so their option
            // rows and bounds stay separate even though both use mmHg.
            this.Insert(systolic);
            // Diastolic OrderIndex 45 sits between systolic at 40 and temperature at 50, so the
            // two blood pressure readings stay next to each other when listed by OrderIndex.
            var diastolic = new VitalSignType()
            {               
                ExternalId = 5,
                Name = "Diastolic Blood Pressure",
                Information = "DBP",
                Unit = "mmHg",
                Abbreviation = "DBP",
                InputType = (int)VitalSignInputType.Normal,
                OrderIndex = 45
            };
            this.Insert(diastolic);
            var temperature = new VitalSignType()
            {               
                ExternalId = 6,
                Name = "Measure Temperature",
                Information = "Temperature",
                Unit = "°C",
                Abbreviation = "Temp",
                InputType = (int)VitalSignInputType.Normal,
                OrderIndex = 50
            };
            // Temperature is the only Normal type whose bands use a fractional bound (38.4); the
            // bounds of the other Normal types are all whole numbers.
            this.Insert(temperature);
            // AVPU OrderIndex 55 places it after temperature (50) and before trauma (60).
            var avpu = new VitalSignType()
            {               
                ExternalId = 7,
                Name = "Check AVPU",
                Information = "AVPU",
                Abbreviation = "AVPU",
                InputType = (int)VitalSignInputType.Manual,
                OrderIndex = 55
            };
            // AVPU is a Manual type, like mobility and trauma. Each option is a named level with a
            // fixed score rather than a value range.
            this.Insert(avpu);
            var trauma = new VitalSignType()
            {               
                ExternalId = 8,
                Name = "Trauma",
                Information = "Trauma",
                Abbreviation = "Trauma",
                InputType = (int)VitalSignInputType.Manual,
                OrderIndex = 60
            };
            // This is the Trauma vital-sign type, whose options are Yes and No in every group. It
            // is separate from the Trauma enum values passed to the Sign constructor.
            this.Insert(trauma);
            var overview = new VitalSignType()
            {               
                ExternalId = 9,
                Name = "Overview",
                Information = "Overview",
                Abbreviation = "Overview",
                InputType = (int)VitalSignInputType.Overview,
                OrderIndex = 70
            };
            // Overview is ninth and last by both ExternalId (9) and OrderIndex (70).
            this.Insert(overview);

            // Score rows. Each ExternalId is the score plus one, so Score 0 has ExternalId 1 and
            // Score 3 has ExternalId 4. VitalSign rows store the ExternalId, not the score itself.
            var score0 = new VitalSignScore()
            {               
                ExternalId = 1,
                Score = 0,
            };
            // These four rows are the only scores, so every option below scores 0, 1, 2 or 3.
            this.Insert(score0);
            var score1 = new VitalSignScore()
            {               
                ExternalId = 2,
                Score = 1,
            };
            // score1 is used by the middle bands and by Yes on trauma, so a single change to this
            // row's Score would shift all of those options at once.
            this.Insert(score1);
            var score2 = new VitalSignScore()
            {               
                ExternalId = 3,
                Score = 2,
            };
            // score2 is the most widely used score. It marks the outer bands of most Normal sets
            // and both Reacts to Pain and Confused.
            this.Insert(score2);
            var score3 = new VitalSignScore()
            {               
                ExternalId = 4,
                Score = 3,
            };
            // The lists pass scoreN.ExternalId, not a literal. Writing 3 directly would point at
            // ExternalId 3, which is Score 2, and would score the option one lower than intended.
            this.Insert(score3);

            // Adult emergency signs, linked to both adult ages. The final argument to Trauma marks
            // whether a sign applies to trauma patients, non-trauma patients, or both (Mixed).
            var adultEmergencySigns = new List<Sign>()
            {              
                new Sign(10, colour1.ExternalId, "Obstructed Airway - not breathing", "Any patient that is not breathing.", 10, Trauma.Hasnt) ,
                new Sign(20, colour1.ExternalId, "Seizure - current", "A patient who is currently having a seizure in front of you. This does not include patients who had a seizure at home.", 20, Trauma.Hasnt) ,
                new Sign(30, colour1.ExternalId, "Burn-facial / inhalation", "A patient in whom the airway has potentially been exposed to heat (e.g.trapped in a house fire, hot water burn to face with possible steam inhalation or chemical burn to face or mouth) may get rapid swelling of the airway. Adults presenting with this emergency sign may have singed facial hairs (eyelashes, eyebrows), carbonaceous material in and around their nose/mouth and should be triaged Red.", 30, Trauma.Has) ,

                new Sign(40, colour1.ExternalId, "Hypoglycaemia - glucose less than 3", "A patient who had a glucose level of &lt;3 mmol at anytime during care for that specific visit. This includes an ambulance patient who was hypoglyceamic at home.", 40, Trauma.Hasnt) ,

				new Sign(50, colour1.ExternalId, "Cardiac arrest", "A patient whose heart stops beating. The person usually passes out and stops breathing.", 50, Trauma.Hasnt)
            };
            // Each sign is inserted and then linked to age1 and age2, so these five signs give
            // five Sign rows and ten AgeSign rows.
            adultEmergencySigns.ForEach(sign =>
            {
                // Insert picks the Sign table from the runtime type, so the same Insert call
                // serves signs, options and links.
                this.Insert(sign);
                this.AddSignToAge(age1, sign);
                this.AddSignToAge(age2, sign);
            });

            // Adult very urgent signs. ExternalId values continue from the emergency list (60
            // onward) because all signs share one table, so a number cannot repeat across adult
            // and child lists. OrderIndex restarts at 10 inside each urgency level.
            var adultVeryUrgentSigns = new List<Sign>()
            {                            
                new Sign(60, colour2.ExternalId, "High energy transfer (severe mechanism of injury)", "In our context this refers to an acceleration and deceleration injury. Examples of these include a motor vehicle accident of 50 km/h or more, pedestrian vehicle accident, a fall from a roof or a high velocity gunshot wound.", 10, Trauma.Has) ,
                new Sign(70, colour2.ExternalId, "Shortness of breath - acute", "A sudden new onset of shortness of breath. If you are unsure check your respiratory rate on the TEWS as well as oxygen saturation levels.", 20, Trauma.Hasnt) ,
                new Sign(80, colour2.ExternalId, "Level of consciousness reduced / confused", "A patient that is not fully alert (i.e. confused, only responding to a verbal stimulus, painful stimulus or unresponsive).", 30, Trauma.Hasnt) ,
                new Sign(90, colour2.ExternalId, "Coughing blood", "A patient who is coughing bright red clots of blood. This does not include small streaks of blood in the sputum.", 40, Trauma.Hasnt) ,
                new Sign(100, colour2.ExternalId, "Chest pain", "Any chest pain in an adult.", 50, Trauma.Hasnt) ,
                new Sign(110, colour2.ExternalId, "Stabbed neck", "Any stab to the zones of the neck, it does not matter depth or if it is currently bleeding.", 60, Trauma.Has) ,
                new Sign(120, colour2.ExternalId, "Haemorrhage - uncontrolled (arterial bleed)", "A patient presenting with an active bleed and you as the triage practitioner are unable to control the bleed (i.e an arterial bleed, spurting blood).", 70, Trauma.Has) ,
                new Sign(130, colour2.ExternalId, "Seizure- post ictal", "A patient that had a seizure and is still not fully alert (i.e. confused, only responding to a verbal stimulus, painful stimulus or unresponsive).", 80, Trauma.Hasnt) ,
                new Sign(140, colour2.ExternalId, "Focal neurology - acute (stroke)", "A patient that has a sudden, new onset of a one-sided weakness to the body (e.g. stroke, focal seizure).", 90, Trauma.Mixed) ,
                new Sign(150, colour2.ExternalId, "Aggression", "A patient that presents with aggression and is potentially causing harm to themselves, to the healthcare provider or other patients.", 100, Trauma.Mixed) ,
                new Sign(160, colour2.ExternalId, "Threatened limb", "A patient presenting with a painful, pale, pulseless, weak, cold, numb limb.", 110, Trauma.Hasnt) ,
                new Sign(170, colour2.ExternalId, "Eye Injury", "A patient with an injury to the eye. This does not include an itchy eye or a foreign body that has already been removed from the eye. ", 120, Trauma.Has) ,
                new Sign(180, colour2.ExternalId, "Dislocation of larger joint (not finger or toe)", "A patient who has dislocated any joint that is larger than the finger or toe.", 130, Trauma.Has) ,
                new Sign(190, colour2.ExternalId, "Fracture - compound (with a break in skin)", "A patient who has a broken bone or deformity with a break in the skin.", 140, Trauma.Has) ,
                new Sign(200, colour2.ExternalId, "Burn over 20%", "A burn that includes more than 20% of the body surface area", 150, Trauma.Has) ,
                new Sign(210, colour2.ExternalId, "Burn - electrical", "A patient that has touched live wires. Electricity may affect the patient’s heart.", 160, Trauma.Has) ,
                new Sign(220, colour2.ExternalId, "Burn - circumferential", "A patient with a burn injury around the arm, leg or torso.", 170, Trauma.Has) ,
                new Sign(230, colour2.ExternalId, "Burn - chemical", "A patient that has been exposed to chemicals that burn the skin (e.g dangerous acids).", 180, Trauma.Has) ,
                new Sign(240, colour2.ExternalId, "Poisoning / Overdose", "A patient with a presenting complaint of having swallowed drugs or other dangerous substances. These patients may also have a reduced level of consciousness.", 190, Trauma.Mixed) ,
                new Sign(260, colour2.ExternalId, "Vomiting fresh blood", "A patient that is vomiting bright red blood in front of you or in the waiting area.", 210, Trauma.Mixed),
                new Sign(270, colour2.ExternalId, "Pregnancy and abdominal trauma", "A patient that is pregnant and has trauma to the abdominal area.", 220, Trauma.Has) ,
                new Sign(280, colour2.ExternalId, "Pregnancy and abdominal pain", "A patient that is pregnant and has abdominal pain.", 230, Trauma.Mixed) ,
                new Sign(290, colour2.ExternalId, "Severe pain", "A patient with severe pain is experiencing the worst pain they have ever felt. Generally this patient does not run around screaming and shouting. They may be pale, sweaty, irritable. Always check your TEWS, as severe pain will affect the heart rate, respiratory rate and other vital signs in your TEWS.", 240, Trauma.Hasnt)
            };
            // The list has twenty-three signs. The two whose names contain "pregnancy" (ExternalId
            // 270 and 280) get one link each and the other twenty-one get two, for 44 AgeSign rows
            // in all.
            adultVeryUrgentSigns.ForEach(sign =>
            {
                // In this list ExternalId jumps from 240 to 260 and OrderIndex from 190 to 210, so
                // no adult very urgent sign uses 250 or 200.
                this.Insert(sign);
                // Pregnancy signs are linked only to age2 (Adult Female). The test is a
                // case-insensitive match on "pregnancy" in the sign name, so renaming a sign moves
                // it into or out of the male list.
                if (!sign.Name.ToLower().Contains("pregnancy"))
                {
                    // For example, "Chest pain" lowercases to "chest pain", does not match, and so
                    // is linked here to age1 as well as to age2 below.
                    this.AddSignToAge(age1, sign);
                }
                // This link has no condition, so age2 gets every sign in the list.
                this.AddSignToAge(age2, sign);
            });            

            // Adult urgent signs. ExternalId 315 sits between 310 and 320, while OrderIndex still
            // runs in steps of 10.
            var adultUrgentSigns = new List<Sign>()
            {                            
                new Sign(300, colour3.ExternalId, "Haemorrhage - controlled", "This refers to a situation where a patient presents with an active bleed and you as the triage provider apply direct pressure with a dry dressing and are able to control the bleed. This does not refer to a paitent presenting with dry blood. ", 10, Trauma.Has) ,
                new Sign(310, colour3.ExternalId, "Dislocation of finger OR toe", "A patient that has dislocated their finger or toe.", 20, Trauma.Has) ,
                new Sign(315, colour3.ExternalId, "Fracture - closed (no break in skin)", "A patient who has a broken bone or deformity with no break in the skin. ", 30, Trauma.Has) ,
                new Sign(320, colour3.ExternalId, "Burn - other", "Any burn that is less than 20%, not a chemical, electrical or circumferential burn.", 40, Trauma.Has) ,
                new Sign(330, colour3.ExternalId, "Abdominal pain", "A patient presenting with abdominal pain. In all females of child-bearing age additional investigations (i.e. urine dipstick and urine pregnancy test) should be performed to pick up a possible ectopic pregnancy.", 50, Trauma.Hasnt) ,
                new Sign(340, colour3.ExternalId, "Diabetic", "A patient with a glucose over 17 mmol/L but no ketones in the urine.", 60, Trauma.Mixed) ,
                new Sign(350, colour3.ExternalId, "Vomiting persistently", "A patient that has vomited in the waiting area or in your triage area would be considered as vomiting persistently.", 70, Trauma.Mixed) ,
                new Sign(360, colour3.ExternalId, "Pregnancy and trauma", "A pregnant patient that presents with any other minor trauma that does not include the abdominal area.", 80, Trauma.Has) ,
                new Sign(370, colour3.ExternalId, "Pregnancy and PV bleed", "A pregnant patient that also complains of PV bleeding.", 90, Trauma.Mixed) ,
				new Sign(380, colour3.ExternalId, "Moderate pain", "A patient complaining of terrible pain, but not the worst pain they have ever felt.", 100, Trauma.Hasnt)
            };
            // Ten signs give ten Sign rows and 18 AgeSign rows: eight signs reach both adult ages
            // and two reach age2 only.
            adultUrgentSigns.ForEach(sign =>
            {
                this.Insert(sign);
                // This uses the same name rule as the very urgent list. "Pregnancy and trauma" and
                // "Pregnancy and PV bleed" reach only age2, and every other urgent adult sign
                // reaches both adult ages.
                if (!sign.Name.ToLower().Contains("pregnancy"))
                {
                    // The test reads only Name. "Abdominal pain" mentions pregnancy in its
                    // description but not in its name, so it is still linked to age1.
                    this.AddSignToAge(age1, sign);
                }
                this.AddSignToAge(age2, sign);
            });

            // Adult vital-sign options. Every adult list below is linked to both age1 and age2.
            // ExternalId values here belong to the VitalSign table, so reusing numbers also used
            // by Sign rows does not clash.
            var adultMobilitySigns = new List<VitalSign>()
            {              
                new VitalSign(10, mobility.ExternalId, score0.ExternalId, "Walking", null, null, 10) ,
                new VitalSign(20, mobility.ExternalId, score1.ExternalId, "With Help", null, null, 20) ,
				new VitalSign(30, mobility.ExternalId, score2.ExternalId, "Strectcher / Immobile", null, null, 30)
            };
            // Three options, each linked to both adult ages, give three VitalSign rows and six
            // AgeVitalSign rows.
            adultMobilitySigns.ForEach(vitalSign =>
            {
                // Each row is inserted on its own, so a failure part way through leaves the
                // earlier options and their links already written.
                this.Insert(vitalSign);
                this.AddVitalSignToAge(age1, vitalSign);
                this.AddVitalSignToAge(age2, vitalSign);
            });

            // Adult respiration rate bands. A null lower bound means no minimum and a null upper
            // bound means no maximum. For example, 12 /min falls in the 9 to 14 band and scores 0,
            // while 25 /min falls in the 21 to 29 band and scores 2.
            var adultRespirationRateSigns = new List<VitalSign>()
            {               
                new VitalSign(40, respirationRate.ExternalId, score2.ExternalId, null, null, 9.0, 10) ,
                new VitalSign(50, respirationRate.ExternalId, score0.ExternalId, null, 9.0, 14.0, 20) ,
                new VitalSign(60, respirationRate.ExternalId, score1.ExternalId, null, 15.0, 20.0, 30) ,
                new VitalSign(70, respirationRate.ExternalId, score2.ExternalId, null, 21.0, 29.0, 40) ,
				new VitalSign(80, respirationRate.ExternalId, score3.ExternalId, null, 29.0, null, 50)
            };
            // Five bands give ten links. The score climbs on both sides of the 0 band: 2 at the
            // low end, then 0, 1, 2 and 3 as the rate rises.
            adultRespirationRateSigns.ForEach(vitalSign =>
            {
                // The option is inserted before its links are written, matching the order used for
                // signs.
                this.Insert(vitalSign);
                this.AddVitalSignToAge(age1, vitalSign);
                this.AddVitalSignToAge(age2, vitalSign);
            });

            // Adult heart rate bands. For example, 75 /min falls in 51 to 100 and scores 0, and
            // 105 /min falls in 101 to 110 and scores 1. Both very low and very high rates score 2
            // or more.
            var adultHeartRateSigns = new List<VitalSign>()
            {               
                new VitalSign(90, heartRate.ExternalId, score2.ExternalId, null, null, 41.0, 10) ,
                new VitalSign(100, heartRate.ExternalId, score1.ExternalId, null, 41.0, 50.0, 20) ,
                new VitalSign(110, heartRate.ExternalId, score0.ExternalId, null, 51.0, 100.0, 30) ,
                new VitalSign(120, heartRate.ExternalId, score1.ExternalId, null, 101.0, 110.0, 40) ,
                new VitalSign(130, heartRate.ExternalId, score2.ExternalId, null, 111.0, 129.0, 50) ,
				new VitalSign(140, heartRate.ExternalId, score3.ExternalId, null, 129.0, null, 60)
            };
            // Heart rate has the most adult bands, six, scored 2, 1, 0, 1, 2, 3 from slowest to
            // fastest. For example, 45 /min falls in 41 to 50 and scores 1.
            adultHeartRateSigns.ForEach(vitalSign =>
            {
                this.Insert(vitalSign);
                this.AddVitalSignToAge(age1, vitalSign);
                this.AddVitalSignToAge(age2, vitalSign);
            });

            // Systolic pressure scores highest when low: anything up to 71 scores 3, while above
            // 199 scores 2.
            var adultSystolicSigns = new List<VitalSign>()
            {               
                new VitalSign(150, systolic.ExternalId, score3.ExternalId, null, null, 71.0, 10) ,
                new VitalSign(160, systolic.ExternalId, score2.ExternalId, null, 71.0, 80.0, 20) ,
                new VitalSign(170, systolic.ExternalId, score1.ExternalId, null, 81.0, 100.0, 30) ,
                new VitalSign(180, systolic.ExternalId, score0.ExternalId, null, 101.0, 199.0, 40) ,
				new VitalSign(190, systolic.ExternalId, score2.ExternalId, null, 199.0, null, 50)
            };
            // The scores read 3, 2, 1, 0, 2 from lowest to highest pressure. For example, 90 mmHg
            // falls in 81 to 100 and scores 1.
            adultSystolicSigns.ForEach(vitalSign =>
            {
                this.Insert(vitalSign);
                this.AddVitalSignToAge(age1, vitalSign);
                this.AddVitalSignToAge(age2, vitalSign);
            });

            // Diastolic has a single band from 20 to 250 scored 0, so entering it records the
            // value without adding to the score.
            var adultDiastolicSigns = new List<VitalSign>()
            {
                new VitalSign(195, diastolic.ExternalId, score0.ExternalId, null, 20.0, 250.0, 10) ,
            };
            // The one-item list keeps the same insert-and-link pattern as the other sets.
            // ExternalId 195 sits after the systolic rows, which end at 190, and before
            // temperature, which starts at 205.
            adultDiastolicSigns.ForEach(vitalSign =>
            {
                this.Insert(vitalSign);
                this.AddVitalSignToAge(age1, vitalSign);
                this.AddVitalSignToAge(age2, vitalSign);
            });

            // Temperature bands. A reading below 35 or above 38.4 scores 2, and anything in
            // between scores 0. The same three bands are repeated for both child groups below.
            var adultTemperatureSigns = new List<VitalSign>()
            {               
                new VitalSign(205, temperature.ExternalId, score2.ExternalId, null, null, 35.0, 10) ,
                new VitalSign(210, temperature.ExternalId, score0.ExternalId, null, 35.0, 38.4, 20) ,
				new VitalSign(220, temperature.ExternalId, score2.ExternalId, null, 38.4, null, 30)
            };
            // For example, 37.0 falls in 35 to 38.4 and scores 0, while 39.5 is above 38.4 and
            // scores 2.
            adultTemperatureSigns.ForEach(vitalSign =>
            {
                this.Insert(vitalSign);
                this.AddVitalSignToAge(age1, vitalSign);
                this.AddVitalSignToAge(age2, vitalSign);
            });

            // "Confused" has the lowest ExternalId (230) but OrderIndex 60, so ordering by
            // OrderIndex lists it last, after Unresponsive. Its score of 2 matches "Reacts to
            // Pain".
            var adultAvpuSigns = new List<VitalSign>()
            {              
                new VitalSign(240, avpu.ExternalId, score0.ExternalId, "Alert", null, null, 20) ,
                new VitalSign(250, avpu.ExternalId, score1.ExternalId, "Reacts to Voice", null, null, 30) ,
                new VitalSign(260, avpu.ExternalId, score2.ExternalId, "Reacts to Pain", null, null, 40) ,
                new VitalSign(270, avpu.ExternalId, score3.ExternalId, "Unresponsive", null, null, 50) ,
				new VitalSign(230, avpu.ExternalId, score2.ExternalId, "Confused", null, null, 60)
            };
            // Alert through Unresponsive score 0 to 3 in step with OrderIndex 20 to 50, so a
            // higher OrderIndex among those four means a higher score.
            adultAvpuSigns.ForEach(vitalSign =>
            {
                this.Insert(vitalSign);
                this.AddVitalSignToAge(age1, vitalSign);
                this.AddVitalSignToAge(age2, vitalSign);
            });

            // For the trauma option, Yes scores 1 and No scores 0.
            var adultTraumaSigns = new List<VitalSign>()
            {              
                new VitalSign(280, trauma.ExternalId, score1.ExternalId, "Yes", null, null, 10) ,
				new VitalSign(290, trauma.ExternalId, score0.ExternalId, "No", null, null, 20)
            };
            // Yes (ExternalId 280) comes first with OrderIndex 10 and No second with 20, giving
            // two rows and four links.
            adultTraumaSigns.ForEach(vitalSign =>
            {
                this.Insert(vitalSign);
                this.AddVitalSignToAge(age1, vitalSign);
                this.AddVitalSignToAge(age2, vitalSign);
            });

            // Child emergency signs, linked to both child ages (age3 and age4). The descriptions
            // contain HTML tags and "\n" line breaks, so whatever shows them has to render both.
            var childEmergencySigns = new List<Sign>()
            {
                new Sign(390, colour1.ExternalId, "Not breathing or reported apnoea", "If active, talking, or crying, the child is obviously breathing. If in any doubt you must ASSESS three things to check if the child is breathing:<br><br><em>LOOK</em> - to see if the chest is moving.<br><em>LISTEN</em> - for any breathing sounds. Are they normal?<br><em>FEEL</em> - Can you feel the breath at the nose or mouth of the child?<br><br>If the child is not breathing (or you are not sure if there is breathing), you need to take the child to the resuscitation area where the breathing needs to be artificially supported by ventilating the child with a bag valve mask (BVM) device whilst the child is further assessed and managed appropriately.", 10, Trauma.Hasnt)  ,

                new Sign(400, colour1.ExternalId, "Obstructed breathing", "Noisy breathing can be a sign that the airway maybe threatened or partially obstructed. This is most common in patients with a decreased level of consciousness, upper respiratory tract infections or aspiration of foreign bodies. Obstructed breathing can also be due to blockage by the tongue or the patient’s own secretions if these are not being swallowed.", 20, Trauma.Hasnt) ,

                new Sign(410, colour1.ExternalId, "Central cyanosis or SpO² less than 92%", "<strong>DEFINITION:</strong> Cyanosis occurs when there is an abnormally low level of oxygen in the blood. This produces a bluish or purplish discoloration of the tongue, the inside of the mouth and the skin. This sign may be absent in a child who has severe anaemia.<br><strong>To ASSESS for central cyanosis:</strong><br><em>LOOK</em> - at the mouth and tongue. A bluish or purplish discoloration of the tongue and the inside of the mouth indicates central cyanosis.<br><em>MEASURE</em> - If oxygen saturation monitoring is available you can check the child’s oxygen levels. First ensure that the probe is correctly sited and that a good regular trace is showing on the monitor. If oxygen saturation is &lt;92% in room air the child has low oxygen levels and this is an emergency.", 30, Trauma.Hasnt) ,

                new Sign(420, colour1.ExternalId, "Respiratory distress (severe)", "<u>Signs of severe respiratory distress:<u><br>- Very fast breathing<br>- Severe lower chest wall indrawing<br>- Use of auxiliary muscles<br>- Head nodding<br>- Inability to feed because of respiratory problems<br>- Grunting and flaring<br><br>To ASSESS whether the child has severe respiratory distress check for the following signs:<br>- Is the child having trouble getting breath so that it is difficult to talk, eat or breastfeed?<br>- Is the child <strong>breathing very fast?</strong><br>- Does the child have <strong>severe chest indrawing</strong>? This can be intercostal (between the ribs), subcostal (below the ribcage) , suprasternal (above the sternum) or sternal indrawing (the breastbone is sucked in on inspiration).<br>- Does the child have <strong>nasal flaring</strong> or a <strong>grunting noise</strong> on expiration?<br>- Is the child using the accessory muscles of the neck for breathing? This can cause the <strong>head</strong> to nod or bob with every breath. This is particularly seen in young babies.<br>- <strong>Exhaustion:</strong> If the child’s breathing is very laboured, especially if it has been like this for some time, then s/he may become exhausted? If this happens then the signs of increased work of breathing can actually decrease as the child is to tired - this is a very dangerous sign.<br><br>If you see these signs then it is likely that the child has <strong>severe respiratory distress.</strong>", 40, Trauma.Hasnt) ,

                new Sign(430, colour1.ExternalId, "Cold hands +2 or more of the following:\n - pulse weak and fast\n - capillary refill time 3 sec or more\n - lethargic", "To assess if the child has circulation problems you need to know:<br><strong>Does the child have cool or cold hands?</strong> IF YES:<br>- Is the capillary refill time (CRT) 3 seconds or more?<br>- If the CRT is prolonged is the pulse weak and fast?<br>- Is the child lethargic<br><br><strong>Is the pulse weak and fast?</strong><br>The radial pulse (the pulse at the wrist) should be felt. If this is strong and not obviously fast, the pulse is adequate; no further assessment is needed. The radial pulse is used as an initial screen because it is easy to access without undressing the patient.<br><br>If the radial pulse is difficult to find, you need to look for a more central pulse (a pulse nearer to the heart). In an infant (less than one year of age) the best place to look is at the middle of the upper arm, the brachial pulse. If the child is lying down you could look for the femoral pulse in the groin. The pulse should be strong. If the more central pulse feels weak, decide if it also seems fast. This is a subjective judgement and an exact count is not taken. If the central pulse is weak and fast, the child needs further assessment and possible treatment for shock. All these procedures can and should be practised on yourself, your friends, your children and family, and finally on real patients. Practice is the best way to improve on finding pulses and measuring capillary refill.<br><br>Note that we do not recommend blood pressure to assess for shock at triage because of two reasons:<br>1) Low blood pressure is a late sign of shock in children and they will already have other obvious signs<br>2) the blood pressure in children is less predictive at triage than in adults.", 50, Trauma.Hasnt) ,

                new Sign(440, colour1.ExternalId, "Uncontrolled bleeding (not nose bleed)", "The child has a spurting, uncontrollable bleed (this does not include a nosebleed)", 60, Trauma.Hasnt) ,

                new Sign(450, colour1.ExternalId, "Convulsing or immediately post-ictal and not alert", "A child who is currently having a fit in front of you. A post-ictal child (had a fit but is still confused or not fully alert) is also an emergency. This also includes children that are having a subtle or focal seizure (repetitive movements/twitching of only one hand, foot, eye).", 70, Trauma.Hasnt) ,

                new Sign(460, colour1.ExternalId, "AVPU: Responds only to Pain (P) OR Unresponsive (U)", "A child that is not awake, alert and making eye contact, but only responds to PAIN is an emergency as well as a child that is CONFUSED or UNRESPONSIVE.<br><strong>A</strong> Is the child Alert? If not:<br><strong>V</strong> Is the child responding to Voice? If not:<br><strong>P</strong> Is the child responding to Pain?<br><strong>U</strong> The child who is Unresponsive to voice (or being shaken)<br>AND to pain is Unconscious.", 80, Trauma.Hasnt) ,

                new Sign(470, colour1.ExternalId, "Confusion", "", 90, Trauma.Hasnt) ,

                new Sign(480, colour1.ExternalId, "Dehydration: Diarrhoea +2 or more of the following:\n - Lethargy / floppy infant\n - Very sunken eyes\n - Skin pinch very slow - 2 sec or more", "There is an emergency dehydration sign if the child has diarrhoea and 2 more signs from below:<br>a) lethargic (child is weak, tired, floppy)<br>b) very sunken eyes<br>c) skin pinch is very slow 2 sec or more<br><br><strong>DOES THE CHILD HAVE DIARRHOEA OR VOMITING?</strong><br>This information comes from the parent or guardian. If the child has no diarrhoea or vomiting, do not check for dehydration. Move to the next assessment. If the child has diarrhoea or vomiting assess for severe dehydration. A history of diarrhoea or vomiting and the presence of two or more of the signs in the box above means the child has severe dehydration and needs to be taken to the resuscitation area immediately.<br><br><strong>IS THE CHILD LETHARGIC?</strong><br>In the older child lethargy is quite easy to assess. You have already assessed the state of consciousness of the child using the AVPU scale. Now observe if the child appears drowsy and does not show interest in what is happening around him/her. A lethargic child may not look at the mother or watch your face when you talk. The child may stare blankly and appear not to notice what is going on around him/her. Does the child know his/her name and answer questions sensibly? If the child responds to voice but remains drowsy, he/she is lethargic. In the younger child, signs of lethargy are harder to assess.<br><br><strong>DOES THE CHILD HAVE VERY SUNKEN EYES?</strong><br>Look at the child’s eyes to determine if they appear unusually sunken in their sockets (see Figure 8). Ask the mother if the child’s eyes are more sunken than usual.<br><br><strong>DOES A SKIN PINCH GO BACK VERY SLOWLY (2 SECONDS OR MORE)?</strong><br>This is a simple test to look at how elastic the skin is. If the child is not dehydrated, the skin will be elastic and, when pinched and released, will return to normal straight away. Try this on yourself. The dehydrated child will have lost fluid. The body moves fluid from less important places, such as the skin, to maintain the circulation. The skin becomes less elastic and, when pinched, is slow to return. Locate the area on the child’s abdomen halfway between the umbilicus and the side of the abdomen. Avoiding using your fingertips, as this is painful. Pinch the skin in a vertical (head to foot) direction and not across the child’s body. You should pick up all the layers of the skin and the fat tissue underneath. Pinch for one second and then release. See whether the skin goes back very slowly (2 seconds or more). Severe dehydration is present if the child has a history of diarrhoea plus any two of the following signs: lethargy, sunken eyes or very slow skin pinch (2 seconds or more).", 100, Trauma.Hasnt) ,

                new Sign(490, colour1.ExternalId, "Facial / inhalation burn", "A child in whom the airway has potentially been exposed to heat (e.g.trapped in a house fire, hot water burn to face with possible steam inhalation or chemical burn to face or mouth) may get rapid swelling of the airway. Children presenting with this emergency sign may have singed facial hairs (eyelashes, eyebrows), carbonaceous material in and around their nose/mouth and should be triaged Red.", 110, Trauma.Hasnt) ,

                new Sign(500, colour1.ExternalId, "Hypoglycaemia recorded at any time", "A child who had a glucose level of &lt;3 mmol at any time. This includes an ambulance patient who was hypoglyceamic at home.", 120, Trauma.Hasnt) ,

                new Sign(510, colour1.ExternalId, "Glucose less than 3 mmol/L", "", 130, Trauma.Hasnt) ,

				new Sign(520, colour1.ExternalId, "Purpuric rash", "Children who present with a complaint of a rash - should be assessed to see if the spots blanch with pressure from fingertip or glass test (i.e. turns white when pressure is applied). If the spots are nonblanching (i.e. does not turn white when pressure is applied) - then there is a risk of meningococcal disease. This does not include eczema, insect bites or skin allergies. Children presenting with this emergency sign should be triaged Red. If you are unsure about a child presenting with a rash ask the senior healthcare professional.", 140, Trauma.Hasnt)
            };
            // Fourteen signs give 28 AgeSign rows, and none of them is linked to an adult age.
            // Every sign in the three child lists passes Trauma.Hasnt.
            childEmergencySigns.ForEach(sign =>
            {
                this.Insert(sign);
                this.AddSignToAge(age3, sign);
                this.AddSignToAge(age4, sign);
            });

            // Child very urgent signs, again linked to both child ages.
            var childVeryUrgentSigns = new List<Sign>()
            {
                new Sign(530, colour2.ExternalId, "Tiny baby - younger than 2 months", "If the child appears very young, ask the mother his age. If the child is obviously not a young baby, you do not need to ask this question. Small babies are more difficult to assess properly, more prone to getting infections (from other patients), and more likely to deteriorate quickly if unwell. All tiny babies of under two months of age should therefore be seen very urgently", 10, Trauma.Hasnt) ,

                new Sign(540, colour2.ExternalId, "Incolsolable crying /severe pain", "The inconsolable crying child is conscious but cries constantly and will not settle. Ask the parent of caregiver if the child is upset/frightened by the unfamiliar environment or whether this is the presenting complaint. If a child has severe pain and is in agony, s/he should be prioritized to receive very urgent assessment and pain relief. Severe pain may be due to severe conditions such as acute abdomen, meningitis, etc. You are not required to do a formal pain scale assessment, but for your information there are some examples of pain scales appended at the end of part four.", 20, Trauma.Hasnt) ,

                new Sign(550, colour2.ExternalId, "Presenting complaint - more sleepy than normal", "When a mother complains that her child that is more sleepy than normal (NOT just in natural sleep), the child may be in the early stages of serious conditions such as meningitis, hypoglycaemia, septicaemia etc, and will need to be identified and managed very urgently. Even if the child appears alert at triage still assign a Very Urgent clinical sign as we have to take seriously the mothers concern.<br><br><strong>WARNING</strong><br>If glucose less than 3 mmol/L: take to resuscitation area", 30, Trauma.Hasnt) ,

                new Sign(560, colour2.ExternalId, "Poisoning or overdose", "A child with a history of swallowing drugs or other dangerous substances needs to be assessed very urgently, as s/he can deteriorate rapidly and might need specific treatment depending on the substance taken. The mother will tell you if she has brought the child because of possible intoxication. Consult SHCP for advice regarding very urgent management.", 40, Trauma.Hasnt) ,

                new Sign(570, colour2.ExternalId, "Focal neurology acute", "A child who is fully conscious but has new focal neurological signs will need very urgent assessment. In this case, the child does not require emergency treatment because they do not have any ABCD emergency signs, but may need urgent imaging and intervention. Examples of focal neurological signs include cranial nerve palsies and acutely paralysed limbs - their presence may indicate a form of vascular stroke and management may be time dependent. The child may have a weakness on one side of the body and may not be able to move as normal. The parent may also complain that their child has a new onset of a squint or a paralysed face.", 50, Trauma.Hasnt) ,

                new Sign(580, colour2.ExternalId, "Severe mechanism of injury", "Usually this is an obvious case, but one needs to think of motor vehicle accident injuries, falls from a height greater than one metre in height, gunshot wounds and other traumatic mechanisms of injury in this category. Remember the ABC-c-c-DO assessment would already have identified any life-threatening problems requiring immediate resuscitation.", 60, Trauma.Hasnt) ,

                new Sign(590, colour2.ExternalId, "Burns 10% or more (circumferential, electrical, chemical)", "These include: Circumferential, Electrical, Chemical and any burn involving 10% or more of body surface area. Burns are extremely painful and children who seem quite well can deteriorate rapidly. The size of the burn needs to be determined using the Rule of Nines method (the palmar method is more suitable for smaller burns - see page 23). For any child with a major burn resuscitation must be commenced. Follow the provincial burns management guidelines 2011 including analgesia.", 70, Trauma.Hasnt) ,

                new Sign(600, colour2.ExternalId, "Eye injury", "Any trauma to the eye of the child", 80, Trauma.Hasnt) ,

                new Sign(610, colour2.ExternalId, "Fracture - open or threatened limb", "An open fracture may be associated with a large volume of blood loss that may be very obvious (external) or may be concealed (internal) – perhaps only recognisable by swelling around the fracture area. This needs very urgent attention.<br><br>A threatened limb presents as:<br>Pain<br>Pallor<br>Pulselessness<br>Paralysis or pins & needles<br>Capillary Refill Delay<br>Temperature", 90, Trauma.Hasnt) ,

				new Sign(620, colour2.ExternalId, "Dislocation of larger joint (not finger or toe)", "Apart from being very painful, a large joint dislocation may compromise blood and nerve supply to the limb distal to the affected joint. Damage to the neurovascular bundle implies serious injury and needs very urgent attention.", 100, Trauma.Hasnt)
            };
            // Ten signs, numbered 530 to 620, are each linked to age3 and age4, giving 20 AgeSign
            // rows.
            childVeryUrgentSigns.ForEach(sign =>
            {
                this.Insert(sign);
                this.AddSignToAge(age3, sign);
                this.AddSignToAge(age4, sign);
            });

            // Child urgent signs. ExternalId values 630 to 710 continue the shared Sign numbering
            // after the very urgent list.
            var childUrgentSigns = new List<Sign>()
            {
                new Sign(630, colour3.ExternalId, "Some respiratory distress", "When you assessed the airway and breathing, did you observe any respiratory distress? If the child has severe respiratory distress, this is an emergency. There may however, be signs present that you do not think are severe, e.g. some lower chest wall indrawing (but not severe), or slight increase in breathing rate. In this case, the child does not require emergency treatment but will need urgent assessment. Understanding the level of severity of respiratory distress come with practice and experience. If you have any doubts, consult a senior health care professional immediately.", 10, Trauma.Hasnt) ,
                new Sign(640, colour3.ExternalId, "Some Dehydration - Diarrhoea or Diarrhoea and vomiting +1 or more of the following:\n - sunken eyes\n - restless / irritable\n - thirsty / decreased urine output\n - dry mouth\n - crying without tears\n - skin pinch slow - less than 2 sec", "Infants and children with diarrhoea or vomiting may have lost enough fluid to show one or more of the following signs of dehydration:<br>1) sunken eyes- ask the mother<br>2) restless/ irritable<br>3) thirsty/ decreased urine output<br>4) dry mouth<br>5) crying without tears<br>6) skin pinch slow - less than 2 seconds<br><br>Because these children have losses that are ongoing and difficult to quantify, they need to commence oral rehydration therapy as soon as possible to avoid becoming severely dehydrated or shocked i.e. signs that would now place them into the RED category. Most of them are thirsty and their mothers need to offer them extra fluids according to the Oral Rehydration Corner guidelines. Infants and young children that are breast-fed should be encouraged to continue to do so whilst awaiting further urgent assessment.", 20, Trauma.Hasnt) ,

                new Sign(650, colour3.ExternalId, "Unable to drink / feed OR vomits everything", "Infants and children that are not well enough to feed or are vomiting everything may have serious medical or surgical conditions affecting any of the body systems. Examples include septicaemia, meningitis, heart conditions, acute surgical abdomen, pneumonia etc.<br><br>Vomiting only and dehydration:<br>- beware the child may have an acute surgical bowel problem<br>- oral fluids may be contraindicated<br>- seek advice from a senior health professional", 30, Trauma.Hasnt) ,

                new Sign(660, colour3.ExternalId, "Malnutrition (visible severe wasting)", "Severe wasting is a form of severe malnutrition. These children are easy to pick up because their muscles are very wasted and they have loose skin folds particularly noticeable around their upper thighs, buttocks and upper arms. If you are concerned that a child might be malnourished look rapidly at these body areas. Severely malnourished children are prone to hypothermia, hypoglycaemia and infections and need to be managed urgently according to the WHO severe malnutrition guidelines to prevent complications.", 40, Trauma.Hasnt) ,

                new Sign(670, colour3.ExternalId, "Malnutrition Oedema (pitting oedema of BOTH feet)", "This is another form of severe malnutrition. It is as dangerous as the one described above and is recognised by the pitting oedema of both feet; they may also present with general body swelling. If you are concerned that a child might be malnourished look rapidly at the child’s feet and check for oedema of both feet. These children often appear listless and apathetic and have skin and hair changes. They are also prone to hypothermia, hypoglycaemia and infections and need to be managed urgently according to the WHO severe malnutrition guidelines to prevent complications.", 50, Trauma.Hasnt) ,

                new Sign(680, colour3.ExternalId, "Unwell child with known diabetes", "Children with diabetes often lose control of their sugar levels when they are unwell from acute illness and infections e.g. acute respiratory infections, (upper or lower) urinary tract infections or diarrhoea. They often develop high or low blood glucose levels because their insulin needs may increase or decrease whilst they are unwell and they are not eating as usual because of loss of appetite, nausea or vomiting.", 60, Trauma.Hasnt) ,

                new Sign(690, colour3.ExternalId, "Any other burn less than 10%", "The size of the burn needs to be determined using the palmar method (patient’s outstretched open palm including the fingers is ≈ to 1% of the body surface area). Burn less than 10% \uF0DC follow the provincial burns management guidelines. If the burn occurred recently, within the last 3 hours, it is still worthwhile to cool the burnt area with water, for example, with cool tap water for at least 30 minutes. The burn should then be dried and covered with cling wrap or a clean dry sheet. The child should also be wrapped in a blanket and kept warm.", 70, Trauma.Hasnt) ,

                new Sign(700, colour3.ExternalId, "Closed fracture", "These children often present with pain on moving or refusal to move the affected limb. There may be deformity of the limb evident.", 80, Trauma.Hasnt) ,

				new Sign(710, colour3.ExternalId, "Dislocation of finger or toe", "This often causes an obvious deformity; the dislocated digit will need to be reduced under some form of anaesthesia.", 90, Trauma.Hasnt)
            };
            // Nine signs give 18 links. This is the last Sign list, so the highest Sign ExternalId
            // in the table is 710.
            childUrgentSigns.ForEach(sign =>
            {
                this.Insert(sign);
                this.AddSignToAge(age3, sign);
                this.AddSignToAge(age4, sign);
            });

            // From here on, each child group gets lists of its own: age4 (Younger Child <3 years)
            // and age3 (Older Child 3-12 years). The two child groups share warning signs but
            // score vitals against different bands.
            var youngerChildMobilitySigns = new List<VitalSign>()
            {
                new VitalSign(300, mobility.ExternalId, score0.ExternalId, "Normal for age", null, null, 10) ,
				new VitalSign(310, mobility.ExternalId, score2.ExternalId, "Unable to move as normal", null, null, 20)
            };
            // The two named options are linked to age4 only, so this loop writes one link per
            // option where the adult loops write two.
            youngerChildMobilitySigns.ForEach(vitalSign =>
            {
                this.Insert(vitalSign);
                // There is no systolic or diastolic set for either child group, so children are
                // scored without blood pressure.
                this.AddVitalSignToAge(age4, vitalSign);
            });

            // Younger child respiration bands. For example, 30 /min falls in 26 to 39 and scores
            // 0, while 18 /min is at or below 20 and scores 3.
            var youngerChildRespirationRateSigns = new List<VitalSign>()
            {
                new VitalSign(320, respirationRate.ExternalId, score3.ExternalId, null, null, 20.0, 10) ,
                new VitalSign(330, respirationRate.ExternalId, score2.ExternalId, null, 20.0, 25.0, 20) ,
                new VitalSign(340, respirationRate.ExternalId, score0.ExternalId, null, 26.0, 39.0, 30) ,
                new VitalSign(350, respirationRate.ExternalId, score2.ExternalId, null, 40.0, 49.0, 40) ,
				new VitalSign(360, respirationRate.ExternalId, score3.ExternalId, null, 49.0, null, 50)
            };
            // At the low end the younger child set scores higher than the adult set: a rate at or
            // below 20 scores 3 here, while the adult set puts rates up to 9 at score 2.
            youngerChildRespirationRateSigns.ForEach(vitalSign =>
            {
                this.Insert(vitalSign);
                this.AddVitalSignToAge(age4, vitalSign);
            });

            // Younger child heart rate bands. For example, 100 /min falls in 80 to 130 and scores
            // 0, and 150 /min falls in 131 to 159 and scores 2.
            var youngerChildHeartRateSigns = new List<VitalSign>()
            {
                new VitalSign(370, heartRate.ExternalId, score3.ExternalId, null, null, 70.0, 10) ,
                new VitalSign(380, heartRate.ExternalId, score2.ExternalId, null, 70.0, 79.0, 20) ,
                new VitalSign(390, heartRate.ExternalId, score0.ExternalId, null, 80.0, 130.0, 30) ,
                new VitalSign(400, heartRate.ExternalId, score2.ExternalId, null, 131.0, 159.0, 40) ,
                new VitalSign(410, heartRate.ExternalId, score3.ExternalId, null, 159.0, null, 50)
            };
            // Five bands are scored 3, 2, 0, 2, 3, symmetric around the 80 to 130 band. For
            // example, 60 /min is at or below 70 and scores 3.
            youngerChildHeartRateSigns.ForEach(vitalSign =>
            {
                this.Insert(vitalSign);
                this.AddVitalSignToAge(age4, vitalSign);
            });

            // The bounds and scores copy the adult temperature set, but new rows with ExternalId
            // 420 to 440 are inserted and linked to age4 alone. Changing this group's temperature
            // rows therefore leaves the adult and older child rows as they are. For example, 39.0
            // scores 2 here as it does for adults.
            var youngerChildTemperatureSigns = new List<VitalSign>()
            {
                new VitalSign(420, temperature.ExternalId, score2.ExternalId, null, null, 35.0, 10) ,
                new VitalSign(430, temperature.ExternalId, score0.ExternalId, null, 35.0, 38.4, 20) ,
				new VitalSign(440, temperature.ExternalId, score2.ExternalId, null, 38.4, null, 30)
            };
            // Each row gets a single link, to age4.
            youngerChildTemperatureSigns.ForEach(vitalSign =>
            {
                this.Insert(vitalSign);
                this.AddVitalSignToAge(age4, vitalSign);
            });

            // The younger child AVPU set has no "Confused" option, unlike the adult and older
            // child sets.
            var youngerChildAvpuSigns = new List<VitalSign>()
            {
                new VitalSign(450, avpu.ExternalId, score0.ExternalId, "Alert", null, null, 20) ,
                new VitalSign(460, avpu.ExternalId, score1.ExternalId, "Reacts to Voice", null, null, 30) ,
                new VitalSign(470, avpu.ExternalId, score2.ExternalId, "Reacts to Pain", null, null, 40) ,
                new VitalSign(480, avpu.ExternalId, score3.ExternalId, "Unresponsive", null, null, 50)
            };
            // The scores climb 0 to 3 from Alert to Unresponsive, and with no Confused row this
            // set has exactly one option for each score.
            youngerChildAvpuSigns.ForEach(vitalSign =>
            {
                this.Insert(vitalSign);
                this.AddVitalSignToAge(age4, vitalSign);
            });

            // This is the same Yes and No pair, in the same order and with the same scores as the
            // adult set, stored as new rows 490 and 500 for age4.
            var youngerChildTraumaSigns = new List<VitalSign>()
            {
                new VitalSign(490, trauma.ExternalId, score1.ExternalId, "Yes", null, null, 10) ,
				new VitalSign(500, trauma.ExternalId, score0.ExternalId, "No", null, null, 20)
            };
            youngerChildTraumaSigns.ForEach(vitalSign =>
            {
                this.Insert(vitalSign);
                // After this loop age4 has 21 linked options across six categories, with none for
                // blood pressure.
                this.AddVitalSignToAge(age4, vitalSign);
            });

            // Older child option sets begin here. ExternalId values continue from 510 so they do
            // not collide with the younger child rows.
            var olderChildMobilitySigns = new List<VitalSign>()
            {
                new VitalSign(510, mobility.ExternalId, score0.ExternalId, "Normal for age", null, null, 10) ,
				new VitalSign(520, mobility.ExternalId, score2.ExternalId, "Unable to move as normal", null, null, 20)
            };
            // The names and scores match the younger child mobility options, but these are new
            // rows, 510 and 520, linked to age3.
            olderChildMobilitySigns.ForEach(vitalSign =>
            {
                this.Insert(vitalSign);
                this.AddVitalSignToAge(age3, vitalSign);
            });

            // Older child respiration bands. For example, 20 /min falls in 17 to 21 and scores 0,
            // and 24 /min falls in 22 to 26 and scores 1.
            var olderChildRespirationRateSigns = new List<VitalSign>()
            {
                new VitalSign(530, respirationRate.ExternalId, score3.ExternalId, null, null, 15.0, 10) ,
                new VitalSign(540, respirationRate.ExternalId, score2.ExternalId, null, 15.0, 16.0, 20) ,
                new VitalSign(550, respirationRate.ExternalId, score0.ExternalId, null, 17.0, 21.0, 30) ,
                new VitalSign(560, respirationRate.ExternalId, score1.ExternalId, null, 22.0, 26.0, 40) ,
				new VitalSign(570, respirationRate.ExternalId, score2.ExternalId, null, 26.0, null, 50)
            };
            // The scores read 3, 2, 0, 1, 2 from slowest to fastest, so the fastest older child
            // band scores 2, not the 3 that the adult and younger child sets give. For example, 30
            // /min is above 26 and scores 2.
            olderChildRespirationRateSigns.ForEach(vitalSign =>
            {
                this.Insert(vitalSign);
                this.AddVitalSignToAge(age3, vitalSign);
            });

            // Older child heart rate bands. For example, 90 /min falls in 80 to 99 and scores 0,
            // and 110 /min falls in 100 to 129 and scores 1.
            var olderChildHeartRateSigns = new List<VitalSign>()
            {
                new VitalSign(580, heartRate.ExternalId, score3.ExternalId, null, null, 60.0, 10) ,
                new VitalSign(590, heartRate.ExternalId, score2.ExternalId, null, 60.0, 79.0, 20) ,
                new VitalSign(600, heartRate.ExternalId, score0.ExternalId, null, 80.0, 99.0, 30) ,
                new VitalSign(610, heartRate.ExternalId, score1.ExternalId, null, 100.0, 129.0, 40) ,
				new VitalSign(620, heartRate.ExternalId, score2.ExternalId, null, 129.0, null, 50)
            };
            // The scores read 3, 2, 0, 1, 2. For example, 135 /min is above 129 and scores 2, one
            // less than the adult top band gives.
            olderChildHeartRateSigns.ForEach(vitalSign =>
            {
                this.Insert(vitalSign);
                this.AddVitalSignToAge(age3, vitalSign);
            });

            // This is a third copy of the temperature bands, with ExternalId 630 to 650 and linked
            // to age3 alone. For example, 34.0 is below 35 and scores 2.
            var olderChildTemperatureSigns = new List<VitalSign>()
            {
                new VitalSign(630, temperature.ExternalId, score2.ExternalId, null, null, 35.0, 10) ,
                new VitalSign(640, temperature.ExternalId, score0.ExternalId, null, 35.0, 38.4, 20) ,
				new VitalSign(650, temperature.ExternalId, score2.ExternalId, null, 38.4, null, 30)
            };
            olderChildTemperatureSigns.ForEach(vitalSign =>
            {
                this.Insert(vitalSign);
                this.AddVitalSignToAge(age3, vitalSign);
            });

            // "Confused" here again has a lower ExternalId (660) than its siblings but OrderIndex
            // 60, so it is listed last.
            var olderChildAvpuSigns = new List<VitalSign>()
            {
                new VitalSign(670, avpu.ExternalId, score0.ExternalId, "Alert", null, null, 20) ,
                new VitalSign(680, avpu.ExternalId, score1.ExternalId, "Reacts to Voice", null, null, 30) ,
                new VitalSign(690, avpu.ExternalId, score2.ExternalId, "Reacts to Pain", null, null, 40) ,
                new VitalSign(700, avpu.ExternalId, score3.ExternalId, "Unresponsive", null, null, 50) ,
				new VitalSign(660, avpu.ExternalId, score2.ExternalId, "Confused", null, null, 60)
            };
            // This set matches the adult AVPU set in names, scores and OrderIndex, and differs
            // only in its ExternalId values, 660 to 700.
            olderChildAvpuSigns.ForEach(vitalSign =>
            {
                this.Insert(vitalSign);
                this.AddVitalSignToAge(age3, vitalSign);
            });

            // In the older child trauma set, No is listed first (OrderIndex 10) and Yes second.
            // The adult and younger child sets use the opposite order, but the scores are the
            // same: Yes scores 1, No scores 0.
            var olderChildTraumaSigns = new List<VitalSign>()
            {
                new VitalSign(710, trauma.ExternalId, score0.ExternalId, "No", null, null, 10) ,
				new VitalSign(720, trauma.ExternalId, score1.ExternalId, "Yes", null, null, 20)
            };
            // These two rows and two links are the last inserts of the method, and 720 is the
            // highest VitalSign ExternalId it writes.
            olderChildTraumaSigns.ForEach(vitalSign =>
            {
                this.Insert(vitalSign);
                this.AddVitalSignToAge(age3, vitalSign);
            });
        }

        /// <summary>
        /// Writes one link row between an age group and a sign, using the ExternalId values rather
        /// than database keys. Calling it twice for the same pair inserts two rows, because nothing
        /// here checks for an existing link.
        /// </summary>
        private void AddSignToAge(Age age, Sign sign)
        {
            // For example, age2 with sign 270 gives a row with AgeExternalId 2 and SignExternalId
            // 270. The initializer sets no other column.
            var model = new AgeSign
            {
                AgeExternalId = age.ExternalId,
                SignExternalId = sign.ExternalId,
            };
            // This goes through the public Insert, which picks the AgeSign table from the object's
            // runtime type.
            this.Insert(model);
        }

        /// <summary>
        /// Writes one link row between an age group and a vital-sign option, keyed by ExternalId in
        /// the same way as AddSignToAge.
        /// </summary>
        private void AddVitalSignToAge(Age age, VitalSign vitalSign)
        {
            // For example, age4 with the option 450 ("Alert") gives a row with AgeExternalId 4 and
            // VitalSignExternalId 450.
            var model = new AgeVitalSign
            {
                AgeExternalId = age.ExternalId,
                VitalSignExternalId = vitalSign.ExternalId,
            };
            // As in AddSignToAge, nothing here checks that the age or option row exists. The link
            // holds only the two numbers.
            this.Insert(model);
        }

        /// <summary>
        /// In SQLite-net, Delete and Update find the row by the mapped primary key of the object's
        /// type, so the object must be of a mapped table type that has a primary key.
        /// </summary>
        public void Delete(object obj)
        {
            // The parameter is object, so any mapped entity can be passed, and its table is chosen
            // from the runtime type, as Insert does.
            Connection.Delete(obj);
        }

        /// <summary>
        /// Inserts into the table mapped from the runtime type of obj. The object must be of a
        /// mapped table type, otherwise SQLite-net cannot find a table for it.
        /// </summary>
        public void Insert(object obj)
        {
            // Each call is its own statement on the shared connection. A full InsertData run makes
            // 406 separate Insert calls with no transaction around them.
            Connection.Insert(obj);
        }

        /// <summary>
        /// The count of changed rows that SQLite-net reports is not passed back, so a caller cannot
        /// tell from this method whether a row was matched.
        /// </summary>
        public void Update(object obj)
        {
            Connection.Update(obj);
        }
    }
}
