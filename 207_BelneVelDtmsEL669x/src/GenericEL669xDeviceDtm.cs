/*
 * Device DTM for the EL6692 and EL6695 that lets the user set how many input and output channels
 * exist and the bit width of each, and rebuilds the process data mapping from these four settings.
 * Each setter whose value changes takes parameter access, stores the value, releases access and
 * calls UpdateUserDefinedBus. That method reads the EtherCAT data, rewrites one TxPDO and one
 * RxPDO through Update, writes the data back and refreshes FMMUs and sync managers. The same
 * rebuild runs on the first Created-to-Online state change and after EthercatTransfer copies
 * settings from another instance. GetEthercatDifferences reports the four settings when two
 * instances are compared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Description;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Interfaces;
using BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema;
using BelneVel.Dtms.EL669x.Resources;
using BelneVel.Dtms.EL669x.UserInterface;
using BelneVel.Dtms.EtherCat;
using BelneVel.Dtms.EtherCat.Ctk;
using BelneVel.Dtms.EtherCat.UserInterface;
using Pdo = BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema.Pdo;

namespace BelneVel.Dtms.EL669x
{
    [ComVisible(true), Guid("91E46089-95D0-448D-99CF-E0234DC06E13")]
    [Resources(typeof(EL669xDtmResources))]
    [DeviceDescriptionFilenamePattern(@"^Beckhoff\sEL6xxx\.xml$", "Beckhoff EL6xxx.xml", "*.xml")]
    [DeviceDescriptionFilenamePattern(@"^Beckhoff\sEL66xx\.xml$", "Beckhoff EL66xx.xml", "*.xml")]
    [DeviceDescriptionPath("ESI")]
    [FunctionReference(typeof(GenericEL669xDeviceDtmSettings))]
    [BusProtocolAttribute(Common.BusProtocols.EtherCat)]
    public class GenericEL669xDeviceDtm : GenericEtherCatDeviceDtm
    {
        /// <summary>
        /// Cache of the five type names offered by the settings combo boxes, built on first access
        /// to ValueList and shared by all instances.
        /// </summary>
        private static string[] valueList = null;
        /// <summary>
        /// State seen at the previous StateChanged event, kept to detect the Created-to-Online
        /// transition.
        /// </summary>
        private DtmStates oldState;

        /// <summary>
        /// Counts start at zero and both widths at Byte, so a new instance maps no process data
        /// entries until a count is set.
        /// </summary>
        private uint inputCount = 0;
        private uint outputCount = 0;
        private DataType inputType = DataType.Byte;
        private DataType outputType = DataType.Byte;

        public GenericEL669xDeviceDtm()
        {
            StateChanged += EL669xDtm_StateChanged;
        }

        [DtmVariable(AlternativeVariableName = "Inputs")]
        public uint InputCount
        {
            get => inputCount;
            set
            {
                // An unchanged value returns early, so assigning the same count again does not
                // rebuild the PDO entries.
                if (inputCount != value)
                {
                    WaitForParameterAccess();
                    inputCount = value;
                    ReleaseParameterAccess(true);
                    UpdateUserDefinedBus();
                }
            }
        }

        /// <summary>1 = Bit, 8 = Byte, 16 = Word, 32 = DWord, 64 = LWord</summary>
        [DtmVariable]
        public uint InputTypeAsUint
        {
            get => (uint)InputType;
            // The number is cast directly to the enum, so it must be one of the bit widths listed
            // above.
            set => InputType = (DataType)value;
        }

        public string InputTypeAsString
        {
            // DataTypeToString always yields one of the five ValueList names, so this returns that
            // list's own string and never null.
            get => ValueList.FirstOrDefault(v => v.Equals(DataTypeToString(InputType)));
            set
            {
                // A null selection leaves the type unchanged; any text other than the four
                // non-Byte names becomes Byte.
                if (value == null)
                {
                    return;
                }

                InputType = DataTypeFromString(value);
            }
        }

        public DataType InputType
        {
            get => inputType;
            set
            {
                if (inputType != value)
                {
                    WaitForParameterAccess();
                    inputType = value;
                    ReleaseParameterAccess(true);
                    UpdateUserDefinedBus();
                }
            }
        }

        [DtmVariable(AlternativeVariableName = "Outputs")]
        public uint OutputCount
        {
            get => outputCount;
            set
            {
                if (outputCount != value)
                {
                    WaitForParameterAccess();
                    outputCount = value;
                    ReleaseParameterAccess(true);
                    UpdateUserDefinedBus();
                }
            }
        }

        /// <summary>1 = Bit, 8 = Byte, 16 = Word, 32 = DWord, 64 = LWord</summary>
        [DtmVariable]
        public uint OutputTypeAsUint
        {
            get => (uint)OutputType;
            set => OutputType = (DataType)value;
        }

        public string OutputTypeAsString
        {
            get => ValueList.FirstOrDefault(v => v.Equals(DataTypeToString(OutputType)));
            set
            {
                if (value == null)
                {
                    return;
                }

                OutputType = DataTypeFromString(value);
            }
        }

        public DataType OutputType
        {
            get => outputType;
            set
            {
                if (outputType != value)
                {
                    WaitForParameterAccess();
                    outputType = value;
                    ReleaseParameterAccess(true);
                    UpdateUserDefinedBus();
                }
            }
        }

        public static string[] ValueList
        {
            get
            {
                if (valueList == null)
                {
                    valueList = new[]
                    {
                        DataTypeToString(DataType.Bit),
                        DataTypeToString(DataType.Byte),
                        DataTypeToString(DataType.Word),
                        DataTypeToString(DataType.DWord),
                        DataTypeToString(DataType.LWord)
                    };
                }

                return valueList;
            }
        }

        public enum DataType
        {
            Bit = 1,
            Byte = 8,
            Word = 16,
            DWord = 32,
            LWord = 64
        }

        /// <summary>
        /// Any value other than Bit, Word, DWord or LWord, Byte included, maps to "Byte";
        /// DataTypeFromString below is the inverse and also falls back to Byte.
        /// </summary>
        public static string DataTypeToString(DataType dataType)
        {
            if (dataType == DataType.Bit) { return "Bit"; }
            else if (dataType == DataType.Word) { return "Word"; }
            else if (dataType == DataType.DWord) { return "DWord"; }
            else if (dataType == DataType.LWord) { return "LWord"; }
            else { return "Byte"; }
        }

        public static DataType DataTypeFromString(string dataType)
        {
            if (dataType.Equals("Bit")) { return DataType.Bit; }
            else if (dataType.Equals("Word")) { return DataType.Word; }
            else if (dataType.Equals("DWord")) { return DataType.DWord; }
            else if (dataType.Equals("LWord")) { return DataType.LWord; }
            else { return DataType.Byte; }
        }

        public override void UpdateUserDefinedBus()
        {
            if (UserDefinedBus == null)
            {
                return;
            }

            // EL6695 devices use mapping objects 0x1A08 and 0x1608 for the two PDOs; the other
            // accepted device uses 0x1A00 and 0x1600.
            var isEL6695 = IsEL6695(DeviceDescription.ManufacturerId, DeviceDescription.DeviceTypeId);

            var etherCatDeviceData = ReadEtherCatData() as EtherCatDeviceData;
            if (etherCatDeviceData == null)
            {
                return;
            }

            // Inputs are rebuilt in the TxPDO list and outputs in the RxPDO list; both change only
            // in memory until the single write below.
            Update(etherCatDeviceData, true, (ushort)(isEL6695 ? 0x1A08 : 0x1A00));
            Update(etherCatDeviceData, false, (ushort)(isEL6695 ? 0x1608 : 0x1600));

            // If the write fails, FMMUs, sync managers and the bus view are left as they were.
            if (!WriteEtherCatData(etherCatDeviceData, false, false))
            {
                return;
            }

            UserDefinedBus.UpdateFmmus();
            UserDefinedBus.UpdateSms();

            ReloadUpdateUserDefinedBus();
        }

        protected override bool InitializeParameters(DeviceDescription description)
        {
            if (!base.InitializeParameters(description))
            {
                return false;
            }

            return true;
        }

        protected override bool AllowDevice(uint manufacturerId, uint productCode, uint revisionNumber)
        {
            // Only the manufacturer and product code decide; the revision number is ignored.
            return IsEL6692(manufacturerId, productCode) || IsEL6695(manufacturerId, productCode);
        }

        private void EL669xDtm_StateChanged(object sender, EventArgs e)
        {
            // Rebuilds the mapping once when the DTM first goes online from the created state, so
            // the stored counts and types are applied to the device data.
            if (oldState == DtmStates.Created && CurrentState == DtmStates.Online)
            {
                UpdateUserDefinedBus();
            }

            oldState = CurrentState;
        }

        /// <summary>
        /// Replaces all entries of the PDO with the given object index by count new entries of the
        /// chosen width. For example, 3 inputs of type Word give "Input 1" to "Input 3" at index
        /// 0x6000, subindexes 1 to 3, bit offsets 0, 16 and 32, each 16 bits long.
        /// </summary>
        private void Update(EtherCatDeviceData etherCatDeviceData, bool forInputs, ushort index)
        {
            var count = forInputs ? InputCount : OutputCount;
            var type = forInputs ? InputType : OutputType;

            var pdoList = forInputs ? etherCatDeviceData.TxPdoList : etherCatDeviceData.RxPdoList;
            if (pdoList == null)
            {
                return;
            }

            var pdo = pdoList.FirstOrDefault(p => p.odIndex == index);
            // If the device data lacks the list or the PDO, nothing is changed.
            if (pdo == default(Pdo))
            {
                return;
            }

            var pdoIndex = etherCatDeviceData.GetPdoIndex(pdo.odIndex, !forInputs);

            var pdoEntryList = forInputs ? etherCatDeviceData.TxPdoEntryList : etherCatDeviceData.RxPdoEntryList;
            if (pdoEntryList == null)
            {
                return;
            }

            // The list is copied, cleared and refilled so entries of other PDOs keep their order
            // while this PDO's old entries are dropped.
            var pdoEntries = pdoEntryList.ToArray();
            pdoEntryList.Clear();
            pdoEntryList.AddRange(pdoEntries.Where(pdoEntry => pdoEntry.PdoIndex != pdoIndex));

            uint startOffset = 0;

            for (var i = 1; i <= count; i++)
            {
                var entryName = string.Format("{0} {1}", forInputs ? "Input" : "Output", i);

                // The enum value is the width in bits; offsets add it up, so entries are packed
                // without gaps.
                var pdoEntrySize = (uint)type;

                // Only Bit entries, with a size below 8, get float_1, and all wider types get
                // byte_1. The subindex is i cast to byte, which stays in range because the
                // settings page caps the count at 59.
                etherCatDeviceData.AddPdoEntry(
                    pdo,
                    pdoIndex,
                    forInputs ? (ushort)0x6000 : (ushort)0x7000,
                    (byte)i,
                    startOffset,
                    pdoEntrySize,
                    forInputs ? global::BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.signalType.input : global::BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.signalType.output,
                    pdoEntrySize < 8 ? global::BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.dataType.float_1 : global::BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.dataType.byte_1,
                    entryName,
                    true);

                startOffset += pdoEntrySize;
            }
        }

        public override bool EthercatTransfer(IMergeableDtm dtm)
        {
            var source = dtm as GenericEL669xDeviceDtm;
            // A source of any other type returns false before anything is copied.
            if (source == null)
            {
                return false;
            }

            WaitForParameterAccess();
            InputCount = source.InputCount;
            InputType = source.InputType;
            OutputCount = source.OutputCount;
            OutputType = source.OutputType;
            ReleaseParameterAccess(true);

            // Each setter already rebuilds when its value changes; this call rebuilds once more,
            // so it also runs when none of the four values changed.
            UpdateUserDefinedBus();

            return base.EthercatTransfer(dtm);
        }

        public override EcDifferenceInformation GetEthercatDifferences(IMergeableDtm dtm, bool showPdos)
        {
            var result = new EcDifferenceInformation();

            var target = dtm as GenericEL669xDeviceDtm;
            if (target == null)
            {
                return result;
            }

            // Base differences are always gathered with showPdos false, whatever the caller
            // passed.
            var customerDifferenceInformation = base.GetEthercatDifferences(dtm, false);
            result.EcChildren.AddRange(customerDifferenceInformation.EcChildren);

            // When any of the four settings differs, both the input rows and the output rows are
            // added, each with this instance's value and the target's.
            if (InputCount != target.inputCount
                || InputType != target.InputType
                || OutputCount != target.OutputCount
                || OutputType != target.OutputType)
            {
                var transfer = result.CreateGroup("EL669x_settings", true);

                // Input
                var inputs = transfer.CreateGroup("EL669x_settings_inputs", true);
                inputs.Add(@"EL669x_settings_datatype", true, InputTypeAsString, target.InputTypeAsString);
                inputs.Add(@"EL669x_settings_count", true, InputCount, target.InputCount);

                // Output
                var outputs = transfer.CreateGroup("EL669x_settings_outputs", true);
                outputs.Add(@"EL669x_settings_datatype", true, OutputTypeAsString, target.OutputTypeAsString);
                outputs.Add(@"EL669x_settings_count", true, OutputCount, target.OutputCount);

            }

            // Group and row names are resource keys, resolved here through this DTM's resources.
            result.LocalizeStrings(this);

            return result;
        }
    }
}
