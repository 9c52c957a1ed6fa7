#pragma warning disable 1591

namespace VelreRex.Droid {
    public partial class Resource {
        
        public partial class Drawable {
            
            static Drawable() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Drawable() {
            }
        }
        
        public class Id {
            
            // aapt resource value: 0x7f0800a7
            public const int action0 = 2131230887;
            
            // aapt resource value: 0x7f080064
            public const int action_bar = 2131230820;
            
            // aapt resource value: 0x7f080001
            public const int action_bar_activity_content = 2131230721;
            
            // aapt resource value: 0x7f080063
            public const int action_bar_container = 2131230819;
            
            // aapt resource value: 0x7f08005f
            public const int action_bar_root = 2131230815;
            
            // aapt resource value: 0x7f080002
            public const int action_bar_spinner = 2131230722;
            
            // aapt resource value: 0x7f080042
            public const int action_bar_subtitle = 2131230786;
            
            // aapt resource value: 0x7f080041
            public const int action_bar_title = 2131230785;
            
            // aapt resource value: 0x7f0800a4
            public const int action_container = 2131230884;
            
            // aapt resource value: 0x7f080065
            public const int action_context_bar = 2131230821;
            
            // aapt resource value: 0x7f0800ab
            public const int action_divider = 2131230891;
            
            // aapt resource value: 0x7f0800a5
            public const int action_image = 2131230885;
            
            // aapt resource value: 0x7f080003
            public const int action_menu_divider = 2131230723;
            
            // aapt resource value: 0x7f080004
            public const int action_menu_presenter = 2131230724;
            
            // aapt resource value: 0x7f080061
            public const int action_mode_bar = 2131230817;
            
            // aapt resource value: 0x7f080060
            public const int action_mode_bar_stub = 2131230816;
            
            // aapt resource value: 0x7f080043
            public const int action_mode_close_button = 2131230787;
            
            // aapt resource value: 0x7f0800a6
            public const int action_text = 2131230886;
            
            // aapt resource value: 0x7f0800b4
            public const int actions = 2131230900;
            
            // aapt resource value: 0x7f080044
            public const int activity_chooser_view_content = 2131230788;
            
            // aapt resource value: 0x7f08001e
            public const int @add = 2131230750;
            
            // aapt resource value: 0x7f080058
            public const int alertTitle = 2131230808;
            
            // aapt resource value: 0x7f08003d
            public const int all = 2131230781;
            
            // aapt resource value: 0x7f080023
            public const int always = 2131230755;
            
            // aapt resource value: 0x7f08002f
            public const int auto = 2131230767;
            
            // aapt resource value: 0x7f080020
            public const int beginning = 2131230752;
            
            // aapt resource value: 0x7f080028
            public const int bottom = 2131230760;
            
            // aapt resource value: 0x7f08004b
            public const int buttonPanel = 2131230795;
            
            // aapt resource value: 0x7f0800a8
            public const int cancel_action = 2131230888;
            
            // aapt resource value: 0x7f080030
            public const int center = 2131230768;
            
            // aapt resource value: 0x7f080031
            public const int center_horizontal = 2131230769;
            
            // aapt resource value: 0x7f080032
            public const int center_vertical = 2131230770;
            
            // aapt resource value: 0x7f08005b
            public const int checkbox = 2131230811;
            
            // aapt resource value: 0x7f0800b0
            public const int chronometer = 2131230896;
            
            // aapt resource value: 0x7f080039
            public const int clip_horizontal = 2131230777;
            
            // aapt resource value: 0x7f08003a
            public const int clip_vertical = 2131230778;
            
            // aapt resource value: 0x7f080024
            public const int collapseActionView = 2131230756;
            
            // aapt resource value: 0x7f080076
            public const int container = 2131230838;
            
            // aapt resource value: 0x7f08004e
            public const int contentPanel = 2131230798;
            
            // aapt resource value: 0x7f080077
            public const int coordinator = 2131230839;
            
            // aapt resource value: 0x7f080055
            public const int custom = 2131230805;
            
            // aapt resource value: 0x7f080054
            public const int customPanel = 2131230804;
            
            // aapt resource value: 0x7f080062
            public const int decor_content_parent = 2131230818;
            
            // aapt resource value: 0x7f080047
            public const int default_activity_button = 2131230791;
            
            // aapt resource value: 0x7f080079
            public const int design_bottom_sheet = 2131230841;
            
