#pragma warning disable 1591

[assembly: global::Android.Runtime.ResourceDesignerAttribute ("Android.App.Resource", IsApplication=true)]

namespace Android.App
{
	
	
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource
	{
		/// <summary>
		/// Each static constructor asks the runtime to update the id values before the constants
		/// are used.
		/// </summary>
		static Resource()
		{
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		/// <summary>
		/// Kept empty; the runtime calls it when refreshing ids.
		/// </summary>
		public static void UpdateIdValues()
		{
		}
		
		public partial class Attribute
		{
			
			static Attribute()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			/// <summary>
			/// The private constructors stop instances being made; these classes only hold
			/// constants.
			/// </summary>
			private Attribute()
			{
			}
		}
		
		public partial class Boolean
		{
			
			// aapt resource value: 0x7f050000
			public const int ga_autoActivityTracking = 2131034112;
			
			// aapt resource value: 0x7f050001
			public const int ga_reportUncaughtExceptions = 2131034113;
			
			static Boolean()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Boolean()
			{
			}
		}
		
		public partial class Color
		{
			
			// aapt resource value: 0x7f060000
			public const int blue = 2131099648;
			
			// aapt resource value: 0x7f060001
			public const int lightgray = 2131099649;
			
			// aapt resource value: 0x7f060002
			public const int white = 2131099650;
			
			static Color()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color()
			{
			}
		}
		
		public partial class Drawable
		{
			
			// aapt resource value: 0x7f020000
			public const int icon = 2130837504;
			
			// aapt resource value: 0x7f020001
			public const int info = 2130837505;
			
			// aapt resource value: 0x7f020002
			public const int listitem = 2130837506;
			
			// aapt resource value: 0x7f020003
			public const int listitemgray = 2130837507;
			
			// aapt resource value: 0x7f020004
			public const int logo = 2130837508;
			
			// aapt resource value: 0x7f020005
			public const int logoPressHere = 2130837509;
			
			// aapt resource value: 0x7f020006
			public const int score_circle = 2130837510;
			
			// aapt resource value: 0x7f020007
			public const int scrollbar = 2130837511;
			
			// aapt resource value: 0x7f020008
			public const int sign_690_1 = 2130837512;
			
			// aapt resource value: 0x7f020009
			public const int lorvelor = 2130837513;
			
			static Drawable()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable()
			{
			}
		}
		
		public partial class Id
		{
			
			// aapt resource value: 0x7f090008
			public const int btnConfirm = 2131296264;
			
			// aapt resource value: 0x7f090018
			public const int btnContinue = 2131296280;
			
			// aapt resource value: 0x7f090009
			public const int btnNext = 2131296265;
			
			// aapt resource value: 0x7f090026
			public const int default_menu_about = 2131296294;
			
			// aapt resource value: 0x7f090006
			public const int etArrivalTimeHour = 2131296262;
			
			// aapt resource value: 0x7f090007
			public const int etArrivalTimeMinute = 2131296263;
			
			// aapt resource value: 0x7f09000f
			public const int etValue = 2131296271;
			
			// aapt resource value: 0x7f09000d
			public const int imgInfo = 2131296269;
			
			// aapt resource value: 0x7f09000e
			public const int ivLogo = 2131296270;
			
			// aapt resource value: 0x7f090017
			public const int llButtons = 2131296279;
			
			// aapt resource value: 0x7f090002
			public const int lv = 2131296258;
			
			// aapt resource value: 0x7f090005
			public const int lvAge = 2131296261;
			
			// aapt resource value: 0x7f09000b
			public const int lvEmergency = 2131296267;
			
			// aapt resource value: 0x7f090016
			public const int lvSigns = 2131296278;
			
			// aapt resource value: 0x7f090024
			public const int lvUrgent = 2131296292;
			
			// aapt resource value: 0x7f090025
			public const int lvVeryUrgent = 2131296293;
			
			// aapt resource value: 0x7f09000c
			public const int rlBase = 2131296268;
			
			// aapt resource value: 0x7f09001b
			public const int rlExtraInformation = 2131296283;
			
			// aapt resource value: 0x7f090019
			public const int svBackgroundColor = 2131296281;
			
			// aapt resource value: 0x7f090020
			public const int tlActions = 2131296288;
			
			// aapt resource value: 0x7f090023
			public const int tlAdditionalInvestigations = 2131296291;
			
			// aapt resource value: 0x7f09001c
			public const int tlBaseInfo = 2131296284;
			
			// aapt resource value: 0x7f090011
			public const int tlMeasurementResults = 2131296273;
			
			// aapt resource value: 0x7f090022
			public const int tvAdditionalInvestigations = 2131296290;
			
			// aapt resource value: 0x7f090001
			public const int tvHeader = 2131296257;
			
			// aapt resource value: 0x7f09001f
			public const int tvHeaderActions = 2131296287;
			
			// aapt resource value: 0x7f090021
			public const int tvHeaderMeasurements = 2131296289;
			
			// aapt resource value: 0x7f090000
			public const int tvMessage = 2131296256;
			
			// aapt resource value: 0x7f090003
			public const int tvName = 2131296259;
			
			// aapt resource value: 0x7f09001e
			public const int tvSign = 2131296286;
			
			// aapt resource value: 0x7f09001d
			public const int tvTEWSScore = 2131296285;
			
			// aapt resource value: 0x7f09001a
			public const int tvTime = 2131296282;
			
			// aapt resource value: 0x7f090012
			public const int tvType = 2131296274;
			
			// aapt resource value: 0x7f090013
			public const int tvType2 = 2131296275;
			
			// aapt resource value: 0x7f090010
			public const int tvUnit = 2131296272;
			
			// aapt resource value: 0x7f090015
			public const int tvUnit2 = 2131296277;
			
			// aapt resource value: 0x7f090004
			public const int tvValue = 2131296260;
			
			// aapt resource value: 0x7f090014
			public const int tvValue2 = 2131296276;
			
			// aapt resource value: 0x7f09000a
			public const int vLine = 2131296266;
			
			// aapt resource value: 0x7f090027
			public const int btnFinish = 2131296295;
			
			// aapt resource value: 0x7f090028
			public const int buttonLayout = 2131296296;
			
			// aapt resource value: 0x7f090029
			public const int etVitalSign = 2131296297;
			
			// aapt resource value: 0x7f09002a
			public const int label1 = 2131296298;
			
			// aapt resource value: 0x7f09002b
			public const int label2 = 2131296299;
			
			// aapt resource value: 0x7f09002c
			public const int lbAdditionalInvestigations = 2131296300;
			
			// aapt resource value: 0x7f09002d
			public const int lbGlucose = 2131296301;
			
			// aapt resource value: 0x7f09002e
			public const int lbLabel = 2131296302;
			
			// aapt resource value: 0x7f09002f
			public const int lbMessage = 2131296303;
			
			// aapt resource value: 0x7f090030
			public const int lbPoints = 2131296304;
			
			// aapt resource value: 0x7f090031
			public const int lbSelectedSign = 2131296305;
			
			// aapt resource value: 0x7f090032
			public const int lbTime = 2131296306;
			
			// aapt resource value: 0x7f090033
			public const int lbTitle = 2131296307;
			
			// aapt resource value: 0x7f090034
			public const int lbValueType = 2131296308;
			
			// aapt resource value: 0x7f090035
			public const int lvData = 2131296309;
			
			// aapt resource value: 0x7f090036
			public const int lvDiabetic = 2131296310;
			
			// aapt resource value: 0x7f090037
			public const int lvVitalSigns = 2131296311;
			
			// aapt resource value: 0x7f090038
			public const int rlOverview = 2131296312;
			
			// aapt resource value: 0x7f090039
			public const int slUrgency = 2131296313;
			
			// aapt resource value: 0x7f09003a
			public const int tlGlucose = 2131296314;
			
			// aapt resource value: 0x7f09003b
			public const int tlVitals = 2131296315;
			
			// aapt resource value: 0x7f09003c
			public const int unit2 = 2131296316;
			
			// aapt resource value: 0x7f09003d
			public const int value1 = 2131296317;
			
			// aapt resource value: 0x7f09003e
			public const int value2 = 2131296318;
			
			static Id()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id()
			{
			}
		}
		
		public partial class Layout
		{
			
			// aapt resource value: 0x7f030000
			public const int AdditionalInvestigationsAction = 2130903040;
			
			// aapt resource value: 0x7f030001
			public const int AdditionalInvestigationsListDecision = 2130903041;
			
			// aapt resource value: 0x7f030002
			public const int AdditionalInvestigationsRow = 2130903042;
			
			// aapt resource value: 0x7f030003
			public const int Ages = 2130903043;
			
			// aapt resource value: 0x7f030004
			public const int ArrivalTime = 2130903044;
			
			// aapt resource value: 0x7f030005
			public const int EmergencySigns = 2130903045;
			
			// aapt resource value: 0x7f030006
			public const int ListItem = 2130903046;
			
			// aapt resource value: 0x7f030007
			public const int ListItemSign = 2130903047;
			
			// aapt resource value: 0x7f030008
			public const int Main = 2130903048;
			
			// aapt resource value: 0x7f030009
			public const int MeasurementAutomatic = 2130903049;
			
			// aapt resource value: 0x7f03000a
			public const int MeasurementAutomaticOverview = 2130903050;
			
			// aapt resource value: 0x7f03000b
			public const int MeasurementAutomaticOverviewLandscape = 2130903051;
			
			// aapt resource value: 0x7f03000c
			public const int MeasurementAutomaticOverviewRow = 2130903052;
			
			// aapt resource value: 0x7f03000d
			public const int MeasurementManual = 2130903053;
			
			// aapt resource value: 0x7f03000e
			public const int Tews = 2130903054;
			
			// aapt resource value: 0x7f03000f
			public const int UrgentSigns = 2130903055;
			
			// aapt resource value: 0x7f030010
			public const int VeryUrgentSigns = 2130903056;
			
			// aapt resource value: 0x7f030011
			public const int EditTextButtonActivity = 2130903057;
			
			// aapt resource value: 0x7f030012
			public const int FourImageViewActivity = 2130903058;
			
			// aapt resource value: 0x7f030013
			public const int ListViewActivity = 2130903059;
			
			// aapt resource value: 0x7f030014
			public const int ListViewButtonActivity = 2130903060;
			
			// aapt resource value: 0x7f030015
			public const int ListViewTextActivity = 2130903061;
			
			// aapt resource value: 0x7f030016
			public const int TableViewButtonActivity = 2130903062;
			
			// aapt resource value: 0x7f030017
			public const int TableViewButtonLandscapeActivity = 2130903063;
			
			// aapt resource value: 0x7f030018
			public const int TextMultipleTextsActivity = 2130903064;
			
			// aapt resource value: 0x7f030019
			public const int TextViewActivity = 2130903065;
			
			// aapt resource value: 0x7f03001a
			public const int TwoTextViewActivity = 2130903066;
			
			// aapt resource value: 0x7f03001b
			public const int UrgentListViewButtonActivity = 2130903067;
			
			// aapt resource value: 0x7f03001c
			public const int VeryUrgentListViewButtonActivity = 2130903068;
			
			// aapt resource value: 0x7f03001d
			public const int VitalSignsListViewActivity = 2130903069;
			
			static Layout()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout()
			{
			}
		}
		
		public partial class Menu
		{
			
			// aapt resource value: 0x7f080000
			public const int DefaultMenu = 2131230720;
			
			static Menu()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Menu()
			{
			}
		}
		
		public partial class String
		{
			
			// aapt resource value: 0x7f040002
			public const int app_name = 2130968578;
			
			// aapt resource value: 0x7f040000
			public const int ga_trackingId = 2130968576;
			
			// aapt resource value: 0x7f040003
			public const int library_name = 2130968579;
			
			// aapt resource value: 0x7f040001
			public const int screen_type = 2130968577;
			
			static String()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String()
			{
			}
		}
		
		public partial class Style
		{
			
			// aapt resource value: 0x7f07000e
			public const int Theme_Triage = 2131165198;
			
			// aapt resource value: 0x7f070009
			public const int bigText = 2131165193;
			
			// aapt resource value: 0x7f07000a
			public const int bigTextBold = 2131165194;
			
			// aapt resource value: 0x7f070007
			public const int biggerText = 2131165191;
			
			// aapt resource value: 0x7f070008
			public const int biggerTextBold = 2131165192;
			
			// aapt resource value: 0x7f07000b
			public const int biggestText = 2131165195;
			
			// aapt resource value: 0x7f07000f
			public const int biggestTextBold = 2131165199;
			
			// aapt resource value: 0x7f070002
			public const int bold = 2131165186;
			
			// aapt resource value: 0x7f070001
			public const int listItem = 2131165185;
			
			// aapt resource value: 0x7f07000d
			public const int listView = 2131165197;
			
			// aapt resource value: 0x7f070005
			public const int normalText = 2131165189;
			
			// aapt resource value: 0x7f070006
			public const int normalTextBold = 2131165190;
			
			// aapt resource value: 0x7f070003
			public const int smallText = 2131165187;
			
			// aapt resource value: 0x7f070004
			public const int smallTextBold = 2131165188;
			
			// aapt resource value: 0x7f070000
			public const int textHeader = 2131165184;
			
			// aapt resource value: 0x7f07000c
			public const int timePicker = 2131165196;
			
			static Style()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style()
			{
			}
		}
	}
}
#pragma warning restore 1591
