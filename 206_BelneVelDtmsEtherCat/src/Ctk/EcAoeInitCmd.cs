/*
 * Adapts an AoE init command to IEcMergeable so that EcDifferenceInformation can compare an old
 * and a new version of it. The command is keyed by its list position and compared first by
 * fdt_name. Its name, fixed flag and binary data are exposed as resource-named string children,
 * with the flag written as "True" or "False".
 */
using System.Collections;
using System.Collections.Generic;
using EcEniEngine;
using BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema;

namespace BelneVel.Dtms.EtherCat.Ctk
{
    public class EcAoeInitCmd : IEcMergeable
    {
        internal int ListIndex { get; set; }
        internal AoEInitCmd InitCmd { get; set; }

        public string GetMergeName()
        {
            // Formats the list position as four hex digits, so ListIndex 3 gives "0x0003". Old and
            // new commands are paired by this string.
            return string.Format("0x{0:X4}", ListIndex);
        }

        public bool MergeIsResourcenName()
        {
            return false;
        }

        public string GetMergeValue()
        {
            return InitCmd.fdt_name;
        }

        public IEnumerable GetMergeChildren()
        {
            return new List<EcMergeableString>
            {
                new EcMergeableString { Name = @"fdt_name", IsResourcenName = true, Value = InitCmd.fdt_name },
                new EcMergeableString { Name = @"fixed_1", IsResourcenName = true, Value = InitCmd.fixed_1 ? @"True" : @"False" },
                new EcMergeableString { Name = @"fdt_binData", IsResourcenName = true, Value = EcTypeConverter.ConvertByteArrayToString(InitCmd.fdt_binData) }
            };
        }
    }
}