            // aapt resource value: 0x7f080080
            public const int design_menu_item_action_area = 2131230848;
            
            // aapt resource value: 0x7f08007f
            public const int design_menu_item_action_area_stub = 2131230847;
            
            // aapt resource value: 0x7f08007e
            public const int design_menu_item_text = 2131230846;
            
            // aapt resource value: 0x7f08007d
            public const int design_navigation_view = 2131230845;
            
            // aapt resource value: 0x7f080012
            public const int disableHome = 2131230738;
            
            // aapt resource value: 0x7f080066
            public const int edit_query = 2131230822;
            
            // aapt resource value: 0x7f080083
            public const int eightsegment = 2131230851;
            
            // aapt resource value: 0x7f080021
            public const int end = 2131230753;
            
            // aapt resource value: 0x7f0800ba
            public const int end_padder = 2131230906;
            
            // aapt resource value: 0x7f08002a
            public const int enterAlways = 2131230762;
            
            // aapt resource value: 0x7f08002b
            public const int enterAlwaysCollapsed = 2131230763;
            
            // aapt resource value: 0x7f08002c
            public const int exitUntilCollapsed = 2131230764;
            
            // aapt resource value: 0x7f080045
            public const int expand_activities_button = 2131230789;
            
            // aapt resource value: 0x7f08005a
            public const int expanded_menu = 2131230810;
            
            // aapt resource value: 0x7f08003b
            public const int fill = 2131230779;
            
            // aapt resource value: 0x7f08003c
            public const int fill_horizontal = 2131230780;
            
            // aapt resource value: 0x7f080033
            public const int fill_vertical = 2131230771;
            
            // aapt resource value: 0x7f08003f
            public const int @fixed = 2131230783;
            
            // aapt resource value: 0x7f080084
            public const int fourteensegment = 2131230852;
            
            // aapt resource value: 0x7f080005
            public const int home = 2131230725;
            
            // aapt resource value: 0x7f080013
            public const int homeAsUp = 2131230739;
            
            // aapt resource value: 0x7f080049
            public const int icon = 2131230793;
            
            // aapt resource value: 0x7f0800b5
            public const int icon_group = 2131230901;
            
            // aapt resource value: 0x7f080025
            public const int ifRoom = 2131230757;
            
            // aapt resource value: 0x7f080046
            public const int image = 2131230790;
            
            // aapt resource value: 0x7f0800b1
            public const int info = 2131230897;
            
            // aapt resource value: 0x7f080000
            public const int item_touch_helper_previous_elevation = 2131230720;
            
            // aapt resource value: 0x7f080075
            public const int largeLabel = 2131230837;
            
            // aapt resource value: 0x7f080034
            public const int left = 2131230772;
            
            // aapt resource value: 0x7f0800b6
            public const int line1 = 2131230902;
            
            // aapt resource value: 0x7f0800b8
            public const int line3 = 2131230904;
            
            // aapt resource value: 0x7f08000f
            public const int listMode = 2131230735;
            
            // aapt resource value: 0x7f080048
            public const int list_item = 2131230792;
            
            // aapt resource value: 0x7f080088
            public const int loadingImage = 2131230856;
            
            // aapt resource value: 0x7f080086
            public const int loadingProgressBar = 2131230854;
            
            // aapt resource value: 0x7f080089
            public const int loadingProgressWheel = 2131230857;
            
            // aapt resource value: 0x7f0800bf
            public const int masked = 2131230911;
            
            // aapt resource value: 0x7f0800aa
            public const int media_actions = 2131230890;
            
            // aapt resource value: 0x7f080022
            public const int middle = 2131230754;
            
            // aapt resource value: 0x7f08003e
            public const int mini = 2131230782;
            
            // aapt resource value: 0x7f080096
            public const int mr_art = 2131230870;
            
            // aapt resource value: 0x7f08008b
            public const int mr_chooser_list = 2131230859;
            
            // aapt resource value: 0x7f08008e
            public const int mr_chooser_route_desc = 2131230862;
            
            // aapt resource value: 0x7f08008c
            public const int mr_chooser_route_icon = 2131230860;
            
            // aapt resource value: 0x7f08008d
            public const int mr_chooser_route_name = 2131230861;
            
            // aapt resource value: 0x7f08008a
            public const int mr_chooser_title = 2131230858;
            
