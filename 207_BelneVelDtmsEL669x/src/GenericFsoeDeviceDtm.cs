/*
 * DTM with two fixed safety PDOs, outputs at 0x1601 and inputs at 0x1A01, each either assigned
 * (count 8) or unassigned (count 0). Changing NumberOfSafeInputs or NumberOfSafeOutputs, directly
 * or through OnActivatePdo, runs UpdateUserDefinedBus. That method flips a PDO's assignment when
 * it disagrees with the count, and refreshes FMMUs, sync managers and the bus view only if an
 * assignment changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Base.Description;
using BelneVel.Dtms.Common.Xml;
using BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema;
using BelneVel.Dtms.EL669x.Resources;
using BelneVel.Dtms.EtherCat;
using BelneVel.Dtms.EtherCat.Ctk;
using BelneVel.Dtms.EtherCat.UserInterface;
using Pdo = BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema.Pdo;

namespace BelneVel.Dtms.EL669x
{
    [ComVisible(true), Guid("BA8399B2-143C-4244-8053-C2AAD8FEA6D7")]
    [Resources(typeof(EL669xDtmResources))]
    [DeviceDescriptionFilenamePattern(@"^Landalia_EL6695prim\.xml$", "Landalia_EL6695prim.xml", "*.xml")]
    [DeviceDescriptionPath("ESI")]
    [FunctionReference(typeof(EtherCatDeviceSettings))]
    [BusProtocolAttribute(Common.BusProtocols.EtherCat)]
    public class GenericFsoeDeviceDtm : GenericEtherCatDeviceDtm
    {
        /// <summary>
        /// Both counts start at 8, matching an assigned PDO.
        /// </summary>
        private uint numberOfSafeInputs = 8;
        private uint numberOfSafeOutputs = 8;

        [DtmVariable]
        public string DeviceGuid
        {
            // Always reports the same fixed identifier; assignments are ignored.
            get => @"87C5C100-D63D-4B7B-8A33-37A9047FA6D2";
            set
            {
            }
        }

        [DtmVariable]
        public uint NumberOfSafeInputs
        {
            get => numberOfSafeInputs;
            set
            {
                if (numberOfSafeInputs != value)
                {
                    WaitForParameterAccess();
                    numberOfSafeInputs = value;
                    ReleaseParameterAccess(true);
                    UpdateUserDefinedBus();
                }
            }
        }

        [DtmVariable]
        public uint NumberOfSafeOutputs
        {
            get => numberOfSafeOutputs;
            set
            {
                if (numberOfSafeOutputs != value)
                {
                    WaitForParameterAccess();
                    numberOfSafeOutputs = value;
                    ReleaseParameterAccess(true);
                    UpdateUserDefinedBus();
                }
            }
        }

        public override void UpdateUserDefinedBus()
        {
            if (UserDefinedBus == null)
            {
                return;
            }

            // Outputs are handled first; the inputs call always runs because it is the left
            // operand, and the method returns early only when neither assignment changed.
            var updatedSafetyOutput = Update(true, "Safety Outputs (8 Byte)", numberOfSafeOutputs, 0x1601);
            if (!Update(false, "Safety Inputs (8 Byte)", numberOfSafeInputs, 0x1A01) && !updatedSafetyOutput)
            {
                return;
            }

            UserDefinedBus.UpdateFmmus();
            UserDefinedBus.UpdateSms();

            ReloadUpdateUserDefinedBus();
        }

        public override bool OnActivatePdo(uint odIndex, bool activate)
        {
            // Switching a PDO on or off becomes a count of 8 or 0, which in turn runs
            // UpdateUserDefinedBus; any other index returns false as not handled.
            if (odIndex == 0x1A01)
            {
                NumberOfSafeInputs = (uint)(activate ? 8 : 0);
                return true;
            }

            if (odIndex == 0x1601)
            {
                NumberOfSafeOutputs = (uint)(activate ? 8 : 0);
                return true;
            }

            return false;
        }

        private bool Update(bool forOutput, string pdoName, uint newNumberOfIos, ushort pdoIndex)
        {
            var pdos = GetPdos(this, forOutput);
            if (pdos == null)
            {
                return false;
            }

            // Single requires exactly one PDO with this name and throws otherwise.
            var pdo = pdos.Single(x => x.fdt_name.Equals(pdoName));

            // A PDO bound to a sync manager counts as 8 channels, otherwise 0. For example, an
            // assigned PDO with a new count of 0 gives 8 != 0, so the assignment becomes false; a
            // count of 4 also differs from 8 and unassigns it too.
            var pdoCount = pdo.smSpecified ? 8 : 0;
            if (pdoCount != newNumberOfIos)
            {
                var pdosAssignments = new Dictionary<ushort, bool> { { pdoIndex, newNumberOfIos == 8 } };
                ChangePdoAssignment(pdosAssignments, forOutput, false);

                return true;
            }

            return false;
        }
    }
}
