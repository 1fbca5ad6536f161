/*
 * Holds a slave's distributed-clock settings, the current op mode and the available op modes, and
 * turns them into mergeable name/value entries. GetMergeValue reduces the whole setting to one
 * string, and GetMergeChildren lists the single sync-unit and latch values behind it.
 * GetMergeValue hashes those children for a user-defined mode. OpMode must be set before either
 * merge method is called, and OpModes as well whenever GetMergeChildren runs.
 */
using System.Collections.Generic;
using System.Linq;
using EcEniEngine;
using BelneVel.CoreUtil.Attributes;
using BelneVel.CoreUtil.Reflection;
using BelneVel.Dtms.Base.Exceptions;
using BelneVel.Dtms.Common.Interfaces.EtherCat.DistributedClock;
using BelneVel.Dtms.EtherCat.Resources;

namespace BelneVel.Dtms.EtherCat.Ctk
{
    [LocalizedCategoryAttribute("ecat_ui_Dc", typeof(EtherCatDtmResources))]
    public class EcDc : IDistributedClock, IEcMergeable
    {
        #region IDistributedClock implementation
        public bool IsReferenceClock
        {
            get; set;
        }
        public IDistributedClockOpMode OpMode
        {
            get; set;
        }
        public IEnumerable<IDistributedClockOpMode> OpModes
        {
            get; set;
        }
        public string Hash { get; set; }
        #endregion

        #region IEcMergeable Member
        /// <summary>
        /// The name is a resource string, which is why MergeIsResourcenName returns true.
        /// </summary>
        public string GetMergeName()
        {
            return ResStrings.ecat_ui_Dc;
        }
        public bool MergeIsResourcenName()
        {
            return true;
        }
        /// <summary>
        /// Yields DISABLED when sync units are off, or PREDEFINED plus the mode's ToString for a
        /// predefined mode. Otherwise it yields USERDEFINED plus a hash of all children joined as
        /// name=value;. Example: the user-defined text starts with MODE=&lt;USERDEFINED&gt;;
        /// followed by the nine setting entries, so any change to an enable, cycle, shift or latch
        /// value changes the hash.
        /// </summary>
        public string GetMergeValue()
        {
            if (this.OpMode.UseSyncUnits == false)
            {
                return "DISABLED";
            }
            if (this.OpMode.IsPreDefined)
            {
                return "PREDEFINED: " + this.OpMode;
            }

            string userDefinedMergeStr = "";
            foreach(IEcMergeable mergeChild in this.GetMergeChildren())
            {
                userDefinedMergeStr += string.Format("{0}={1};", mergeChild.GetMergeName(), mergeChild.GetMergeValue());
            }
            return "USERDEFINED: " + EcTypeConverter.GenerateHash(userDefinedMergeStr);
        }
        /// <summary>
        /// Returns one mode entry followed by nine fixed entries, always in the same order, which
        /// keeps the hash in GetMergeValue equal for equal settings. Cycle and shift times are
        /// formatted through an int cast, so only their whole-number part enters the merge.
        /// </summary>
        public System.Collections.IEnumerable GetMergeChildren()
        {
            // Get first predefined Dc profile. 
            //                  Set this as ui item "PredefinedDcProfile"
            IDistributedClockOpMode[] predefinedDcProfiles = this.OpModes.Where(opModeEntry => opModeEntry.IsUserDefined == false).ToArray();
            // Is null when OpModes holds no predefined mode and the current mode is
            // user-defined; it is only read when the current mode is predefined.
            IDistributedClockOpMode preDefinedDcProfile = (this.OpMode.IsPreDefined) ? this.OpMode : predefinedDcProfiles.FirstOrDefault();

            List<EcMergeableString> mergeResults = new List<EcMergeableString>();
            if (this.OpMode.UseSyncUnits == false)
            {
                mergeResults.Add(new EcMergeableString { Name = ResStrings.ecat_ui_predefinedDcProfile, IsResourcenName = true, Value = "<DISABLED>" });
            }
            else if (this.OpMode.IsPreDefined)
            {
                mergeResults.Add(new EcMergeableString { Name = ResStrings.ecat_ui_predefinedDcProfile, IsResourcenName = true, Value = preDefinedDcProfile.ToString() });
            }
            else
            {
                // This entry's name is fixed text, not a resource key, hence IsResourcenName is
                // false.
                mergeResults.Add(new EcMergeableString { Name = "MODE", IsResourcenName = false, Value = "<USERDEFINED>" });
            }            
            mergeResults.Add(new EcMergeableString { Name = ResStrings.ecat_ui_assignSyncImpulse, IsResourcenName = true, Value = this.OpMode.UseSyncUnits.ToString() });
            mergeResults.Add(new EcMergeableString { Name = ResStrings.ecat_ui_sync0Enable,       IsResourcenName = true, Value = this.OpMode.SyncUnit0.Enabled.ToString() });
            mergeResults.Add(new EcMergeableString { Name = ResStrings.ecat_ui_sync0CycleTime,    IsResourcenName = true, Value = ((int)this.OpMode.SyncUnit0.CycleTime).ToString() });
            mergeResults.Add(new EcMergeableString { Name = ResStrings.ecat_ui_sync0ShiftTime,    IsResourcenName = true, Value = ((int)this.OpMode.SyncUnit0.ShiftTime).ToString() });
            mergeResults.Add(new EcMergeableString { Name = ResStrings.ecat_ui_latch0,            IsResourcenName = true, Value = this.OpMode.Latch0Enabled.ToString() });
            mergeResults.Add(new EcMergeableString { Name = ResStrings.ecat_ui_sync1Enable,       IsResourcenName = true, Value = this.OpMode.SyncUnit1.Enabled.ToString() });
            mergeResults.Add(new EcMergeableString { Name = ResStrings.ecat_ui_sync1CycleTime,    IsResourcenName = true, Value = ((int)this.OpMode.SyncUnit1.CycleTime).ToString() });
            mergeResults.Add(new EcMergeableString { Name = ResStrings.ecat_ui_sync1ShiftTime,    IsResourcenName = true, Value = ((int)this.OpMode.SyncUnit1.ShiftTime).ToString() });
            mergeResults.Add(new EcMergeableString { Name = ResStrings.ecat_ui_latch1,            IsResourcenName = true, Value = this.OpMode.Latch1Enabled.ToString() });

            return mergeResults;
        }
        #endregion
    }
}