            // aapt resource value: 0x7f080093
            public const int mr_close = 2131230867;
            
            // aapt resource value: 0x7f080099
            public const int mr_control_divider = 2131230873;
            
            // aapt resource value: 0x7f08009f
            public const int mr_control_playback_ctrl = 2131230879;
            
            // aapt resource value: 0x7f0800a2
            public const int mr_control_subtitle = 2131230882;
            
            // aapt resource value: 0x7f0800a1
            public const int mr_control_title = 2131230881;
            
            // aapt resource value: 0x7f0800a0
            public const int mr_control_title_container = 2131230880;
            
            // aapt resource value: 0x7f080094
            public const int mr_custom_control = 2131230868;
            
            // aapt resource value: 0x7f080095
            public const int mr_default_control = 2131230869;
            
            // aapt resource value: 0x7f080090
            public const int mr_dialog_area = 2131230864;
            
            // aapt resource value: 0x7f08008f
            public const int mr_expandable_area = 2131230863;
            
            // aapt resource value: 0x7f0800a3
            public const int mr_group_expand_collapse = 2131230883;
            
            // aapt resource value: 0x7f080097
            public const int mr_media_main_control = 2131230871;
            
            // aapt resource value: 0x7f080092
            public const int mr_name = 2131230866;
            
            // aapt resource value: 0x7f080098
            public const int mr_playback_control = 2131230872;
            
            // aapt resource value: 0x7f080091
            public const int mr_title_bar = 2131230865;
            
            // aapt resource value: 0x7f08009a
            public const int mr_volume_control = 2131230874;
            
            // aapt resource value: 0x7f08009b
            public const int mr_volume_group_list = 2131230875;
            
            // aapt resource value: 0x7f08009d
            public const int mr_volume_item_icon = 2131230877;
            
            // aapt resource value: 0x7f08009e
            public const int mr_volume_slider = 2131230878;
            
            // aapt resource value: 0x7f080019
            public const int multiply = 2131230745;
            
            // aapt resource value: 0x7f08007c
            public const int navigation_header_container = 2131230844;
            
            // aapt resource value: 0x7f080026
            public const int never = 2131230758;
            
            // aapt resource value: 0x7f080014
            public const int none = 2131230740;
            
            // aapt resource value: 0x7f080010
            public const int normal = 2131230736;
            
            // aapt resource value: 0x7f0800b3
            public const int notification_background = 2131230899;
            
            // aapt resource value: 0x7f0800ad
            public const int notification_main_column = 2131230893;
            
            // aapt resource value: 0x7f0800ac
            public const int notification_main_column_container = 2131230892;
            
            // aapt resource value: 0x7f080037
            public const int parallax = 2131230775;
            
            // aapt resource value: 0x7f08004d
            public const int parentPanel = 2131230797;
            
            // aapt resource value: 0x7f080038
            public const int pin = 2131230776;
            
            // aapt resource value: 0x7f080006
            public const int progress_circular = 2131230726;
            
            // aapt resource value: 0x7f080007
            public const int progress_horizontal = 2131230727;
            
            // aapt resource value: 0x7f08005d
            public const int radio = 2131230813;
            
            // aapt resource value: 0x7f080035
            public const int right = 2131230773;
            
            // aapt resource value: 0x7f0800b2
            public const int right_icon = 2131230898;
            
            // aapt resource value: 0x7f0800ae
            public const int right_side = 2131230894;
            
            // aapt resource value: 0x7f080073
            public const int rootLayout = 2131230835;
            
            // aapt resource value: 0x7f08001a
            public const int screen = 2131230746;
            
            // aapt resource value: 0x7f08002d
            public const int scroll = 2131230765;
            
            // aapt resource value: 0x7f080053
            public const int scrollIndicatorDown = 2131230803;
            
            // aapt resource value: 0x7f08004f
            public const int scrollIndicatorUp = 2131230799;
            
            // aapt resource value: 0x7f080050
            public const int scrollView = 2131230800;
            
            // aapt resource value: 0x7f080040
            public const int scrollable = 2131230784;
            
            // aapt resource value: 0x7f080068
            public const int search_badge = 2131230824;
            
            // aapt resource value: 0x7f080067
            public const int search_bar = 2131230823;
            
            // aapt resource value: 0x7f080069
            public const int search_button = 2131230825;
            
            // aapt resource value: 0x7f08006e
            public const int search_close_btn = 2131230830;
            
