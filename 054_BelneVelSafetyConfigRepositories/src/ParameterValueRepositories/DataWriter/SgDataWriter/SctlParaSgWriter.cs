/*
 * Writes parameter values into a binary parameter block that starts at an offset taken from the
 * safety file information. The block holds a zero tag and a uint group count. Each group then
 * holds a zero tag and a uint parameter count, and each parameter a uint type code followed by its
 * value. WriteAll builds the whole block in memory from the repository's group and parameter order
 * and then copies it into the file. Write reads the block once into a cache of values and relative
 * positions, then overwrites one entry in place.
 */
using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories;
using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories.DevUserSettings;
using BelneVel.SafetyConfig.Repositories.ParameterValueRepositories.DataModels;
using BelneVel.SafetyConfig.Repositories.ParameterValueRepositories.DataReader.SgDataReader;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace BelneVel.SafetyConfig.Repositories.ParameterValueRepositories.DataWriter.SgDataWriter
{
    public class SctlParaSgWriter : IDataWriter<IConvertible>, ISgFileWriter
    {
        private readonly IDevUsersettingsRepository devUsersettingsRepository;
        private readonly ISafetyFileContainer safetyFileContainer;

        /// <summary>
        /// Absolute file offset of the parameter block, refreshed at the start of every Write and
        /// WriteAll. Positions kept in currentValues are relative to it.
        /// </summary>
        private long parameterStartPosition = 0;

        /// <summary>
        /// Cache keyed by parameter id. Only the first Write on this instance fills it, and
        /// WriteAll neither reads nor changes it.
        /// </summary>
        private readonly Dictionary<string, SctlParaSgDataValue> currentValues = new Dictionary<string,SctlParaSgDataValue>();

        /// <summary>
        /// Constructor of the SctlParaSgWriter.
        /// </summary>
        /// <param name="safetyFileContainer">A container describing the safety file.</param>
        /// <param name="devUsersettingsRepository">The repository containing the parameter infos.</param>
        /// <exception cref="ArgumentNullException">Throws if an argument is null.</exception>
        public SctlParaSgWriter(ISafetyFileContainer safetyFileContainer, IDevUsersettingsRepository devUsersettingsRepository)
        {
            if (safetyFileContainer == null)
            {
                throw new ArgumentNullException("safetyFileContainer");
            }

            if (devUsersettingsRepository == null)
            {
                throw new ArgumentNullException("devUsersettingsRepository");
            }

            this.safetyFileContainer = safetyFileContainer;
            this.devUsersettingsRepository = devUsersettingsRepository;
        }

        public void WriteAll(Dictionary<string, IConvertible> allData)
        {
            parameterStartPosition = safetyFileContainer.ReadSafetyFileInformation().ParameterStartPosition;

            using (MemoryStream memoryStream = new MemoryStream())
            {
                using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
                {
                    // write all changed values to memorystream
                    WriteParametersFromDictionary(binaryWriter, allData);

                    // File.OpenWrite opens the file without truncating it, or creates it, so bytes
                    // before the parameter start are kept and only the block's length is
                    // overwritten.
                    using (FileStream fileStream = File.OpenWrite(safetyFileContainer.PathToBinaryFile))
                    {
                        // go to start position of parameter start position in file
                        fileStream.Seek(parameterStartPosition, SeekOrigin.Begin);

                        // WriteTo copies the whole memory stream content, whatever its current
                        // position.
                        memoryStream.WriteTo(fileStream);
                    }
                }
            }
        }

        public void Write(string dataId, IConvertible data)
        {
            parameterStartPosition = safetyFileContainer.ReadSafetyFileInformation().ParameterStartPosition;

            using (FileStream fileStream = new FileStream(safetyFileContainer.PathToBinaryFile, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
                // pre-read/hold all the current values in order to avoid losing of not changed parameter values within the file for safety settings (of course put this only when it is called only the first time)
                if (!currentValues.Any())
                {
                    // The reader is opened with leaveOpen set to true, so disposing it leaves
                    // fileStream open for the write below.
                    using (BinaryReader binaryReader = new BinaryReader(fileStream, Encoding.UTF8, true))
                    {
                        // go to start position in file before reading out file
                        fileStream.Seek(parameterStartPosition, SeekOrigin.Begin);

                        FillCurrentValuesDictionary(binaryReader);
                    }
                }

                using (BinaryWriter binaryWriter = new BinaryWriter(fileStream))
                {
                    // An id that was not cached when the block was first read throws
                    // KeyNotFoundException here.
                    SctlParaSgDataValue dataValue = currentValues[dataId];
                    dataValue.Value = data;

                    // The cached position points at the entry's type code, relative to the block
                    // start. For example, a block at 100 with a tag at absolute 120 is cached as
                    // 20 and sought back to 120 here. Overwriting in place relies on the new tag
                    // and value having the same width as the ones read there.
                    fileStream.Seek(dataValue.Position + parameterStartPosition, SeekOrigin.Begin);
                    WriteParameterToSgFile(binaryWriter, dataValue);
                }
            }
        }

        private static IConvertible ReadData(BinaryReader binaryReader, uint dataTypeAsUint)
        {
            // UInt32 and UInt32Enum share one 4-byte uint read, Int32 reads 4 bytes and Double
            // reads 8. These widths match what WriteParameterToSgFile writes for the same codes.
            switch (dataTypeAsUint)
            {
                case (uint)(SctlParaSgTypeCode.UInt32):
                case (uint)(SctlParaSgTypeCode.UInt32Enum):
                {
                    return BinaryDataReader.ReadData<uint>(binaryReader);
                }
                case (uint)(SctlParaSgTypeCode.Int32):
                {
                    return BinaryDataReader.ReadData<int>(binaryReader);
                }
                case (uint)(SctlParaSgTypeCode.Double):
                {
                    return BinaryDataReader.ReadData<double>(binaryReader);
                }
                default:
                {
                    throw new ParameterValueFailedException($"!! type #{dataTypeAsUint} not known !!!");
                }
            }

        }

        private IConvertible ConvertDataValueToSgValue(IConvertible dataValue, IParameterInfo info)
        {
            IConvertible valueSg;

            if (info is ParameterInfoRepositories.DevUserSettings.ParameterEnum parameterEnum)
            {
                // An enum parameter is stored as the position of its value in EnumValues, with
                // each value first converted to DataType. With values 10, 20, 30, a value of 20 is
                // written as 1. The match uses Equals on boxed values, so dataValue must already
                // be of DataType: a boxed int 20 does not equal a boxed uint 20, which gives -1.
                valueSg = parameterEnum.EnumValues.Select(ev => { return Convert.ChangeType(ev.Value, info.DataType); }).ToList().FindIndex(v => v.Equals(dataValue));
                if ((int)valueSg < 0)
                {
                    throw new ParameterValueFailedException($"no suitable value found to convert the enum value {valueSg}");
                }
            }
            else
            {
                valueSg = dataValue;
            }

            // A non-enum value is only converted to DataType. An enum index is converted too, so a
            // uint enum writes its index as a uint.
            return (IConvertible)Convert.ChangeType(valueSg, info.DataType);
        }

        private IConvertible ConvertSgValueToDataValue(IConvertible valueSg, IParameterInfo info)
        {
            IConvertible data;
            if (info is ParameterInfoRepositories.DevUserSettings.ParameterEnum paramEnum)
            {
                // This reverses ConvertDataValueToSgValue: the stored number is an index into
                // EnumValues, so 2 gives 30 in the example above. An index past the list makes
                // ElementAt throw ArgumentOutOfRangeException.
                int dataIndex = Convert.ToInt32(valueSg);
                data = paramEnum.EnumValues.Select(ev => ev.Value).ElementAt(dataIndex);
            }
            else
            {
                data = valueSg;
            }

            return (IConvertible)Convert.ChangeType(data, info.DataType);
        }

        private void FillCurrentValuesDictionary(BinaryReader binaryReader)
        {
            uint parameterIndex = 0; // has to be consecutive for all groups
            // Reads the block in file order, and each value must be read fully so that the next
            // type code lines up. The index runs across groups, so two groups of 3 and 2
            // parameters map to indexes 0 to 4.
            byte startOfGroupList = binaryReader.ReadByte();
            if (startOfGroupList != 0)
            {
                throw new ParameterValueFailedException($@"Start tag fuer Gruppenzahl muss '0x00' sein, war aber '{startOfGroupList}'!");
            }

            uint groupCount = binaryReader.ReadUInt32();

            // for each group do...
            for (int i = 1; i <= groupCount; i++)
            {
                byte startOfGroup = binaryReader.ReadByte();
                if (startOfGroup != 0)
                {
                    throw new ParameterValueFailedException($@"Start tag fuer Gruppe '#{i}' muss '0x00' sein, war aber '{startOfGroup}'!");
                }

                uint parameterCount = binaryReader.ReadUInt32();

                // for each parameter in group do...
                for (int j = 1; j <= parameterCount; j++)
                {
                    // save position for writing
                    long position = binaryReader.BaseStream.Position;
                    uint parameterDataType = binaryReader.ReadUInt32();

                    IConvertible dataValue = ReadData(binaryReader, parameterDataType);

                    // get the parameter info belonging to the current index
                    IParameterInfo parameterInfo = devUsersettingsRepository.GetByIndex(parameterIndex);
                    // An entry whose index has no info is still read and still advances the index,
                    // but it stays out of the cache, so Write cannot target it.
                    if (parameterInfo != null)
                    {
                        SctlParaSgDataValue paraSgDataValue = new SctlParaSgDataValue(ConvertSgValueToDataValue(dataValue, parameterInfo), position - parameterStartPosition, parameterInfo);
                        currentValues[parameterInfo.Id] = paraSgDataValue;
                    }

                    parameterIndex++;
                }
            }
        }

        /// <summary>
        /// Fills the binary writer with the given values
        /// Only for SCTL_para_weissich.sg needed!
        /// </summary>
        /// <param name="binaryWriter">Binary writer to write to</param>
        /// <param name="valuesToWrite">The dictionary with the values</param>
        private void WriteParametersFromDictionary(BinaryWriter binaryWriter, Dictionary<string, IConvertible> valuesToWrite)
        {
            uint parameterIndex = 0; // has to be consecutive for all groups
            byte startOfGroupList = 0; //00 - start of group list
            binaryWriter.Write(startOfGroupList);

            // The counts come from the sorted groups, but each written parameter's info is fetched
            // by the running index. The repository's index order must therefore follow the group
            // order for the counts and the entries to agree.
            IGroupInfo[] groups = devUsersettingsRepository.GetAllGroupsSortedByIndex().ToArray();

            uint groupCount = (uint)groups.Length;
            binaryWriter.Write(groupCount);

            // for each group do...
            for (int i = 1; i <= groupCount; i++)
            {
                byte startOfGroup = 0; //start of group
                binaryWriter.Write(startOfGroup);

                IParameterInfo[] parameters = groups[i - 1].GetAllParametersSortedByIndex().ToArray();
                uint parameterCount = (uint)parameters.Length;
                binaryWriter.Write(parameterCount);

                // for each parameter in group do...
                for (int j = 1; j <= parameterCount; j++)
                {
                    IParameterInfo parameterInfo = devUsersettingsRepository.GetByIndex(parameterIndex);

                    // Every parameter needs an entry in valuesToWrite. A missing one throws
                    // KeyNotFoundException before the file is opened.
                    SctlParaSgDataValue paraSgDataValue = new SctlParaSgDataValue(valuesToWrite[parameterInfo.Id], binaryWriter.BaseStream.Position - parameterStartPosition, parameterInfo);

                    WriteParameterToSgFile(binaryWriter, paraSgDataValue);

                    parameterIndex++;
                }
            }
        }

        private void WriteParameterToSgFile(BinaryWriter binaryWriter, SctlParaSgDataValue paraSgDataValue)
        {
            IParameterInfo info = paraSgDataValue.Info;
            IConvertible dataValue = paraSgDataValue.Value;

            SctlParaSgTypeCode sgTypeCode = SgTypeCodeHelper.GetSgTypeCode(info);

            // The type code comes from the parameter info, not from the value's runtime type, and
            // it goes before the value just as ReadData expects.
            uint dataType = (uint)sgTypeCode;
            binaryWriter.Write(dataType);

            IConvertible valueSg = ConvertDataValueToSgValue(dataValue, info);

            // Write the value to the correct binary type
            switch (sgTypeCode)
            {
                case SctlParaSgTypeCode.UInt32:
                case SctlParaSgTypeCode.UInt32Enum:
                {
                    binaryWriter.Write(Convert.ToUInt32(valueSg));
                    break;
                }
                case SctlParaSgTypeCode.Int32:
                {
                    binaryWriter.Write(Convert.ToInt32(valueSg));
                    break;
                }
                case SctlParaSgTypeCode.Double:
                {
                    binaryWriter.Write(Convert.ToDouble(valueSg));
                    break;
                }
                default:
                {
                    throw new ParameterValueFailedException($"!! type #{sgTypeCode} not known !!!");
                }
            }

        }
    }
}
