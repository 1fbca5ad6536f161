/*
 * Holds the working sync setting of the inline form and two snapshots of it: syncSettingsFromIlf,
 * taken by BackupSyncSetting, and lastActiveSyncSetting, taken when an active setting is
 * committed. ActualSyncSetting is created lazily, reading the team configuration once, and every
 * other member works on that single object. SyncSettingChanged and SyncRemoved compare against the
 * backup; before any backup, SyncSettingChanged is true and SyncRemoved is false.
 * CommitSyncSetting either records the active setting or rolls back to the last committed one.
 */
namespace BelneVel.Common.Technology.RoboTeam.TeamConfiguration
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using BelneVel.Common.Technology.RoboTeam.Interfaces;

    /// <summary>
    /// The sync manager.
    /// </summary>
    public class SyncManager : ISyncSettingManager
    {
        /// <summary>
        /// The team config reader.
        /// </summary>
        private readonly ITeamConfigReader teamConfigReader;

        /// <summary>
        /// The last active sync setting.
        /// </summary>
        private SyncSetting lastActiveSyncSetting;

        /// <summary>
        /// The sync settings from ilf.
        /// </summary>
        private SyncSetting syncSettingsFromIlf;

        /// <summary>
        /// The sync setting.
        /// </summary>
        private SyncSetting syncSetting;

        /// <summary>
        /// Initializes a new instance of the <see cref="SyncManager"/> class.
        /// </summary>
        /// <param name="teamConfigReader">
        /// The team config reader.
        /// </param>
        public SyncManager(ITeamConfigReader teamConfigReader)
        {
            this.teamConfigReader = teamConfigReader;
        }

        /// <summary>
        /// Gets the actual sync setting.
        /// </summary>
        public SyncSetting ActualSyncSetting
        {
            get
            {
                // SyncList is assigned before TeamSetting because the TeamSetting setter iterates
                // the list; finding it empty, the setter adds the local robot, so a fresh setting
                // holds only the local robot with mark AutoSync.
                return this.syncSetting ?? (this.syncSetting = new SyncSetting
                {
                    SyncList = new List<TeamMember>(),
                    IsSyncActive = false,
                    SyncMark = "AutoSync",
                    TeamSetting = teamConfigReader.ReadConfiguration()
                });
            }
        }

        /// <inheritdoc />
        public bool SyncSettingChanged
        {
            get
            {
                // Equality compares mark, bit mask and effective active flag; with no backup,
                // Equals(null) is false, so a change is reported.
                return !this.ActualSyncSetting.Equals(this.syncSettingsFromIlf);
            }
        }

        /// <inheritdoc />
        public bool SyncRemoved
        {
            get
            {
                if (this.syncSettingsFromIlf == null)
                {
                    return false;
                }

                // True only when the backed-up setting was active and the working one no longer
                // is.
                return this.syncSettingsFromIlf.IsSyncActive && !this.ActualSyncSetting.IsSyncActive;
            }
        }

        /// <inheritdoc />
        public void BackupSyncSetting()
        {
            // Clone copies the list, so later edits to the working list leave this snapshot
            // unchanged.
            this.syncSettingsFromIlf = this.ActualSyncSetting.Clone();
        }

        /// <inheritdoc />
        public void CommitSyncSetting()
        {
            // Committing an inactive setting restores the last committed active mark and list and
            // keeps sync off.
            if (!this.ActualSyncSetting.IsSyncActive)
            {
                this.RollbackSyncSetting();
                return;
            }

            this.ActualSyncSetting.IsSyncDenied = false;
            // This snapshot is what RollbackSyncSetting restores later.
            this.lastActiveSyncSetting = this.ActualSyncSetting.Clone();
        }

        /// <inheritdoc />
        public void DisableSynchronization()
        {
            this.ActualSyncSetting.SyncList.Clear();
            // The local robot stays in the list, so the list is not left empty; the sync mark is
            // left unchanged.
            this.ActualSyncSetting.SyncList.Add(this.ActualSyncSetting.TeamSetting.LocalRobot);
            this.ActualSyncSetting.IsSyncActive = false;
        }

        /// <inheritdoc />
        public void ResetSynchronization(string robot)
        {
            // Robot names are matched case-insensitively, so "r2" also finds R2; a name outside
            // the team throws.
            if (!this.ActualSyncSetting.TeamSetting.IsTeamMember(robot))
            {
                throw new InvalidOperationException(string.Format("Robot {0} not a team member", robot));
            }

            var t = this.ActualSyncSetting.TeamSetting.GetTeamMemberByName(robot);
            // Presence is checked by RobName, while Remove matches the member object taken from
            // the team setting.
            if (this.ActualSyncSetting.SyncList.Any(sl => sl.RobName == t.RobName))
            {
                this.ActualSyncSetting.SyncList.Remove(t);
            }
        }

        /// <inheritdoc />
        public void RollbackSyncSetting()
        {
            // With no committed active setting, rollback gives the defaults of a fresh setting:
            // mark AutoSync and only the local robot.
            this.ActualSyncSetting.SyncMark = this.lastActiveSyncSetting != null
                                                  ? this.lastActiveSyncSetting.SyncMark
                                                  : "AutoSync";
            this.ActualSyncSetting.SyncList.Clear();
            if (this.lastActiveSyncSetting != null)
            {
                this.ActualSyncSetting.SyncList.AddRange(this.lastActiveSyncSetting.SyncList);
            }
            else
            {
                this.ActualSyncSetting.SyncList.Add(this.ActualSyncSetting.TeamSetting.LocalRobot);
            }

            this.ActualSyncSetting.IsSyncActive = false;
            this.ActualSyncSetting.IsSyncDenied = false;
        }

        /// <inheritdoc />
        public void SynchronizeRobot(string robot)
        {
            if (!this.ActualSyncSetting.TeamSetting.IsTeamMember(robot))
            {
                throw new InvalidOperationException(string.Format("Robot {0} not a team member", robot));
            }

            var t = this.ActualSyncSetting.TeamSetting.GetTeamMemberByName(robot);
            // A robot that is already listed is not added again, so the list holds no duplicates.
            if (this.ActualSyncSetting.SyncList.Any(sl => sl.RobName == t.RobName))
            {
                return;
            }

            this.ActualSyncSetting.SyncList.Add(t);
        }

        /// <inheritdoc />
        public void SynchronizeTeam(string syncList)
        {
            // The list is cleared before parsing, so an unknown name stops the loop with only the
            // earlier robots listed and IsSyncActive unchanged. For example, "R1_R9_R2" in a
            // four-robot team leaves only R1. The parameter readers catch this exception and
            // switch sync off.
            this.ActualSyncSetting.SyncList.Clear();
            foreach (var r in syncList.Split('_'))
            {
                this.SynchronizeRobot(r);
            }

            this.ActualSyncSetting.IsSyncActive = true;
        }
    }
}
