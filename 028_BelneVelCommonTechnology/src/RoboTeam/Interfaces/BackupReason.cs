/*
 * Two reasons for a backup: LastSetting or ReadFromIlf.
 */
namespace BelneVel.Common.Technology.RoboTeam.Interfaces
{
    public enum BackupReason
    {
        LastSetting,
        ReadFromIlf
    }
}