            // aapt resource value: 0x7f08006a
            public const int search_edit_frame = 2131230826;
            
            // aapt resource value: 0x7f080070
            public const int search_go_btn = 2131230832;
            
            // aapt resource value: 0x7f08006b
            public const int search_mag_icon = 2131230827;
            
            // aapt resource value: 0x7f08006c
            public const int search_plate = 2131230828;
            
            // aapt resource value: 0x7f08006d
            public const int search_src_text = 2131230829;
            
            // aapt resource value: 0x7f080071
            public const int search_voice_btn = 2131230833;
            
            // aapt resource value: 0x7f080072
            public const int select_dialog_listview = 2131230834;
            
            // aapt resource value: 0x7f080082
            public const int sevensegment = 2131230850;
            
            // aapt resource value: 0x7f08005c
            public const int shortcut = 2131230812;
            
            // aapt resource value: 0x7f080015
            public const int showCustom = 2131230741;
            
            // aapt resource value: 0x7f080016
            public const int showHome = 2131230742;
            
            // aapt resource value: 0x7f080017
            public const int showTitle = 2131230743;
            
            // aapt resource value: 0x7f080085
            public const int sixteensegment = 2131230853;
            
            // aapt resource value: 0x7f0800bb
            public const int sliding_tabs = 2131230907;
            
            // aapt resource value: 0x7f080074
            public const int smallLabel = 2131230836;
            
            // aapt resource value: 0x7f08007b
            public const int snackbar_action = 2131230843;
            
            // aapt resource value: 0x7f08007a
            public const int snackbar_text = 2131230842;
            
            // aapt resource value: 0x7f08002e
            public const int snap = 2131230766;
            
            // aapt resource value: 0x7f08004c
            public const int spacer = 2131230796;
            
            // aapt resource value: 0x7f080008
            public const int split_action_bar = 2131230728;
            
            // aapt resource value: 0x7f08001b
            public const int src_atop = 2131230747;
            
            // aapt resource value: 0x7f08001c
            public const int src_in = 2131230748;
            
            // aapt resource value: 0x7f08001d
            public const int src_over = 2131230749;
            
            // aapt resource value: 0x7f080036
            public const int start = 2131230774;
            
            // aapt resource value: 0x7f0800a9
            public const int status_bar_latest_event_content = 2131230889;
            
            // aapt resource value: 0x7f08005e
            public const int submenuarrow = 2131230814;
            
            // aapt resource value: 0x7f08006f
            public const int submit_area = 2131230831;
            
            // aapt resource value: 0x7f080011
            public const int tabMode = 2131230737;
            
            // aapt resource value: 0x7f0800b9
            public const int text = 2131230905;
            
            // aapt resource value: 0x7f0800b7
            public const int text2 = 2131230903;
            
            // aapt resource value: 0x7f080052
            public const int textSpacerNoButtons = 2131230802;
            
            // aapt resource value: 0x7f080051
            public const int textSpacerNoTitle = 2131230801;
            
            // aapt resource value: 0x7f080087
            public const int textViewStatus = 2131230855;
            
            // aapt resource value: 0x7f080081
            public const int text_input_password_toggle = 2131230849;
            
            // aapt resource value: 0x7f08000c
            public const int textinput_counter = 2131230732;
            
            // aapt resource value: 0x7f08000d
            public const int textinput_error = 2131230733;
            
            // aapt resource value: 0x7f0800af
            public const int time = 2131230895;
            
            // aapt resource value: 0x7f08004a
            public const int title = 2131230794;
            
            // aapt resource value: 0x7f080059
            public const int titleDividerNoCustom = 2131230809;
            
            // aapt resource value: 0x7f080057
            public const int title_template = 2131230807;
            
            // aapt resource value: 0x7f0800bc
            public const int toolbar = 2131230908;
            
            // aapt resource value: 0x7f080029
            public const int top = 2131230761;
            
            // aapt resource value: 0x7f080056
            public const int topPanel = 2131230806;
            
            // aapt resource value: 0x7f080078
            public const int touch_outside = 2131230840;
            
            // aapt resource value: 0x7f08000a
            public const int transition_current_scene = 2131230730;
            
            // aapt resource value: 0x7f08000b
            public const int transition_scene_layoutid_cache = 2131230731;
            
            // aapt resource value: 0x7f080009
            public const int up = 2131230729;
            
