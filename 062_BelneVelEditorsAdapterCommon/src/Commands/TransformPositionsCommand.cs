/*
 * Applies a kinematic transformation to the selected motion statements of a KRL module. The
 * command is enabled only when the current KRL editor's selection holds a movement statement. On
 * execution it builds tool and base frame data from the module model. When the data file lies on
 * an object-store path, it compares that data with the project's and asks the user to confirm if
 * they differ. It then drops movements that specify no point, opens a transformation session for
 * the file, and runs a transformation job through a job executor created on first use.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using Syritia.UIFramework;

using JetBrains.Annotations;

using BelneVel.Editors.Common;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Krl;
using BelneVel.EditorsAdapter.Common.KinematicTransformation;
using BelneVel.EditorsAdapter.Common.KrlModifications;
using BelneVel.EditorsAdapter.Common.KrlModifications.Jobs.PositionTransformation;
using BelneVel.EditorsAdapter.Common.Properties;
using BelneVel.Krl2.Contracts;

namespace BelneVel.EditorsAdapter.Common.Commands
{
  using KrlEditor = BelneVel.Editors.Krl.KrlEditor;

  public class TransformPositionsCommand : KrlBlockCommand
  {
    /// <summary>
    /// Required, so the constructor rejects null. It supplies both the session and the job's
    /// options.
    /// </summary>
    private readonly ITransformationProvider transformationProvider;
    /// <summary>
    /// Created on first access through JobExecutor and reused for every later run.
    /// </summary>
    private JobExecutor modificationManager;

    #region Construction and Destruction

    public TransformPositionsCommand(IUIFramework2 uiFramework2, [NotNull] ITransformationProvider transformationProvider, IKrlModelManager krlModelManager, IRefactoringManager refactoringManager)
      : base(uiFramework2, krlModelManager, refactoringManager)
    {
      if (transformationProvider == null)
      {
        throw new ArgumentNullException(nameof(transformationProvider));
      }

      this.transformationProvider = transformationProvider;
      OriginalName = "KrlEditor.TransformPositions";
    }

    #endregion

    public JobExecutor JobExecutor
    {
      get { return this.modificationManager ?? (this.modificationManager = new JobExecutor()); }
    }

    /// <summary>
    /// Returns the current command state.
    /// </summary>
    /// <param name="context"> The context to execute the command. </param>
    /// <param name="parameters"> An optional list of parameters. </param>
    /// <returns> The command state. </returns>
    public override Syritia.Components.CommandStates GetCommandState(object context, params object[] parameters)
    {
      KrlEditor editor = CurrentEditor as KrlEditor;
      if (editor == null)
      {
        return Syritia.Components.CommandStates.None;
      }

      // The command stays disabled without a selection service or a selected movement statement.
      ISelectedStatements sel = editor.GetService<ISelectedStatements>();
      if (sel == null)
      {
        return Syritia.Components.CommandStates.None;
      }

      if (!sel.Contains<IKrlMovementStatement>())
      {
        return Syritia.Components.CommandStates.None;
      }

      return Syritia.Components.CommandStates.Enabled;
    }

    /// <summary>
    /// The command execuion method.
    /// </summary>
    /// <param name="context"> A context. </param>
    /// <param name="parameters"> A list of execution parameters. </param>
    protected override void OnExecute(object context, params object[] parameters)
    {
      // CurrentModule comes from the KrlBlockCommand base. Each null check below ends the command
      // silently with no change made.
      IKrlModule module = CurrentModule;
      if (module == null)
      {
        return;
      }

      LandaliaTextEditor editor = CurrentEditor;
      if (editor == null)
      {
        return;
      }

      ISelectedStatements sel = editor.GetService<ISelectedStatements>();
      if (sel == null)
      {
        return;
      }

      ConfigDatFrameData configData = new ConfigDatFrameData(module.Model);
      // Only object-store paths have project frame data to compare against; other paths skip the
      // consistency check.
      if (PathSwitch.IsObjectStorePath(module.DatPath))
      {
        ProjectFrameData projectData = new ProjectFrameData(module.DatPath);
        if (DataIsInconsistent(configData, projectData))
        {
          // Any answer other than Yes cancels the command before anything is changed.
          MessageResult result = editor.EditorEnvironment.GetMessageBox().Show(Resources.InconsistentToolsOrBases, Resources.InconsistentToolsOrBasesHeader, MessageType.Warning, MessageButton.YesCancel);
          if (result != MessageResult.Yes)
          {
            return;
          }
        }
      }

      IList<IKrlMovementStatement> movementStatements;
      if (sel.TryGet<IKrlMovementStatement>(out movementStatements))
      {
        // Statements with no point specified are removed, and if none remain the command ends.
        movementStatements = movementStatements.Where(x => !x.NoPointSpecified).ToList();
        if (movementStatements.Count == 0)
        {
          return;
        }

        // The session stays open for the whole job and is disposed after the job, even if the job
        // throws.
        using (transformationProvider.CreateSession(editor.FilePath))
        {
          ToolBaseFinder toolBaseFinder = new ToolBaseFinder(configData);
          TransformPositionsOptions options = new TransformPositionsOptions(transformationProvider);
          using (TransformPositionsJob job = new TransformPositionsJob(new TransformPositionItemFactory(movementStatements, toolBaseFinder), options, this.RefactoringManager))
          {
            JobExecutor.Execute(job);
          }
        }
      }
    }

    /// <summary>
    /// Returns true at the first difference found: a mismatched highest tool or base number, or any
    /// tool or base frame whose values differ, checked from 1 up to the highest number. For
    /// example, if tools 1 to 3 match but tool 4 differs, it returns true without checking bases.
    /// </summary>
    private bool DataIsInconsistent(IFrameDataCache configDataCache, ProjectFrameData projectDataCache)
    {
      if (configDataCache.HighestToolNumber != projectDataCache.HighestToolNumber)
      {
        return true;
      }

      if (configDataCache.HighestBaseNumber != projectDataCache.HighestBaseNumber)
      {
        return true;
      }

      // The highest numbers already match at this point, so looping to the config count covers
      // both caches.
      for (int toolNumber = 1; toolNumber <= configDataCache.HighestToolNumber; toolNumber++)
      {
        ToolBaseData configData = configDataCache.GetTool(toolNumber);
        ToolBaseData projectData = projectDataCache.GetTool(toolNumber);
        if (!Frame.ValuesAreEqual(configData.Frame, projectData.Frame))
        {
          return true;
        }
      }

      for (int baseNumber = 1; baseNumber <= configDataCache.HighestBaseNumber; baseNumber++)
      {
        ToolBaseData configData = configDataCache.GetBase(baseNumber);
        ToolBaseData projectData = projectDataCache.GetBase(baseNumber);
        if (!Frame.ValuesAreEqual(configData.Frame, projectData.Frame))
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Compiled only in DEBUG builds, where calls to it are otherwise dropped. It logs each
    /// selected statement's line and type name as a warning.
    /// </summary>
    [Conditional("DEBUG")]
    private void TraceSelection(ISelectedStatements selectedStatements)
    {
      IList<IKrlStatement> selected;
      if (!selectedStatements.TryGet<IKrlStatement>(out selected))
      {
        return;
      }

      foreach (var statement in selected)
      {
        TraceLogger.Warning(string.Format("({0}) {1}", statement.Line, statement.GetType().FullName));
      }
    }
  }
}
