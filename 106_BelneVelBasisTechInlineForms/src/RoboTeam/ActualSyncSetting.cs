/*
 * Tracks which team robots take part in a synchronization and turns that set into the strings and
 * bit mask that the sync inline forms write into their KRL. The constructor puts only the local
 * robot in SyncList and numbers the other team members by IP address for display. After that, the
 * set is changed by name through SynchronizeRobot, ResetSynchronization and SynchronizeTeam. Each
 * of these first checks membership against the team setting.
 */
namespace BelneVel.BasisTech.InlineForms.RoboTeam
{
  #region using

  using System;
  using System.Collections.Generic;
  using System.Linq;
  using BelneVel.Common.Technology.RoboTeam.Interfaces;
  using BelneVel.Common.Technology.RoboTeam.TeamConfiguration;

  #endregion

  public class ActualSyncSetting
  {
    #region Constructors and Destructors

    private readonly ITeamSetting teamSetting;

    public ActualSyncSetting(ITeamSetting teamSetting)
    {
      this.teamSetting = teamSetting;

      // create synclist with all team member
      // set display order via ip
      this.SyncList = new List<TeamMember>();
      // Only the local robot starts in the list; other robots join only through SynchronizeRobot
      // or SynchronizeTeam.
      this.SyncList.Add(teamSetting.LocalRobot);

      // Positions start at 1 and follow IpAddress order over TeamMembers, so three members get 1,
      // 2 and 3; only TeamMembers are numbered here.
      var pos = 1;
      var tms = teamSetting.TeamMembers.OrderBy(t => t.IpAddress);
      foreach (var tm in tms)
      {
        tm.DisplayPos = pos++;
      }
    }

    #endregion

    #region Public Properties

    public string DisplaySyncListString
    {
      get
      {
        var sr = string.Empty;
        var first = true;
        // Joins display positions in ascending order with "_"; members at positions 3 and 1 give
        // "1_3", and an empty list gives an empty string.
        var orderedSl = this.SyncList.OrderBy(s => s.DisplayPos);
        foreach (var cKrc in orderedSl)
        {
          if (first)
          {
            sr += cKrc.DisplayPos;
            first = false;
          }
          else
          {
            sr += "_" + cKrc.DisplayPos;
          }
        }

        return sr;
      }
    }

    public int SyncBitMask
    {
      get
      {
        // Adds the index bits of the listed robots, so robots with bits 1 and 4 give 5; the name
        // check in SynchronizeRobot keeps a robot from being counted twice.
        return this.SyncList.Sum(cKrc => cKrc.KrcIndexBit);
      }
    }

    public List<TeamMember> SyncList { get; set; }

    public string SyncListString
    {
      get
      {
        // Always starts with "R1", even if R1 is not in the list, then appends the other names in
        // list order: [R3, R1, R2] gives "R1_R3_R2".
        var sr = "R1";
        foreach (var cKrc in this.SyncList)
        {
          if (cKrc.RobName != "R1")
          {
            sr = sr + "_" + cKrc.RobName;
          }
        }

        return sr;
      }
    }

    public string SyncMark { get; set; }

    #endregion

    #region Public Methods and Operators

    public bool IsSynchronized(TeamMember robot)
    {
      return this.SyncList.Any(sl => sl.RobName == robot.RobName);
    }

    public void ResetSynchronization(string robot)
    {
      // Unknown names throw instead of being ignored; a listed non-member is a no-op only after
      // this check passes.
      if (!this.teamSetting.IsTeamMember(robot))
      {
        throw new InvalidOperationException($"Robot {robot} not a team member");
      }

      var team = this.teamSetting.GetTeamMemberByName(robot);
      if (this.SyncList.Any(sl => sl.RobName == team.RobName))
      {
        this.SyncList.Remove(team);
      }
    }

    public void SynchronizeRobot(string robot)
    {
      if (!this.teamSetting.IsTeamMember(robot))
      {
        throw new InvalidOperationException($"Robot {robot} not a team member");
      }

      var team = this.teamSetting.GetTeamMemberByName(robot);
      // Membership is matched by RobName, so a second request for the same robot leaves the list
      // unchanged.
      if (this.SyncList.Any(sl => sl.RobName == team.RobName))
      {
        return;
      }

      this.SyncList.Add(team);
    }

    public void SynchronizeTeam(string syncList)
    {
      // The list is emptied first, so the local robot stays only if it is named in the string; if
      // a name fails the membership check, the robots before it remain and the rest are not added.
      this.SyncList.Clear();
      var robots = syncList.Split('_');
      foreach (var robot in robots)
      {
        this.SynchronizeRobot(robot);
      }
    }

    #endregion
  }
}
