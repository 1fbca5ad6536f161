using System;
using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories;
using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories.DevUserSettings;

namespace BelneVel.SafetyConfig.Repositories.ParameterValueRepositories.DataModels
{
    /// <summary>
    /// Maps a parameter definition to the SG type code used when writing values.
    /// </summary>
    public static class SgTypeCodeHelper
    {
        /// <summary>
        /// Ermittelt aus der Parameter-Info den Typ des Wertes.
        /// </summary>
        /// <param name="info">Zu ermittelnde Parameter-Info.</param>
        /// <returns>Gibt den Type des Wertes zurück.</returns>
        public static SctlParaSgTypeCode GetSgTypeCode(IParameterInfo info)
        {
            // Wenn Enum, dann haben die Werte immer den Datentyp uint32enum
            if (info is ParameterEnum)
            {
                return SctlParaSgTypeCode.UInt32Enum;
            }
            
            var type = info.DataType;
            // byte is written with the same 32-bit code as uint.
            if (type == typeof(uint) || type == typeof(byte))
            {
                return SctlParaSgTypeCode.UInt32;
            }
            if (type == typeof(int))
            {
                return SctlParaSgTypeCode.Int32;
            }
            if (type == typeof(double))
            {
                return SctlParaSgTypeCode.Double;
            }
            // Any other type, such as bool or string, cannot be stored in an SG file.
            throw new ParameterValueFailedException(string.Format("!! type #{0} not known !!!", type));
        }
    }
}
