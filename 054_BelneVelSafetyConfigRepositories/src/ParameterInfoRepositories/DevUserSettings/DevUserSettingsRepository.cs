/*
 * Reads a device settings description from XML and exposes it as parameter, group and bitstream
 * objects. Parsing is lazy: the first GetAll, Get or group request calls
 * SetParameterGroupsAndInfos, which walks Group and Parameter elements, builds enum or range
 * parameters, and fills the shared groupInfos list and parameterInfos dictionary together. An
 * optional resource XML supplies names, units and descriptions, matched to groups, parameters and
 * enum entries by position rather than by id. An optional ParameterInfoFilter hides parameters and
 * groups from list results, but Get still searches the unfiltered dictionary. Bitstreams are
 * decoded separately, on the first GetBitstreamInfos call.
 */
namespace BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories.DevUserSettings
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Linq;
    using System.Xml.Linq;
    using System.Xml.Schema;

    using BelneVel.Interfaces.Safety;

    public class DevUserSettingsRepository : IDevUsersettingsRepository
    {
        private readonly XElement devUserSettingsXElement;

        private readonly XElement devUserSettingsResourceXElement;

        private readonly ParameterInfoFilter parameterInfoFilter;

        /// <summary>
        /// Built once by CreateBitstreamInfos; an empty dictionary means it has not been built yet,
        /// so a file with no Bitstream elements is scanned again on every call.
        /// </summary>
        private readonly Dictionary<BitstreamType, IBitstreamInfo> bitstreamList = new Dictionary<BitstreamType, IBitstreamInfo>();

        /// <summary>
        /// Filled together with parameterInfos by SetParameterGroupsAndInfos and cleared together
        /// with it on failure; their emptiness is what triggers lazy parsing.
        /// </summary>
        private readonly IList<IGroupInfo> groupInfos = new List<IGroupInfo>();

        /// <summary>
        /// Keyed by parameter id and holds every parameter, filtered or not; a duplicate id makes
        /// Dictionary.Add throw during parsing.
        /// </summary>
        private readonly Dictionary<string, IParameterInfo> parameterInfos = new Dictionary<string, IParameterInfo>();

        /// <summary>
        /// Invariant number format, so numeric attributes parse the same under any machine culture,
        /// e.g. "1.5" must use a dot.
        /// </summary>
        private readonly NumberFormatInfo nf = NumberFormatInfo.InvariantInfo;

        /// <summary>
        /// Running index across all groups, reset to 0 at the start of each parse; it is distinct
        /// from the per-group loop variable of the same name in ParseParameters.
        /// </summary>
        private uint parameterIndex;

        /// <summary>
        /// Runs the single-element constructor first, which sets the filter to null, then stores
        /// the filter; a null filter hides nothing.
        /// </summary>
        public DevUserSettingsRepository(XElement devUserSettingsXElement, ParameterInfoFilter parameterInfoFilter)
            : this(devUserSettingsXElement)
        {
            this.devUserSettingsXElement = devUserSettingsXElement ?? throw new ArgumentNullException(nameof(devUserSettingsXElement));
            this.parameterInfoFilter = parameterInfoFilter;
        }

        public DevUserSettingsRepository(XElement devUserSettingsXElement)
        {
            this.devUserSettingsXElement = devUserSettingsXElement ?? throw new ArgumentNullException(nameof(devUserSettingsXElement));
            this.parameterInfoFilter = null;
        }

        public DevUserSettingsRepository()
        {
        }

        /// <summary>
        /// Adds the resource element whose Group, Parameter and EnumName children supply display
        /// text by position.
        /// </summary>
        public DevUserSettingsRepository(XElement devUserSettingsXElement, XElement devUserSettingsResourceXElement)
            : this(devUserSettingsXElement)
        {
            this.devUserSettingsResourceXElement = devUserSettingsResourceXElement ?? throw new ArgumentNullException(nameof(devUserSettingsResourceXElement));
        }

        public IParameterInfo Get(string id)
        {
            try
            {
                // GetAll runs only to trigger lazy parsing; the lookup then uses the unfiltered
                // dictionary, so an id hidden by the filter is still returned.
                this.GetAll();
                return this.parameterInfos[id];
            }
            catch (KeyNotFoundException keyNotFoundException)
            {
                // Missing ids get their own message; this catch comes before the general one,
                // which wraps everything else, such as parse failures or a null id rejected by the
                // dictionary.
                throw new ParameterInfoFailedException(string.Concat("Can't find parameter with parameter id \"", id, "\"!"), keyNotFoundException);
            }
            catch (Exception exception)
            {
                throw new ParameterInfoFailedException("Unknown error in method 'Get' for key '" + id + "'", exception);
            }
        }

        public IList<IParameterInfo> GetAll()
        {
            // Parses on first use; a parse exception propagates and leaves both collections empty,
            // so the next call retries.
            if (!this.parameterInfos.Any())
            {
                this.SetParameterGroupsAndInfos();
            }

            if (this.parameterInfoFilter == null)
            {
                return this.parameterInfos.Values.ToList();
            }

            // Hides a parameter if its id is listed or if its group id, the id text before the
            // first backslash, is listed; e.g. id "Motion\Speed" belongs to group "Motion". A new
            // list is built on each call.
            return this.parameterInfos.Values.Where(parameterInfo => !this.parameterInfoFilter.ParametersToIgnore.Contains(parameterInfo.Id) && !this.parameterInfoFilter.GroupsToIgnore.Contains(this.ParseGroupId(parameterInfo))).ToList();
        }

        /// <summary>
        /// Writing is not supported; both save methods throw NotSupportedException.
        /// </summary>
        public void Save(IParameterInfo value)
        {
            throw new NotSupportedException();
        }

        public void SaveAll(IList<IParameterInfo> values)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Sorts the filtered list by Index; OrderBy is stable, so equal indexes keep their list
        /// order.
        /// </summary>
        public IOrderedEnumerable<IParameterInfo> GetAllSortedByIndex()
        {
            return this.GetAll().OrderBy(ai => ai.Index);
        }

        public IOrderedEnumerable<IGroupInfo> GetAllGroupsSortedByIndex()
        {
            return this.GetAllGroups().OrderBy(ai => ai.Index);
        }

        public Dictionary<BitstreamType, IBitstreamInfo> GetBitstreamInfos()
        {
            // Returns the internal dictionary itself, so changes made by the caller are seen by
            // later calls.
            if (!this.bitstreamList.Any())
            {
                this.CreateBitstreamInfos();
            }

            return this.bitstreamList;
        }

        /// <summary>
        /// Searches only the filtered parameters and returns null when no Index matches.
        /// </summary>
        public IParameterInfo GetByIndex(uint index)
        {
            return this.GetAll().FirstOrDefault(ai => ai.Index == index);
        }

        /// <summary>
        /// Header values are read from the XML on every call: dataLen on the Parameters child,
        /// productID and revision on the Type child.
        /// </summary>
        public uint GetDataLength()
        {
            return this.devUserSettingsXElement.Element("Parameters").GetAttributeValue<uint>("dataLen");
        }

        public uint GetProductId()
        {
            return this.devUserSettingsXElement.Element("Type").GetAttributeValue<uint>("productID");
        }

        public uint GetRevision()
        {
            return this.devUserSettingsXElement.Element("Type").GetAttributeValue<uint>("revision");
        }

        private void CreateBitstreamInfos()
        {
            IEnumerable<XElement> bitstreamDescendantsList = this.devUserSettingsXElement.Descendants("Bitstream");
            foreach (XElement bitstreamDescendant in bitstreamDescendantsList.ToList())
            {
                string bitstreamData = bitstreamDescendant.GetAttributeValue("data");

                // Hex text is decoded two characters per byte, e.g. "0A01" gives {0x0A, 0x01}; an
                // odd trailing character is dropped by the integer division.
                uint dataLength = (uint)bitstreamData.Length / 2;
                byte[] byteArray = new byte[dataLength];

                for (int i = 0; i < dataLength; i++)
                {
                    // Convert.ToByte with base 16 throws FormatException on a non-hex pair.
                    byteArray[i] = Convert.ToByte(bitstreamData.Substring(i * 2, 2), 16);
                }

                var bitstreamIdAsString = bitstreamDescendant.GetAttributeValue("id");
                // Bit counts become whole bytes by truncating division, e.g. bitLength 12 gives 1
                // and bitOffset 20 gives 2.
                int length = bitstreamDescendant.GetAttributeValue<int>("bitLength") / 8;

                var btOffset = bitstreamDescendant.GetAttributeValue<int>("bitOffset") / 8;
                // Reads the first four bytes in the platform's byte order, so data shorter than
                // eight hex digits makes BitConverter throw; on a little-endian machine "01000000"
                // gives 1.
                int value = BitConverter.ToInt32(byteArray, 0);
                // The id must match a BitstreamType name exactly or Enum.Parse throws; a repeated
                // id replaces the earlier entry through the indexer.
                var bitstreamID = (BitstreamType)Enum.Parse(typeof(BitstreamType), bitstreamIdAsString);
                var bitstreamInfo = new BitstreamInfo(value, btOffset, length);

                this.bitstreamList[bitstreamID] = bitstreamInfo;
            }
        }

        /// <summary>
        /// Maps dataType text to a CLR type, matching case-sensitively; any other text yields null,
        /// which later fails in AssertEnumDataType or CreateTypedParameterRange.
        /// </summary>
        private Type CreateDataType(string dataTypeAsString)
        {
            Type dataType;
            switch (dataTypeAsString)
            {
                case "BOOL":
                    dataType = typeof(bool);
                    break;
                case "DOUBLE":
                    dataType = typeof(double);
                    break;
                case "INT":
                    dataType = typeof(int);
                    break;
                case "UINT":
                    dataType = typeof(uint);
                    break;
                case "BYTE":
                    dataType = typeof(byte);
                    break;
                default:
                    dataType = null;
                    break;
            }

            return dataType;
        }

        private void SetParameterGroupsAndInfos()
        {
            // Descendants finds Group elements at any depth in document order; the resource groups
            // are put in a list so they can be indexed by position.
            IEnumerable<XElement> groupElements = this.devUserSettingsXElement.Descendants("Group");
            List<XElement> groupResElements = this.devUserSettingsResourceXElement?.Descendants("Group").ToList();

            // Resetting here numbers parameters 0 to n-1 across all groups, e.g. three parameters
            // in the first group and two in the second get indexes 0 to 4.
            this.parameterIndex = 0;
            int groupIndex = 0;
            try
            {
                foreach (XElement groupElement in groupElements)
                {
                    string groupId = groupElement.GetAttributeValue("id");
                    string groupTag = groupElement.GetOptionalAttributeValue("tag");

                    // Resource groups are paired by position, not by id; if the resource has fewer
                    // groups the index is out of range and the error is wrapped below. Without a
                    // resource element, name and description stay null.
                    XElement groupResElement = groupResElements?[groupIndex];
                    string groupDescription = groupResElement?.GetOptionalAttributeValue("description");
                    var group = new Group(groupResElement?.GetAttributeValue("name"), groupId, (uint)groupIndex, groupDescription) { Tag = groupTag };

                    // ToList forces the lazy ParseParameters iterator, and that enumeration is
                    // what fills parameterInfos and advances the index.
                    List<IParameterInfo> parameterInfos = this.ParseParameters(groupElement, groupResElement, group).ToList();
                    group.SetParameters(parameterInfos);
                    this.groupInfos.Add(group);

                    groupIndex++;
                }
            }
            catch (Exception e)
            {
                // Clearing both collections removes partly parsed state, so the emptiness checks
                // in GetAll and GetAllGroups start a fresh parse next time.
                this.groupInfos.Clear();
                this.parameterInfos.Clear();
                throw new ParameterInfoFailedException("Fehler in der Methode SetParameterGroupsAndInfos aufgetreten.", e);
            }
        }

        /// <summary>
        /// Lazy like GetAll but keyed on groupInfos; without a filter it returns the internal list
        /// itself, otherwise a new list filtered on group Id.
        /// </summary>
        private IList<IGroupInfo> GetAllGroups()
        {
            if (!this.groupInfos.Any())
            {
                this.SetParameterGroupsAndInfos();
            }

            if (this.parameterInfoFilter == null)
            {
                return this.groupInfos;
            }

            return this.groupInfos.Where(gi => !this.parameterInfoFilter.GroupsToIgnore.Contains(gi.Id)).ToList();
        }

        /// <summary>
        /// Lazy iterator: each parameter is built, added to parameterInfos and numbered only as the
        /// caller enumerates it. Parameters pair with resource parameters by position within the
        /// group, and Descendants also picks up nested Parameter elements.
        /// </summary>
        private IEnumerable<IParameterInfo> ParseParameters(XElement groupElement, XElement groupResElement, Group group)
        {
            List<XElement> parameterElements = groupElement.Descendants("Parameter").ToList();
            List<XElement> parameterResElements = groupResElement?.Descendants("Parameter").ToList();

            for (int parameterIndex = 0; parameterIndex < parameterElements.Count; parameterIndex++)
            {
                XElement parameterElement = parameterElements[parameterIndex];
                XElement parameterResElement = parameterResElements?[parameterIndex];

                // Bit length and offset are parsed as uint with the invariant format, so a
                // negative or non-numeric value throws.
                ParameterStruct parStruc = new ParameterStruct
                {
                    UniqueId = parameterElement.GetAttributeValue("id"),
                    BitLength = uint.Parse(parameterElement.GetAttributeValue("bitLength"), this.nf),
                    BitOffset = uint.Parse(parameterElement.GetAttributeValue("bitOffset"), this.nf),
                    Label = parameterResElement?.GetAttributeValue("name"),
                    Unit = parameterResElement?.GetOptionalAttributeValue("unit"),
                    Description = parameterResElement?.GetOptionalAttributeValue("description")
                };

                Type dataType = this.CreateDataType(parameterElement.GetAttributeValue("dataType"));
                parStruc.Type = dataType;
                parStruc.ParameterIndex = this.parameterIndex;

                string parameterTag = parameterElement.GetOptionalAttributeValue("tag");

                List<XElement> enumEntries = parameterElement.Descendants("EnumParameter").ToList();
                XElement rangeEntry = parameterElement.Descendants("RangeParameter").FirstOrDefault();

                List<XElement> enumNames = parameterResElement?.Descendants("EnumName").ToList();

                IParameterInfo parameterInfo;

                // Any EnumParameter child makes this an enum parameter and any RangeParameter is
                // then ignored; otherwise the first RangeParameter defines the range.
                if (enumEntries.Count > 0)
                {
                    this.AssertEnumDataType(dataType, parStruc);
                    List<IEnumValue> enumList = this.CreateParameterEnumList(enumEntries, enumNames).ToList();

                    parameterInfo = new ParameterEnum(group, parStruc, new ReadOnlyCollection<IEnumValue>(enumList));
                }
                else
                {
                    parameterInfo = this.CreateTypedParameterRange(parStruc, dataType, rangeEntry, group);
                }

                parameterInfo.Tag = parameterTag;
                // Tag is set after construction through the writable IParameterInfo.Tag; Add
                // throws on a duplicate id, and SetParameterGroupsAndInfos wraps that.
                this.parameterInfos.Add(parameterInfo.Id, parameterInfo);
                // The running index advances only after a successful add.
                this.parameterIndex++;

                yield return parameterInfo;
            }
        }

        /// <summary>
        /// Lazy; forced by ToList in ParseParameters. Enum names pair with entries by position, and
        /// a missing resource leaves labels null.
        /// </summary>
        private IEnumerable<IEnumValue> CreateParameterEnumList(List<XElement> enumEntries, List<XElement> enumNames)
        {
            int enumNum = 0;
            while (enumNum < enumEntries.Count)
            {
                // Declared without initialization, so C# definite assignment requires every field
                // to be set before the struct is passed to EnumValue; a new struct field needs an
                // assignment here.
                EnumParameterStruct enumParameter;

                XElement enumEntry = enumEntries[enumNum];
                XElement enumName = enumNames?[enumNum];

                enumParameter.Value = uint.Parse(enumEntry.GetAttributeValue("enumValue"), this.nf);
                // bool.Parse accepts true or false in any letter case and throws on anything else;
                // the flag is stored as 1 or 0.
                enumParameter.Default = bool.Parse(enumEntry.GetAttributeValue("isDefault")) ? 1 : 0;
                string enumTag = enumEntry.GetOptionalAttributeValue("tag");

                enumParameter.Label = enumName?.GetAttributeValue("name");
                // Ids are collected from EnableParameterRef and DisableParameterRef descendants,
                // and their counts are stored in the struct alongside the lists.
                List<string> enableList = enumEntry.Descendants("EnableParameterRef").Select(var => var.GetAttributeValue("parameterRef")).ToList();
                List<string> disableList = enumEntry.Descendants("DisableParameterRef").Select(var => var.GetAttributeValue("parameterRef")).ToList();
                enumParameter.DisableParamNum = (uint)disableList.Count;
                enumParameter.ForceEnableParamNum = (uint)enableList.Count;

                yield return new EnumValue(enumParameter, new ReadOnlyCollection<string>(enableList), new ReadOnlyCollection<string>(disableList), enumTag);
                enumNum++;
            }
        }

        /// <summary>
        /// Enumerations allow only UINT, BOOL and BYTE; a null type from an unknown dataType also
        /// fails here.
        /// </summary>
        private void AssertEnumDataType(Type dataType, ParameterStruct parStruc)
        {
            if (dataType != typeof(uint) && dataType != typeof(bool) && dataType != typeof(byte))
            {
                throw new XmlSchemaException(string.Format(CultureInfo.InvariantCulture, "Invalid data type '{0}' found in enumeration parameter with id '{1}'.", dataType, parStruc.UniqueId));
            }
        }

        /// <summary>
        /// Reads all four range attributes as text, then parses them with the type chosen by
        /// dataType and the invariant format.
        /// </summary>
        private IParameterInfo CreateTypedParameterRange(ParameterStruct parStruc, Type dataType, XElement rangeEntry, Group group)
        {
            IParameterInfo parameterInfo;
            var minVal = rangeEntry.GetAttributeValue("minValue");
            var maxVal = rangeEntry.GetAttributeValue("maxValue");
            var stRange = rangeEntry.GetAttributeValue("stepRange");
            var defaultVal = rangeEntry.GetAttributeValue("defaultValue");
            if (dataType == typeof(byte))
            {
                // Byte values must lie in 0 to 255 or byte.Parse throws; they go to the same
                // unsigned range type as uint.
                parameterInfo = new ParameterURange(group, parStruc, byte.Parse(minVal, this.nf), byte.Parse(maxVal, this.nf), byte.Parse(stRange, this.nf), byte.Parse(defaultVal, this.nf));
            }
            else if (dataType == typeof(uint))
            {
                parameterInfo = new ParameterURange(group, parStruc, uint.Parse(minVal, this.nf), uint.Parse(maxVal, this.nf), uint.Parse(stRange, this.nf), uint.Parse(defaultVal, this.nf));
            }
            else if (dataType == typeof(int))
            {
                parameterInfo = new ParameterSRange(group, parStruc, int.Parse(minVal, this.nf), int.Parse(maxVal, this.nf), int.Parse(stRange, this.nf), int.Parse(defaultVal, this.nf));
            }
            else if (dataType == typeof(float))
            {
                // For float and double, stepRange is parsed as an int and passed before min, max
                // and default, whereas the integer ranges take it after max.
                parameterInfo = new ParameterFloatRange(group, parStruc, int.Parse(stRange, this.nf), float.Parse(minVal, this.nf), float.Parse(maxVal, this.nf), float.Parse(defaultVal, this.nf));
            }
            else if (dataType == typeof(double))
            {
                parameterInfo = new ParameterDoubleRange(group, parStruc, int.Parse(stRange, this.nf), double.Parse(minVal, this.nf), double.Parse(maxVal, this.nf), double.Parse(defaultVal, this.nf));
            }
            else
            {
                // Reached for a null type from an unknown dataType, and for a BOOL parameter
                // without enum entries.
                throw new XmlSchemaException(string.Format("Data type {0} not supported!", dataType));
            }

            return parameterInfo;
        }

        /// <summary>
        /// An id without a backslash is its own group id.
        /// </summary>
        private string ParseGroupId(IParameterInfo parameterInfo)
        {
            return parameterInfo.Id.Split('\\')[0];
        }
    }
}
