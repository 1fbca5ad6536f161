namespace Landalia.Trace.Ui.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Landalia.Trace.Ui.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string channel_energy_consumption {
            get {
                return ResourceManager.GetString("channel_energy_consumption", resourceCulture);
            }
        }
        
        public static string channel_group_axis_acceleration {
            get {
                return ResourceManager.GetString("channel_group_axis_acceleration", resourceCulture);
            }
        }
        
        public static string channel_group_axis_acceleration_linear {
            get {
                return ResourceManager.GetString("channel_group_axis_acceleration_linear", resourceCulture);
            }
        }
        
        public static string channel_group_axis_position {
            get {
                return ResourceManager.GetString("channel_group_axis_position", resourceCulture);
            }
        }
        
        public static string channel_group_axis_position_linear {
            get {
                return ResourceManager.GetString("channel_group_axis_position_linear", resourceCulture);
            }
        }
        
        public static string channel_group_axis_velocity {
            get {
                return ResourceManager.GetString("channel_group_axis_velocity", resourceCulture);
            }
        }
        
        public static string channel_group_axis_velocity_linear {
            get {
                return ResourceManager.GetString("channel_group_axis_velocity_linear", resourceCulture);
            }
        }
        
        public static string channel_group_bbra {
            get {
                return ResourceManager.GetString("channel_group_bbra", resourceCulture);
            }
        }
        
        public static string channel_group_EmptyGroup {
            get {
                return ResourceManager.GetString("channel_group_EmptyGroup", resourceCulture);
            }
        }
        
        public static string channel_group_energy_consumption {
            get {
                return ResourceManager.GetString("channel_group_energy_consumption", resourceCulture);
            }
        }
        
        public static string channel_group_power_consumption {
            get {
                return ResourceManager.GetString("channel_group_power_consumption", resourceCulture);
            }
        }
        
        public static string channel_group_tcp_acceleration {
            get {
                return ResourceManager.GetString("channel_group_tcp_acceleration", resourceCulture);
            }
        }
        
        public static string channel_group_tcp_position {
            get {
                return ResourceManager.GetString("channel_group_tcp_position", resourceCulture);
            }
        }
        
        public static string channel_group_tcp_velocity {
            get {
                return ResourceManager.GetString("channel_group_tcp_velocity", resourceCulture);
            }
        }
        
        public static string channel_power_consumption {
            get {
                return ResourceManager.GetString("channel_power_consumption", resourceCulture);
            }
        }
        
        public static string channel_tcp_acceleration {
            get {
                return ResourceManager.GetString("channel_tcp_acceleration", resourceCulture);
            }
        }
        
        public static string channel_tcp_velocity {
            get {
                return ResourceManager.GetString("channel_tcp_velocity", resourceCulture);
            }
        }
        
        public static string diagram_x_axis_title {
            get {
                return ResourceManager.GetString("diagram_x_axis_title", resourceCulture);
            }
        }
        
        public static string header_Channel {
            get {
                return ResourceManager.GetString("header_Channel", resourceCulture);
            }
        }
        
        public static string header_Color {
            get {
                return ResourceManager.GetString("header_Color", resourceCulture);
            }
        }
        
        public static string header_Thickness {
            get {
                return ResourceManager.GetString("header_Thickness", resourceCulture);
            }
        }
        
        public static string label_3DTrace {
            get {
                return ResourceManager.GetString("label_3DTrace", resourceCulture);
            }
        }
        
        public static string label_AdditionalChannels {
            get {
                return ResourceManager.GetString("label_AdditionalChannels", resourceCulture);
            }
        }
        
        public static string label_center_y_axes {
            get {
                return ResourceManager.GetString("label_center_y_axes", resourceCulture);
            }
        }
        
        public static string label_Channels {
            get {
                return ResourceManager.GetString("label_Channels", resourceCulture);
            }
        }
        
        public static string label_Default {
            get {
                return ResourceManager.GetString("label_Default", resourceCulture);
            }
        }
        
        public static string label_LowerLimit {
            get {
                return ResourceManager.GetString("label_LowerLimit", resourceCulture);
            }
        }
        
        public static string label_parameter {
            get {
                return ResourceManager.GetString("label_parameter", resourceCulture);
            }
        }
        
        public static string label_RangeBasedColoring {
            get {
                return ResourceManager.GetString("label_RangeBasedColoring", resourceCulture);
            }
        }
        
        public static string label_reset_diagram {
            get {
                return ResourceManager.GetString("label_reset_diagram", resourceCulture);
            }
        }
        
        public static string label_ribbon_group_trace_checkbox {
            get {
                return ResourceManager.GetString("label_ribbon_group_trace_checkbox", resourceCulture);
            }
        }
        
        public static string label_Robot {
            get {
                return ResourceManager.GetString("label_Robot", resourceCulture);
            }
        }
        
        public static string label_show_crosshair {
            get {
                return ResourceManager.GetString("label_show_crosshair", resourceCulture);
            }
        }
        
        public static string label_show_tooltip {
            get {
                return ResourceManager.GetString("label_show_tooltip", resourceCulture);
            }
        }
        
        public static string label_synchronise_3d {
            get {
                return ResourceManager.GetString("label_synchronise_3d", resourceCulture);
            }
        }
        
        public static string label_synchronise_3d_tooltip {
            get {
                return ResourceManager.GetString("label_synchronise_3d_tooltip", resourceCulture);
            }
        }
        
        public static string label_UpperLimit {
            get {
                return ResourceManager.GetString("label_UpperLimit", resourceCulture);
            }
        }
        
        public static string label_zoom_all {
            get {
                return ResourceManager.GetString("label_zoom_all", resourceCulture);
            }
        }
        
        public static string ribbon_group_name {
            get {
                return ResourceManager.GetString("ribbon_group_name", resourceCulture);
            }
        }
        
        public static string ribbon_uxSiteCaption {
            get {
                return ResourceManager.GetString("ribbon_uxSiteCaption", resourceCulture);
            }
        }
        
        public static string tooltip_diagramPanel_content {
            get {
                return ResourceManager.GetString("tooltip_diagramPanel_content", resourceCulture);
            }
        }
        
        public static string tooltip_diagramPanel_header {
            get {
                return ResourceManager.GetString("tooltip_diagramPanel_header", resourceCulture);
            }
        }
        
        public static string tooltip_energy_consumption {
            get {
                return ResourceManager.GetString("tooltip_energy_consumption", resourceCulture);
            }
        }
        
        public static string tooltip_FeatureNotAvailable {
            get {
                return ResourceManager.GetString("tooltip_FeatureNotAvailable", resourceCulture);
            }
        }
        
        public static string tooltip_LowerLimit {
            get {
                return ResourceManager.GetString("tooltip_LowerLimit", resourceCulture);
            }
        }
        
        public static string tooltip_power_consumption {
            get {
                return ResourceManager.GetString("tooltip_power_consumption", resourceCulture);
            }
        }
        
        public static string tooltip_settingPanel_header {
            get {
                return ResourceManager.GetString("tooltip_settingPanel_header", resourceCulture);
            }
        }
        
        public static string tooltip_settingsPanel_content {
            get {
                return ResourceManager.GetString("tooltip_settingsPanel_content", resourceCulture);
            }
        }
        
        public static string tooltip_traceCheckBox_disabledContent {
            get {
                return ResourceManager.GetString("tooltip_traceCheckBox_disabledContent", resourceCulture);
            }
        }
        
        public static string tooltip_traceCheckBox_enabledContent {
            get {
                return ResourceManager.GetString("tooltip_traceCheckBox_enabledContent", resourceCulture);
            }
        }
        
        public static string tooltip_traceCheckbox_header {
            get {
                return ResourceManager.GetString("tooltip_traceCheckbox_header", resourceCulture);
            }
        }
        
        public static string tooltip_UpperLimit {
            get {
                return ResourceManager.GetString("tooltip_UpperLimit", resourceCulture);
            }
        }
        
        public static string trace_color_name_dark_1 {
            get {
                return ResourceManager.GetString("trace_color_name_dark_1", resourceCulture);
            }
        }
        
        public static string trace_color_name_dark_10 {
            get {
                return ResourceManager.GetString("trace_color_name_dark_10", resourceCulture);
            }
        }
        
        public static string trace_color_name_dark_11 {
            get {
                return ResourceManager.GetString("trace_color_name_dark_11", resourceCulture);
            }
        }
        
        public static string trace_color_name_dark_12 {
            get {
                return ResourceManager.GetString("trace_color_name_dark_12", resourceCulture);
            }
        }
        
        public static string trace_color_name_dark_13 {
            get {
                return ResourceManager.GetString("trace_color_name_dark_13", resourceCulture);
            }
        }
        
        public static string trace_color_name_dark_14 {
            get {
                return ResourceManager.GetString("trace_color_name_dark_14", resourceCulture);
            }
        }
        
        public static string trace_color_name_dark_15 {
            get {
                return ResourceManager.GetString("trace_color_name_dark_15", resourceCulture);
            }
        }
        
        public static string trace_color_name_dark_16 {
            get {
                return ResourceManager.GetString("trace_color_name_dark_16", resourceCulture);
            }
        }
        
        public static string trace_color_name_dark_17 {
            get {
                return ResourceManager.GetString("trace_color_name_dark_17", resourceCulture);
            }
        }
        
        public static string trace_color_name_dark_18 {
            get {
                return ResourceManager.GetString("trace_color_name_dark_18", resourceCulture);
            }
        }
        
        public static string trace_color_name_dark_19 {
            get {
                return ResourceManager.GetString("trace_color_name_dark_19", resourceCulture);
            }
        }
        
        public static string trace_color_name_dark_2 {
            get {
                return ResourceManager.GetString("trace_color_name_dark_2", resourceCulture);
            }
        }
        
        public static string trace_color_name_dark_20 {
            get {
                return ResourceManager.GetString("trace_color_name_dark_20", resourceCulture);
            }
        }
        
        public static string trace_color_name_dark_21 {
            get {
                return ResourceManager.GetString("trace_color_name_dark_21", resourceCulture);
            }
        }
        
        public static string trace_color_name_dark_22 {
            get {
                return ResourceManager.GetString("trace_color_name_dark_22", resourceCulture);
            }
        }
        
        public static string trace_color_name_dark_23 {
            get {
                return ResourceManager.GetString("trace_color_name_dark_23", resourceCulture);
            }
        }
        
        public static string trace_color_name_dark_24 {
            get {
                return ResourceManager.GetString("trace_color_name_dark_24", resourceCulture);
            }
        }
        
        public static string trace_color_name_dark_25 {
            get {
                return ResourceManager.GetString("trace_color_name_dark_25", resourceCulture);
            }
        }
        
        public static string trace_color_name_dark_26 {
            get {
                return ResourceManager.GetString("trace_color_name_dark_26", resourceCulture);
            }
        }
        
        public static string trace_color_name_dark_27 {
            get {
                return ResourceManager.GetString("trace_color_name_dark_27", resourceCulture);
            }
        }
        
        public static string trace_color_name_dark_28 {
            get {
                return ResourceManager.GetString("trace_color_name_dark_28", resourceCulture);
            }
        }
        
        public static string trace_color_name_dark_3 {
            get {
                return ResourceManager.GetString("trace_color_name_dark_3", resourceCulture);
            }
        }
        
        public static string trace_color_name_dark_4 {
            get {
                return ResourceManager.GetString("trace_color_name_dark_4", resourceCulture);
            }
        }
        
        public static string trace_color_name_dark_5 {
            get {
                return ResourceManager.GetString("trace_color_name_dark_5", resourceCulture);
            }
        }
        
        public static string trace_color_name_dark_6 {
            get {
                return ResourceManager.GetString("trace_color_name_dark_6", resourceCulture);
            }
        }
        
        public static string trace_color_name_dark_7 {
            get {
                return ResourceManager.GetString("trace_color_name_dark_7", resourceCulture);
            }
        }
        
        public static string trace_color_name_dark_8 {
            get {
                return ResourceManager.GetString("trace_color_name_dark_8", resourceCulture);
            }
        }
        
        public static string trace_color_name_dark_9 {
            get {
                return ResourceManager.GetString("trace_color_name_dark_9", resourceCulture);
            }
        }
        
        public static string trace_color_name_light_1 {
            get {
                return ResourceManager.GetString("trace_color_name_light_1", resourceCulture);
            }
        }
        
        public static string trace_color_name_light_10 {
            get {
                return ResourceManager.GetString("trace_color_name_light_10", resourceCulture);
            }
        }
        
        public static string trace_color_name_light_11 {
            get {
                return ResourceManager.GetString("trace_color_name_light_11", resourceCulture);
            }
        }
        
        public static string trace_color_name_light_12 {
            get {
                return ResourceManager.GetString("trace_color_name_light_12", resourceCulture);
            }
        }
        
        public static string trace_color_name_light_13 {
            get {
                return ResourceManager.GetString("trace_color_name_light_13", resourceCulture);
            }
        }
        
        public static string trace_color_name_light_14 {
            get {
                return ResourceManager.GetString("trace_color_name_light_14", resourceCulture);
            }
        }
        
        public static string trace_color_name_light_15 {
            get {
                return ResourceManager.GetString("trace_color_name_light_15", resourceCulture);
            }
        }
        
        public static string trace_color_name_light_16 {
            get {
                return ResourceManager.GetString("trace_color_name_light_16", resourceCulture);
            }
        }
        
        public static string trace_color_name_light_17 {
            get {
                return ResourceManager.GetString("trace_color_name_light_17", resourceCulture);
            }
        }
        
        public static string trace_color_name_light_18 {
            get {
                return ResourceManager.GetString("trace_color_name_light_18", resourceCulture);
            }
        }
        
        public static string trace_color_name_light_19 {
            get {
                return ResourceManager.GetString("trace_color_name_light_19", resourceCulture);
            }
        }
        
        public static string trace_color_name_light_2 {
            get {
                return ResourceManager.GetString("trace_color_name_light_2", resourceCulture);
            }
        }
        
        public static string trace_color_name_light_20 {
            get {
                return ResourceManager.GetString("trace_color_name_light_20", resourceCulture);
            }
        }
        
        public static string trace_color_name_light_21 {
            get {
                return ResourceManager.GetString("trace_color_name_light_21", resourceCulture);
            }
        }
        
        public static string trace_color_name_light_22 {
            get {
                return ResourceManager.GetString("trace_color_name_light_22", resourceCulture);
            }
        }
        
        public static string trace_color_name_light_23 {
            get {
                return ResourceManager.GetString("trace_color_name_light_23", resourceCulture);
            }
        }
        
        public static string trace_color_name_light_24 {
            get {
                return ResourceManager.GetString("trace_color_name_light_24", resourceCulture);
            }
        }
        
        public static string trace_color_name_light_25 {
            get {
                return ResourceManager.GetString("trace_color_name_light_25", resourceCulture);
            }
        }
        
        public static string trace_color_name_light_26 {
            get {
                return ResourceManager.GetString("trace_color_name_light_26", resourceCulture);
            }
        }
        
        public static string trace_color_name_light_27 {
            get {
                return ResourceManager.GetString("trace_color_name_light_27", resourceCulture);
            }
        }
        
        public static string trace_color_name_light_28 {
            get {
                return ResourceManager.GetString("trace_color_name_light_28", resourceCulture);
            }
        }
        
        public static string trace_color_name_light_29 {
            get {
                return ResourceManager.GetString("trace_color_name_light_29", resourceCulture);
            }
        }
        
        public static string trace_color_name_light_3 {
            get {
                return ResourceManager.GetString("trace_color_name_light_3", resourceCulture);
            }
        }
        
        public static string trace_color_name_light_4 {
            get {
                return ResourceManager.GetString("trace_color_name_light_4", resourceCulture);
            }
        }
        
        public static string trace_color_name_light_5 {
            get {
                return ResourceManager.GetString("trace_color_name_light_5", resourceCulture);
            }
        }
        
        public static string trace_color_name_light_6 {
            get {
                return ResourceManager.GetString("trace_color_name_light_6", resourceCulture);
            }
        }
        
        public static string trace_color_name_light_7 {
            get {
                return ResourceManager.GetString("trace_color_name_light_7", resourceCulture);
            }
        }
        
        public static string trace_color_name_light_8 {
            get {
                return ResourceManager.GetString("trace_color_name_light_8", resourceCulture);
            }
        }
        
        public static string trace_color_name_light_9 {
            get {
                return ResourceManager.GetString("trace_color_name_light_9", resourceCulture);
            }
        }
        
        public static string validation_lowerLimitError {
            get {
                return ResourceManager.GetString("validation_lowerLimitError", resourceCulture);
            }
        }
        
        public static string validation_upperLimitError {
            get {
                return ResourceManager.GetString("validation_upperLimitError", resourceCulture);
            }
        }
    }
}
