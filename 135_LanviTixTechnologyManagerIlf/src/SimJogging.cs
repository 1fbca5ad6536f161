/*
 * Takes touch-ups in the simulation: it reads the robot's current pose from the simulated
 * controller and writes it as an E6POS declaration into the data file of the edited module, or
 * into the global points file for names starting with "gXP". The KRL model loads lazily, and the
 * callback registered in the constructor fills in the model and the module. Until it has run,
 * every touch-up check fails with UserNotAllowedToTouchUp. The check methods validate and ask
 * whether to overwrite, and all TouchUp overloads end in DoTouchUp. DoTouchUp validates again,
 * builds the pose and then replaces the existing declaration line or inserts a new one through the
 * refactoring manager.
 */
namespace LanviTix.TechnologyManager.Ilf
{
  using System;
  using System.Linq;
  using BelneVel.Common.ApplicationServices.Interfaces.VariableProvider;
  using BelneVel.Common.Technology.TechHandler2;
  using BelneVel.Editors.Common.Contracts;
  using BelneVel.Editors.Common.Refactoring;
  using BelneVel.Krl2;
  using BelneVel.Krl2.Contracts;
  using BelneVel.KrlInterpreter.MotionExecution;
  using BelneVel.Technology;
  using LanviTix.ProgrammingCore.Programs;
  using LanviTix.ProgrammingCore.Conversion;
  using IpoMode = BelneVel.Common.Technology.TechHandler2.IpoMode;

  /// <summary>
  /// Jogging back end that the technology handler wraps in a Jogging object for each data file.
  /// </summary>
  public class SimJogging : IJoggingTechHandler2
  {
    /// <summary>
    /// Data file name; it scopes every variable lookup and selects the module once the model has
    /// loaded.
    /// </summary>
    private readonly string fileName;

    private readonly IVariableProvider variableProvider;

    private readonly Messages messages;

    private readonly IProgramManager programManager;

    private readonly IRefactoringManager refactoringManager;

    /// <summary>
    /// Stays null until OnKrlModelLoaded runs, and also after that if the model has no module for
    /// fileName.
    /// </summary>
    private IKrlModule module;

    private IKrlModel krlModel;

    public SimJogging(IVariableProvider variableProvider, string datFileName, Messages techHandlerMessages, IProgramManager programManager, IRefactoringManager refactoringManager)
    {
      this.variableProvider = variableProvider;
      this.fileName = datFileName;
      this.messages = techHandlerMessages;
      this.programManager = programManager;
      // The lazy model may not be loaded yet, so the constructor only registers a callback instead
      // of reading the model.
      var lazyModel = programManager.GetLazyKrlModel();
      this.refactoringManager = refactoringManager ?? throw new ArgumentNullException("refactoringManager");
      // From here on, module and krlModel are filled in asynchronously by OnKrlModelLoaded.
      lazyModel.RegisterLoadedCallback(OnKrlModelLoaded, null);
    }

    public bool CanTouchUp(string pointName)
    {
      return this.CanTouchUpInternal(pointName);
    }

    public CheckTouchUpAnswer CheckTouchUpAndWriteErrors(string pointName, bool overwritePointWithoutQuestion)
    {
      // On a failed check, the matching error message is shown before the touch-up is cancelled.
      if (!this.CanTouchUpInternal(pointName, out var reason))
      {
        this.WriteTouchUpErrors(reason);
        return CheckTouchUpAnswer.CancelTouchUp;
      }

      // The overwrite prompt appears only when the flag is false and the point is already declared;
      // otherwise an allowed touch-up always answers OverwriteCurrentPoints.
      if (!overwritePointWithoutQuestion && this.PointAlreadyExists(pointName))
      {
        // The dialog is a Yes/No/Cancel box: Yes overwrites, No keeps the existing point, and any
        // other answer, such as Cancel, cancels the touch-up.
        var result = this.messages.ShowMessageBox("TechHandler", "TouchUpExistingPoint", MessageBoxButtons.YesNoCancel, MessageBoxSymbols.Question, pointName);
        if (result == MessageBoxButtons.No) return CheckTouchUpAnswer.NoOverwriteOfPoints;
        if (result == MessageBoxButtons.Yes) return CheckTouchUpAnswer.OverwriteCurrentPoints;
        return CheckTouchUpAnswer.CancelTouchUp;
      }

      return CheckTouchUpAnswer.OverwriteCurrentPoints;
    }

    public void TouchUp(string pointName, int baseIndex, int toolIndex, IpoMode ipoMode, string globalDatPath)
    {
      this.TouchUp(pointName, baseIndex, toolIndex, ipoMode, null, globalDatPath);
    }

    public void TouchUp(string pointName, int baseIndex, int toolIndex, IpoMode ipoMode, string baseCorrection, string globalDatPath)
    {
      // The single correction passes into the baseCorrection2 slot, with baseCorrection1 and both
      // tool corrections set to null.
      this.TouchUp(pointName, baseIndex, toolIndex, ipoMode, null, baseCorrection, null, null, globalDatPath);
    }

