/*
 * Holds the parameter values of one DpSubsystem in two forms: single raw string properties named
 * after parameter keys, and thirteen lists of typed entries. The constructor creates all thirteen
 * lists, so entries can be added at once, while every string property starts as null. Several keys
 * exist in both forms, for example WIRE_BREAK beside the WireBreak list, and nothing here keeps
 * the two in step, so code reading one form does not see values stored in the other. Each
 * DpSubsystem creates its own instance of this class in its constructor.
 */
using BelneVel.SignalConnection.ImportExportWizards.SimaticManager.Parameters;
using System.Collections.Generic;

namespace BelneVel.SignalConnection.ImportExportWizards.SimaticManager
{
    /// <summary>
    /// All values are plain strings; none is converted to a number or flag here, so a parameter
    /// that was never set is null rather than a default value.
    /// </summary>
    class DpSubsystemParameter
    {

        /// <summary>
        /// RUNTIME_CALIBRATION, WIRE_BREAK, SHORT_CIRCUIT_TO_GROUND, REACTION_TO_CPU_STOP and
        /// DIAGNOSTICS each have a list counterpart below with a similar name; setting one does not
        /// change the other.
        /// </summary>
        public string RUNTIME_CALIBRATION { get; set; }
        public string REFERENCE_SOURCE { get; set; }
        public string FUSE_BLOWN { get; set; }
        public string CHECK_FOR_OVER_UNDERFLOW { get; set; }
        public string WIRE_BREAK { get; set; }
        /// <summary>
        /// The three ISOCHRON_MODE values are independent strings; nothing in this class ties the
        /// input and output times to the mode value.
        /// </summary>
        public string ISOCHRON_MODE_OUTPUT_TIME { get; set; }
        public string ISOCHRON_MODE_INPUT_TIME { get; set; }
        public string ISOCHRON_MODE { get; set; }
        public string MISSING_LOAD_VOLTAGE_LP { get; set; }
        /// <summary>
        /// Reference junction channel and module numbers each use eight numbered slots, declared
        /// from 8 down to 1. The unnumbered CHANNEL_NUMBER_REFERENCE_JUNCTION and
        /// MODULE_NUMBER_REFERENCE_JUNCTION further down are separate properties with their own
        /// values.
        /// </summary>
        public string CHANNEL_NUMBER_REFERENCE_JUNCTION_8 { get; set; }

        public string CHANNEL_NUMBER_REFERENCE_JUNCTION_7 { get; set; }

        public string CHANNEL_NUMBER_REFERENCE_JUNCTION_6 { get; set; }

        public string CHANNEL_NUMBER_REFERENCE_JUNCTION_5 { get; set; }

        public string CHANNEL_NUMBER_REFERENCE_JUNCTION_4 { get; set; }

        public string CHANNEL_NUMBER_REFERENCE_JUNCTION_3 { get; set; }

