/*
 * Adapts a CoE init command to IEcMergeable for comparison by EcDifferenceInformation. Commands
 * are paired by object-dictionary index and subindex and compared first by fdt_name. Each command
 * is then split into four resource-named string children, with booleans written as "True" or
 * "False".
 */
using System.Collections;
using System.Collections.Generic;
using EcEniEngine;
using BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema;

namespace BelneVel.Dtms.EtherCat.Ctk
{
    public class EcCoeInitCmd : IEcMergeable
    {
        internal CoEInitCmd InitCmd { get; set; }

        public string GetMergeName()
        {
            // Writes the index as four hex digits and the subindex as two decimals, so index
            // 0x1C12 with subindex 1 gives "0x1C12:01".
            return string.Format("0x{0:X4}:{1:D2}", InitCmd.odIndex, InitCmd.odSubIndex);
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
                new EcMergeableString { Name = @"completeAccess", IsResourcenName = true, Value = InitCmd.completeAccess ? @"True" : @"False" },
                new EcMergeableString { Name = @"fdt_binData", IsResourcenName = true, Value = EcTypeConverter.ConvertByteArrayToString(InitCmd.fdt_binData) }
            };
        }
    }
}
