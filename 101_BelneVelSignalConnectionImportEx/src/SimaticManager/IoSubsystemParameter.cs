/*
 * Collects the parameter settings of one IO subsystem (the type of IoSubsystem.Parameters) in
 * three independent stores. These are typed lists of entries such as WireBreak or AORange, an
 * ordered list of free string key/value pairs filled through Add, and named string properties for
 * individual settings. The constructor creates every list empty so each can be appended to
 * immediately. Nothing links the stores: a value added through Add does not appear in any named
 * property, and setting a property adds no pair.
 */
using System.Collections.Generic;

namespace BelneVel.SignalConnection.ImportExportWizards.SimaticManager
{
    internal class IoSubsystemParameter
    {
        /// <summary>
        /// Creates all twelve lists, including the Parameters pair list that Add writes to. That
        /// list is created here even though it is declared further down, and Add depends on it
        /// being non-null. The scalar properties are left null.
        /// </summary>
        public IoSubsystemParameter()
        {
            WireBreak = new List<Parameters.WireBreak>();
            Smoothing = new List<Parameters.Smoothing>();
            ComparsionLocation = new List<Parameters.ComparsionLocation>();
            AIType = new List<Parameters.AIType>();
            SubstituteValue = new List<Parameters.SubstituteValue>();
            ShortCircuitToGround = new List<Parameters.ShortCircuitToGround>();
            AORange = new List<Parameters.AORange>();
            RisingEdge = new List<Parameters.RisingEdge>();
            Parameters = new List<Pair<string, string>>();
            ChannelReadBackTime = new List<Parameters.ChannelReadBackTime>();
            ChannelEnableWireBreak = new List<Parameters.ChannelEnableWireBreak>();
            ChannelEnableActive = new List<Parameters.ChannelEnableActive>();
        }

        /// <summary>
        /// Each typed list holds entries of the same-named type under Parameters. The class puts no
        /// limit on count, order or uniqueness, and every list starts empty.
        /// </summary>
        public List<Parameters.WireBreak> WireBreak { get; set; }

        public List<Parameters.Smoothing> Smoothing { get; set; }

        public List<Parameters.ComparsionLocation> ComparsionLocation { get; set; }

        public List<Parameters.AIType> AIType { get; set; }

        public List<Parameters.SubstituteValue> SubstituteValue { get; set; }

        public List<Parameters.ShortCircuitToGround> ShortCircuitToGround { get; set; }

        public List<Parameters.AORange> AORange { get; set; }

        public List<Parameters.RisingEdge> RisingEdge { get; set; }

        public List<Parameters.ChannelEnableWireBreak> ChannelEnableWireBreak { get; set; }

        public List<Parameters.ChannelEnableActive> ChannelEnableActive { get; set; }

        public List<Parameters.ChannelReadBackTime> ChannelReadBackTime { get; set; }

        /// <summary>
        /// Appends a new pair without looking for an existing key, so duplicates keep their
        /// insertion order. For example, Add("MODE","1") followed by Add("MODE","2") leaves two
        /// pairs, and any reader must decide which one wins. If the Parameters property has been
        /// reassigned to null, this call throws NullReferenceException.
        /// </summary>
        public void Add(string key, string value)
        {
            Parameters.Add(new Pair<string, string>(key, value));
        }

        /// <summary>
        /// Inside this class, Parameters.X in a type position names a type, while this property is
        /// the key/value list. The shared name is only textual.
        /// </summary>
        public List<Pair<string, string>> Parameters { get; set; }

