using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories.DevUserSettings;
using BelneVel.SafetyConfig.Repositories.ParameterValueRepositories;

namespace BelneVel.SafetyConfig.Repositories.ParameterValueRepositories.DataWriter.SafDataWriter
{
    /// <summary>
    /// Writes raw parameter buffers at fixed offsets in the safety file.
    /// </summary>
    public class SctlParaSafWriter : IDataWriter<IConvertible>
    {
        /// <summary>
        /// The offset where safety parameters values start in the SCTL_conf.saf file.
        /// </summary>
        private const int ParameterStartOffset = 36;

        private readonly IDevUsersettingsRepository devUserSettingsRepository;
        private readonly ISafetyFileContainer fileMetaInformation;

        /// <summary>
        /// Constructor of the SctlParaSafWriter.
        /// </summary>
        /// <param name="safetyFileContainer">A container describing the safety file.</param>
        /// <param name="devUserSettingsRepository">The repository containing the parameter infos.</param>
        /// <exception cref="ArgumentNullException">Throws if an argument is null.</exception>
        public SctlParaSafWriter(ISafetyFileContainer safetyFileContainer, IDevUsersettingsRepository devUserSettingsRepository)
        {
            this.fileMetaInformation = safetyFileContainer ?? throw new ArgumentNullException(nameof(safetyFileContainer));
            this.devUserSettingsRepository = devUserSettingsRepository ?? throw new ArgumentNullException(nameof(devUserSettingsRepository));
        }

        /// <summary>
        /// Write data value to SCTL_conf.saf file.
        /// </summary>
        /// <param name="dataId">The parameter title including prefix ("SCTL_") (like received from ClientApi) which will be written to file.</param>
        /// <param name="data">The value to be set to given parameter title written to file.</param>
        /// <exception cref="ArgumentException">Throws if given parameter title does not match to an existing parameter title in safety configuration ROM file.</exception>
        public void Write(string dataId, IConvertible data)
        {
            var parametersInfo = this.devUserSettingsRepository.Get(dataId);
            // Converted before opening the file, so a conversion failure leaves the file
            // untouched.
            byte[] buffer = ParameterValueConverter.CreateBufferFromValue(parametersInfo, data);

            using (FileStream fileStream = new FileStream(this.fileMetaInformation.PathToBinaryFile, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
                using (BinaryWriter binaryWriter = new BinaryWriter(fileStream))
                {
                    // 36 is the start offset of safety parameters to be written
                    fileStream.Seek(parametersInfo.ByteOffset + ParameterStartOffset, SeekOrigin.Begin);
                    binaryWriter.Write(buffer);
                }
            }
        }

        /// <summary>
        /// Write a given list of all parameter values to file system
        /// </summary>
        /// <param name="allData">The dictionary with all parameters values to save (key string of parameter id, value value to save).</param>
        public void WriteAll(Dictionary<string, IConvertible> allData)
        {
            // Buffers are concatenated in dictionary enumeration order, not by ByteOffset, so that
            // order must match the file layout.
            ArrayList bufferArray = new ArrayList();
            foreach (var data in allData)
            {
                var parameter = this.devUserSettingsRepository.Get(data.Key);
                var buffer = ParameterValueConverter.CreateBufferFromValue(parameter, data.Value);
                bufferArray.Add(buffer);
            }

            var valuesToWrite = ConvertArrayListIntoByteBuffer(bufferArray);

            using (FileStream fileStream = new FileStream(this.fileMetaInformation.PathToBinaryFile, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None))
            {
                using (BinaryWriter binaryWriter = new BinaryWriter(fileStream))
                {
                    // 44 is the start offset of safety parameters to be written
                    fileStream.Seek(ParameterStartOffset + 8, SeekOrigin.Begin);
                    binaryWriter.Write(valuesToWrite);
                }
            }
        }

        /// <summary>
        /// Convert an array list of byte arrays to one byte array with all elements of byte arrays appended.
        /// </summary>
        /// <param name="arrayList">The array list of byte arrays to be converted.</param>
        /// <returns>The converted byte array of given array list.</returns>
        private byte[] ConvertArrayListIntoByteBuffer(ArrayList arrayList)
        {
            // estimate the array length
            int length = 0;
            // First pass sums lengths so the result is allocated once.
            foreach (Byte[] s in arrayList)
            {
                length += s.Length;
            }

            // create the byte array
            byte[] bytes = new byte[length];

            // add all the byte arrays in the array list to the byte array
            int targIndex = 0;
            foreach (Byte[] s in arrayList)
            {
                for (int counter = 0; counter < s.Length; ++counter)
                {
                    bytes[targIndex + counter] = s[counter];
                }
                // move the target index to the end of this string
                targIndex += s.Length;
            }

            return bytes;
        }
    }
}
