/*
 * Wraps one tool reference for scripts. Move is narrowed to a positive index that lies within the
 * tool count and is listed as available. The load data and load check properties convert through
 * Converter and write back by the same copy, change and UpdateFrame path as the base class
 * setters.
 */
using System;
using System.Linq;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
using BelneVel.CoreUtil.DependencyInjection;

namespace Landalia.WorkVisual.Scripting.ToolsAndBases.ScriptingObjects
{
  public class ScriptingTool : ScriptingFrameTcpBase, IScriptingTool
  {
    /// <summary>
    /// Created for ScriptingFrameTcpBase, so its entries carry that type rather than ScriptingTool.
    /// </summary>
    private readonly Landalia.Logging.ILogger logger = Landalia.Logging.LoggerFactory.GetLogger<ScriptingFrameTcpBase>();

    public ScriptingTool(IContainer container, IFrameTcpBaseReference reference, IToolBaseManagement toolBaseManagement) : base(container, reference, toolBaseManagement)
    {
    }

    public override void Move(int index)
    {
      if (index <= 0)
        throw new ArgumentOutOfRangeException(nameof(index), "Tool index must be greater than 0.");

      // With 16 tools configured, index 16 passes and 17 throws.
      if (ToolBaseManagement.GetToolsCount(Reference.Controller) < index)
        throw new ArgumentOutOfRangeException(nameof(index), "Tool index must be less than the configured maximum bases count.");

      if (ToolBaseManagement.GetToolAvailableIndixes(Reference.Controller).All(i => i != index))
        throw new InvalidOperationException("Tool index already in use.");

      base.Move(index);
    }

    public ScriptingLoadDataCheck LoadDataCheck
    {
      get => Reference.Ldc.ToScriptingLdcReaction();
      set
      {
        // ScriptingLoadDataCheck defines no Equals of its own, so this uses the default struct
        // equality over Overload and Underload.
        if(Equals(LoadDataCheck, value)) return;

        var frameChangeDescription = Converter.ToFrameChangeDescription(Reference);
        frameChangeDescription.Ldc = value.ToLdc();

        ToolBaseManagement.UpdateFrame(Reference, frameChangeDescription, FrameChangeParameters.SilentWithoutUpdate);
      }
    }

    public ScriptingLoadData LoadData
    {
      get => Reference.LoadData.ToScriptingLoadData();
      set
      {
        // Uses the same default struct equality, here over Mass and both frames; an equal value
        // sends no update.
        if(Equals(LoadData, value)) return;

        var frameChangeDescription = Converter.ToFrameChangeDescription(Reference);
        frameChangeDescription.LoadData = value.ToLoadData();

        logger.Debug("Setting FrameTcpBaseReference frame to {0} without reference adjustment", value.ToString());

        ToolBaseManagement.UpdateFrame(Reference, frameChangeDescription, FrameChangeParameters.SilentWithoutUpdate);
      }
    }
  }
}
