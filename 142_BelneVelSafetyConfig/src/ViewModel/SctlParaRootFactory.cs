namespace BelneVel.SafetyConfig.ViewModel
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    using BelneVel.CoreUtil.Misc;
    using BelneVel.SafetyConfig.Common.SafFileSerializer.SctlPara;
    using BelneVel.SafetyConfig.ParameterService.ParameterValue;
    using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories.DevUserSettings;
    using BelneVel.SafetyConfig.Repositories.ParameterValueRepositories;

    /// <summary> A sctl para root factory. </summary>
    public static class SctlParaRootFactory
    {
        #region constants

        /// <summary> The device count. </summary>
        private const uint DeviceCount = 1;

        /// <summary> The device location address. </summary>
        private const uint DeviceLocationAddress = 0xffff;

        /// <summary> The file version. </summary>
        private const uint FileVersion = 1;

        #endregion

        #region public

        /// <summary> Creates a new SctlParaRoot. </summary>
        ///
        /// <exception cref="ArgumentNullException"> Thrown when <paramref name="paras"/> is null. </exception>
        ///
        /// <param name="revision">             The revision. </param>
        /// <param name="paras">                The parameter values. </param>
        /// <param name="parameterChecksum">    Checksum for the device data crc generation checksum. </param>
        ///
        /// <returns> The new SctlParaRoot. </returns>
        public static SctlParaRoot Create(uint revision, IList<IParameterValue> paras, uint parameterChecksum)
        {
            if (paras == null)
            {
                throw new ArgumentNullException("paras");
            }

            byte[] paramsBuffer = GetBufferFromParams(revision, paras);
            // Only the upper 16 bits of the revision go into the device metadata. For example,
            // 0x00020005 gives 0x00020000.
            uint mainRevision = revision & 0xffff0000;
            // The metadata is 12 bytes: checksum, main revision, then the byte length of the
            // parameter buffer, each 4 bytes in platform byte order.
            byte[] deviceMetaData = GetBufferFromDeviceMetaData(parameterChecksum, mainRevision, paramsBuffer.Length);

            // The parameter data is the metadata followed by the packed values, so DataLength is
            // the parameter buffer length plus 12.
            Device device = new Device
            {
                DataLength = (uint)(paramsBuffer.Length + deviceMetaData.Length),
                Location = DeviceLocationAddress,
                TimeStamp = (ulong)DateTime.Now.ToFileTime(),
                ParameterData = deviceMetaData.Concat(paramsBuffer).ToArray()
            };

            // The CRC covers the device fields in this order: length, location, timestamp, then
            // data. Reordering these calls changes the checksum.
            Crc32Builder deviceCrc32 = new Crc32Builder();
            deviceCrc32.CalcCrc32(device.DataLength);
            deviceCrc32.CalcCrc32(device.Location);
            // The timestamp goes into the CRC converted to float rather than as the ulong stored
            // in the device, so the CRC depends on that conversion.
            deviceCrc32.CalcCrc32(device.TimeStamp);
            deviceCrc32.CalcCrc32(device.ParameterData, (uint)device.ParameterData.Length);
            var crc = deviceCrc32.ActualCrc32;

            // The header length counts the device's fixed fields (4 + 4 + 8 = 16 bytes) plus its
            // DataLength. With a 100-byte parameter buffer that is 16 + 112 = 128.
            var header = new SctlParaHeader
            {
                Version = FileVersion,
                DeviceCount = DeviceCount,
                DataLength = (uint)(BitConverter.GetBytes(device.DataLength).Length + BitConverter.GetBytes(device.Location).Length + BitConverter.GetBytes(device.TimeStamp).Length + device.DataLength),
                Crc = crc
            };

            var sctlRoot = new SctlParaRoot
            {
                Header = header,
                Devices = new List<Device>
                                             {
                                                 device
                                             }
            };

            return sctlRoot;
        }

        #region privates

        /// <summary> Converts an arrayList to bytebuffer. </summary>
        ///
        /// <param name="arrayList"> The array list. </param>
        ///
        /// <returns> array as a byte[]. </returns>
        private static byte[] ConvertArrayListIntoByteBuffer(ArrayList arrayList)
        {
            // Two passes: the first sizes the output, the second copies each array in list order.
            // An empty list yields an empty buffer.
            int totalBufferSize = 0;

            // Every element must be a byte[]; any other element makes the foreach cast throw.
            foreach (byte[] byteArray in arrayList)
            {
                totalBufferSize += byteArray.Length;
            }

            byte[] byteBuffer = new byte[totalBufferSize];

            int currentSize = 0;

            foreach (byte[] byteArray in arrayList)
            {
                for (int i = 0; i < byteArray.Length; i++)
                {
                    byteBuffer[currentSize + i] = byteArray[i];
                }

                currentSize += byteArray.Length;
            }

            return byteBuffer;
        }

        /// <summary> Device data crc generation checksum. </summary>
        ///
        /// <param name="crc">          The checksum. </param>
        /// <param name="mainRevision"> The total revision. </param>
        /// <param name="paramLength">  Length of the parameter. </param>
        ///
        /// <returns> The byte[] concatenation of the three values. </returns>
        private static byte[] GetBufferFromDeviceMetaData(uint crc, uint mainRevision, int paramLength)
        {
            return BitConverter.GetBytes(crc).Concat(BitConverter.GetBytes(mainRevision)).Concat(BitConverter.GetBytes(paramLength)).ToArray();
        }

        /// <summary> Gets a buffer from parameters. </summary>
        ///
        /// <param name="revision"> The revision. </param>
        /// <param name="paras">    The parameter values. </param>
        ///
        /// <returns> The buffer from parameters. </returns>
        private static byte[] GetBufferFromParams(uint revision, IList<IParameterValue> paras)
        {
            ParameterValueService parameterValueService = new ParameterValueService();
            DevUserSettingsRepository parameterInfoRepository = parameterValueService.CreateParameterInfoRepository(revision);
            // The values are packed in the order of paras, using the descriptions for this
            // revision. The file layout therefore follows the caller's list order.
            return ConvertArrayListIntoByteBuffer(new ArrayList(paras.Select(p => ParameterValueConverter.CreateBufferFromValue(parameterInfoRepository.Get(p.ParameterId), p.Value)).ToList()));
        }
        #endregion
        #endregion
    }
}
