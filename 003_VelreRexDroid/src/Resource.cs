/*
 * Maps 401 Android style names to integer resource identifiers, held as compile-time constants on
 * the nested Style class of Resource in the VelreRex.Droid namespace. Each value is an int of the
 * kind Android APIs take as a style or theme resource id, so the number, not the C# name, is what
 * reaches the platform. Because the members are const, each use is replaced by its literal value
 * when the referring code compiles, and reading one never runs any code in Style. The static
 * constructor is the only executable code and hands id updating to Xamarin.Android's
 * ResourceIdManager, while the private constructor keeps Style from being instantiated elsewhere.
 */
namespace VelreRex.Droid {
	public partial class Resource {
		/// <summary>
		/// Holds only constants plus the two constructors, so it acts as a name scope:
		/// Resource.Style.Theme_AppCompat reads as the id 2131427601. Names follow the Android
		/// convention of writing the dots of a style name as underscores, so a style named
		/// Theme.AppCompat.Light appears as Theme_AppCompat_Light with value 2131427607. Entries
		/// are listed by name, not by value, so neighbouring lines can be far apart numerically.
		/// Values run from 2131427328 at TextAppearance_MediaRouter_PrimaryText to 2131427728 at
		/// MyTheme_ButtonTextAppearance, a span of 400, all below int.MaxValue of 2147483647, so
		/// the int type holds them without overflow.
		/// </summary>
		public class Style {
			/// <summary>
			/// These first two entries show a common pairing where the Light variant takes the next
			/// number, here 2131427502 and 2131427503; if two names ever shared a value, code
			/// comparing ids could not tell those styles apart.
			/// </summary>
			public const int AlertDialog_AppCompat = 2131427502;
			public const int AlertDialog_AppCompat_Light = 2131427503;
			public const int Animation_AppCompat_Dialog = 2131427504;
			public const int Animation_AppCompat_DropDownUp = 2131427505;
			/// <summary>
			/// Value 2131427696 jumps well past its neighbours because names containing Design fill
			/// a block of their own: the 27 values from 2131427694 through 2131427720 each belong
			/// to such a name, from Widget_Design_TabLayout up to Widget_Design_TextInputLayout.
			/// </summary>
			public const int Animation_Design_BottomSheetDialog = 2131427696;
			/// <summary>
			/// AppCompatDialogStyle, 2131427724, sits in the topmost block with the MyTheme entries
			/// rather than among the AppCompat library values its name resembles, so group entries
			/// by number, not by prefix.
			/// </summary>
			public const int AppCompatDialogStyle = 2131427724;
			public const int Base_AlertDialog_AppCompat = 2131427506;
			public const int Base_AlertDialog_AppCompat_Light = 2131427507;
			public const int Base_Animation_AppCompat_Dialog = 2131427508;
			public const int Base_Animation_AppCompat_DropDownUp = 2131427509;
			/// <summary>
			/// Base_CardView at 2131427340 falls in a four-value block, 2131427339 to 2131427342,
			/// shared with CardView, CardView_Dark and CardView_Light, which the listing by name
			/// scatters across the class.
			/// </summary>
			public const int Base_CardView = 2131427340;
			public const int Base_DialogWindowTitle_AppCompat = 2131427510;
			public const int Base_DialogWindowTitleBackground_AppCompat = 2131427511;
			/// <summary>
			/// Base_TextAppearance entries mostly count up from 2131427406, yet some break the run:
			/// Base_TextAppearance_AppCompat_Button is 2131427382 and the Inverse variants start at
			/// 2131427354, so an id cannot be predicted from where its name falls in the list.
			/// </summary>
			public const int Base_TextAppearance_AppCompat = 2131427406;
			public const int Base_TextAppearance_AppCompat_Body1 = 2131427407;
			public const int Base_TextAppearance_AppCompat_Body2 = 2131427408;
			public const int Base_TextAppearance_AppCompat_Button = 2131427382;
			public const int Base_TextAppearance_AppCompat_Caption = 2131427409;
			public const int Base_TextAppearance_AppCompat_Display1 = 2131427410;
			public const int Base_TextAppearance_AppCompat_Display2 = 2131427411;
			public const int Base_TextAppearance_AppCompat_Display3 = 2131427412;
			public const int Base_TextAppearance_AppCompat_Display4 = 2131427413;
			public const int Base_TextAppearance_AppCompat_Headline = 2131427414;
			public const int Base_TextAppearance_AppCompat_Inverse = 2131427354;
			public const int Base_TextAppearance_AppCompat_Large = 2131427415;
			public const int Base_TextAppearance_AppCompat_Large_Inverse = 2131427355;
			public const int Base_TextAppearance_AppCompat_Light_Widget_PopupMenu_Large = 2131427416;
			public const int Base_TextAppearance_AppCompat_Light_Widget_PopupMenu_Small = 2131427417;
			public const int Base_TextAppearance_AppCompat_Medium = 2131427418;
			public const int Base_TextAppearance_AppCompat_Medium_Inverse = 2131427356;
			public const int Base_TextAppearance_AppCompat_Menu = 2131427419;
			public const int Base_TextAppearance_AppCompat_SearchResult = 2131427512;
			public const int Base_TextAppearance_AppCompat_SearchResult_Subtitle = 2131427420;
			public const int Base_TextAppearance_AppCompat_SearchResult_Title = 2131427421;
			public const int Base_TextAppearance_AppCompat_Small = 2131427422;
			public const int Base_TextAppearance_AppCompat_Small_Inverse = 2131427357;
			public const int Base_TextAppearance_AppCompat_Subhead = 2131427423;
			public const int Base_TextAppearance_AppCompat_Subhead_Inverse = 2131427358;
			public const int Base_TextAppearance_AppCompat_Title = 2131427424;
			public const int Base_TextAppearance_AppCompat_Title_Inverse = 2131427359;
			public const int Base_TextAppearance_AppCompat_Widget_ActionBar_Menu = 2131427491;
			public const int Base_TextAppearance_AppCompat_Widget_ActionBar_Subtitle = 2131427425;
			public const int Base_TextAppearance_AppCompat_Widget_ActionBar_Subtitle_Inverse = 2131427426;
			public const int Base_TextAppearance_AppCompat_Widget_ActionBar_Title = 2131427427;
			public const int Base_TextAppearance_AppCompat_Widget_ActionBar_Title_Inverse = 2131427428;
			public const int Base_TextAppearance_AppCompat_Widget_ActionMode_Subtitle = 2131427429;
			public const int Base_TextAppearance_AppCompat_Widget_ActionMode_Title = 2131427430;
			public const int Base_TextAppearance_AppCompat_Widget_Button = 2131427431;
			public const int Base_TextAppearance_AppCompat_Widget_Button_Borderless_Colored = 2131427498;
			public const int Base_TextAppearance_AppCompat_Widget_Button_Colored = 2131427499;
			public const int Base_TextAppearance_AppCompat_Widget_Button_Inverse = 2131427492;
			public const int Base_TextAppearance_AppCompat_Widget_DropDownItem = 2131427513;
			public const int Base_TextAppearance_AppCompat_Widget_PopupMenu_Header = 2131427432;
			public const int Base_TextAppearance_AppCompat_Widget_PopupMenu_Large = 2131427433;
			public const int Base_TextAppearance_AppCompat_Widget_PopupMenu_Small = 2131427434;
			public const int Base_TextAppearance_AppCompat_Widget_Switch = 2131427435;
			public const int Base_TextAppearance_AppCompat_Widget_TextView_SpinnerItem = 2131427436;
			public const int Base_TextAppearance_Widget_AppCompat_ExpandedMenu_Item = 2131427514;
			public const int Base_TextAppearance_Widget_AppCompat_Toolbar_Subtitle = 2131427437;
			public const int Base_TextAppearance_Widget_AppCompat_Toolbar_Title = 2131427438;
			/// <summary>
			/// Base_Theme_AppCompat is 2131427439 and Base_Theme_AppCompat_Light is 2131427440, one
			/// apart, while the Dialog variants listed between them drop to 2131427360 through
			/// 2131427365.
			/// </summary>
			public const int Base_Theme_AppCompat = 2131427439;
			public const int Base_Theme_AppCompat_CompactMenu = 2131427515;
			public const int Base_Theme_AppCompat_Dialog = 2131427360;
			public const int Base_Theme_AppCompat_Dialog_Alert = 2131427361;
			public const int Base_Theme_AppCompat_Dialog_FixedSize = 2131427516;
			public const int Base_Theme_AppCompat_Dialog_MinWidth = 2131427362;
			public const int Base_Theme_AppCompat_DialogWhenLarge = 2131427344;
			public const int Base_Theme_AppCompat_Light = 2131427440;
			public const int Base_Theme_AppCompat_Light_DarkActionBar = 2131427517;
			public const int Base_Theme_AppCompat_Light_Dialog = 2131427363;
			public const int Base_Theme_AppCompat_Light_Dialog_Alert = 2131427364;
			public const int Base_Theme_AppCompat_Light_Dialog_FixedSize = 2131427518;
			public const int Base_Theme_AppCompat_Light_Dialog_MinWidth = 2131427365;
			public const int Base_Theme_AppCompat_Light_DialogWhenLarge = 2131427345;
			public const int Base_ThemeOverlay_AppCompat = 2131427519;
			public const int Base_ThemeOverlay_AppCompat_ActionBar = 2131427520;
			public const int Base_ThemeOverlay_AppCompat_Dark = 2131427521;
			public const int Base_ThemeOverlay_AppCompat_Dark_ActionBar = 2131427522;
			public const int Base_ThemeOverlay_AppCompat_Dialog = 2131427366;
			public const int Base_ThemeOverlay_AppCompat_Dialog_Alert = 2131427367;
			public const int Base_ThemeOverlay_AppCompat_Light = 2131427523;
			/// <summary>
			/// Names carrying V7, V11, V12, V21, V22 or V23 are separate constants with their own
			/// values; Base_V21_Theme_AppCompat is 2131427441 and Base_V7_Theme_AppCompat is
			/// 2131427524, so neither can stand in for Base_Theme_AppCompat at 2131427439.
			/// </summary>
			public const int Base_V11_Theme_AppCompat_Dialog = 2131427368;
			public const int Base_V11_Theme_AppCompat_Light_Dialog = 2131427369;
			public const int Base_V11_ThemeOverlay_AppCompat_Dialog = 2131427370;
			public const int Base_V12_Widget_AppCompat_AutoCompleteTextView = 2131427378;
			public const int Base_V12_Widget_AppCompat_EditText = 2131427379;
			public const int Base_V21_Theme_AppCompat = 2131427441;
			public const int Base_V21_Theme_AppCompat_Dialog = 2131427442;
			public const int Base_V21_Theme_AppCompat_Light = 2131427443;
			public const int Base_V21_Theme_AppCompat_Light_Dialog = 2131427444;
			public const int Base_V21_ThemeOverlay_AppCompat_Dialog = 2131427445;
			public const int Base_V22_Theme_AppCompat = 2131427489;
			public const int Base_V22_Theme_AppCompat_Light = 2131427490;
			public const int Base_V23_Theme_AppCompat = 2131427493;
			public const int Base_V23_Theme_AppCompat_Light = 2131427494;
			public const int Base_V7_Theme_AppCompat = 2131427524;
			public const int Base_V7_Theme_AppCompat_Dialog = 2131427525;
			public const int Base_V7_Theme_AppCompat_Light = 2131427526;
			public const int Base_V7_Theme_AppCompat_Light_Dialog = 2131427527;
			public const int Base_V7_ThemeOverlay_AppCompat_Dialog = 2131427528;
			public const int Base_V7_Widget_AppCompat_AutoCompleteTextView = 2131427529;
			public const int Base_V7_Widget_AppCompat_EditText = 2131427530;
			/// <summary>
			/// Base_Widget_AppCompat_ActionBar at 2131427531 sits near the top of the base
			/// AppCompat values, while Base_Widget_AppCompat_ActionBar_TabText three lines down is
			/// 2131427446; adjacent lines say nothing about numeric adjacency.
			/// </summary>
			public const int Base_Widget_AppCompat_ActionBar = 2131427531;
			public const int Base_Widget_AppCompat_ActionBar_Solid = 2131427532;
			public const int Base_Widget_AppCompat_ActionBar_TabBar = 2131427533;
			public const int Base_Widget_AppCompat_ActionBar_TabText = 2131427446;
			public const int Base_Widget_AppCompat_ActionBar_TabView = 2131427447;
			public const int Base_Widget_AppCompat_ActionButton = 2131427448;
			public const int Base_Widget_AppCompat_ActionButton_CloseMode = 2131427449;
			public const int Base_Widget_AppCompat_ActionButton_Overflow = 2131427450;
			public const int Base_Widget_AppCompat_ActionMode = 2131427534;
			public const int Base_Widget_AppCompat_ActivityChooserView = 2131427535;
			public const int Base_Widget_AppCompat_AutoCompleteTextView = 2131427380;
			public const int Base_Widget_AppCompat_Button = 2131427451;
			public const int Base_Widget_AppCompat_Button_Borderless = 2131427452;
			public const int Base_Widget_AppCompat_Button_Borderless_Colored = 2131427453;
			public const int Base_Widget_AppCompat_Button_ButtonBar_AlertDialog = 2131427536;
			/// <summary>
			/// Base_Widget_AppCompat_Button_Colored is 2131427495 while the Button entries around
			/// it sit at 2131427451 to 2131427454, and the ButtonBar_AlertDialog variants jump to
			/// 2131427536 and 2131427537.
			/// </summary>
			public const int Base_Widget_AppCompat_Button_Colored = 2131427495;
			public const int Base_Widget_AppCompat_Button_Small = 2131427454;
			public const int Base_Widget_AppCompat_ButtonBar = 2131427455;
			public const int Base_Widget_AppCompat_ButtonBar_AlertDialog = 2131427537;
			public const int Base_Widget_AppCompat_CompoundButton_CheckBox = 2131427456;
			public const int Base_Widget_AppCompat_CompoundButton_RadioButton = 2131427457;
			public const int Base_Widget_AppCompat_CompoundButton_Switch = 2131427538;
			public const int Base_Widget_AppCompat_DrawerArrowToggle = 2131427343;
			public const int Base_Widget_AppCompat_DrawerArrowToggle_Common = 2131427539;
			public const int Base_Widget_AppCompat_DropDownItem_Spinner = 2131427458;
			public const int Base_Widget_AppCompat_EditText = 2131427381;
			public const int Base_Widget_AppCompat_ImageButton = 2131427459;
			public const int Base_Widget_AppCompat_Light_ActionBar = 2131427540;
			public const int Base_Widget_AppCompat_Light_ActionBar_Solid = 2131427541;
			public const int Base_Widget_AppCompat_Light_ActionBar_TabBar = 2131427542;
			public const int Base_Widget_AppCompat_Light_ActionBar_TabText = 2131427460;
			public const int Base_Widget_AppCompat_Light_ActionBar_TabText_Inverse = 2131427461;
			public const int Base_Widget_AppCompat_Light_ActionBar_TabView = 2131427462;
			public const int Base_Widget_AppCompat_Light_PopupMenu = 2131427463;
			public const int Base_Widget_AppCompat_Light_PopupMenu_Overflow = 2131427464;
			public const int Base_Widget_AppCompat_ListMenuView = 2131427543;
			public const int Base_Widget_AppCompat_ListPopupWindow = 2131427465;
			public const int Base_Widget_AppCompat_ListView = 2131427466;
			public const int Base_Widget_AppCompat_ListView_DropDown = 2131427467;
			public const int Base_Widget_AppCompat_ListView_Menu = 2131427468;
			public const int Base_Widget_AppCompat_PopupMenu = 2131427469;
			public const int Base_Widget_AppCompat_PopupMenu_Overflow = 2131427470;
			public const int Base_Widget_AppCompat_PopupWindow = 2131427544;
			public const int Base_Widget_AppCompat_ProgressBar = 2131427371;
			public const int Base_Widget_AppCompat_ProgressBar_Horizontal = 2131427372;
			public const int Base_Widget_AppCompat_RatingBar = 2131427471;
			public const int Base_Widget_AppCompat_RatingBar_Indicator = 2131427496;
			public const int Base_Widget_AppCompat_RatingBar_Small = 2131427497;
			public const int Base_Widget_AppCompat_SearchView = 2131427545;
			public const int Base_Widget_AppCompat_SearchView_ActionBar = 2131427546;
			public const int Base_Widget_AppCompat_SeekBar = 2131427472;
			public const int Base_Widget_AppCompat_SeekBar_Discrete = 2131427547;
			public const int Base_Widget_AppCompat_Spinner = 2131427473;
			public const int Base_Widget_AppCompat_Spinner_Underlined = 2131427346;
			public const int Base_Widget_AppCompat_TextView_SpinnerItem = 2131427474;
			public const int Base_Widget_AppCompat_Toolbar = 2131427548;
			public const int Base_Widget_AppCompat_Toolbar_Button_Navigation = 2131427475;
			public const int Base_Widget_Design_AppBarLayout = 2131427697;
			public const int Base_Widget_Design_TabLayout = 2131427698;
			/// <summary>
			/// The plain CardView entry, 2131427339, is the lowest value outside the MediaRouter
			/// names, which take the eleven values 2131427328 through 2131427338.
			/// </summary>
			public const int CardView = 2131427339;
			public const int CardView_Dark = 2131427341;
			public const int CardView_Light = 2131427342;
			/// <summary>
			/// Five MyTheme names plus AppCompatDialogStyle, NoShadowButton and
			/// SegmentedControlOption share the top block 2131427721 through 2131427728; MyTheme is
			/// 2131427722, MyTheme_Base 2131427723 and MyTheme_Splash 2131427725, with
			/// AppCompatDialogStyle at 2131427724 between them.
			/// </summary>
			public const int MyTheme = 2131427722;
			public const int MyTheme_ActionBar_TabView = 2131427727;
			public const int MyTheme_Base = 2131427723;
			public const int MyTheme_ButtonTextAppearance = 2131427728;
			public const int MyTheme_Splash = 2131427725;
			/// <summary>
			/// NoShadowButton, 2131427726, lies between MyTheme_Splash at 2131427725 and
			/// MyTheme_ActionBar_TabView at 2131427727 in that top block.
			/// </summary>
			public const int NoShadowButton = 2131427726;
			/// <summary>
			/// Platform values are scattered across the range; for Platform_AppCompat and the four
			/// Platform_Vnn_AppCompat names the Light variant is one higher, as 2131427373 and
			/// 2131427374 here, but Platform_ThemeOverlay_AppCompat_Light at 2131427478 is two
			/// above Platform_ThemeOverlay_AppCompat.
			/// </summary>
			public const int Platform_AppCompat = 2131427373;
			public const int Platform_AppCompat_Light = 2131427374;
			public const int Platform_ThemeOverlay_AppCompat = 2131427476;
			public const int Platform_ThemeOverlay_AppCompat_Dark = 2131427477;
			public const int Platform_ThemeOverlay_AppCompat_Light = 2131427478;
			public const int Platform_V11_AppCompat = 2131427375;
			public const int Platform_V11_AppCompat_Light = 2131427376;
			public const int Platform_V14_AppCompat = 2131427383;
			public const int Platform_V14_AppCompat_Light = 2131427384;
			public const int Platform_V21_AppCompat = 2131427479;
			public const int Platform_V21_AppCompat_Light = 2131427480;
			public const int Platform_V25_AppCompat = 2131427500;
			public const int Platform_V25_AppCompat_Light = 2131427501;
			public const int Platform_Widget_AppCompat_Spinner = 2131427377;
			/// <summary>
			/// RtlOverlay and RtlUnderlay entries form one unbroken run from 2131427392 to
			/// 2131427405: twelve overlay names followed by the two underlay names.
			/// </summary>
			public const int RtlOverlay_DialogWindowTitle_AppCompat = 2131427392;
			public const int RtlOverlay_Widget_AppCompat_ActionBar_TitleItem = 2131427393;
			public const int RtlOverlay_Widget_AppCompat_DialogTitle_Icon = 2131427394;
			public const int RtlOverlay_Widget_AppCompat_PopupMenuItem = 2131427395;
			public const int RtlOverlay_Widget_AppCompat_PopupMenuItem_InternalGroup = 2131427396;
			public const int RtlOverlay_Widget_AppCompat_PopupMenuItem_Text = 2131427397;
			public const int RtlOverlay_Widget_AppCompat_Search_DropDown = 2131427398;
			public const int RtlOverlay_Widget_AppCompat_Search_DropDown_Icon1 = 2131427399;
			public const int RtlOverlay_Widget_AppCompat_Search_DropDown_Icon2 = 2131427400;
			public const int RtlOverlay_Widget_AppCompat_Search_DropDown_Query = 2131427401;
			public const int RtlOverlay_Widget_AppCompat_Search_DropDown_Text = 2131427402;
			public const int RtlOverlay_Widget_AppCompat_SearchView_MagIcon = 2131427403;
			public const int RtlUnderlay_Widget_AppCompat_ActionButton = 2131427404;
			public const int RtlUnderlay_Widget_AppCompat_ActionButton_Overflow = 2131427405;
			/// <summary>
			/// SegmentedControlOption at 2131427721 is the lowest value of the top block and
			/// immediately follows Widget_Design_TextInputLayout at 2131427720.
			/// </summary>
			public const int SegmentedControlOption = 2131427721;
			/// <summary>
			/// TextAppearance_AppCompat_Body1 is 2131427550 and Body2 2131427551, yet
			/// TextAppearance_AppCompat_Notification further down is 2131427385, so values under
			/// one name prefix do not form one contiguous run.
			/// </summary>
			public const int TextAppearance_AppCompat = 2131427549;
			public const int TextAppearance_AppCompat_Body1 = 2131427550;
			public const int TextAppearance_AppCompat_Body2 = 2131427551;
			public const int TextAppearance_AppCompat_Button = 2131427552;
			public const int TextAppearance_AppCompat_Caption = 2131427553;
			public const int TextAppearance_AppCompat_Display1 = 2131427554;
			public const int TextAppearance_AppCompat_Display2 = 2131427555;
			public const int TextAppearance_AppCompat_Display3 = 2131427556;
			public const int TextAppearance_AppCompat_Display4 = 2131427557;
			public const int TextAppearance_AppCompat_Headline = 2131427558;
			public const int TextAppearance_AppCompat_Inverse = 2131427559;
			public const int TextAppearance_AppCompat_Large = 2131427560;
			public const int TextAppearance_AppCompat_Large_Inverse = 2131427561;
			public const int TextAppearance_AppCompat_Light_SearchResult_Subtitle = 2131427562;
			public const int TextAppearance_AppCompat_Light_SearchResult_Title = 2131427563;
			public const int TextAppearance_AppCompat_Light_Widget_PopupMenu_Large = 2131427564;
			public const int TextAppearance_AppCompat_Light_Widget_PopupMenu_Small = 2131427565;
			public const int TextAppearance_AppCompat_Medium = 2131427566;
			public const int TextAppearance_AppCompat_Medium_Inverse = 2131427567;
			public const int TextAppearance_AppCompat_Menu = 2131427568;
			public const int TextAppearance_AppCompat_Notification = 2131427385;
			public const int TextAppearance_AppCompat_Notification_Info = 2131427481;
			public const int TextAppearance_AppCompat_Notification_Info_Media = 2131427482;
			public const int TextAppearance_AppCompat_Notification_Line2 = 2131427569;
			public const int TextAppearance_AppCompat_Notification_Line2_Media = 2131427570;
			public const int TextAppearance_AppCompat_Notification_Media = 2131427483;
			public const int TextAppearance_AppCompat_Notification_Time = 2131427484;
			public const int TextAppearance_AppCompat_Notification_Time_Media = 2131427485;
			public const int TextAppearance_AppCompat_Notification_Title = 2131427386;
			public const int TextAppearance_AppCompat_Notification_Title_Media = 2131427486;
			public const int TextAppearance_AppCompat_SearchResult_Subtitle = 2131427571;
			public const int TextAppearance_AppCompat_SearchResult_Title = 2131427572;
			public const int TextAppearance_AppCompat_Small = 2131427573;
			public const int TextAppearance_AppCompat_Small_Inverse = 2131427574;
			public const int TextAppearance_AppCompat_Subhead = 2131427575;
			public const int TextAppearance_AppCompat_Subhead_Inverse = 2131427576;
			public const int TextAppearance_AppCompat_Title = 2131427577;
			public const int TextAppearance_AppCompat_Title_Inverse = 2131427578;
			public const int TextAppearance_AppCompat_Widget_ActionBar_Menu = 2131427579;
			public const int TextAppearance_AppCompat_Widget_ActionBar_Subtitle = 2131427580;
			public const int TextAppearance_AppCompat_Widget_ActionBar_Subtitle_Inverse = 2131427581;
			public const int TextAppearance_AppCompat_Widget_ActionBar_Title = 2131427582;
			public const int TextAppearance_AppCompat_Widget_ActionBar_Title_Inverse = 2131427583;
			public const int TextAppearance_AppCompat_Widget_ActionMode_Subtitle = 2131427584;
			public const int TextAppearance_AppCompat_Widget_ActionMode_Subtitle_Inverse = 2131427585;
			public const int TextAppearance_AppCompat_Widget_ActionMode_Title = 2131427586;
			public const int TextAppearance_AppCompat_Widget_ActionMode_Title_Inverse = 2131427587;
			public const int TextAppearance_AppCompat_Widget_Button = 2131427588;
			public const int TextAppearance_AppCompat_Widget_Button_Borderless_Colored = 2131427589;
			public const int TextAppearance_AppCompat_Widget_Button_Colored = 2131427590;
			public const int TextAppearance_AppCompat_Widget_Button_Inverse = 2131427591;
			public const int TextAppearance_AppCompat_Widget_DropDownItem = 2131427592;
			public const int TextAppearance_AppCompat_Widget_PopupMenu_Header = 2131427593;
			public const int TextAppearance_AppCompat_Widget_PopupMenu_Large = 2131427594;
			public const int TextAppearance_AppCompat_Widget_PopupMenu_Small = 2131427595;
			public const int TextAppearance_AppCompat_Widget_Switch = 2131427596;
			public const int TextAppearance_AppCompat_Widget_TextView_SpinnerItem = 2131427597;
			public const int TextAppearance_Design_CollapsingToolbar_Expanded = 2131427699;
			public const int TextAppearance_Design_Counter = 2131427700;
			public const int TextAppearance_Design_Counter_Overflow = 2131427701;
			public const int TextAppearance_Design_Error = 2131427702;
			public const int TextAppearance_Design_Hint = 2131427703;
			public const int TextAppearance_Design_Snackbar_Message = 2131427704;
			public const int TextAppearance_Design_Tab = 2131427705;
			/// <summary>
			/// TextAppearance_MediaRouter_PrimaryText holds 2131427328, the smallest value in the
			/// class.
			/// </summary>
			public const int TextAppearance_MediaRouter_PrimaryText = 2131427328;
			public const int TextAppearance_MediaRouter_SecondaryText = 2131427329;
			public const int TextAppearance_MediaRouter_Title = 2131427330;
			/// <summary>
			/// The StatusBar entries take five consecutive values, 2131427387 through 2131427391,
			/// far below the TextAppearance_AppCompat entries listed around them.
			/// </summary>
			public const int TextAppearance_StatusBar_EventContent = 2131427387;
			public const int TextAppearance_StatusBar_EventContent_Info = 2131427388;
			public const int TextAppearance_StatusBar_EventContent_Line2 = 2131427389;
			public const int TextAppearance_StatusBar_EventContent_Time = 2131427390;
			public const int TextAppearance_StatusBar_EventContent_Title = 2131427391;
			public const int TextAppearance_Widget_AppCompat_ExpandedMenu_Item = 2131427598;
			public const int TextAppearance_Widget_AppCompat_Toolbar_Subtitle = 2131427599;
			public const int TextAppearance_Widget_AppCompat_Toolbar_Title = 2131427600;
			/// <summary>
			/// Theme_AppCompat entries run consecutively from 2131427601 to 2131427614 except the
			/// seven DayNight names, which take 2131427347 through 2131427353.
			/// </summary>
			public const int Theme_AppCompat = 2131427601;
			public const int Theme_AppCompat_CompactMenu = 2131427602;
			public const int Theme_AppCompat_DayNight = 2131427347;
			public const int Theme_AppCompat_DayNight_DarkActionBar = 2131427348;
			public const int Theme_AppCompat_DayNight_Dialog = 2131427349;
			public const int Theme_AppCompat_DayNight_Dialog_Alert = 2131427350;
			public const int Theme_AppCompat_DayNight_Dialog_MinWidth = 2131427351;
			public const int Theme_AppCompat_DayNight_DialogWhenLarge = 2131427352;
			public const int Theme_AppCompat_DayNight_NoActionBar = 2131427353;
			public const int Theme_AppCompat_Dialog = 2131427603;
			public const int Theme_AppCompat_Dialog_Alert = 2131427604;
			public const int Theme_AppCompat_Dialog_MinWidth = 2131427605;
			public const int Theme_AppCompat_DialogWhenLarge = 2131427606;
			public const int Theme_AppCompat_Light = 2131427607;
			public const int Theme_AppCompat_Light_DarkActionBar = 2131427608;
			public const int Theme_AppCompat_Light_Dialog = 2131427609;
			public const int Theme_AppCompat_Light_Dialog_Alert = 2131427610;
			public const int Theme_AppCompat_Light_Dialog_MinWidth = 2131427611;
			public const int Theme_AppCompat_Light_DialogWhenLarge = 2131427612;
			public const int Theme_AppCompat_Light_NoActionBar = 2131427613;
			public const int Theme_AppCompat_NoActionBar = 2131427614;
			public const int Theme_Design = 2131427706;
			public const int Theme_Design_BottomSheetDialog = 2131427707;
			public const int Theme_Design_Light = 2131427708;
			public const int Theme_Design_Light_BottomSheetDialog = 2131427709;
			public const int Theme_Design_Light_NoActionBar = 2131427710;
			public const int Theme_Design_NoActionBar = 2131427711;
			public const int Theme_MediaRouter = 2131427331;
			public const int Theme_MediaRouter_Light = 2131427332;
			public const int Theme_MediaRouter_Light_DarkControlPanel = 2131427333;
			public const int Theme_MediaRouter_LightControlPanel = 2131427334;
			/// <summary>
			/// ThemeOverlay_AppCompat entries occupy 2131427615 through 2131427621, directly after
			/// Theme_AppCompat_NoActionBar at 2131427614, while the two ThemeOverlay_MediaRouter
			/// names sit at 2131427335 and 2131427336.
			/// </summary>
			public const int ThemeOverlay_AppCompat = 2131427615;
			public const int ThemeOverlay_AppCompat_ActionBar = 2131427616;
			public const int ThemeOverlay_AppCompat_Dark = 2131427617;
			public const int ThemeOverlay_AppCompat_Dark_ActionBar = 2131427618;
			public const int ThemeOverlay_AppCompat_Dialog = 2131427619;
			public const int ThemeOverlay_AppCompat_Dialog_Alert = 2131427620;
			public const int ThemeOverlay_AppCompat_Light = 2131427621;
			public const int ThemeOverlay_MediaRouter_Dark = 2131427335;
			public const int ThemeOverlay_MediaRouter_Light = 2131427336;
			/// <summary>
			/// Widget_AppCompat entries run consecutively from 2131427622 to 2131427693 apart from
			/// NotificationActionContainer and NotificationActionText, which hold 2131427487 and
			/// 2131427488.
			/// </summary>
			public const int Widget_AppCompat_ActionBar = 2131427622;
			public const int Widget_AppCompat_ActionBar_Solid = 2131427623;
			public const int Widget_AppCompat_ActionBar_TabBar = 2131427624;
			public const int Widget_AppCompat_ActionBar_TabText = 2131427625;
			public const int Widget_AppCompat_ActionBar_TabView = 2131427626;
			public const int Widget_AppCompat_ActionButton = 2131427627;
			public const int Widget_AppCompat_ActionButton_CloseMode = 2131427628;
			public const int Widget_AppCompat_ActionButton_Overflow = 2131427629;
			public const int Widget_AppCompat_ActionMode = 2131427630;
			public const int Widget_AppCompat_ActivityChooserView = 2131427631;
			public const int Widget_AppCompat_AutoCompleteTextView = 2131427632;
			public const int Widget_AppCompat_Button = 2131427633;
			public const int Widget_AppCompat_Button_Borderless = 2131427634;
			public const int Widget_AppCompat_Button_Borderless_Colored = 2131427635;
			public const int Widget_AppCompat_Button_ButtonBar_AlertDialog = 2131427636;
			public const int Widget_AppCompat_Button_Colored = 2131427637;
			public const int Widget_AppCompat_Button_Small = 2131427638;
			public const int Widget_AppCompat_ButtonBar = 2131427639;
			public const int Widget_AppCompat_ButtonBar_AlertDialog = 2131427640;
			public const int Widget_AppCompat_CompoundButton_CheckBox = 2131427641;
			public const int Widget_AppCompat_CompoundButton_RadioButton = 2131427642;
			public const int Widget_AppCompat_CompoundButton_Switch = 2131427643;
			public const int Widget_AppCompat_DrawerArrowToggle = 2131427644;
			public const int Widget_AppCompat_DropDownItem_Spinner = 2131427645;
			public const int Widget_AppCompat_EditText = 2131427646;
			public const int Widget_AppCompat_ImageButton = 2131427647;
			public const int Widget_AppCompat_Light_ActionBar = 2131427648;
			public const int Widget_AppCompat_Light_ActionBar_Solid = 2131427649;
			public const int Widget_AppCompat_Light_ActionBar_Solid_Inverse = 2131427650;
			public const int Widget_AppCompat_Light_ActionBar_TabBar = 2131427651;
			public const int Widget_AppCompat_Light_ActionBar_TabBar_Inverse = 2131427652;
			public const int Widget_AppCompat_Light_ActionBar_TabText = 2131427653;
			public const int Widget_AppCompat_Light_ActionBar_TabText_Inverse = 2131427654;
			public const int Widget_AppCompat_Light_ActionBar_TabView = 2131427655;
			public const int Widget_AppCompat_Light_ActionBar_TabView_Inverse = 2131427656;
			public const int Widget_AppCompat_Light_ActionButton = 2131427657;
			public const int Widget_AppCompat_Light_ActionButton_CloseMode = 2131427658;
			public const int Widget_AppCompat_Light_ActionButton_Overflow = 2131427659;
			public const int Widget_AppCompat_Light_ActionMode_Inverse = 2131427660;
			public const int Widget_AppCompat_Light_ActivityChooserView = 2131427661;
			public const int Widget_AppCompat_Light_AutoCompleteTextView = 2131427662;
			public const int Widget_AppCompat_Light_DropDownItem_Spinner = 2131427663;
			public const int Widget_AppCompat_Light_ListPopupWindow = 2131427664;
			public const int Widget_AppCompat_Light_ListView_DropDown = 2131427665;
			public const int Widget_AppCompat_Light_PopupMenu = 2131427666;
			public const int Widget_AppCompat_Light_PopupMenu_Overflow = 2131427667;
			public const int Widget_AppCompat_Light_SearchView = 2131427668;
			public const int Widget_AppCompat_Light_Spinner_DropDown_ActionBar = 2131427669;
			public const int Widget_AppCompat_ListMenuView = 2131427670;
			public const int Widget_AppCompat_ListPopupWindow = 2131427671;
			public const int Widget_AppCompat_ListView = 2131427672;
			public const int Widget_AppCompat_ListView_DropDown = 2131427673;
			public const int Widget_AppCompat_ListView_Menu = 2131427674;
			public const int Widget_AppCompat_NotificationActionContainer = 2131427487;
			public const int Widget_AppCompat_NotificationActionText = 2131427488;
			public const int Widget_AppCompat_PopupMenu = 2131427675;
			public const int Widget_AppCompat_PopupMenu_Overflow = 2131427676;
			public const int Widget_AppCompat_PopupWindow = 2131427677;
			public const int Widget_AppCompat_ProgressBar = 2131427678;
			public const int Widget_AppCompat_ProgressBar_Horizontal = 2131427679;
			public const int Widget_AppCompat_RatingBar = 2131427680;
			public const int Widget_AppCompat_RatingBar_Indicator = 2131427681;
			public const int Widget_AppCompat_RatingBar_Small = 2131427682;
			public const int Widget_AppCompat_SearchView = 2131427683;
			public const int Widget_AppCompat_SearchView_ActionBar = 2131427684;
			public const int Widget_AppCompat_SeekBar = 2131427685;
			public const int Widget_AppCompat_SeekBar_Discrete = 2131427686;
			public const int Widget_AppCompat_Spinner = 2131427687;
			public const int Widget_AppCompat_Spinner_DropDown = 2131427688;
			public const int Widget_AppCompat_Spinner_DropDown_ActionBar = 2131427689;
			public const int Widget_AppCompat_Spinner_Underlined = 2131427690;
			public const int Widget_AppCompat_TextView_SpinnerItem = 2131427691;
			public const int Widget_AppCompat_Toolbar = 2131427692;
			public const int Widget_AppCompat_Toolbar_Button_Navigation = 2131427693;
			/// <summary>
			/// Widget_Design_AppBarLayout at 2131427695 is one above Widget_Design_TabLayout at
			/// 2131427694, although TabLayout is listed later; these two open the Design block.
			/// </summary>
			public const int Widget_Design_AppBarLayout = 2131427695;
			public const int Widget_Design_BottomNavigationView = 2131427712;
			public const int Widget_Design_BottomSheet_Modal = 2131427713;
			public const int Widget_Design_CollapsingToolbar = 2131427714;
			public const int Widget_Design_CoordinatorLayout = 2131427715;
			public const int Widget_Design_FloatingActionButton = 2131427716;
			public const int Widget_Design_NavigationView = 2131427717;
			public const int Widget_Design_ScrimInsetsFrameLayout = 2131427718;
			public const int Widget_Design_Snackbar = 2131427719;
			public const int Widget_Design_TabLayout = 2131427694;
			public const int Widget_Design_TextInputLayout = 2131427720;
			/// <summary>
			/// The two Widget_MediaRouter button entries hold 2131427337 and 2131427338, the last
			/// values of the MediaRouter block, just below CardView at 2131427339.
			/// </summary>
			public const int Widget_MediaRouter_Light_MediaRouteButton = 2131427337;
			public const int Widget_MediaRouter_MediaRouteButton = 2131427338;

			/// <summary>
			/// Since every member above is const, reading one compiles to its literal and does not
			/// trigger this static constructor; with an explicit static constructor it runs once,
			/// on the first access to a non-const static member or the first instance creation, and
			/// the constants keep their compiled values whatever it does.
			/// </summary>
			static Style() {
				// The global:: qualifier starts the lookup at the root namespace, so a namespace
				// or type named Android inside VelreRex.Droid cannot shadow Android.Runtime here.
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			/// <summary>
			/// As the only instance constructor and private, it stops code outside Style from
			/// creating instances and keeps the compiler from adding a public default one, so the
			/// members are reached through the type name.
			/// </summary>
			private Style() {
			}
		}
	}
}
