/*
 * Three choices for creating robot info, each shown with localized text looked up in Resources by
 * key.
 */
using BelneVel.CoreUtil.Attributes;
using BelneVel.Inspection.Properties;

namespace BelneVel.Inspection.VersionIndependent.Contracts.Data.Enums
{
  public enum CreateRobotInfo
  {
    [LocalizedDescription(nameof(Resources.CreateRobotInfoTypeNoString), typeof(Resources))]
    No,
    [LocalizedDescription(nameof(Resources.CreateRobotInfoTypeYesString), typeof(Resources))]
    Yes,
    [LocalizedDescription(nameof(Resources.CreateRobotInfoTypeOnlyString), typeof(Resources))]
    Only
  }
}