    public void TouchUp(string pointName, int baseIndex, int toolIndex, IpoMode ipoMode, string baseCorrection1, string baseCorrection2, string toolCorrection1, string toolCorrection2, string globalDatPath)
    {
      // DoTouchUp checks again, so calling TouchUp without checking first still shows the error
      // messages before this throws.
      var touchUpResult = this.DoTouchUp(pointName, globalDatPath, baseIndex, toolIndex, ipoMode);

      // Don't return message box answer because the next programmer will handle this case he does not know how to handle that case.
      if (touchUpResult != TouchUpResults.OK && touchUpResult != TouchUpResults.ExistingPointUserDoNotOverwrite)
      {
        throw new InvalidOperationException($"The touch up did not succeed with this error: {touchUpResult}. " +
            "That should not happen if you have checked the possibility with CanTouchUp or CheckTouchUpAndWriteErrors.");
      }
    }

    /// <summary>
    /// Each correction flag read from the data file turns on its frame name, and a flag that is off
    /// leaves that slot null. For example, if only BASE_CORR_ON is true, this calls TouchUp with
    /// "BASE_CORR" and three nulls.
    /// </summary>
    public void TouchUpUsingDefaultCorrectionFramesIfEnabled(string pointName, int baseIndex, int toolIndex, IpoMode ipoMode, string globalDatPath)
    {
      string baseCorr = null;
      string mBaseCorr = null;
      if (this.variableProvider.GetBoolVariable(this.fileName, "BASE_CORR_ON"))
      {
        baseCorr = "BASE_CORR";
      }

      if (this.variableProvider.GetBoolVariable(this.fileName, "M_BAS_COR_ON"))
      {
        mBaseCorr = "M_BASE_CORR";
      }

      string toolCorrWeld = null;
      string toolCorr = null;
      if (this.variableProvider.GetBoolVariable(this.fileName, "TOOL_CORR_W_ON"))
      {
        toolCorrWeld = "TOOL_CORR_W";
      }

      if (this.variableProvider.GetBoolVariable(this.fileName, "TOOL_CORR_ON"))
      {
        toolCorr = "TOOL_CORR";
      }

      this.TouchUp(pointName, baseIndex, toolIndex, ipoMode, baseCorr, mBaseCorr, toolCorrWeld, toolCorr, globalDatPath);
    }

    protected bool CanTouchUpInternal(string pointName)
    {
      TouchUpResults res;
      return CanTouchUpInternal(pointName, out res);
    }

    /// <summary>
    /// The checks run in order: model loaded, module has a data file, and, for global points only,
    /// a Global_Points module that has a data file. The first failing check decides the reason.
    /// </summary>
    protected bool CanTouchUpInternal(string pointName, out TouchUpResults reason)
    {
      if (this.module == null)
      {
        reason = TouchUpResults.UserNotAllowedToTouchUp;
        return false;
      }

      if (!this.module.HasDatFile())
      {
        reason = TouchUpResults.DatNotAvailable;
        return false;
      }

      if (IsGlobalPoint(pointName))
      {
        // The Global_Points module is matched by name, ignoring case.
        var globalPoints = this.krlModel.GetModules().FirstOrDefault(m => "Global_Points".Equals(m.Name, StringComparison.InvariantCultureIgnoreCase));
        if (globalPoints == null || !globalPoints.HasDatFile())
        {
          reason = TouchUpResults.GlobalPointsNotAvailable;
          return false;
        }
      }

      reason = TouchUpResults.OK;
      return true;
    }

    private static bool IsGlobalPoint(string variableName)
    {
      // The "gXP" prefix is matched ignoring case, so "gXP5" and "GXP5" are global points and
      // "XP5" is not.
      return variableName.StartsWith("gXP", StringComparison.InvariantCultureIgnoreCase);
    }

    private bool PointAlreadyExists(string pointName)
    {
      return this.variableProvider.IsVariableDeclared(this.fileName, pointName);
    }

    private TouchUpResults DoTouchUp(string pointName, string globalDatPath, int baseIndex, int toolIndex, IpoMode ipoMode)
    {
      // File names that IsSrcOrSubFile accepts are rejected with an exception rather than a
      // TouchUpResults value.
      if (this.fileName.IsSrcOrSubFile())
      {
        throw new InvalidOperationException("Touch up is not supported for source files");
      }

      TouchUpResults reason;
      if (!this.CanTouchUpInternal(pointName, out reason))
      {
        this.WriteTouchUpErrors(reason);
        return reason;
      }

      IE6Pos jogPoint = this.GetJogPoint(baseIndex, toolIndex, ipoMode);

      bool isGlobalPoint = IsGlobalPoint(pointName);
      var globalKeyword = isGlobalPoint ? " GLOBAL" : string.Empty;
      // Global points go to the module returned for globalDatPath, and all other points go to this
      // handler's own module.
      var module = isGlobalPoint ? this.krlModel.GetGlobalPoints(globalDatPath) : this.module;

      IVariableDeclaration existingDecl;
      // If the point is already declared, its line is replaced in place. Otherwise a new line is
      // inserted, so each point name ends up with one declaration.
      if (module.DeclarationList.SymbolTable.TryGetDeclaration<IVariableDeclaration>(pointName, out existingDecl))
      {
        // For example, "XP3" becomes "DECL E6POS XP3 = ..." and "gXP3" becomes "DECL GLOBAL E6POS
        // gXP3 = ...".
        var newLine = "DECL" + globalKeyword + " E6POS " + pointName + " = " + jogPoint.ToKrlAggregate(true);
        this.refactoringManager.MakeChange(new ReplaceLineChange(module.DatPath, existingDecl.Line, newLine, true), true);
      }
      else
      {
        var atLine = module.DeclarationList.EndDat.Line - 1;
        var newLine = "DECL" + globalKeyword + " E6POS " + pointName + " = " + jogPoint.ToKrlAggregate(true);
        this.refactoringManager.MakeChange(new InsertLineChange(module.DatPath, atLine, newLine, true), true);
      }

      return TouchUpResults.OK;
    }