        /// <summary>
        /// Like the IoSubsystem attributes, these hold raw text, or null when never set. No
        /// property here parses, defaults or cross-checks another.
        /// </summary>
        public string Option_Handling { get; set; }
        public string DIAGNOSTIC_SHORT_CIRCUIT_TO_M { get; set; }
        public string DIAGNOSTICS_NO_LOAD_VOLTAGE { get; set; }
        /// <summary>
        /// The F_ settings come in sets of four whose names differ only by the 0_4, 1_5, 2_6 or 3_7
        /// suffix. Each is a separate string, so code handling all four must name each one.
        /// </summary>
        public string F_DI_CH_3_7_SENSOR_SUPPLY { get; set; }
        public string F_DI_CH_2_6_SENSOR_SUPPLY { get; set; }
        public string F_DI_CH_1_5_SENSOR_SUPPLY { get; set; }
        public string F_DI_CH_0_4_SENSOR_SUPPLY { get; set; }
        public string F_DI_CH_3_7_REACTIVATION { get; set; }
        public string F_DI_CH_2_6_REACTIVATION { get; set; }
        public string F_DI_CH_1_5_REACTIVATION { get; set; }
        public string F_DI_CH_0_4_REACTIVATION { get; set; }
        public string F_CH_3_7_BEHAVIOR_AT_DISCREPANCY { get; set; }
        public string F_CH_2_6_BEHAVIOR_AT_DISCREPANCY { get; set; }
        public string F_CH_1_5_BEHAVIOR_AT_DISCREPANCY { get; set; }
        public string F_CH_0_4_BEHAVIOR_AT_DISCREPANCY { get; set; }
        public string F_CH_3_7_DISCREPANCY_TIME_MS { get; set; }
        public string F_CH_2_6_DISCREPANCY_TIME_MS { get; set; }
        public string F_CH_1_5_DISCREPANCY_TIME_MS { get; set; }
        public string F_CH_0_4_DISCREPANCY_TIME_MS { get; set; }
        public string F_CH_3_7_SENSOR_INTERCONNECTION { get; set; }
        public string F_CH_2_6_SENSOR_INTERCONNECTION { get; set; }
        public string F_CH_1_5_SENSOR_INTERCONNECTION { get; set; }
        public string F_CH_0_4_SENSOR_INTERCONNECTION { get; set; }
        public string F_CH_3_7_SENSOR_EVALUATION { get; set; }
        public string F_CH_2_6_SENSOR_EVALUATION { get; set; }
        public string F_CH_1_5_SENSOR_EVALUATION { get; set; }
        public string F_CH_0_4_SENSOR_EVALUATION { get; set; }
        public string F_CH_3_7_ENABLE_ACTIV { get; set; }
        public string F_CH_2_6_ENABLE_ACTIV { get; set; }
        public string F_CH_1_5_ENABLE_ACTIV { get; set; }
        public string F_CH_0_4_ENABLE_ACTIV { get; set; }
        public string F_MODUL_TEST { get; set; }
        public string F_MODUL_DELAY { get; set; }
        public string F_CRC_NACH_POLYNOM_14EAB { get; set; }
        public string F_ANZAHL_DER_I_PARAMETER_DATENSAETZE { get; set; }
        public string F_MODUL_DEVICE_ADD { get; set; }
        public string F_IDENTIFIKATIONSNUMMER_DER_I_PARAMETER { get; set; }
        public string F_BAUGRUPPENTYP { get; set; }
        public string F_PAR_VERSION { get; set; }
        public string F_PAR_CRC1 { get; set; }
        public string F_WD_TIME_MS { get; set; }
        public string F_DEST_ADD { get; set; }
        public string F_SOURCE_ADD { get; set; }
        public string F_PRM_FLAG_2 { get; set; }
        public string F_CRC_LENGTH { get; set; }
        public string F_SIL { get; set; }
        public string F_CHECK_IPAR { get; set; }
        public string F_CHECK_SEQNR { get; set; }
        public string LOAD_VOLTAGE_TYPE { get; set; }
        public string Channel_number_Reference_junction { get; set; }
        public string Module_number_Reference_junction { get; set; }
        public string Buslength { get; set; }
        public string Interference_Frequ_Suppression { get; set; }
        /// <summary>
        /// WIRE_BREAK, SHORT_CIRCUIT_TO_GROUND and SUBSTITUTE_VALUE are single strings, separate
        /// from the WireBreak, ShortCircuitToGround and SubstituteValue lists above. Updating one
        /// never updates the other.
        /// </summary>
        public string WIRE_BREAK { get; set; }
        public string FUSE_BLOWN { get; set; }
        public string SHORT_CIRCUIT_TO_GROUND { get; set; }
        public string INPUT_DELAY_MS { get; set; }
        public string HARDWARE_INTERRUPT { get; set; }
        public string PAUSE { get; set; }
        public string HIGH_CURRENT_LIMIT_VALUE { get; set; }
        public string LOW_CURRENT_LIMIT_VALUE { get; set; }
        public string RESPONSE_TO_ASYMMETRY { get; set; }
        public string RESPONSE_TO_CURRENT_LIMIT_VIOLATION { get; set; }
        public string TURN_OFF_CLASS { get; set; }
        /// <summary>
        /// ACTION and LEVEL are four separate properties each, declared from 3 down to 0, not
        /// arrays. Indexed access must map the number to the property by hand.
        /// </summary>
        public string ACTION3 { get; set; }
        public string ACTION2 { get; set; }
        public string ACTION1 { get; set; }
        public string ACTION0 { get; set; }
        public string LEVEL3 { get; set; }
        public string LEVEL2 { get; set; }
        public string LEVEL1 { get; set; }
        public string LEVEL0 { get; set; }
        public string GROUP_DIAGNOSIS { get; set; }
        public string RESPONSE_TO_OVERLOAD_OF_THERMAL_MOTOR_MODEL { get; set; }
        public string RATED_OPERATIONAL_CURRENT { get; set; }
        public string SENSOR_PULSE_PER_REVOLUTION { get; set; }
        public string INTEGRATION_TIME { get; set; }
        public string UPPER_LIMIT_VALUE { get; set; }
        public string LOWER_LIMIT_VALUE { get; set; }
        public string DIGITAL_INPUT { get; set; }
        public string FUNCTION_DI { get; set; }
        public string MODE { get; set; }
        public string DIAGNOSTICS_DO1 { get; set; }
        public string SUBSTITUTE_VALUE { get; set; }
        public string FUNCTION_DO1 { get; set; }
        public string DIRECTION_INPUT { get; set; }
        public string SENSOR { get; set; }
        public string FILTER_DIGITAL_INPUT { get; set; }
        public string FILTER_DIRECTION_INPUT { get; set; }
        public string FILTER_COUNTER_INPUT { get; set; }
        public string SIGNAL_EVALUATION { get; set; }
        public string INTERFERENCE_FILTERING { get; set; }
        public string RUNTIME_CALIBRATION { get; set; }
        public string REFERENCE_SOURCE { get; set; }
        public string CHECK_FOR_OVER_UNDERFLOW { get; set; }
        public string REACTION_TO_CPU_STOP { get; set; }
        public string DIAGNOSTICS { get; set; }
        public string MISSING_LOAD_VOLTAGE_LP { get; set; }
        /// <summary>
        /// This is stored as one string like every other field here. Nothing in this class splits
        /// or interprets its contents.
        /// </summary>
        public string PARAMBLOCK { get; set; }
        public string NDEF_PARAMBLOCK { get; set; }
    }
}