            // aapt resource value: 0x7f080018
            public const int useLogo = 2131230744;
            
            // aapt resource value: 0x7f08000e
            public const int view_offset_helper = 2131230734;
            
            // aapt resource value: 0x7f0800be
            public const int visible = 2131230910;
            
            // aapt resource value: 0x7f08009c
            public const int volume_item_container = 2131230876;
            
            // aapt resource value: 0x7f0800bd
            public const int webview = 2131230909;
            
            // aapt resource value: 0x7f080027
            public const int withText = 2131230759;
            
            // aapt resource value: 0x7f08001f
            public const int wrap_content = 2131230751;
            
            static Id() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Id() {
            }
        }
        
        public class Integer {
            
            // aapt resource value: 0x7f0a0003
            public const int abc_config_activityDefaultDur = 2131361795;
            
            // aapt resource value: 0x7f0a0004
            public const int abc_config_activityShortDur = 2131361796;
            
            // aapt resource value: 0x7f0a0008
            public const int app_bar_elevation_anim_duration = 2131361800;
            
            // aapt resource value: 0x7f0a0009
            public const int bottom_sheet_slide_duration = 2131361801;
            
            // aapt resource value: 0x7f0a0005
            public const int cancel_button_image_alpha = 2131361797;
            
            // aapt resource value: 0x7f0a0007
            public const int design_snackbar_text_max_lines = 2131361799;
            
            // aapt resource value: 0x7f0a000a
            public const int hide_password_duration = 2131361802;
            
            // aapt resource value: 0x7f0a0000
            public const int mr_controller_volume_group_list_animation_duration_ms = 2131361792;
            
            // aapt resource value: 0x7f0a0001
            public const int mr_controller_volume_group_list_fade_in_duration_ms = 2131361793;
            
            // aapt resource value: 0x7f0a0002
            public const int mr_controller_volume_group_list_fade_out_duration_ms = 2131361794;
            
            // aapt resource value: 0x7f0a000b
            public const int show_password_duration = 2131361803;
            
            // aapt resource value: 0x7f0a0006
            public const int status_bar_notification_info_maxnum = 2131361798;
            
            static Integer() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Integer() {
            }
        }
        
        public class Interpolator {
            
            // aapt resource value: 0x7f060000
            public const int mr_fast_out_slow_in = 2131099648;
            
            // aapt resource value: 0x7f060001
            public const int mr_linear_out_slow_in = 2131099649;
            
            static Interpolator() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Interpolator() {
            }
        }
        
        public class Layout {
            
            // aapt resource value: 0x7f030000
            public const int abc_action_bar_title_item = 2130903040;
            
            // aapt resource value: 0x7f030001
            public const int abc_action_bar_up_container = 2130903041;
            
            // aapt resource value: 0x7f030002
            public const int abc_action_bar_view_list_nav_layout = 2130903042;
            
            // aapt resource value: 0x7f030003
            public const int abc_action_menu_item_layout = 2130903043;
            
            // aapt resource value: 0x7f030004
            public const int abc_action_menu_layout = 2130903044;
            
            // aapt resource value: 0x7f030005
            public const int abc_action_mode_bar = 2130903045;
            
            // aapt resource value: 0x7f030006
            public const int abc_action_mode_close_item_material = 2130903046;
            
            // aapt resource value: 0x7f030007
            public const int abc_activity_chooser_view = 2130903047;
            
            // aapt resource value: 0x7f030008
            public const int abc_activity_chooser_view_list_item = 2130903048;
            
            // aapt resource value: 0x7f030009
            public const int abc_alert_dialog_button_bar_material = 2130903049;
            
            // aapt resource value: 0x7f03000a
            public const int abc_alert_dialog_material = 2130903050;
            
            // aapt resource value: 0x7f03000b
            public const int abc_alert_dialog_title_material = 2130903051;
            
            // aapt resource value: 0x7f03000c
            public const int abc_dialog_title_material = 2130903052;
            
            // aapt resource value: 0x7f03000d
            public const int abc_expanded_menu_layout = 2130903053;
            
            // aapt resource value: 0x7f03000e
            public const int abc_list_menu_item_checkbox = 2130903054;
            
            // aapt resource value: 0x7f03000f
            public const int abc_list_menu_item_icon = 2130903055;
            
            // aapt resource value: 0x7f030010
            public const int abc_list_menu_item_layout = 2130903056;
            
