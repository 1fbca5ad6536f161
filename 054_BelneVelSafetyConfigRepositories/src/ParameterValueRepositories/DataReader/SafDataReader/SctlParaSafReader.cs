/*
 * Reads parameter values from a .saf file by loading the whole file into memory and letting
 * ParameterValueConverter decode every parameter from the info repository at a fixed offset. Each
 * ReadAll or Read rereads the file and compares every new value with the one held from the
 * previous read, flagging any that differ. GetAllChanged reports the flagged keys with their
 * current values, and ResetAllChanged clears the flags. ReadAll hands out the reader's own
 * dictionary, which later reads update in place.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories;

namespace BelneVel.SafetyConfig.Repositories.ParameterValueRepositories.DataReader.SafDataReader
{
    /// <summary>
    /// Liest die .saf Datei (die SCTL-Doku der Safety-Parameter) ein und parst die einzelnen Werte in Key-Value Paaren
    /// </summary>
    public class SctlParaSafReader : IDataReader<IConvertible>
    {
        private readonly Dictionary<string, IConvertible> currentValues = new Dictionary<string, IConvertible>();
        /// <summary>
        /// Offset handed to ParameterValueConverter for every parameter; it is fixed and not taken
        /// from the device header.
        /// </summary>
        private const int ParameterStartOffset = 36;
        private readonly IRepository<IParameterInfo> parameterInfos;
        private readonly ISafetyFileContainer safetyFileContainer;
        private readonly Dictionary<string, bool> valuesChanged = new Dictionary<string, bool>();

        public SctlParaSafReader(ISafetyFileContainer safetyFileContainer, IRepository<IParameterInfo> parameterInfos)
        {
            if (safetyFileContainer == null)
            {
                throw new ArgumentNullException(nameof(safetyFileContainer));
            }
            if (parameterInfos == null)
            {
                throw new ArgumentNullException(nameof(parameterInfos));
            }

            this.safetyFileContainer = safetyFileContainer;
            this.parameterInfos = parameterInfos;
        }

        public Dictionary<string, IConvertible> ReadAll()
        {
            this.InitCurrentValueDictionary();
            return this.currentValues;
        }

        /// <summary>
        /// The whole file is reread before the lookup; an id that no parameter info supplies throws
        /// KeyNotFoundException.
        /// </summary>
        public IConvertible Read(string dataId)
        {
            this.InitCurrentValueDictionary();
            return this.currentValues[dataId];
        }

        /// <summary>
        /// Reflects only the last two reads: a key seen for the first time counts as unchanged.
        /// </summary>
        public IList<IParameterValue> GetAllChanged()
        {
            var valueList = new List<IParameterValue>();

            foreach (var valueChanged in this.valuesChanged)
            {
                if (valueChanged.Value)
                {
                    var valueToAdd = new ParameterValue(valueChanged.Key, this.currentValues[valueChanged.Key]);
                    valueList.Add(valueToAdd);
                }
            }

            return valueList;
        }

        /// <summary>
        /// The next read sets a flag for every parameter again, so clearing lasts only until then.
        /// </summary>
        public void ResetAllChanged()
        {
            this.valuesChanged.Clear();
        }

        private void InitCurrentValueDictionary()
        {
            var binaryFile = new FileInfo(this.safetyFileContainer.PathToBinaryFile);

            var binaryFileBuffer = this.ReadBufferFromFile(binaryFile);

            foreach (var parameterInfo in this.parameterInfos.GetAll())
            {
                var value = ParameterValueConverter.CreateValueFromBuffer(parameterInfo, binaryFileBuffer, ParameterStartOffset);
                var key = parameterInfo.Id;

                if (this.currentValues.ContainsKey(key))
                {
                    // Example: a parameter read as 5 and then as 7 is flagged; a third read that
                    // again gives 7 clears the flag.
                    this.valuesChanged[key] = !this.currentValues[key].Equals(value);
                }
                else
                {
                    this.valuesChanged[key] = false;
                }

                this.currentValues[key] = value;
            }
        }

        private byte[] ReadBufferFromFile(FileInfo fileInfo)
        {
            if (!fileInfo.Exists)
            {
                throw new FileNotFoundException("Die Binärdatei \"" + fileInfo.FullName + "\" wurde nicht gefunden." , fileInfo.FullName);
            }

            var buffer = new byte[fileInfo.Length];
            FileStream fileStream = null;
            try
            {
                fileStream = fileInfo.OpenRead();
                fileStream.Read(buffer, 0, buffer.Length);
            }
            finally
            {
                // Closing in finally releases the file even when Read throws.
                if (fileStream != null)
                {
                    fileStream.Close();
                }
            }
            
            return buffer;
        }
    }
}
