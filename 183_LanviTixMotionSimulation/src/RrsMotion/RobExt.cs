/*
 * Resolves a base or tool frame of a robot controller by exact, case-sensitive name. A null or
 * empty name returns null, while a non-empty name with no matching frame throws
 * NotSupportedException; if several frames share a name, the first one wins.
 */
using BelneVel.CoreUtil.Attributes;
using System;
using System.Linq;
using TelveVo.Create3D;

namespace LanviTix.MotionSimulation.RrsMotion
{
  internal static class RobExt
  {
    public static IRobotFrame GetBaseByName(this IRobotController robot, string baseName)
    {
      if (string.IsNullOrEmpty(baseName))
      {
        return null;
      }
      IRobotFrame foundBase = robot.Bases
        .FirstOrDefault(x => x.Name == baseName);
      if (foundBase == null)
      {
        throw new NotSupportedException($"Current Frame is not supported: {baseName}.");
      }
      return foundBase;
    }

    public static IRobotFrame GetToolByName(this IRobotController robot, string toolName)
    {
      if (string.IsNullOrEmpty(toolName))
      {
        return null;
      }
      IRobotFrame foundTool = robot.Tools
        .FirstOrDefault(x => x.Name == toolName);
      if (foundTool == null)
      {
        throw new NotSupportedException($"Current Tool is not supported: {toolName}.");
      }
      return foundTool;
    }
  }
}
