/*
 * Maps tool and base data between the scripting value types and the controller model types, in
 * both directions. ToFrameChangeDescription copies a frame reference's current fields so that a
 * caller can change one of them and send the whole description back through UpdateFrame. The
 * load-data and load-data-check converters map field by field. The two reaction-mode switches
 * translate the three enum members one to one and throw on any other value.
 */
using System;
using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.Atoms.Kinematic;
using Landalia.WorkVisual.ScriptingComponent.Extensions;

namespace Landalia.WorkVisual.Scripting.ToolsAndBases
{
  internal static class Converter
  {
    /// <summary>
    /// Copies all five fields, so a setter that overwrites one of them sends the other four back
    /// unchanged; UserDefinedName is not copied and keeps the value a new description starts with.
    /// </summary>
    public static FrameChangeDescription ToFrameChangeDescription(this IFrameTcpBaseReference frame)
    {
      var description = new FrameChangeDescription
      {
        Ldc        = frame.Ldc,
        Index      = frame.Index,
        Frame      = frame.Frame,
        LoadData   = frame.LoadData,
        DisplayName = frame.DisplayName,
      };

      return description;
    }

    public static LdcReaction ToLdc(this ScriptingLoadDataCheck reaction)
    {
      return new LdcReaction
      {
        Overload = ToLdcMode(reaction.Overload),
        Underload = ToLdcMode(reaction.Underload)
      };
    }

    public static LdcMode ToLdcMode(this ScriptingLoadDataCheckReaction mode)
    {
      // A value outside the three named members, such as a cast integer, falls out of the switch
      // and reaches the throw below.
      switch (mode)
      {
        case ScriptingLoadDataCheckReaction.None:
          return LdcMode.None;

        case ScriptingLoadDataCheckReaction.Warnonly:
          return LdcMode.WarnOnly;

        case ScriptingLoadDataCheckReaction.Stoprobot:
          return LdcMode.StopRobot;
      }

      throw new ArgumentOutOfRangeException(nameof(mode), mode, null);
    }

    /// <summary>
    /// Mass goes in through the LoadData constructor, and both frames are converted with ToFrame,
    /// the opposite direction of ToScriptingLoadData.
    /// </summary>
    public static LoadData ToLoadData(this ScriptingLoadData scriptingLoadData)
    {
      return new LoadData(scriptingLoadData.Mass)
      {
        Inertia          = scriptingLoadData.Inertia.ToFrame(),
        MassCenterPoint = scriptingLoadData.MassCenterPoint.ToFrame(),
      };
    }

    public static ScriptingLoadDataCheckReaction ToScriptingLdcMode(this LdcMode mode)
    {
      switch (mode)
      {
        case LdcMode.None:
          return ScriptingLoadDataCheckReaction.None;

        case LdcMode.WarnOnly:
          return ScriptingLoadDataCheckReaction.Warnonly;

        case LdcMode.StopRobot:
          return ScriptingLoadDataCheckReaction.Stoprobot;

        default:
          throw new ArgumentOutOfRangeException(nameof(mode), mode, null);
      }
    }

    public static ScriptingLoadDataCheck ToScriptingLdcReaction(this LdcReaction reaction)
    {
      return new ScriptingLoadDataCheck
      {
        Overload  = ToScriptingLdcMode(reaction.Overload),
        Underload = ToScriptingLdcMode(reaction.Underload)
      };
    }

    public static ScriptingLoadData ToScriptingLoadData(this LoadData loadData)
    {
      return new ScriptingLoadData
      {
        Mass             = loadData.Mass,
        Inertia          = loadData.Inertia.ToScriptingFrame(),
        MassCenterPoint = loadData.MassCenterPoint.ToScriptingFrame(),
      };
    }
  }
}
