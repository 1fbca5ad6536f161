/*
 * Wraps one Cartesian point aggregate that a KRL movement references as an editable item. The
 * constructor reads the aggregate's X, Y, Z, A, B, C, S, T and E1–E6 values into an original
 * position, captures the text of the enclosing statement or declaration, and works out the first
 * warnings and errors. Each Update asks the transformation whether it may run for the given frame
 * and recomputes the item's flags. When the verdict is enabled, it transforms the original
 * position and writes the result into a copy of the captured text. CreateChange turns that
 * modified text into a replacement of the aggregate's line. Every Update starts again from the
 * original position, so repeated updates never build on each other.
 */
namespace BelneVel.EditorsAdapter.Common.KrlModifications.Jobs.PositionTransformation
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using Common.KinematicTransformation;
    using Editors.Common.Refactoring;
    using JetBrains.Annotations;
    using Krl2.Contracts;
    using Krl2.Manipulation;
    using Properties;

    /// <summary>
    /// Item for a single aggregate; the job applies it only while both IsEnabled and IsActive hold.
    /// Errors clear IsEnabled, while warnings clear only IsActive.
    /// </summary>
    internal sealed class TransformPositionItem : ModificationItem,
                                                  ITransformationItem
    {
        /// <summary>
        /// Parsed once at construction; every CanTransform and Transform call starts from this
        /// position rather than from an earlier result.
        /// </summary>
        private readonly CartesianPosition originalPosition;
        /// <summary>
        /// Greedy and without single-line mode, so on each line it spans from the first opening
        /// brace to the last closing brace; Update replaces that span of the original text with the
        /// new aggregate.
        /// </summary>
        private readonly Regex aggregateRegex = new Regex(@"\{.*\}", RegexOptions.ExplicitCapture | RegexOptions.Compiled);
        
        public TransformPositionItem([NotNull] IKrlMovementStatement movementStatement,
                                     [NotNull] IKrlAggregate aggregate,
                                     Frame toolFrame,
                                     Frame baseFrame)
        {
            if (movementStatement == null)
            {
                throw new ArgumentNullException(nameof(movementStatement));
            }

            if (aggregate == null)
            {
                throw new ArgumentNullException(nameof(aggregate));
            }

            this.MovementStatement = movementStatement;
            this.Aggregate = aggregate;
            this.ToolFrame = toolFrame;
            this.BaseFrame = baseFrame;

            // Captured before any transformation so that each Update rewrites the same source
            // text.
            this.OriginalKrl = this.GetOriginalKrl();
            this.OriginalStartLine = aggregate.Line;

            // Until an enabled Update succeeds, CreateChange would write back the unchanged text.
            this.ModifiedKrl = this.OriginalKrl;
            this.originalPosition = this.ComputePosition();

            this.Warnings = this.ComputeWarnings(movementStatement, aggregate);
            this.Errors = this.ComputeErrors(movementStatement, aggregate);
            // Same rule as ComputeItemState, but without a transformation verdict: any error
            // disables the item, and a warning such as shared position data leaves it enabled but
            // inactive.
            this.IsEnabled = this.Errors.Count == 0;
            this.IsActive = this.IsEnabled && this.Warnings.Count == 0;
        }

        public void Update(IPositionTransformation transformation, Frame frame)
        {
            ExecutionInstruction executionInstruction = transformation.CanTransform(this.originalPosition, frame, this.ToolFrame, this.BaseFrame);
            // Rebuilds flags, warnings and errors from scratch, so an error left by a failed
            // earlier Transform is dropped here.
            this.ComputeItemState(this.MovementStatement, this.Aggregate, executionInstruction);

            // Any enabled verdict computes new coordinates, active or not, so activating the item
            // later applies the current frame; otherwise the modified text from the last
            // successful update is kept.
            if ((executionInstruction.Execution & ExecutionFlags.IsEnabled) == ExecutionFlags.IsEnabled)
            {
                // Starts from a description of the aggregate; the keys set below replace its
                // coordinates.
                var aggregateDescription = AggregateDescription.FromAggregate(this.Aggregate);
                CartesianPosition transformedPosition;
                try
                {
                    transformedPosition = transformation.Transform(this.originalPosition, frame, this.ToolFrame, this.BaseFrame);
                }
                catch (KinematicTransformationException e)
                {
                    // On failure the errors are replaced by the exception message and the item is
                    // disabled; ModifiedKrl keeps its previous value because the method returns
                    // before the replace.
                    this.Errors = new List<string> { e.Message };
                    this.IsActive = this.IsEnabled = false;
                    return;
                }

                aggregateDescription["X"] = transformedPosition.X;
                aggregateDescription["Y"] = transformedPosition.Y;
                aggregateDescription["Z"] = transformedPosition.Z;
                aggregateDescription["A"] = transformedPosition.A;
                aggregateDescription["B"] = transformedPosition.B;
                aggregateDescription["C"] = transformedPosition.C;

                // External axes are written only when the transformation returned a value, so a
                // null E value never overwrites the description's entry.
                if (transformedPosition.E1.HasValue)
                {
                    aggregateDescription["E1"] = transformedPosition.E1;
                }

                if (transformedPosition.E2.HasValue)
                {
                    aggregateDescription["E2"] = transformedPosition.E2;
                }

                if (transformedPosition.E3.HasValue)
                {
                    aggregateDescription["E3"] = transformedPosition.E3;
                }

                if (transformedPosition.E4.HasValue)
                {
                    aggregateDescription["E4"] = transformedPosition.E4;
                }

                if (transformedPosition.E5.HasValue)
                {
                    aggregateDescription["E5"] = transformedPosition.E5;
                }

                if (transformedPosition.E6.HasValue)
                {
                    aggregateDescription["E6"] = transformedPosition.E6;
                }

                // Matches against OriginalKrl, not ModifiedKrl, so each update gives one fresh
                // rewrite; for example 'DECL E6POS P1={X 10,...}' keeps 'DECL E6POS P1=' and gets
                // the new braces.
                this.ModifiedKrl = this.aggregateRegex.Replace(this.OriginalKrl, aggregateDescription.ToAggregateString());
            }
        }

        public ChangeBase CreateChange()
        {
            // Targets the aggregate's own line with the rewritten text of its statement or
            // declaration.
            return new ReplaceLineChange(this.Aggregate.GetPath(), this.Aggregate.Line, this.ModifiedKrl, true);
        }

        /// <summary>
        /// Gets the tool frame of the referenced aggregates
        /// </summary>
        public Frame ToolFrame { get; private set; }

        /// <summary>
        /// Gets the base frame of the referenced aggregates
        /// </summary>
        public Frame BaseFrame { get; private set; }

        /// <summary>
        /// Gets or sets the change to perform.
        /// </summary>
        public ChangeBase Change { get; set; }

        internal IKrlMovementStatement MovementStatement { get; private set; }

        internal IKrlAggregate Aggregate { get; private set; }

        /// <summary>
        /// Combines the static checks with the transformation's verdict. The flags are taken from
        /// the static checks before the verdict's messages are appended, so a verdict warning or
        /// error changes them only through the IsEnabled and IsActive execution bits. Example: no
        /// static issues and a verdict with only IsEnabled set gives IsEnabled true and IsActive
        /// false.
        /// </summary>
        private void ComputeItemState(IKrlMovementStatement movementStatement,
                                      IKrlAggregate aggregate,
                                      ExecutionInstruction executionInstruction)
        {
            IList<string> warnings = this.ComputeWarnings(movementStatement, aggregate);
            IList<string> errors = this.ComputeErrors(movementStatement, aggregate);
            this.IsEnabled = errors.Count == 0;
            this.IsActive = this.IsEnabled && warnings.Count == 0;

            if (executionInstruction.Warning != null)
            {
                warnings.Add(executionInstruction.Warning);
            }

            if (executionInstruction.Error != null)
            {
                errors.Add(executionInstruction.Error);
            }

            this.IsEnabled &= (executionInstruction.Execution & ExecutionFlags.IsEnabled) == ExecutionFlags.IsEnabled;
            this.IsActive &= (executionInstruction.Execution & ExecutionFlags.IsActive) == ExecutionFlags.IsActive;

            this.Warnings = warnings;
            this.Errors = errors;
        }

        /// <summary>
        /// A relative movement yields exactly that one error and skips the aggregate checks;
        /// otherwise an axis-specific or incomplete aggregate adds one error quoting its KRL, and a
        /// supported one adds none.
        /// </summary>
        private IList<string> ComputeErrors(IKrlMovementStatement movementStatement,
                                            IKrlAggregate aggregate)
        {
            var result = new List<string>();

            if (movementStatement.IsRelative)
            {
                result.Add(Resources.RelativeMovementNotValid);

                return result;
            }

            AggregateType aggregateType = this.GetAggregateType(aggregate);
            if (aggregateType == AggregateType.AxisSpecific)
            {
                result.Add(string.Format(Resources.AxisSpecificPointData, aggregate.ToKrl()));
            }

            if (aggregateType == AggregateType.Incomplete)
            {
                result.Add(string.Format(Resources.IncompletePositionData, aggregate.ToKrl()));
            }

            return result;
        }

        /// <summary>
        /// Flags aggregates whose module differs from the movement's module; Equals is the static
        /// object overload, so two null modules count as equal.
        /// </summary>
        private IList<string> ComputeWarnings(IKrlMovementStatement movementStatement,
                                              IKrlAggregate aggregate)
        {
            IList<string> warnings = new List<string>(3);
            if (!Equals(movementStatement.Module, aggregate.Module))
            {
                warnings.Add(Resources.ChangingSharedPositionData);
            }

            return warnings;
        }

        /// <summary>
        /// Classifies by component names, case-insensitively and in component order. Fewer than six
        /// components is Incomplete. The scan stops at the first A1–A6 name (AxisSpecific) or as
        /// soon as all of X, Y, Z, A, B, C have been seen (Supported); otherwise the result is
        /// Incomplete. Example: {X,Y,Z,A,B,C,S,T} is Supported at C, while {X,Y,Z,A,B,S} has six
        /// components but lacks C and ends Incomplete. Duplicate names count toward the six but
        /// remove nothing.
        /// </summary>
        private AggregateType GetAggregateType(IKrlAggregate aggregate)
        {
            var aggregateTypesFound = aggregate.Components.Select(c => c.Name.ToUpperInvariant()).ToArray();

            if (aggregateTypesFound.Length < 6)
            {
                return AggregateType.Incomplete;
            }

            var axisNames = new HashSet<string>
                                {
                                    "A1", "A2", "A3", "A4", "A5", "A6"
                                };
            var positionNames = new HashSet<string>
                                    {
                                        "X", "Y", "Z", "A", "B", "C"
                                    };
            foreach (string type in aggregateTypesFound)
            {
                if (axisNames.Contains(type))
                {
                    return AggregateType.AxisSpecific;
                }

                positionNames.Remove(type);

                if (positionNames.Count == 0)
                {
                    return AggregateType.Supported;
                }
            }

            return AggregateType.Incomplete;
        }

        /// <summary>
        /// Prefers the enclosing statement, then the enclosing declaration, and falls back to the
        /// aggregate alone, so the modified text covers the widest of these that exists.
        /// </summary>
        private string GetOriginalKrl()
        {
            IKrlStatement statement = this.Aggregate.GetParentNode<IKrlStatement>();
            if (statement != null)
            {
                return statement.ToKrl();
            }

            IKrlDeclaration declaration = this.Aggregate.GetParentNode<IKrlDeclaration>();
            if (declaration != null)
            {
                return declaration.ToKrl();
            }

            return this.Aggregate.ToKrl();
        }

        /// <summary>
        /// Result of GetAggregateType; only Supported produces no error in ComputeErrors.
        /// </summary>
        private enum AggregateType
        {
            Supported,
            Incomplete,
            AxisSpecific,
        }

        /// <summary>
        /// Fills a position from the components by upper-cased name; names outside this set are
        /// ignored, and missing ones keep the new object's initial values. S and T are cast
        /// straight to int, unlike the coordinates, which go through GetDoubleValue.
        /// </summary>
        private CartesianPosition ComputePosition()
        {
            var position = new CartesianPosition();

            foreach (IKrlAggregateComponent component in this.Aggregate.Components)
            {
                switch (component.Name.ToUpperInvariant())
                {
                    case "X":
                        position.X = this.GetDoubleValue(component.Constant);
                        break;
                    case "Y":
                        position.Y = this.GetDoubleValue(component.Constant);
                        break;
                    case "Z":
                        position.Z = this.GetDoubleValue(component.Constant);
                        break;
                    case "A":
                        position.A = this.GetDoubleValue(component.Constant);
                        break;
                    case "B":
                        position.B = this.GetDoubleValue(component.Constant);
                        break;
                    case "C":
                        position.C = this.GetDoubleValue(component.Constant);
                        break;
                    case "S":
                        position.Status = (int)component.Constant.GetValue();
                        break;
                    case "T":
                        position.Turn = (int)component.Constant.GetValue();
                        break;
                    case "E1":
                        position.E1 = this.GetDoubleValue(component.Constant);
                        break;
                    case "E2":
                        position.E2 = this.GetDoubleValue(component.Constant);
                        break;
                    case "E3":
                        position.E3 = this.GetDoubleValue(component.Constant);
                        break;
                    case "E4":
                        position.E4 = this.GetDoubleValue(component.Constant);
                        break;
                    case "E5":
                        position.E5 = this.GetDoubleValue(component.Constant);
                        break;
                    case "E6":
                        position.E6 = this.GetDoubleValue(component.Constant);
                        break;
                }
            }

            return position;
        }

        /// <summary>
        /// Retrieves the value of the constant as double
        /// </summary>
        /// <param name="constant">The konstant to convert</param>
        /// <returns>The double from the constant or 0 if the constant is not numeric</returns>
        private double GetDoubleValue(IKrlConstant constant)
        {
            object value = constant.GetValue();

            if (value is double)
            {
                return (double)value;
            }

            // An int is widened; any other type, including float, long or decimal, falls through
            // to 0.
            if (value is int)
            {
                return (double)Convert.ChangeType(value, typeof(double));
            }

            return 0;
        }
    }
}