            // aapt resource value: 0x7f030011
            public const int abc_list_menu_item_radio = 2130903057;
            
            // aapt resource value: 0x7f030012
            public const int abc_popup_menu_header_item_layout = 2130903058;
            
            // aapt resource value: 0x7f030013
            public const int abc_popup_menu_item_layout = 2130903059;
            
            // aapt resource value: 0x7f030014
            public const int abc_screen_content_include = 2130903060;
            
            // aapt resource value: 0x7f030015
            public const int abc_screen_simple = 2130903061;
            
            // aapt resource value: 0x7f030016
            public const int abc_screen_simple_overlay_action_mode = 2130903062;
            
            // aapt resource value: 0x7f030017
            public const int abc_screen_toolbar = 2130903063;
            
            // aapt resource value: 0x7f030018
            public const int abc_search_dropdown_item_icons_2line = 2130903064;
            
            // aapt resource value: 0x7f030019
            public const int abc_search_view = 2130903065;
            
            // aapt resource value: 0x7f03001a
            public const int abc_select_dialog_material = 2130903066;
            
            // aapt resource value: 0x7f03001b
            public const int circulargauge_layout = 2130903067;
            
            // aapt resource value: 0x7f03001c
            public const int design_bottom_navigation_item = 2130903068;
            
            // aapt resource value: 0x7f03001d
            public const int design_bottom_sheet_dialog = 2130903069;
            
            // aapt resource value: 0x7f03001e
            public const int design_layout_snackbar = 2130903070;
            
            // aapt resource value: 0x7f03001f
            public const int design_layout_snackbar_include = 2130903071;
            
            // aapt resource value: 0x7f030020
            public const int design_layout_tab_icon = 2130903072;
            
            // aapt resource value: 0x7f030021
            public const int design_layout_tab_text = 2130903073;
            
            // aapt resource value: 0x7f030022
            public const int design_menu_item_action_area = 2130903074;
            
            // aapt resource value: 0x7f030023
            public const int design_navigation_item = 2130903075;
            
            // aapt resource value: 0x7f030024
            public const int design_navigation_item_header = 2130903076;
            
            // aapt resource value: 0x7f030025
            public const int design_navigation_item_separator = 2130903077;
            
            // aapt resource value: 0x7f030026
            public const int design_navigation_item_subheader = 2130903078;
            
            // aapt resource value: 0x7f030027
            public const int design_navigation_menu = 2130903079;
            
            // aapt resource value: 0x7f030028
            public const int design_navigation_menu_item = 2130903080;
            
            // aapt resource value: 0x7f030029
            public const int design_text_input_password_icon = 2130903081;
            
            // aapt resource value: 0x7f03002a
            public const int digitalgauge_layout = 2130903082;
            
            // aapt resource value: 0x7f03002b
            public const int layout_carousel = 2130903083;
            
            // aapt resource value: 0x7f03002c
            public const int loading = 2130903084;
            
            // aapt resource value: 0x7f03002d
            public const int loadingimage = 2130903085;
            
            // aapt resource value: 0x7f03002e
            public const int loadingprogress = 2130903086;
            
            // aapt resource value: 0x7f03002f
            public const int mr_chooser_dialog = 2130903087;
            
            // aapt resource value: 0x7f030030
            public const int mr_chooser_list_item = 2130903088;
            
            // aapt resource value: 0x7f030031
            public const int mr_controller_material_dialog_b = 2130903089;
            
            // aapt resource value: 0x7f030032
            public const int mr_controller_volume_item = 2130903090;
            
            // aapt resource value: 0x7f030033
            public const int mr_playback_control = 2130903091;
            
            // aapt resource value: 0x7f030034
            public const int mr_volume_control = 2130903092;
            
            // aapt resource value: 0x7f030035
            public const int notification_action = 2130903093;
            
            // aapt resource value: 0x7f030036
            public const int notification_action_tombstone = 2130903094;
            
            // aapt resource value: 0x7f030037
            public const int notification_media_action = 2130903095;
            
            // aapt resource value: 0x7f030038
            public const int notification_media_cancel_action = 2130903096;
            
            // aapt resource value: 0x7f030039
            public const int notification_template_big_media = 2130903097;
            
            // aapt resource value: 0x7f03003a
            public const int notification_template_big_media_custom = 2130903098;
            
