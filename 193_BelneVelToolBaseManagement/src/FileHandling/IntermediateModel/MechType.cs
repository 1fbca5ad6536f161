/*
 * Enumerates mechanism categories; NONE is first, so it is the default zero value.
 */
namespace BelneVel.ToolBaseManagement.FileHandling.IntermediateModel
{
  public enum MechType
  {
    NONE,
    ROBOT,
    EASYS,
    EBSYS,
    ECSYS,
    EDSYS,
    EESYS,
    EFSYS,
    ERSYS,
    CONVEYOR
  }
}
