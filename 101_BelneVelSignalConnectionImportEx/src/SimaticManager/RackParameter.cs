/*
 * Holds one rack's parameters as 397 separate string auto-properties, each with a public getter
 * and setter and no logic behind it. Nothing here parses, validates, converts or cross-checks a
 * value, so each property keeps exactly the text it was given and stays null until someone assigns
 * it. Instances share no state, and no call order is needed: any code in the assembly can create
 * one with the implicit parameterless constructor, set properties in any order and read them back.
 */
namespace BelneVel.SignalConnection.ImportExportWizards.SimaticManager
{
    /// <summary>
    /// The type is internal, so it and its public members are reachable only inside this assembly.
    /// Because every setter is public, any holder of a reference can change any value at any time,
    /// and an instance is not a fixed snapshot once it is passed on.
    /// </summary>
    internal class RackParameter
    {
        #region Parameters for the rack
        /// <summary>
        /// Groups of four properties repeat for indexes 30 down to 1, giving 120 properties. Index
        /// n has an OUTPUTS and an INPUTS variant, and each has a DP and an OB suffix. Nothing in
        /// the class generates or links them, so adding an index means writing four properties by
        /// hand.
        /// </summary>
        public string PART_PROCESS_IMAGE_30_OF_OUTPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_30_OF_OUTPUTS_OB { get; set; }
        public string PART_PROCESS_IMAGE_30_OF_INPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_30_OF_INPUTS_OB { get; set; }
        public string PART_PROCESS_IMAGE_29_OF_OUTPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_29_OF_OUTPUTS_OB { get; set; }
        public string PART_PROCESS_IMAGE_29_OF_INPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_29_OF_INPUTS_OB { get; set; }
        /// <summary>
        /// Declaration order carries no meaning for ordinary member access, so the descending index
        /// order can be rearranged without affecting code that reads these properties by name.
        /// </summary>
        public string PART_PROCESS_IMAGE_28_OF_OUTPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_28_OF_OUTPUTS_OB { get; set; }
        public string PART_PROCESS_IMAGE_28_OF_INPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_28_OF_INPUTS_OB { get; set; }
        public string PART_PROCESS_IMAGE_27_OF_OUTPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_27_OF_OUTPUTS_OB { get; set; }
        public string PART_PROCESS_IMAGE_27_OF_INPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_27_OF_INPUTS_OB { get; set; }
        public string PART_PROCESS_IMAGE_26_OF_OUTPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_26_OF_OUTPUTS_OB { get; set; }
        public string PART_PROCESS_IMAGE_26_OF_INPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_26_OF_INPUTS_OB { get; set; }
        public string PART_PROCESS_IMAGE_25_OF_OUTPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_25_OF_OUTPUTS_OB { get; set; }
        public string PART_PROCESS_IMAGE_25_OF_INPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_25_OF_INPUTS_OB { get; set; }
        public string PART_PROCESS_IMAGE_24_OF_OUTPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_24_OF_OUTPUTS_OB { get; set; }
        public string PART_PROCESS_IMAGE_24_OF_INPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_24_OF_INPUTS_OB { get; set; }
        public string PART_PROCESS_IMAGE_23_OF_OUTPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_23_OF_OUTPUTS_OB { get; set; }
        public string PART_PROCESS_IMAGE_23_OF_INPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_23_OF_INPUTS_OB { get; set; }
        public string PART_PROCESS_IMAGE_22_OF_OUTPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_22_OF_OUTPUTS_OB { get; set; }
        public string PART_PROCESS_IMAGE_22_OF_INPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_22_OF_INPUTS_OB { get; set; }
        public string PART_PROCESS_IMAGE_21_OF_OUTPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_21_OF_OUTPUTS_OB { get; set; }
        public string PART_PROCESS_IMAGE_21_OF_INPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_21_OF_INPUTS_OB { get; set; }
        public string PART_PROCESS_IMAGE_20_OF_OUTPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_20_OF_OUTPUTS_OB { get; set; }
        public string PART_PROCESS_IMAGE_20_OF_INPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_20_OF_INPUTS_OB { get; set; }
        public string PART_PROCESS_IMAGE_19_OF_OUTPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_19_OF_OUTPUTS_OB { get; set; }
        public string PART_PROCESS_IMAGE_19_OF_INPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_19_OF_INPUTS_OB { get; set; }
        public string PART_PROCESS_IMAGE_18_OF_OUTPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_18_OF_OUTPUTS_OB { get; set; }
        public string PART_PROCESS_IMAGE_18_OF_INPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_18_OF_INPUTS_OB { get; set; }
        public string PART_PROCESS_IMAGE_17_OF_OUTPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_17_OF_OUTPUTS_OB { get; set; }
        public string PART_PROCESS_IMAGE_17_OF_INPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_17_OF_INPUTS_OB { get; set; }
        public string PART_PROCESS_IMAGE_16_OF_OUTPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_16_OF_OUTPUTS_OB { get; set; }
        public string PART_PROCESS_IMAGE_16_OF_INPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_16_OF_INPUTS_OB { get; set; }
        public string PART_PROCESS_IMAGE_15_OF_OUTPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_15_OF_OUTPUTS_OB { get; set; }
        public string PART_PROCESS_IMAGE_15_OF_INPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_15_OF_INPUTS_OB { get; set; }
        public string PART_PROCESS_IMAGE_14_OF_OUTPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_14_OF_OUTPUTS_OB { get; set; }
        public string PART_PROCESS_IMAGE_14_OF_INPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_14_OF_INPUTS_OB { get; set; }
        public string PART_PROCESS_IMAGE_13_OF_OUTPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_13_OF_OUTPUTS_OB { get; set; }
        public string PART_PROCESS_IMAGE_13_OF_INPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_13_OF_INPUTS_OB { get; set; }
        public string PART_PROCESS_IMAGE_12_OF_OUTPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_12_OF_OUTPUTS_OB { get; set; }
        public string PART_PROCESS_IMAGE_12_OF_INPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_12_OF_INPUTS_OB { get; set; }
        public string PART_PROCESS_IMAGE_11_OF_OUTPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_11_OF_OUTPUTS_OB { get; set; }
        public string PART_PROCESS_IMAGE_11_OF_INPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_11_OF_INPUTS_OB { get; set; }
        public string PART_PROCESS_IMAGE_10_OF_OUTPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_10_OF_OUTPUTS_OB { get; set; }
        public string PART_PROCESS_IMAGE_10_OF_INPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_10_OF_INPUTS_OB { get; set; }
        public string PART_PROCESS_IMAGE_9_OF_OUTPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_9_OF_OUTPUTS_OB { get; set; }
        public string PART_PROCESS_IMAGE_9_OF_INPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_9_OF_INPUTS_OB { get; set; }
        public string PART_PROCESS_IMAGE_8_OF_OUTPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_8_OF_OUTPUTS_OB { get; set; }
        public string PART_PROCESS_IMAGE_8_OF_INPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_8_OF_INPUTS_OB { get; set; }
        public string PART_PROCESS_IMAGE_7_OF_OUTPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_7_OF_OUTPUTS_OB { get; set; }
        public string PART_PROCESS_IMAGE_7_OF_INPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_7_OF_INPUTS_OB { get; set; }
        public string PART_PROCESS_IMAGE_6_OF_OUTPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_6_OF_OUTPUTS_OB { get; set; }
        public string PART_PROCESS_IMAGE_6_OF_INPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_6_OF_INPUTS_OB { get; set; }
        public string PART_PROCESS_IMAGE_5_OF_OUTPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_5_OF_OUTPUTS_OB { get; set; }
        public string PART_PROCESS_IMAGE_5_OF_INPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_5_OF_INPUTS_OB { get; set; }
        public string PART_PROCESS_IMAGE_4_OF_OUTPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_4_OF_OUTPUTS_OB { get; set; }
        public string PART_PROCESS_IMAGE_4_OF_INPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_4_OF_INPUTS_OB { get; set; }
        public string PART_PROCESS_IMAGE_3_OF_OUTPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_3_OF_OUTPUTS_OB { get; set; }
        public string PART_PROCESS_IMAGE_3_OF_INPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_3_OF_INPUTS_OB { get; set; }
        public string PART_PROCESS_IMAGE_2_OF_OUTPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_2_OF_OUTPUTS_OB { get; set; }
        public string PART_PROCESS_IMAGE_2_OF_INPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_2_OF_INPUTS_OB { get; set; }
        /// <summary>
        /// Index 1 closes the indexed group. For every n from 1 to 30 and each of the four
        /// OUTPUTS/INPUTS and DP/OB combinations, exactly one property with that name exists. For
        /// example, n = 1 with INPUTS and OB gives PART_PROCESS_IMAGE_1_OF_INPUTS_OB.
        /// </summary>
        public string PART_PROCESS_IMAGE_1_OF_OUTPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_1_OF_OUTPUTS_OB { get; set; }
        public string PART_PROCESS_IMAGE_1_OF_INPUTS_DP { get; set; }
        public string PART_PROCESS_IMAGE_1_OF_INPUTS_OB { get; set; }

