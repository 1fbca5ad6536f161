/*
 * Decides whether the EtherCAT device identity settings of source and target differ and, if so,
 * queues an EtherCatDeviceIdentityTransfer of the source identity. The yes/no check in Execute
 * walks ten identity fields on the user-defined bus. GetDetailChanges and Description read the
 * toolkit general settings instead, so the details list only the product code, vendor ID and
 * revision checks. A difference in another field, such as alias, makes Execute return false but
 * adds no detail entry.
 */
using BelneVel.Dtms.Common.Helpers;
using BelneVel.Dtms.Common.Interfaces.EtherCat.GeneralSettings;
using BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema;
using BelneVel.FieldbusMerge.Model.Common.Pipelines;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.ConfigPartTransfer;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.Interfaces;
using BelneVel.FieldbusMerge.Utils;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.ConfigPartComparison
{
    internal class EtherCatDeviceIdentityComparer : IDetailedComparison<bool>
    {
        private readonly Func<bool> identificationCompare;
        private readonly EtherCATDeviceIdentity sourceIdentity;
        private readonly IPipeline<IEtherCatConfig> transferPipe;
        private readonly IEtherCatGeneralSettings generalSettingsSource;
        private readonly IEtherCatGeneralSettings generalSettingsTarget;

        public EtherCatDeviceIdentityComparer(IEtherCatConfig source, IEtherCatConfig target, IPipeline<IEtherCatConfig> transferPipeline)
        {
            // The toolkit config may be null, and then these settings are null. Description
            // and GetDetailChanges both handle that.
            generalSettingsSource = source.ToolkitConfig?.GetGeneralSettings();
            generalSettingsTarget = target.ToolkitConfig?.GetGeneralSettings();
            // The source identity is kept for the transfer. Unlike the settings above, the target
            // identity object is read once here, and the lambda compares against that instance.
            sourceIdentity = source.EtherCatUserDefinedBus.EtherCATDeviceIdentity;
            var targetIdentity = target.EtherCatUserDefinedBus.EtherCATDeviceIdentity;
            // Checks the fields in a fixed order and stops at the first mismatch. Each check goes
            // through the null-tolerant Equals below, so two null fields count as equal.
            identificationCompare = () =>
            {
                if (!Equals(sourceIdentity.checkProductCode, targetIdentity.checkProductCode))
                {
                    return false;
                }

                if (!Equals(sourceIdentity.checkVendorId, targetIdentity.checkVendorId))
                {
                    return false;
                }

                if (!Equals(sourceIdentity.checkRevisionNumber, targetIdentity.checkRevisionNumber))
                {
                    return false;
                }

                if (!Equals(sourceIdentity.checkSerialNumber, targetIdentity.checkSerialNumber))
                {
                    return false;
                }

                if (!Equals(sourceIdentity.fdt_name, targetIdentity.fdt_name))
                {
                    return false;
                }

                if (!Equals(sourceIdentity.disconnectable, targetIdentity.disconnectable))
                {
                    return false;
                }

                if (!Equals(sourceIdentity.physics, targetIdentity.physics))
                {
                    return false;
                }

                if (!Equals(sourceIdentity.serialNumber, targetIdentity.serialNumber))
                {
                    return false;
                }

                if (!Equals(sourceIdentity.useLrdLwr, targetIdentity.useLrdLwr))
                {
                    return false;
                }                

                if (!Equals(sourceIdentity.alias, targetIdentity.alias))
                {
                    return false;
                }
                                                
                return true;
            };

            transferPipe = transferPipeline;
        }

        /// <summary>
        /// Passes the input through when all ten fields match. Otherwise it registers the source
        /// identity for transfer and returns false.
        /// </summary>
        public bool Execute(bool input)
        {
            if (identificationCompare())
            {
                return input;
            }

            transferPipe.Register(new EtherCatDeviceIdentityTransfer(sourceIdentity));
            return false;
        }

        /// <summary>
        /// Empty when the target has no toolkit config; the source settings are not used as a
        /// fallback here.
        /// </summary>
        public string Description => generalSettingsTarget != null ? generalSettingsTarget.GetLocalizedCategory() : string.Empty;

        public IEnumerable<IDifferenceInformation> GetDetailChanges()
        {
            List<IDifferenceInformation> information = new List<IDifferenceInformation>();
            // With either side's settings missing, the list is empty even when Execute has found a
            // difference.
            if (generalSettingsTarget == null || generalSettingsSource == null)
            {
                return information;
            }

            // Each entry is captioned with the localized property name plus a colon, and the
            // target's value is passed before the source's.
            if (generalSettingsTarget.CheckProductCode != generalSettingsSource.CheckProductCode)
            {
                string caption = generalSettingsTarget.GetLocalizedName(nameof(IEtherCatGeneralSettings.CheckProductCode));
                information.Add(new DifferenceInformation($"{caption}:", generalSettingsTarget.CheckProductCode, generalSettingsSource.CheckProductCode));
            }

            if (generalSettingsTarget.CheckVendorId != generalSettingsSource.CheckVendorId)
            {
                string caption = generalSettingsTarget.GetLocalizedName(nameof(IEtherCatGeneralSettings.CheckVendorId));
                information.Add(new DifferenceInformation($"{caption}:", generalSettingsTarget.CheckVendorId, generalSettingsSource.CheckVendorId));
            }

            if (generalSettingsTarget.CheckRevisionNumber != generalSettingsSource.CheckRevisionNumber)
            {
                string caption = generalSettingsTarget.GetLocalizedName(nameof(IEtherCatGeneralSettings.CheckRevisionNumber));
                // Revision checks are shown through GetCheckRevision, so NONE appears as OFF
                // rather than as the enum name.
                information.Add(new DifferenceInformation($"{caption}:", GetCheckRevision(generalSettingsTarget.CheckRevisionNumber), GetCheckRevision(generalSettingsSource.CheckRevisionNumber)));
            }

            return information;
        }

        /// <summary>
        /// Maps the three known check types to fixed labels, for example ECheckType.NONE to "OFF".
        /// Any other value falls back to its invariant-culture string.
        /// </summary>
        private string GetCheckRevision(ECheckType checkRevisionType)
        {
            if (checkRevisionType == ECheckType.NONE)
                return "OFF";
            else if (checkRevisionType == ECheckType.EQ)
                return "EQ";
            else if (checkRevisionType == ECheckType.LW_EQ)
                return "LW_EQ";
            else
                return checkRevisionType.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// This private static helper hides object.Equals inside the class, so the unqualified
        /// Equals calls in the lambda bind here. Nulls on both sides are equal and a null on one
        /// side is not; otherwise the source value's Equals decides.
        /// </summary>
        private static bool Equals<T>(T source, T target)
        {
            if (source == null && target == null)
            {
                return true;
            }

            if (source == null || target == null)
            {
                return false;
            }

            return source.Equals(target);
        }

    }
}
