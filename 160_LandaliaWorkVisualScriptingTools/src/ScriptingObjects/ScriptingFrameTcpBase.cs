/*
 * Base class for the scripting wrappers of tools and bases, holding one frame reference and the
 * tool-base management service that edits it. Reads go straight to the reference. The property
 * setters first compare with the current value, then copy the reference into a
 * FrameChangeDescription, change one field and pass it to UpdateFrame with SilentWithoutUpdate.
 * Remove and Move run their change inside an OsTrans and call EndUpdate before it is disposed.
 */
using System;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
using BelneVel.CoreUtil.DependencyInjection;
using Landalia.WorkVisual.ScriptingComponent.Extensions;

namespace Landalia.WorkVisual.Scripting.ToolsAndBases.ScriptingObjects
{
  public abstract class ScriptingFrameTcpBase : ScriptingObject, IScriptingFrameTcpBase
  {
    private readonly IFrameTcpBaseReference reference;
    private readonly Landalia.Logging.ILogger logger = Landalia.Logging.LoggerFactory.GetLogger<ScriptingFrameTcpBase>();

    protected ScriptingFrameTcpBase([NotNull] IContainer container, [NotNull] IFrameTcpBaseReference reference,
      [NotNull] IToolBaseManagement toolBaseManagement)
      : base(container, reference)
    {
      // reference has already been passed to the base constructor, so these checks run only after
      // that constructor returns.
      if (reference == null)
        throw new ArgumentNullException(nameof(reference));

      if (toolBaseManagement == null)
        throw new ArgumentNullException(nameof(toolBaseManagement));

      this.reference        = reference;
      this.ToolBaseManagement = toolBaseManagement;
    }

    public int    Index => reference.Index;
    public string Name  => reference.Name;

    public string DisplayName
    {
      get => reference.DisplayName;
      set
      {
        // Assigning the current name returns here and sends no update.
        if (DisplayName == value) return;

        var frameChangeDescription = Converter.ToFrameChangeDescription(reference);
        frameChangeDescription.DisplayName  = value;
        // Marks the name as user-set; the Frame setter and Move do not set this flag.
        frameChangeDescription.UserDefinedName = true;

        logger.Debug("Setting FrameTcpBaseReference frame to {0} without reference adjustment", frameChangeDescription);

        ToolBaseManagement.UpdateFrame(Reference, frameChangeDescription,
          FrameChangeParameters.SilentWithoutUpdate);
      }
    }

    public virtual void Remove()
    {
      using (var trans = new OsTrans(Reference, "Remove IFrameTcpBaseReference"))
      {
        ToolBaseManagement.Delete(Reference);
        // Reached only if Delete returns; when Delete throws, the transaction is disposed without
        // EndUpdate.
        trans.EndUpdate();
      }
    }

    public virtual void Move(int index)
    {
      using (var trans = new OsTrans(Reference, "Move IFrameTcpBaseReference"))
      {
        // Only Index is changed, so the update carries the current frame, load data, load check
        // and display name.
        var frameChangeDescription = Converter.ToFrameChangeDescription(Reference);
        frameChangeDescription.Index = index;

        logger.Debug("Moving FrameTcpBaseReference from index {0} to {1} without reference adjustment",
          Reference.Index, index);

        ToolBaseManagement.UpdateFrame(Reference, frameChangeDescription,
          FrameChangeParameters.SilentWithoutUpdate);
        trans.EndUpdate();
      }
    }

    public ScriptingFrame Frame
    {
      get => reference.Frame.ToScriptingFrame();
      set
      {
        if (Equals(Frame, value)) return;

        var frameChangeDescription = Converter.ToFrameChangeDescription(Reference);
        frameChangeDescription.Frame = value.ToFrame();

        logger.Debug("Setting FrameTcpBaseReference frame to {0} without reference adjustment", frameChangeDescription);

        ToolBaseManagement.UpdateFrame(Reference, frameChangeDescription, FrameChangeParameters.SilentWithoutUpdate);
      }
    }

    protected IFrameTcpBaseReference Reference => reference;

    protected IToolBaseManagement ToolBaseManagement { get; }
  }
}