        /// <summary>
        /// OB64 down to OB61 each have a DP_MASTERSYSTEM_NO and a PRIORITY value, eight properties
        /// in all. The two values for one OB number are not tied together, so setting one leaves
        /// the other null.
        /// </summary>
        public string DP_MASTERSYSTEM_NO_OB64 { get; set; }
        public string PRIORITY_OB64 { get; set; }
        public string DP_MASTERSYSTEM_NO_OB63 { get; set; }
        public string PRIORITY_OB63 { get; set; }
        public string DP_MASTERSYSTEM_NO_OB62 { get; set; }
        public string PRIORITY_OB62 { get; set; }
        public string DP_MASTERSYSTEM_NO_OB61 { get; set; }
        public string PRIORITY_OB61 { get; set; }
        /// <summary>
        /// Outputs for OB47 down to OB40 come first, followed by the matching inputs. Unlike the
        /// indexed group above, these names end in _OB and a number and have no DP variant.
        /// </summary>
        public string PART_PROCESS_IMAGE_OUTPUTS_OB47 { get; set; }
        public string PART_PROCESS_IMAGE_OUTPUTS_OB46 { get; set; }
        public string PART_PROCESS_IMAGE_OUTPUTS_OB45 { get; set; }
        public string PART_PROCESS_IMAGE_OUTPUTS_OB44 { get; set; }
        public string PART_PROCESS_IMAGE_OUTPUTS_OB43 { get; set; }
        public string PART_PROCESS_IMAGE_OUTPUTS_OB42 { get; set; }
        public string PART_PROCESS_IMAGE_OUTPUTS_OB41 { get; set; }
        public string PART_PROCESS_IMAGE_OUTPUTS_OB40 { get; set; }
        /// <summary>
        /// These inputs use the same eight OB numbers as the outputs just above. An outputs value
        /// and its inputs counterpart are separate strings, so filling one does not fill the other.
        /// </summary>
        public string PART_PROCESS_IMAGE_INPUTS_OB47 { get; set; }
        public string PART_PROCESS_IMAGE_INPUTS_OB46 { get; set; }
        public string PART_PROCESS_IMAGE_INPUTS_OB45 { get; set; }
        public string PART_PROCESS_IMAGE_INPUTS_OB44 { get; set; }
        public string PART_PROCESS_IMAGE_INPUTS_OB43 { get; set; }
        public string PART_PROCESS_IMAGE_INPUTS_OB42 { get; set; }
        public string PART_PROCESS_IMAGE_INPUTS_OB41 { get; set; }
        public string PART_PROCESS_IMAGE_INPUTS_OB40 { get; set; }
        /// <summary>
        /// This block covers nine OB numbers, 38 down to 30, not eight like the OB40–OB47 and
        /// OB10–OB17 blocks. Code that treats every block as eight entries would leave one of these
        /// out.
        /// </summary>
        public string PART_PROCESS_IMAGE_OUTPUTS_OB38 { get; set; }
        public string PART_PROCESS_IMAGE_OUTPUTS_OB37 { get; set; }
        public string PART_PROCESS_IMAGE_OUTPUTS_OB36 { get; set; }
        public string PART_PROCESS_IMAGE_OUTPUTS_OB35 { get; set; }
        public string PART_PROCESS_IMAGE_OUTPUTS_OB34 { get; set; }
        public string PART_PROCESS_IMAGE_OUTPUTS_OB33 { get; set; }
        public string PART_PROCESS_IMAGE_OUTPUTS_OB32 { get; set; }
        public string PART_PROCESS_IMAGE_OUTPUTS_OB31 { get; set; }
        public string PART_PROCESS_IMAGE_OUTPUTS_OB30 { get; set; }
        /// <summary>
        /// These inputs mirror the nine outputs above for OB38 down to OB30, with one string for
        /// each OB number.
        /// </summary>
        public string PART_PROCESS_IMAGE_INPUTS_OB38 { get; set; }
        public string PART_PROCESS_IMAGE_INPUTS_OB37 { get; set; }
        public string PART_PROCESS_IMAGE_INPUTS_OB36 { get; set; }
        public string PART_PROCESS_IMAGE_INPUTS_OB35 { get; set; }
        public string PART_PROCESS_IMAGE_INPUTS_OB34 { get; set; }
        public string PART_PROCESS_IMAGE_INPUTS_OB33 { get; set; }
        public string PART_PROCESS_IMAGE_INPUTS_OB32 { get; set; }
        public string PART_PROCESS_IMAGE_INPUTS_OB31 { get; set; }
        public string PART_PROCESS_IMAGE_INPUTS_OB30 { get; set; }
        /// <summary>
        /// Only four OB numbers, 23 down to 20, appear in this outputs-and-inputs pair of blocks,
        /// eight properties in all.
        /// </summary>
        public string PART_PROCESS_IMAGE_OUTPUTS_OB23 { get; set; }
        public string PART_PROCESS_IMAGE_OUTPUTS_OB22 { get; set; }
        public string PART_PROCESS_IMAGE_OUTPUTS_OB21 { get; set; }
        public string PART_PROCESS_IMAGE_OUTPUTS_OB20 { get; set; }
        public string PART_PROCESS_IMAGE_INPUTS_OB23 { get; set; }
        public string PART_PROCESS_IMAGE_INPUTS_OB22 { get; set; }
        public string PART_PROCESS_IMAGE_INPUTS_OB21 { get; set; }
        public string PART_PROCESS_IMAGE_INPUTS_OB20 { get; set; }
        /// <summary>
        /// The outputs for OB17 down to OB10 come here, and the inputs follow, sixteen properties
        /// in all. The naming follows the OB40–OB47 blocks.
        /// </summary>
        public string PART_PROCESS_IMAGE_OUTPUTS_OB17 { get; set; }
        public string PART_PROCESS_IMAGE_OUTPUTS_OB16 { get; set; }
        public string PART_PROCESS_IMAGE_OUTPUTS_OB15 { get; set; }
        public string PART_PROCESS_IMAGE_OUTPUTS_OB14 { get; set; }
        public string PART_PROCESS_IMAGE_OUTPUTS_OB13 { get; set; }
        public string PART_PROCESS_IMAGE_OUTPUTS_OB12 { get; set; }
        public string PART_PROCESS_IMAGE_OUTPUTS_OB11 { get; set; }
        public string PART_PROCESS_IMAGE_OUTPUTS_OB10 { get; set; }
        public string PART_PROCESS_IMAGE_INPUTS_OB17 { get; set; }
        public string PART_PROCESS_IMAGE_INPUTS_OB16 { get; set; }
        public string PART_PROCESS_IMAGE_INPUTS_OB15 { get; set; }
        public string PART_PROCESS_IMAGE_INPUTS_OB14 { get; set; }
        public string PART_PROCESS_IMAGE_INPUTS_OB13 { get; set; }
        public string PART_PROCESS_IMAGE_INPUTS_OB12 { get; set; }
        public string PART_PROCESS_IMAGE_INPUTS_OB11 { get; set; }
        public string PART_PROCESS_IMAGE_INPUTS_OB10 { get; set; }
        /// <summary>
        /// Standalone settings without an index begin here. Values such as
        /// MAX_NUMBER_OF_S7_CONNECTIONS look like counts but are stored as text. A caller that
        /// needs a number must parse it and decide how to treat null, empty or non-numeric input.
        /// </summary>
        public string LOCAL_DESIGNATION { get; set; }
        public string MAX_NUMBER_OF_S7_CONNECTIONS { get; set; }
        public string ALARM_S { get; set; }
        public string FDL_CONNECTIONS { get; set; }
        public string MAX_NUMBER_OF_COMMUNICATION_JOBS { get; set; }
        public string MESSAGES { get; set; }
        public string RESERVED { get; set; }
        /// <summary>
        /// SIZE_OF_PROCESS_IMAGE_OUTPUT and SIZE_OF_PROCESS_IMAGE_INPUT are separate from
        /// SIZE_OF_PROCESS_IMAGE further down. The class holds all three independently and does
        /// nothing to keep them consistent.
        /// </summary>
        public string SIZE_OF_PROCESS_IMAGE_OUTPUT { get; set; }
        public string SIZE_OF_PROCESS_IMAGE_INPUT { get; set; }
        public string USER_LOCAL_DATA_AREA { get; set; }
        /// <summary>
        /// CPU_NUMBER and MULTIPROCESSOR_OPERATION are stored independently, and no rule here links
        /// a CPU number to the multiprocessor setting.
        /// </summary>
        public string CPU_NUMBER { get; set; }
        public string MULTIPROCESSOR_OPERATION { get; set; }
        /// <summary>
        /// Twenty-nine PRIORITY_CLASS properties run from 29 down to 1. They are distinct from the
        /// PRIORITY_OB properties, so a value set here never appears under any PRIORITY_OB name.
        /// </summary>
        public string PRIORITY_CLASS_29 { get; set; }
        public string PRIORITY_CLASS_28 { get; set; }
        public string PRIORITY_CLASS_27 { get; set; }
        public string PRIORITY_CLASS_26 { get; set; }
        public string PRIORITY_CLASS_25 { get; set; }
        public string PRIORITY_CLASS_24 { get; set; }
        public string PRIORITY_CLASS_23 { get; set; }
        public string PRIORITY_CLASS_22 { get; set; }
        public string PRIORITY_CLASS_21 { get; set; }
        public string PRIORITY_CLASS_20 { get; set; }
        public string PRIORITY_CLASS_19 { get; set; }
        public string PRIORITY_CLASS_18 { get; set; }
        public string PRIORITY_CLASS_17 { get; set; }
        public string PRIORITY_CLASS_16 { get; set; }
        public string PRIORITY_CLASS_15 { get; set; }
        public string PRIORITY_CLASS_14 { get; set; }
        public string PRIORITY_CLASS_13 { get; set; }
        public string PRIORITY_CLASS_12 { get; set; }
        public string PRIORITY_CLASS_11 { get; set; }
        public string PRIORITY_CLASS_10 { get; set; }
        public string PRIORITY_CLASS_9 { get; set; }
        public string PRIORITY_CLASS_8 { get; set; }
        public string PRIORITY_CLASS_7 { get; set; }
        public string PRIORITY_CLASS_6 { get; set; }
        public string PRIORITY_CLASS_5 { get; set; }
        public string PRIORITY_CLASS_4 { get; set; }
        public string PRIORITY_CLASS_3 { get; set; }
        public string PRIORITY_CLASS_2 { get; set; }
        public string PRIORITY_CLASS_1 { get; set; }
        /// <summary>
        /// PLANT_DESIGNATION and LOCAL_DESIGNATION are two unrelated text fields. Either may be
        /// null, empty or of any length, since no limit is applied.
        /// </summary>
        public string PLANT_DESIGNATION { get; set; }
        /// <summary>
        /// The value is whatever text was assigned. No unit or range is attached, so the code that
        /// writes it and the code that reads it must agree on both.
        /// </summary>
        public string PERMITTED_SCAN_CYCLE_TIME_INCREASE_DUE_TO_DEBUG_FUNCTIONS { get; set; }
        public string OPERATION { get; set; }
        /// <summary>
        /// PRIORITY_OB87 down to PRIORITY_OB81 form one of several separate PRIORITY_OB groups. The
        /// others cover OB64–OB61, OB38–OB30, OB23–OB20, OB17–OB10, OB57–OB50 and OB47–OB40. A
        /// caller that wants every OB priority must read all these groups.
        /// </summary>
        public string PRIORITY_OB87 { get; set; }
        public string PRIORITY_OB86 { get; set; }
        public string PRIORITY_OB85 { get; set; }
        public string PRIORITY_OB84 { get; set; }
        public string PRIORITY_OB83 { get; set; }
        public string PRIORITY_OB82 { get; set; }
        public string PRIORITY_OB81 { get; set; }
        /// <summary>
        /// OB38 down to OB30 each have three parallel nine-property blocks: PHASE_OFFSET, EXECUTION
        /// and PRIORITY. Together with the process image outputs and inputs, each of these OB
        /// numbers has five separate string values.
        /// </summary>
        public string PHASE_OFFSET_OB38 { get; set; }
        public string PHASE_OFFSET_OB37 { get; set; }
        public string PHASE_OFFSET_OB36 { get; set; }
        public string PHASE_OFFSET_OB35 { get; set; }
        public string PHASE_OFFSET_OB34 { get; set; }
        public string PHASE_OFFSET_OB33 { get; set; }
        public string PHASE_OFFSET_OB32 { get; set; }
        public string PHASE_OFFSET_OB31 { get; set; }
        public string PHASE_OFFSET_OB30 { get; set; }
        /// <summary>
        /// EXECUTION also exists for OB17 down to OB10 with the same name shape. Only the OB number
        /// suffix tells the two blocks apart.
        /// </summary>
        public string EXECUTION_OB38 { get; set; }
        public string EXECUTION_OB37 { get; set; }
        public string EXECUTION_OB36 { get; set; }
        public string EXECUTION_OB35 { get; set; }
        public string EXECUTION_OB34 { get; set; }
        public string EXECUTION_OB33 { get; set; }
        public string EXECUTION_OB32 { get; set; }
        public string EXECUTION_OB31 { get; set; }
        public string EXECUTION_OB30 { get; set; }
        /// <summary>
        /// These nine priorities are the third value per OB number for OB38 down to OB30. They are
        /// unrelated to the PRIORITY_CLASS properties above, even where the numbers match.
        /// </summary>
        public string PRIORITY_OB38 { get; set; }
        public string PRIORITY_OB37 { get; set; }
        public string PRIORITY_OB36 { get; set; }
        public string PRIORITY_OB35 { get; set; }
        public string PRIORITY_OB34 { get; set; }
        public string PRIORITY_OB33 { get; set; }
        public string PRIORITY_OB32 { get; set; }
        public string PRIORITY_OB31 { get; set; }
        public string PRIORITY_OB30 { get; set; }
        /// <summary>
        /// Besides their outputs and inputs, OB23 down to OB20 have only a PRIORITY value, which
        /// gives three strings per OB number.
        /// </summary>
        public string PRIORITY_OB23 { get; set; }
        public string PRIORITY_OB22 { get; set; }
        public string PRIORITY_OB21 { get; set; }
        public string PRIORITY_OB20 { get; set; }
        /// <summary>
        /// OB17 down to OB10 each keep START_TIME, START_DATE, EXECUTION, ACTIVE and PRIORITY, five
        /// blocks of eight (40 properties). With the process image outputs and inputs, each of
        /// these OB numbers has seven values. For OB12, for example, that is
        /// PART_PROCESS_IMAGE_OUTPUTS_OB12, PART_PROCESS_IMAGE_INPUTS_OB12 and the five ending in
        /// OB12.
        /// </summary>
        public string START_TIME_OB17 { get; set; }
        public string START_TIME_OB16 { get; set; }
        public string START_TIME_OB15 { get; set; }
        public string START_TIME_OB14 { get; set; }
        public string START_TIME_OB13 { get; set; }
        public string START_TIME_OB12 { get; set; }
        public string START_TIME_OB11 { get; set; }
        public string START_TIME_OB10 { get; set; }
        /// <summary>
        /// Start date and start time are two strings. Neither is parsed here, so a date without a
        /// time, or a time without a date, is stored as given, and any combining or format checking
        /// falls to the caller.
        /// </summary>
        public string START_DATE_OB17 { get; set; }
        public string START_DATE_OB16 { get; set; }
        public string START_DATE_OB15 { get; set; }
        public string START_DATE_OB14 { get; set; }
        public string START_DATE_OB13 { get; set; }
        public string START_DATE_OB12 { get; set; }
        public string START_DATE_OB11 { get; set; }
        public string START_DATE_OB10 { get; set; }
        public string EXECUTION_OB17 { get; set; }
        public string EXECUTION_OB16 { get; set; }
        public string EXECUTION_OB15 { get; set; }
        public string EXECUTION_OB14 { get; set; }
        public string EXECUTION_OB13 { get; set; }
        public string EXECUTION_OB12 { get; set; }
        public string EXECUTION_OB11 { get; set; }
        public string EXECUTION_OB10 { get; set; }
        /// <summary>
        /// ACTIVE is text rather than bool, so inputs such as "1", "true" or "yes" are all kept
        /// exactly as they arrive. Interpreting them is up to the reader.
        /// </summary>
        public string ACTIVE_OB17 { get; set; }
        public string ACTIVE_OB16 { get; set; }
        public string ACTIVE_OB15 { get; set; }
        public string ACTIVE_OB14 { get; set; }
        public string ACTIVE_OB13 { get; set; }
        public string ACTIVE_OB12 { get; set; }
        public string ACTIVE_OB11 { get; set; }
        public string ACTIVE_OB10 { get; set; }
        public string PRIORITY_OB17 { get; set; }
        public string PRIORITY_OB16 { get; set; }
        public string PRIORITY_OB15 { get; set; }
        public string PRIORITY_OB14 { get; set; }
        public string PRIORITY_OB13 { get; set; }
        public string PRIORITY_OB12 { get; set; }
        public string PRIORITY_OB11 { get; set; }
        public string PRIORITY_OB10 { get; set; }
        /// <summary>
        /// The value is text, so a decimal keeps whatever separator its source used. Turning it
        /// into a number later depends on the culture the caller parses with.
        /// </summary>
        public string CORRECTION_FACTOR { get; set; }
        /// <summary>
        /// The four sync settings form two pairs, a TIME_INTERVAL and a SYNC_TYPE for SYNC_ON_MPI
        /// and the same pair for SYNC_IN_PLC. No pair is checked for completeness.
        /// </summary>
        public string TIME_INTERVAL_SYNC_ON_MPI { get; set; }
        public string SYNC_TYPE_SYNC_ON_MPI { get; set; }
        public string TIME_INTERVAL_SYNC_IN_PLC { get; set; }
        public string SYNC_TYPE_SYNC_IN_PLC { get; set; }
        /// <summary>
        /// PRIORITY_OB57 down to PRIORITY_OB50 have no process image properties, unlike OB47 down
        /// to OB40, whose priorities follow next.
        /// </summary>
        public string PRIORITY_OB57 { get; set; }
        public string PRIORITY_OB56 { get; set; }
        public string PRIORITY_OB55 { get; set; }
        public string PRIORITY_OB54 { get; set; }
        public string PRIORITY_OB53 { get; set; }
        public string PRIORITY_OB52 { get; set; }
        public string PRIORITY_OB51 { get; set; }
        public string PRIORITY_OB50 { get; set; }
        /// <summary>
        /// Each of OB47 down to OB40 thus has three values: this priority plus its outputs and
        /// inputs.
        /// </summary>
        public string PRIORITY_OB47 { get; set; }
        public string PRIORITY_OB46 { get; set; }
        public string PRIORITY_OB45 { get; set; }
        public string PRIORITY_OB44 { get; set; }
        public string PRIORITY_OB43 { get; set; }
        public string PRIORITY_OB42 { get; set; }
        public string PRIORITY_OB41 { get; set; }
        public string PRIORITY_OB40 { get; set; }
        /// <summary>
        /// MEMORY_BYTE and CLOCK_MEMORY are independent strings. Nothing here requires one to be
        /// set when the other is.
        /// </summary>
        public string MEMORY_BYTE { get; set; }
        public string CLOCK_MEMORY { get; set; }
        /// <summary>
        /// Retentive areas 8 down to 1 each have three values: NUMBER_OF_BYTES here, then the
        /// BYTE_ADDRESS and DB_NO blocks below, 24 properties in all. For area 3 the full entry is
        /// NUMBER_OF_BYTES_RETENTIVE_AREA_3, BYTE_ADDRESS_RETENTIVE_AREA_3 and
        /// DB_NO_RETENTIVE_AREA_3, and the class does not check that all three are filled together.
        /// </summary>
        public string NUMBER_OF_BYTES_RETENTIVE_AREA_8 { get; set; }
        public string NUMBER_OF_BYTES_RETENTIVE_AREA_7 { get; set; }
        public string NUMBER_OF_BYTES_RETENTIVE_AREA_6 { get; set; }
        public string NUMBER_OF_BYTES_RETENTIVE_AREA_5 { get; set; }
        public string NUMBER_OF_BYTES_RETENTIVE_AREA_4 { get; set; }
        public string NUMBER_OF_BYTES_RETENTIVE_AREA_3 { get; set; }
        public string NUMBER_OF_BYTES_RETENTIVE_AREA_2 { get; set; }
        public string NUMBER_OF_BYTES_RETENTIVE_AREA_1 { get; set; }
        /// <summary>
        /// The byte address for area n belongs with NUMBER_OF_BYTES and DB_NO for the same n. A
        /// caller that changes how many areas are used must keep the three blocks in step by hand.
        /// </summary>
        public string BYTE_ADDRESS_RETENTIVE_AREA_8 { get; set; }
        public string BYTE_ADDRESS_RETENTIVE_AREA_7 { get; set; }
        public string BYTE_ADDRESS_RETENTIVE_AREA_6 { get; set; }
        public string BYTE_ADDRESS_RETENTIVE_AREA_5 { get; set; }
        public string BYTE_ADDRESS_RETENTIVE_AREA_4 { get; set; }
        public string BYTE_ADDRESS_RETENTIVE_AREA_3 { get; set; }
        public string BYTE_ADDRESS_RETENTIVE_AREA_2 { get; set; }
        public string BYTE_ADDRESS_RETENTIVE_AREA_1 { get; set; }
        /// <summary>
        /// This DB number block is the third per-area block and follows the same descending order
        /// as the other two.
        /// </summary>
        public string DB_NO_RETENTIVE_AREA_8 { get; set; }
        public string DB_NO_RETENTIVE_AREA_7 { get; set; }
        public string DB_NO_RETENTIVE_AREA_6 { get; set; }
        public string DB_NO_RETENTIVE_AREA_5 { get; set; }
        public string DB_NO_RETENTIVE_AREA_4 { get; set; }
        public string DB_NO_RETENTIVE_AREA_3 { get; set; }
        public string DB_NO_RETENTIVE_AREA_2 { get; set; }
        public string DB_NO_RETENTIVE_AREA_1 { get; set; }
        /// <summary>
        /// Each of these three holds a single string. The FROM_C0, FROM_T0 and FROM_MB0 endings are
        /// part of the name only, and no value is checked against any limit.
        /// </summary>
        public string NUMBER_OF_S7_COUNTERS_FROM_C0 { get; set; }
        public string NUMBER_OF_S7_TIMERS_FROM_T0 { get; set; }
        public string NUMBER_OF_MEMORY_BYTES_FROM_MB0 { get; set; }
        /// <summary>
        /// This flag, like DISPLAY_CAUSE_OF_STOP and the settings after it, is text and not bool,
        /// so its form depends entirely on what the writer stored.
        /// </summary>
        public string ACKNOWLEDGMENT_TRIGGERED_REPORTING_OF_SFB33_35 { get; set; }
        public string DISPLAY_CAUSE_OF_STOP { get; set; }
        public string PROCESS_CONTROL_MESSAGING_ACTIVE { get; set; }
        public string EXTENDED_FUNCTIONAL_SCOPE { get; set; }
        /// <summary>
        /// FACTOR_FOR_TARGET_ROTATION_TIME through RETRY_COUNTER are ten separate settings. No unit
        /// is stored alongside any of the times, so the unit must come from the code that writes
        /// and reads them.
        /// </summary>
        public string FACTOR_FOR_TARGET_ROTATION_TIME { get; set; }
        /// <summary>
        /// IDLE_2 comes before IDLE_1, following the descending numbering used throughout the
        /// class. Order has no effect on access.
        /// </summary>
        public string IDLE_2 { get; set; }
        public string IDLE_1 { get; set; }
        public string SLOT_TIME { get; set; }
        public string TRANSMITTER_FALL_TIME { get; set; }
        public string READY_TIME { get; set; }
        public string GAP_UPDATE_FACTOR { get; set; }
        /// <summary>
        /// PHYSICAL_LAYER and TRANSMISSION_RATE are plain text. A rate written with a unit attached
        /// keeps it, and any caller that parses the value must strip or handle it.
        /// </summary>
        public string PHYSICAL_LAYER { get; set; }
        public string TRANSMISSION_RATE { get; set; }
        public string RETRY_COUNTER { get; set; }
        /// <summary>
        /// MPI_ADDRESS and HIGHEST_MPI_ADDRESS are separate strings, and nothing enforces that the
        /// first does not exceed the second. An address of 5 with a highest address of 3 is stored
        /// as given.
        /// </summary>
        public string MPI_ADDRESS { get; set; }
        public string HIGHEST_MPI_ADDRESS { get; set; }
        public string MEDIUM_REDUNDANCY { get; set; }
        public string STATION_TYPE_PASSIVE { get; set; }
        /// <summary>
        /// The two reserved counts, the available count and the total are stored apart. For
        /// example, a total of 12 with 2 and 1 reserved and 9 available is consistent, but so far
        /// as this class is concerned a total of 5 with the same other values is equally
        /// acceptable.
        /// </summary>
        public string NUMBER_OF_RESERVED_CONNECTIONS_TO_OI { get; set; }
        public string NUMBER_OF_RESERVED_CONNECTIONS_TO_PROGRAMMING_DEVICE { get; set; }
        public string NUMBER_OF_AVAILABLE_CONNECTIONS { get; set; }
        public string TOTAL_NUMBER_OF_CONNECTIONS { get; set; }
        public string SELF_TEST { get; set; }
        /// <summary>
        /// MINIMUM_SCAN_CYCLE_TIME and SCAN_CYCLE_MONITORING_TIME are independent. A minimum larger
        /// than the monitoring time is stored without complaint, so any ordering rule belongs to
        /// the caller.
        /// </summary>
        public string MINIMUM_SCAN_CYCLE_TIME { get; set; }
        public string SCAN_CYCLE_MONITORING_TIME { get; set; }
        /// <summary>
        /// This setting shares the OB85 number with PRIORITY_OB85, but the two are separate strings
        /// and setting one never affects the other.
        /// </summary>
        public string CALL_OB85_ON_IO_ACCESS_ERROR { get; set; }
        /// <summary>
        /// SIZE_OF_PROCESS_IMAGE is held alongside the separate input and output sizes, and any
        /// caller that reads more than one of them must decide which takes precedence.
        /// </summary>
        public string SIZE_OF_PROCESS_IMAGE { get; set; }
        public string UPDATE_PROCESS_IMAGE_TABLE_CYCLICALLY { get; set; }
        public string COMMUNICATION { get; set; }
        /// <summary>
        /// HOT_RESTART, COLD_RESTART, DELETE_PIQ_ON_HOT_RESTART and
        /// DISABLE_HOT_RESTART_ON_MANUAL_STARTUP are four independent strings. No precedence or
        /// combination rule among them is applied here.
        /// </summary>
        public string HOT_RESTART { get; set; }
        public string READY_MESSAGE_FROM_MODULES { get; set; }
        public string TRANSFER_OF_PARAMETERS_TO_MODULES { get; set; }
        /// <summary>
        /// TIMEBASE is text and carries no unit, so its meaning depends on the code that writes and
        /// reads it.
        /// </summary>
        public string TIMEBASE { get; set; }
        public string COLD_RESTART { get; set; }
        public string DELETE_PIQ_ON_HOT_RESTART { get; set; }
        public string STARTUP_AFTER_POWER_ON { get; set; }
        public string DISABLE_HOT_RESTART_ON_MANUAL_STARTUP { get; set; }
        /// <summary>
        /// These are the last properties in the region. New parameters can be added anywhere inside
        /// it, since declaration order has no effect on access by name.
        /// </summary>
        public string STARTUP_IF_SETPOINT_CFG_NOT_EQUAL_TO_ACTUAL_CFG { get; set; }
        public string TEST_ON_COMPLETE_RESTART { get; set; }
        #endregion Parameters for the rack
    }
}