    private IE6Pos GetJogPoint(int baseIndex, int toolIndex, IpoMode ipoMode)
    {
      var component = this.programManager.Component;
      if (component == null)
      {
        throw new InvalidOperationException("No robot component found for " + this.fileName + ".");
      }

      // The target is disposed when the block ends, so the pose is converted and rounded inside
      // it.
      using (var target = component.GetRobot().RobotController.CreateTarget())
      {
        // Only IpoMode.Base selects the base target mode, and every other mode falls back to joint
        // mode.
        target.TargetMode = ipoMode == IpoMode.Base ? TelveVo.Create3D.TargetMode.Base : TelveVo.Create3D.TargetMode.Joint;
        // Index 0 means no base frame. Index n picks the n-th named base, counting from one, so
        // baseIndex 3 skips two names. An index past the end gives null. The tool index on the
        // next line works the same way.
        target.BaseName = baseIndex == 0 ? string.Empty : target.NamedBases.Skip(baseIndex - 1).FirstOrDefault();
        target.ToolName = toolIndex == 0 ? string.Empty : target.NamedTools.Skip(toolIndex - 1).FirstOrDefault();

        return target.ToKrlPos().Round(8);
      }
    }

    /// <summary>
    /// Runs once the lazy model has loaded. From then on the touch-up checks can pass the first
    /// check, provided GetModule found the module.
    /// </summary>
    private void OnKrlModelLoaded(ILazyLoadingModel lazyModel, object userState)
    {
      this.krlModel = lazyModel.Model;
      this.module = this.krlModel.GetModule(this.fileName);
    }

    /// <summary>
    /// Maps each reason to a message key in the "TechHandler" module. UserSaid_NoStyleRedefinition,
    /// OK and any value not listed here show nothing.
    /// </summary>
    private void WriteTouchUpErrors(TouchUpResults touchUpResults)
    {
      switch (touchUpResults)
      {
        case TouchUpResults.UserSaid_NoStyleRedefinition:
          break;

        case TouchUpResults.RobotNotCalibrated:
          this.messages.ShowMessageFromModule("TechHandler", "ErrorRobotNotCalibrated");
          break;

        case TouchUpResults.RobotInSingularity:
          this.messages.ShowMessageFromModule("TechHandler", "ErrorRobotInSingularity");
          break;

        case TouchUpResults.RobotOverSoftwareLimit:
          this.messages.ShowMessageFromModule("TechHandler", "ErrorRobotOverSoftwareLimit");
          break;

        case TouchUpResults.RobotOverSoftwareLimitAsync:
          this.messages.ShowMessageFromModule("TechHandler", "ErrorRobotOverSoftwareLimitAsync");
          break;

        case TouchUpResults.UserNotAllowedToTouchUp:
          this.messages.ShowMessageFromModule("TechHandler", "ErrorUserNotAllowedToTouchUp");
          break;

        case TouchUpResults.UserHasNotEnoughRightsToTouchUp:
          this.messages.ShowMessageFromModule("TechHandler", "ErrorUserHasNotEnougthRightsToTouchUp");
          break;

        case TouchUpResults.TouchUpRuntimeVariableNotAllowed:
          this.messages.ShowMessageFromModule("TechHandler", "ErrorRuntimeVariableTouchUpNotAllowed");
          break;

        case TouchUpResults.CartesianDistanceOutOfTouchUpRange:
          this.messages.ShowMessageFromModule("TechHandler", "ErrorCartesianDistanceOutOfTouchUpRange");
          break;

        case TouchUpResults.AngleModificationOutOfTouchUpRange:
          this.messages.ShowMessageFromModule("TechHandler", "ErrorAngleModificationOutOfTouchUpRange");
          break;

        case TouchUpResults.DistanceExternalAxesOutOfTouchUpRange:
          this.messages.ShowMessageFromModule("TechHandler", "ErrorDistanceExternalAxesOutOfTouchUpRange");
          break;

        case TouchUpResults.DatNotAvailable:
          this.messages.ShowMessageFromModule("TechHandler", "ErrorDatFileNotAvailable");
          break;

        case TouchUpResults.GlobalPointsNotAvailable:
          this.messages.ShowMessageFromModule("TechHandler", "ErrorGlobalPointsNotAvailable");
          break;
      }
    }
  }
}