            // aapt resource value: 0x7f03003b
            public const int notification_template_big_media_narrow = 2130903099;
            
            // aapt resource value: 0x7f03003c
            public const int notification_template_big_media_narrow_custom = 2130903100;
            
            // aapt resource value: 0x7f03003d
            public const int notification_template_custom_big = 2130903101;
            
            // aapt resource value: 0x7f03003e
            public const int notification_template_icon_group = 2130903102;
            
            // aapt resource value: 0x7f03003f
            public const int notification_template_lines_media = 2130903103;
            
            // aapt resource value: 0x7f030040
            public const int notification_template_media = 2130903104;
            
            // aapt resource value: 0x7f030041
            public const int notification_template_media_custom = 2130903105;
            
            // aapt resource value: 0x7f030042
            public const int notification_template_part_chronometer = 2130903106;
            
            // aapt resource value: 0x7f030043
            public const int notification_template_part_time = 2130903107;
            
            // aapt resource value: 0x7f030044
            public const int SegmentedControl = 2130903108;
            
            // aapt resource value: 0x7f030045
            public const int select_dialog_item_material = 2130903109;
            
            // aapt resource value: 0x7f030046
            public const int select_dialog_multichoice_material = 2130903110;
            
            // aapt resource value: 0x7f030047
            public const int select_dialog_singlechoice_material = 2130903111;
            
            // aapt resource value: 0x7f030048
            public const int support_simple_spinner_dropdown_item = 2130903112;
            
            // aapt resource value: 0x7f030049
            public const int Tabbar = 2130903113;
            
            // aapt resource value: 0x7f03004a
            public const int Toolbar = 2130903114;
            
            // aapt resource value: 0x7f03004b
            public const int VIdeoWebView = 2130903115;
            
            static Layout() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Layout() {
            }
        }
        
        public class String {
            
            // aapt resource value: 0x7f09003f
            public const int ApplicationName = 2131296319;
            
            // aapt resource value: 0x7f09003e
            public const int Hello = 2131296318;
            
            // aapt resource value: 0x7f090015
            public const int abc_action_bar_home_description = 2131296277;
            
            // aapt resource value: 0x7f090016
            public const int abc_action_bar_home_description_format = 2131296278;
            
            // aapt resource value: 0x7f090017
            public const int abc_action_bar_home_subtitle_description_format = 2131296279;
            
            // aapt resource value: 0x7f090018
            public const int abc_action_bar_up_description = 2131296280;
            
            // aapt resource value: 0x7f090019
            public const int abc_action_menu_overflow_description = 2131296281;
            
            // aapt resource value: 0x7f09001a
            public const int abc_action_mode_done = 2131296282;
            
            // aapt resource value: 0x7f09001b
            public const int abc_activity_chooser_view_see_all = 2131296283;
            
            // aapt resource value: 0x7f09001c
            public const int abc_activitychooserview_choose_application = 2131296284;
            
            // aapt resource value: 0x7f09001d
            public const int abc_capital_off = 2131296285;
            
            // aapt resource value: 0x7f09001e
            public const int abc_capital_on = 2131296286;
            
            // aapt resource value: 0x7f09002a
            public const int abc_font_family_body_1_material = 2131296298;
            
            // aapt resource value: 0x7f09002b
            public const int abc_font_family_body_2_material = 2131296299;
            
            // aapt resource value: 0x7f09002c
            public const int abc_font_family_button_material = 2131296300;
            
            // aapt resource value: 0x7f09002d
            public const int abc_font_family_caption_material = 2131296301;
            
            // aapt resource value: 0x7f09002e
            public const int abc_font_family_display_1_material = 2131296302;
            
            // aapt resource value: 0x7f09002f
            public const int abc_font_family_display_2_material = 2131296303;
            
            // aapt resource value: 0x7f090030
            public const int abc_font_family_display_3_material = 2131296304;
            
            // aapt resource value: 0x7f090031
            public const int abc_font_family_display_4_material = 2131296305;
            
            // aapt resource value: 0x7f090032
            public const int abc_font_family_headline_material = 2131296306;
            
            // aapt resource value: 0x7f090033
            public const int abc_font_family_menu_material = 2131296307;
            
            // aapt resource value: 0x7f090034
            public const int abc_font_family_subhead_material = 2131296308;
            
            // aapt resource value: 0x7f090035
            public const int abc_font_family_title_material = 2131296309;
            
