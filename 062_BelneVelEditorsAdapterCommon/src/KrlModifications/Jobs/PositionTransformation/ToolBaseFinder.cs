/*
 * Resolves the tool and base frames that apply to a KRL motion statement. `GetNumber` first finds
 * a frame number. For spline segments it reads the first call argument of the `$TOOL` or `$BASE`
 * assignment, either as a variable or as an integer constant. For other motions it walks back
 * through preceding assignments to `FDAT_ACT` and reads `TOOL_NO` or `BASE_NO` from the referenced
 * variable's initial value. Number 0 yields no frame and a positive number is looked up in the
 * injected cache. Any failure gives -1, which falls back to an aggregate written directly into the
 * spline's `$TOOL` or `$BASE` assignment.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.EditorsAdapter.Common.KinematicTransformation;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.EditorsAdapter.Common.KrlModifications.Jobs.PositionTransformation
{
  public class ToolBaseFinder : IToolBaseFinder
  {
    private static class Components
    {
      public const string BaseNumber = "BASE_NO";
      public const string ToolNumber = "TOOL_NO";
    }

    private readonly IFrameDataCache cache;

    public ToolBaseFinder(IFrameDataCache cache)
    {
      this.cache = cache;
    }

    public Frame GetBaseFrame([NotNull] IKrlMovementStatement movementStatement)
    {
      if (movementStatement == null)
      {
        throw new ArgumentNullException("movementStatement");
      }

      int baseNumber = this.GetNumber(movementStatement, Components.BaseNumber);
      // A number of 0 yields null here regardless of what the cache holds at index 0.
      if (baseNumber == 0)
      {
        return null;
      }
      // Because 0 was handled above, this branch covers only positive numbers. A missing cache
      // entry and an entry with a null `Frame` both give null.
      if (baseNumber >= 0)
      {
        ToolBaseData baseData = this.cache.GetBase(baseNumber);
        return baseData != null ? baseData.Frame : null;
      }
      // Reached for -1. For example, a spline segment that assigns `$BASE` an aggregate literal
      // has no call argument, so `GetNumber` returns -1 and the aggregate becomes the frame.
      return GetInlineFrame(movementStatement, "$BASE");
    }

    public Frame GetToolFrame([NotNull] IKrlMovementStatement movementStatement)
    {
      if (movementStatement == null)
      {
        throw new ArgumentNullException("movementStatement");
      }

      int toolNumber = this.GetNumber(movementStatement, Components.ToolNumber);
      if (toolNumber == 0)
      {
        return null;
      }
      if (toolNumber >= 0)
      {
        ToolBaseData toolData = this.cache.GetTool(toolNumber);
        return toolData != null ? toolData.Frame : null;
      }
      return GetInlineFrame(movementStatement, "$TOOL");
    }

    /// <summary>
    /// The initial value of the frame data variable (FDAT_ACT) that gives the motion its tool and base numbers;
    /// null for spline segments and when the motion names no declared frame data.
    /// </summary>
    internal IKrlAggregate GetFrameData([NotNull] IKrlMovementStatement movementStatement)
    {
      if (movementStatement is IKrlSplineSegment)
      {
        return null;
      }

      // Reuses the `FDAT_ACT` walk; the result is null unless the target is a variable declaration
      // initialized with an aggregate.
      var declaration = this.GetIdentifierFromMovement(movementStatement)?.GetDeclaration() as IVariableDeclaration;
      var initialization = declaration?.Constant as IKrlConstantAggregate;
      return initialization?.Value;
    }

    #region private

    internal static IKrlExpression GetAssignmentExpression(IAssignmentHolder splineSegment, string assignmentTargetName)
    {
      // Matches the first assignment whose target name equals the given name, ignoring case; any
      // assignment holder works, not only spline segments.
      IKrlAssignment assign = splineSegment.Assignments.FirstOrDefault(a => string.Equals(
        a.Identifier.Name, assignmentTargetName, StringComparison.InvariantCultureIgnoreCase));
      if (assign != null)
      {
        return assign.Expression;
      }
      return null;
    }

    internal static IKrlExpression GetCallArgument(IKrlSplineSegment splineSegment, string assignmentTargetName)
    {
      // When the segment has a block, its assignments are searched instead of the segment's own.
      IAssignmentHolder assignmentHolder = splineSegment.Block == null ? (IAssignmentHolder)splineSegment : splineSegment.Block;
      var argAssignment = GetAssignmentExpression(assignmentHolder, assignmentTargetName);
      if (argAssignment == null)
      {
        return null;
      }

      IKrlCall call;
      if (!argAssignment.TryGetCall(out call))
      {
        return null;
      }

      // Only the first argument is returned; a call with no arguments gives null.
      return call.Arguments.FirstOrDefault();
    }

    internal static IKrlIdentifierReference GetIdentifierFromSpline(IKrlSplineSegment splineSegment, string assignmentTargetName)
    {
      var arg = GetCallArgument(splineSegment, assignmentTargetName);
      IKrlIdentifierReference reference;
      // Succeeds only when the argument's left operand is an identifier. A constant argument gives
      // null here and is handled by `GetInlineNumberFromSpline`.
      if (arg == null || !arg.LeftOperand.TryGetIdentifierReference(out reference))
      {
        return null;
      }
      return reference;
    }

    internal static Frame GetInlineFrame(IKrlMovementStatement movementStatement, string assignmentTargetName)
    {
      var spline = movementStatement as IKrlSplineSegment;
      if (spline == null)
      {
        return null;
      }
      // Uses the same block-or-segment choice as `GetCallArgument`, so both read the same
      // assignments.
      IAssignmentHolder assignmentHolder = spline.Block == null ? (IAssignmentHolder)spline : spline.Block;
      var toolAssignment = GetAssignmentExpression(assignmentHolder, assignmentTargetName);
      if (toolAssignment == null)
      {
        return null;
      }

      IKrlAggregate toolAggregate;
      // Only an aggregate expression is turned into a frame; a call or an identifier gives null.
      if (toolAssignment.TryGetAggregate(out toolAggregate))
      {
        return Frame.FromAggregate(toolAggregate);
      }
      return null;
    }

    private string GetFrameName(string componentName)
    {
      // Any component other than `TOOL_NO` (case-insensitive) maps to `$BASE`.
      if (!string.Equals(componentName, Components.ToolNumber, StringComparison.InvariantCultureIgnoreCase))
      {
        return "$BASE";
      }
      return "$TOOL";
    }

    private IKrlIdentifierReference GetIdentifierFromMovement(IKrlMovementStatement movementStatement)
    {
      // Stops at the first statement that `GetPrevious` cannot step over, so `FDAT_ACT` is found
      // only within the unbroken run of assignments directly above the motion.
      for (var current = this.GetPrevious(movementStatement); current != null; current = this.GetPrevious(current))
      {
        IKrlIdentifierReference identifierReference;
        if (string.Equals(current.Identifier.Name, "FDAT_ACT", StringComparison.InvariantCultureIgnoreCase) &&
            current.Expression.TryGetIdentifierReference(out identifierReference))
        {
          return identifierReference;
        }
      }

      return null;
    }

    private IKrlIdentifierReference GetIdentifierReference(IKrlMovementStatement movementStatement, string frameName)
    {
      IKrlIdentifierReference result;
      var spline = movementStatement as IKrlSplineSegment;
      if (spline != null)
      {
        result = GetIdentifierFromSpline(spline, frameName);
      }
      else
      {
        result = this.GetIdentifierFromMovement(movementStatement);
      }
      return result;
    }

    private int GetInlineFrameNumber(IKrlMovementStatement movementStatement, string frameName)
    {
      int result = -1;
      var spline = movementStatement as IKrlSplineSegment;
      if (spline != null)
      {
        // Non-spline motions always get -1 here, because only spline segments carry inline
        // numbers.
        result = this.GetInlineNumberFromSpline(spline, frameName);
      }
      return result;
    }

    private int GetInlineNumberFromSpline(IKrlSplineSegment splineSegment, string frameName)
    {
      var arg = GetCallArgument(splineSegment, frameName);
      int number;
      // For example, an integer constant argument of 3 returns 3; any other argument gives -1.
      if (arg != null && arg.TryGetConstantInteger(out number))
      {
        return number;
      }
      return -1;
    }

    private int GetNumber(IKrlMovementStatement movementStatement, string componentName)
    {
      try
      {
        string frameName = this.GetFrameName(componentName);
        var identifier = this.GetIdentifierReference(movementStatement, frameName);
        if (identifier == null)
        {
          // No variable reference was found, so the number is taken from a constant argument if
          // one exists.
          return this.GetInlineFrameNumber(movementStatement, frameName);
        }

        var declaration = identifier.GetDeclaration() as IVariableDeclaration;
        if (declaration == null)
        {
          return -1;
        }
        var declarationInitialization = declaration.Constant as IKrlConstantAggregate;
        if (declarationInitialization == null || declarationInitialization.Value == null)
        {
          return -1;
        }

        // The component is read from the variable's declared initial value, not from any later
        // assignment.
        var component = declarationInitialization.Value.GetComponent(componentName);
        if (component == null)
        {
          return -1;
        }
        object value = component.Constant.GetValue();
        // Only an `int` value is accepted; other value types give -1.
        return value is int ? (int)value : -1;
      }
      catch (Exception)
      {
        return -1;
      }
    }

    private IKrlAssignment GetPrevious(IKrlStatement statement)
    {
      var directAssigmentPrevious = statement.Previous as IKrlAssignment;
      if (directAssigmentPrevious != null)
      {
        return directAssigmentPrevious;
      }

      var previousCondition = statement.Previous as IKrlCall;
      // A preceding call named `BAS` (case-insensitive) is stepped over, continuing from the
      // statement before it; any other statement ends the walk with null.
      if (previousCondition != null && string.Equals(previousCondition.FunctionName, "BAS", StringComparison.InvariantCultureIgnoreCase))
      {
        return this.GetPrevious(previousCondition);
      }

      return null;
    }

    #endregion
  }
}
