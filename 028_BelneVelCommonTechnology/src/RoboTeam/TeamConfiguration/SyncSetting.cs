namespace BelneVel.Common.Technology.RoboTeam.TeamConfiguration
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using BelneVel.Common.Technology.RoboTeam.Interfaces;

    /// <summary>
    /// The sync setting.
    /// </summary>
    public class SyncSetting : IEquatable<SyncSetting>
    {
        /// <summary>
        /// The is sync active.
        /// </summary>
        private bool isSyncActive;

        /// <summary>
        /// The team setting.
        /// </summary>
        private ITeamSetting teamSetting;

        /// <summary>
        /// Delegate for when the <see cref="IsSyncActive"/> property has changed.
        /// </summary>
        public event EventHandler<IsSyncActiveEventArgs> IsSyncActiveChanged;

        /// <summary>
        /// Gets or sets a value indicating whether is sync active.
        /// </summary>
        public bool IsSyncActive
        {
            get
            {
                // The effective value is the stored flag masked by IsSyncDenied, so setting true
                // on a denied setting still reads false.
                return this.isSyncActive && !this.IsSyncDenied;
            }

            set
            {
                // Old and new values are taken through the getter, so the event fires only when
                // the effective value changes, not merely the stored flag.
                IsSyncActiveEventArgs args = new IsSyncActiveEventArgs { OldValue = this.IsSyncActive };

                this.isSyncActive = value;

                args.NewValue = this.IsSyncActive;

                if (IsSyncActiveChanged != null && args.OldValue != args.NewValue)
                {
                    IsSyncActiveChanged(this, args);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is sync change denied.
        /// </summary>
        public bool IsSyncChangeDenied { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is sync denied.
        /// </summary>
        public bool IsSyncDenied { get; set; }

        /// <summary>
        /// Gets the sync bit mask.
        /// </summary>
        public int SyncBitMask
        {
            // Each member adds its own bit, so R1 and R3 give 1 + 4 = 5; a robot listed twice
            // would be counted twice.
            get { return this.SyncList.Sum(cKrc => cKrc.KrcIndexBit); }
        }

        /// <summary>
        /// Gets or sets the sync list.
        /// </summary>
        public List<TeamMember> SyncList { get; set; }

        /// <summary>
        /// Gets the sync list string.
        /// </summary>
        public string SyncListString
        {
            get
            {
                // R1 always comes first even when it is not in the list, and any R1 entry in the
                // list is skipped to avoid repeating it.
                string list = "R1";
                foreach (TeamMember member in this.SyncList)
                {
                    if (member.RobName != "R1")
                    {
                        list = list + "_" + member.RobName;
                    }
                }

                return list;
            }
        }

        /// <summary>
        /// Gets the display sync list string.
        /// </summary>
        public string DisplaySyncListString
        {
            get
            {
                var list = string.Empty;
                var first = true;
                // The list is sorted by display position here, unlike SyncListString, which keeps
                // list order.
                foreach (var member in this.SyncList.OrderBy(s => s.DisplayPos))
                {
                    if (first)
                    {
                        // An empty list gives an empty string; positions 2 and 1 give "1_2".
                        list += member.DisplayPos.ToString();
                        first = false;
                    }
                    else
                    {
                        list = list + "_" + member.DisplayPos.ToString();
                    }
                }

                return list;
            }
        }

        /// <summary>
        /// Gets or sets the sync mark.
        /// </summary>
        public string SyncMark { get; set; }

        /// <summary>
        /// Gets or sets the team setting.
        /// </summary>
        public ITeamSetting TeamSetting
        {
            get
            {
                return this.teamSetting;
            }

            set
            {
                this.teamSetting = value;
                // The current members are copied out before the list is cleared, because clearing
                // the same list would lose them.
                var ownSyncList = new List<TeamMember>();
                foreach (var sync in this.SyncList)
                {
                    ownSyncList.Add(sync);
                }

                this.SyncList.Clear();

                // A list of zero or one member is replaced by the local robot of the new team
                // setting; SyncList must already be set before this setter runs.
                if (ownSyncList.Count > 1)
                {
                    this.SyncList.AddRange(ownSyncList);
                }
                else
                {
                    this.SyncList.Add(this.teamSetting.LocalRobot);
                }
            }
        }

        /// <inheritdoc />
        public bool Equals(SyncSetting other)
        {
            // Only null is checked; a setting is otherwise compared by value, not by reference.
            if (other == null)
            {
                return false;
            }

            return this.SyncMark == other.SyncMark && this.SyncBitMask == other.SyncBitMask
                   && this.IsSyncActive == other.IsSyncActive;
        }

        /// <summary>
        /// The is synchronized.
        /// </summary>
        /// <param name="robot">
        /// The robot.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public bool IsSynchronized(TeamMember robot)
        {
            return this.SyncList.Any(sl => sl.RobName == robot.RobName);
        }

        /// <summary>
        /// The clone.
        /// </summary>
        /// <returns>
        /// The <see cref="SyncSetting"/>.
        /// </returns>
        public SyncSetting Clone()
        {
            // The field is assigned instead of the property so that the sync list is not reset to
            // the local robot when a single member is listed.
            return new SyncSetting
                {
                    IsSyncActive = this.IsSyncActive,
                    SyncMark = this.SyncMark,
                    SyncList = new List<TeamMember>(this.SyncList),
                    IsSyncDenied = this.IsSyncDenied,
                    teamSetting = this.TeamSetting
                };
        }
    }
}