        public string CHANNEL_NUMBER_REFERENCE_JUNCTION_2 { get; set; }
        public string CHANNEL_NUMBER_REFERENCE_JUNCTION_1 { get; set; }
        public string MODULE_NUMBER_REFERENCE_JUNCTION_8 { get; set; }
        public string MODULE_NUMBER_REFERENCE_JUNCTION_7 { get; set; }
        public string MODULE_NUMBER_REFERENCE_JUNCTION_6 { get; set; }
        public string MODULE_NUMBER_REFERENCE_JUNCTION_5 { get; set; }
        public string MODULE_NUMBER_REFERENCE_JUNCTION_4 { get; set; }
        public string MODULE_NUMBER_REFERENCE_JUNCTION_3 { get; set; }
        public string MODULE_NUMBER_REFERENCE_JUNCTION_2 { get; set; }
        public string MODULE_NUMBER_REFERENCE_JUNCTION_1 { get; set; }
        /// <summary>
        /// Same key as DpSubsystem.MODULE_EXCHANGE_ON_OPERATION_ENABLED but a separate property;
        /// the two are not linked, so a value set on one is not visible through the other.
        /// </summary>
        public string MODULE_EXCHANGE_ON_OPERATION_ENABLED { get; set; }
        public string REACTION_TO_CPU_STOP { get; set; }
        public string SHORT_CIRCUIT_TO_GROUND { get; set; }
        public string INPUT_DELAY_MS { get; set; }
        public string HARDWARE_INTERRUPT { get; set; }
        public string DIAGNOSTICS { get; set; }
        /// <summary>
        /// OPTION_HANDLING runs as 63 numbered properties from 63 down to 1, followed by
        /// OPTION_HANDLING_ON; because they are individual properties, code covering all of them
        /// must name each one or find them by reflection.
        /// </summary>
        public string OPTION_HANDLING_63 { get; set; }
        public string OPTION_HANDLING_62 { get; set; }
        public string OPTION_HANDLING_61 { get; set; }
        public string OPTION_HANDLING_60 { get; set; }
        public string OPTION_HANDLING_59 { get; set; }
        public string OPTION_HANDLING_58 { get; set; }
        public string OPTION_HANDLING_57 { get; set; }
        public string OPTION_HANDLING_56 { get; set; }
        public string OPTION_HANDLING_55 { get; set; }
        public string OPTION_HANDLING_54 { get; set; }
        public string OPTION_HANDLING_53 { get; set; }
        public string OPTION_HANDLING_52 { get; set; }
        public string OPTION_HANDLING_51 { get; set; }
        public string OPTION_HANDLING_50 { get; set; }
        public string OPTION_HANDLING_49 { get; set; }
        public string OPTION_HANDLING_48 { get; set; }
        public string OPTION_HANDLING_47 { get; set; }
        public string OPTION_HANDLING_46 { get; set; }
        public string OPTION_HANDLING_45 { get; set; }
        public string OPTION_HANDLING_44 { get; set; }
        public string OPTION_HANDLING_43 { get; set; }
        public string OPTION_HANDLING_42 { get; set; }
        public string OPTION_HANDLING_41 { get; set; }
        public string OPTION_HANDLING_40 { get; set; }
        public string OPTION_HANDLING_39 { get; set; }
        public string OPTION_HANDLING_38 { get; set; }
        public string OPTION_HANDLING_37 { get; set; }
        public string OPTION_HANDLING_36 { get; set; }
        public string OPTION_HANDLING_35 { get; set; }
        public string OPTION_HANDLING_34 { get; set; }
        public string OPTION_HANDLING_33 { get; set; }
        public string OPTION_HANDLING_32 { get; set; }
        public string OPTION_HANDLING_31 { get; set; }
        public string OPTION_HANDLING_30 { get; set; }
        public string OPTION_HANDLING_29 { get; set; }
        public string OPTION_HANDLING_28 { get; set; }
        public string OPTION_HANDLING_27 { get; set; }
        public string OPTION_HANDLING_26 { get; set; }
        public string OPTION_HANDLING_25 { get; set; }
        public string OPTION_HANDLING_24 { get; set; }
        public string OPTION_HANDLING_23 { get; set; }
        public string OPTION_HANDLING_22 { get; set; }
        public string OPTION_HANDLING_21 { get; set; }
        public string OPTION_HANDLING_20 { get; set; }
        public string OPTION_HANDLING_19 { get; set; }
        public string OPTION_HANDLING_18 { get; set; }
        public string OPTION_HANDLING_17 { get; set; }
        public string OPTION_HANDLING_16 { get; set; }
        public string OPTION_HANDLING_15 { get; set; }
        public string OPTION_HANDLING_14 { get; set; }
        public string OPTION_HANDLING_13 { get; set; }
        public string OPTION_HANDLING_12 { get; set; }
        public string OPTION_HANDLING_11 { get; set; }
        public string OPTION_HANDLING_10 { get; set; }
        public string OPTION_HANDLING_9 { get; set; }
        public string OPTION_HANDLING_8 { get; set; }
        public string OPTION_HANDLING_7 { get; set; }
        public string OPTION_HANDLING_6 { get; set; }
        public string OPTION_HANDLING_5 { get; set; }
        public string OPTION_HANDLING_4 { get; set; }
        public string OPTION_HANDLING_3 { get; set; }
        public string OPTION_HANDLING_2 { get; set; }
        public string OPTION_HANDLING_1 { get; set; }
        public string OPTION_HANDLING_ON { get; set; }
        public string CHANNEL_DIAGNOSTIC { get; set; }
        public string MODULE_STATE { get; set; }
        public string IDENT_DIAGNOSTIC { get; set; }
        public string CHANNEL_NUMBER_REFERENCE_JUNCTION { get; set; }
        public string MODULE_NUMBER_REFERENCE_JUNCTION { get; set; }
        public string INTERFERENCE_FREQU_SUPPRESSION { get; set; }
        public string STARTUP_IF_SETPOINT_CFG_NOT_EQUAL_TO_ACTUAL_CFG { get; set; }
        public string DPV1_PULLPLUG_ALARM { get; set; }
        public string DPV1_PROCESS_ALARM { get; set; }
        public string DPV1_DIAGNOSTIC_ALARM { get; set; }
        public string NDEF_PARAMBLOCK { get; set; }

        /// <summary>
        /// Creating the lists here means an object made with new has empty lists, not null ones;
        /// the public setters can still replace a list afterwards, including with null.
        /// </summary>
        public DpSubsystemParameter()
        {
            WireBreak = new List<WireBreak>();
            ShortCircuitToGround = new List<ShortCircuitToGround>();
            AORange = new List<AORange>();
            SubstituteValue = new List<SubstituteValue>();
            RisingEdge = new List<RisingEdge>();
            GroupDiagnosis = new List<GroupDiagnosis>();
            Diagnostics = new List<Diagnostics>();
            ReactionToCpuStop = new List<ReactionToCpuStop>();
            AOType = new List<AOType>();
            Smoothing = new List<Smoothing>();
            ComparsionLocation = new List<ComparsionLocation>();
            RuntimeCalibration = new List<RuntimeCalibration>();
            AIType = new List<AIType>();
        }

        /// <summary>
        /// Each list property has the same name as its element type. C# allows this: in type
        /// positions such as new List&lt;WireBreak&gt;() in the constructor the name still means
        /// the type, while in member access it means the property.
        /// </summary>
        public List<WireBreak> WireBreak { get; set; }
        public List<ShortCircuitToGround> ShortCircuitToGround { get; set; }
        public List<AORange> AORange { get; set; }
        public List<SubstituteValue> SubstituteValue { get; set; }
        public List<RisingEdge> RisingEdge { get; set; }
        public List<GroupDiagnosis> GroupDiagnosis { get; set; }
        public List<Diagnostics> Diagnostics { get; set; }
        public List<ReactionToCpuStop> ReactionToCpuStop { get; set; }
        public List<AOType> AOType { get; set; }
        public List<Smoothing> Smoothing { get; set; }
        public List<ComparsionLocation> ComparsionLocation { get; set; }
        public List<RuntimeCalibration> RuntimeCalibration { get; set; }
        public List<AIType> AIType { get; set; }
    }
}
