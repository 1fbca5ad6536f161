/*
 * Reads parameter values from a .sg file. Each ReadAll or Read gets the parameter start position
 * from the container, seeks there and walks a block of groups holding typed values, matching each
 * value to a parameter info by a running index counted across all groups. Enum parameters are
 * stored as positions in the enum's value list and are translated to the value itself; every value
 * is then converted to the info's data type. ReadAll hands out the reader's own dictionary, and
 * entries from earlier reads remain unless overwritten.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories;
using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories.DevUserSettings;

namespace BelneVel.SafetyConfig.Repositories.ParameterValueRepositories.DataReader.SgDataReader
{
    public class SctlParaSgReader : IDataReader<IConvertible>
    {
        private readonly Dictionary<string, IConvertible> currentValues = new Dictionary<string, IConvertible>();
        private readonly IDevUsersettingsRepository devUsersettingsRepository;
        private readonly ISafetyFileContainer safetyFileContainer;

        public SctlParaSgReader(ISafetyFileContainer safetyFileContainer, IDevUsersettingsRepository devUsersettingsRepository)
        {
            if (safetyFileContainer == null)
            {
                throw new ArgumentNullException(nameof(safetyFileContainer));
            }
            if (devUsersettingsRepository == null)
            {
                throw new ArgumentNullException(nameof(devUsersettingsRepository));
            }

            this.safetyFileContainer = safetyFileContainer;
            this.devUsersettingsRepository = devUsersettingsRepository;
        }

        public Dictionary<string, IConvertible> ReadAll()
        {
            this.InitCurrentValueDictionary();
            return this.currentValues;
        }

        public IConvertible Read(string dataId)
        {
            this.InitCurrentValueDictionary();
            return this.currentValues[dataId];
        }

        /// <summary>
        /// Type codes 1 and 2 are both read as uint, 3 as int and 5 as double; any other code, 4
        /// included, throws.
        /// </summary>
        private static IConvertible ReadData(BinaryReader binaryReader, uint dataTypeAsUint)
        {
            switch (dataTypeAsUint)
            {
                case 1:
                    return BinaryDataReader.ReadData<uint>(binaryReader);
                case 2:
                    return BinaryDataReader.ReadData<uint>(binaryReader);
                case 3:
                    return BinaryDataReader.ReadData<int>(binaryReader);
                case 5:
                    return BinaryDataReader.ReadData<double>(binaryReader);
                default:
                    throw new ParameterValueFailedException(string.Format("!! type #{0} not known !!!", dataTypeAsUint));
            }
        }

        /// <summary>
        /// Example: with enum values 10, 20, 30 a stored 1 becomes 20; an index at or beyond the
        /// count makes ElementAt throw ArgumentOutOfRangeException.
        /// </summary>
        private IConvertible ConvertSgValueToDataValue(IConvertible valueSg, IParameterInfo info)
        {
            // Wenn Enum, dann muss Wert umgerechnet werden
            IConvertible convertedValue;
            var asEnum = info as ParameterEnum;
            if (asEnum != null)
            {
                var index = Convert.ToInt32(valueSg);
                convertedValue = asEnum.EnumValues.Select(ev => ev.Value).ElementAt(index);
            }
            else
            {
                convertedValue = valueSg;
            }

            // Konvertieren nach Umrechnung
            return (IConvertible)Convert.ChangeType(convertedValue, info.DataType);
        }

        /// <summary>
        /// Both path and start position come from the container's file information, so an exception
        /// from the container stops the read before any value is parsed.
        /// </summary>
        private void InitCurrentValueDictionary()
        {
            var sctlParaSgFile = this.safetyFileContainer.ReadSafetyFileInformation();
            using (var readFile = File.OpenRead(sctlParaSgFile.PathToBinaryFile))
            {
                using (var binaryReader = new BinaryReader(readFile))
                {
                    // The seek is done on the file stream before binaryReader reads anything, so
                    // the reader starts at the parameter block.
                    readFile.Seek(sctlParaSgFile.ParameterStartPosition, SeekOrigin.Begin);
                    this.ReadParametersToDictionary(binaryReader);
                }
            }
        }

        private void ReadParametersToDictionary(BinaryReader binaryReader)
        {
            uint currentParameterIndex = 0;
            // Expected layout: a zero byte, a uint group count, then per group a zero byte, a uint
            // parameter count and that many pairs of a uint type code and its value.
            var firstTagGroup = binaryReader.ReadByte();
            if (firstTagGroup != 0)
            {
                throw new ParameterValueFailedException(string.Format("Start tag fuer Gruppenzahl muss '0x00' sein, war aber '{0}'!", firstTagGroup));
            }

            var numberOfGroups = binaryReader.ReadUInt32();
            for (var group = 1; group <= numberOfGroups; group++)
            {
                var firstTagParameter = binaryReader.ReadByte();
                if (firstTagParameter != 0)
                {
                    throw new ParameterValueFailedException(string.Format("Start tag fuer Gruppe '#{0}' muss '0x00' sein, war aber '{1}'!", group, firstTagParameter));
                }

                var numberOfParameters = binaryReader.ReadUInt32();
                for (var parameter = 1; parameter <= numberOfParameters; parameter++)
                {
                    var dataType = binaryReader.ReadUInt32();
                    var valueSg = ReadData(binaryReader, dataType);

                    // The index runs across groups: with groups of 3 and 2 parameters, the second
                    // group uses indices 3 and 4. A value without an info is still read, so the
                    // stream stays in step.
                    var info = this.devUsersettingsRepository.GetByIndex(currentParameterIndex);
                    if (info != null)
                    {
                        IConvertible valueDataFileKey = this.ConvertSgValueToDataValue(valueSg, info);
                        this.currentValues[info.Id] = valueDataFileKey;
                    }
                    
                    // Incremented even when no info exists, so later parameters keep their
                    // positions.
                    ++currentParameterIndex;
                }
            }
        }
    }
}
