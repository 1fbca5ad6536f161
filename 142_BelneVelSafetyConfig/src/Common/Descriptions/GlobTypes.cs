using System;
using Microsoft.Win32;
using LANDALIA_SDIODataLib;
using LANDALIA_SDIOParamLib;

namespace BelneVel.SafetyConfig.Common.Descriptions
{
    /// <summary>
    ///     The class GlobTypes contains general static functions to work with types.
    /// </summary>
    internal static class GlobTypes
    {
        private const SDIODEVICE_TYPE_EXTENSION AdvancedExtension = (SDIODEVICE_TYPE_EXTENSION) 1;

        private const SDIODEVICE_TYPE_EXTENSION CommissioningExtension = (SDIODEVICE_TYPE_EXTENSION) 3;

        /// <summary>
        ///     Gets the extended type of the given extended type string.
        /// </summary>
        /// <param name="extendedType">Extended type string.</param>
        public static SDIODEVICE_TYPE_EXTENSION GetExtendedType(string extendedType)
        {
            if (extendedType == null)
            {
                throw new ArgumentNullException("extendedType");
            }

            // Case-insensitive parse; Enum.Parse also accepts numeric strings and throws
            // ArgumentException for names not in ExtendedType.
            var extType = (ExtendedType) Enum.Parse(typeof (ExtendedType), extendedType, true);
            // Any ExtendedType member other than Advanced and Commissioning returns this default
            // value.
            var sdioExtType = default(SDIODEVICE_TYPE_EXTENSION);

            switch (extType)
            {
                case ExtendedType.Advanced:
                    sdioExtType = AdvancedExtension;
                    break;

                case ExtendedType.Commissioning:
                    sdioExtType = CommissioningExtension;
                    break;
            }

            return sdioExtType;
        }
    }
}