            // aapt resource value: 0x7f09001f
            public const int abc_search_hint = 2131296287;
            
            // aapt resource value: 0x7f090020
            public const int abc_searchview_description_clear = 2131296288;
            
            // aapt resource value: 0x7f090021
            public const int abc_searchview_description_query = 2131296289;
            
            // aapt resource value: 0x7f090022
            public const int abc_searchview_description_search = 2131296290;
            
            // aapt resource value: 0x7f090023
            public const int abc_searchview_description_submit = 2131296291;
            
            // aapt resource value: 0x7f090024
            public const int abc_searchview_description_voice = 2131296292;
            
            // aapt resource value: 0x7f090025
            public const int abc_shareactionprovider_share_with = 2131296293;
            
            // aapt resource value: 0x7f090026
            public const int abc_shareactionprovider_share_with_application = 2131296294;
            
            // aapt resource value: 0x7f090027
            public const int abc_toolbar_collapse_description = 2131296295;
            
            // aapt resource value: 0x7f090036
            public const int appbar_scrolling_view_behavior = 2131296310;
            
            // aapt resource value: 0x7f090037
            public const int bottom_sheet_behavior = 2131296311;
            
            // aapt resource value: 0x7f090038
            public const int character_counter_pattern = 2131296312;
            
            // aapt resource value: 0x7f090040
            public const int library_name = 2131296320;
            
            // aapt resource value: 0x7f090000
            public const int mr_button_content_description = 2131296256;
            
            // aapt resource value: 0x7f090001
            public const int mr_cast_button_connected = 2131296257;
            
            // aapt resource value: 0x7f090002
            public const int mr_cast_button_connecting = 2131296258;
            
            // aapt resource value: 0x7f090003
            public const int mr_cast_button_disconnected = 2131296259;
            
            // aapt resource value: 0x7f090004
            public const int mr_chooser_searching = 2131296260;
            
            // aapt resource value: 0x7f090005
            public const int mr_chooser_title = 2131296261;
            
            // aapt resource value: 0x7f090006
            public const int mr_controller_album_art = 2131296262;
            
            // aapt resource value: 0x7f090007
            public const int mr_controller_casting_screen = 2131296263;
            
            // aapt resource value: 0x7f090008
            public const int mr_controller_close_description = 2131296264;
            
            // aapt resource value: 0x7f090009
            public const int mr_controller_collapse_group = 2131296265;
            
            // aapt resource value: 0x7f09000a
            public const int mr_controller_disconnect = 2131296266;
            
            // aapt resource value: 0x7f09000b
            public const int mr_controller_expand_group = 2131296267;
            
            // aapt resource value: 0x7f09000c
            public const int mr_controller_no_info_available = 2131296268;
            
            // aapt resource value: 0x7f09000d
            public const int mr_controller_no_media_selected = 2131296269;
            
            // aapt resource value: 0x7f09000e
            public const int mr_controller_pause = 2131296270;
            
            // aapt resource value: 0x7f09000f
            public const int mr_controller_play = 2131296271;
            
            // aapt resource value: 0x7f090014
            public const int mr_controller_stop = 2131296276;
            
            // aapt resource value: 0x7f090010
            public const int mr_controller_stop_casting = 2131296272;
            
            // aapt resource value: 0x7f090011
            public const int mr_controller_volume_slider = 2131296273;
            
            // aapt resource value: 0x7f090012
            public const int mr_system_route_name = 2131296274;
            
            // aapt resource value: 0x7f090013
            public const int mr_user_route_category_name = 2131296275;
            
            // aapt resource value: 0x7f090039
            public const int password_toggle_content_description = 2131296313;
            
            // aapt resource value: 0x7f09003a
            public const int path_password_eye = 2131296314;
            
            // aapt resource value: 0x7f09003b
            public const int path_password_eye_mask_strike_through = 2131296315;
            
            // aapt resource value: 0x7f09003c
            public const int path_password_eye_mask_visible = 2131296316;
            
            // aapt resource value: 0x7f09003d
            public const int path_password_strike_through = 2131296317;
            
            // aapt resource value: 0x7f090028
            public const int search_menu_title = 2131296296;
            
            // aapt resource value: 0x7f090029
            public const int status_bar_notification_info_overflow = 2131296297;
            
            static String() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private String() {
            }
        }
    }
}
#pragma warning restore 1591
