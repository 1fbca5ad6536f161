/*
 * Wraps one KRL aggregate from a program, reads its E1..E6 components as nullable doubles, and
 * rewrites the surrounding line after a caller-supplied transformation is applied to them. The
 * constructor captures the original line text and axis values, then runs Update with the identity
 * transform so the text and status are computed from the start. Update writes the transformed
 * values into the aggregate description, then rebuilds the line by replacing its brace section and
 * checks that the declared data type can hold the values. Depending on that check it widens the
 * type name, warns, or flags errors. CreateChange turns the resulting text into a replacement of
 * the aggregate's line. If reading the values fails in the constructor, the error is kept and
 * rethrown on every Update, so the item reports itself as not computable and disables itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Windows;
using BelneVel.EditorsAdapter.Common.Properties;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Manipulation;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.EditorsAdapter.Common.KrlModifications.Jobs.ExtenalAxis
{
   using Resources = BelneVel.EditorsAdapter.Common.Properties.Resources;

  public sealed class AdjustExternalAxisItem : ModificationItem, IAdjustExternalAxisItem
  {
    #region Private Fields

    readonly IDispatcher dispatcher;
    readonly AggregateDescription aggregateDescription;
    readonly ExternalAxisData originalAxisData;
    readonly Exception originalAxisDataError;

    /// <summary>
    /// Greedy match from the first '{' to the last '}' in the line text, so the whole aggregate,
    /// including any nested braces, is swapped for the rebuilt string in Update.
    /// </summary>
    readonly Regex aggregateRegex = new Regex(@"\{.*\}", RegexOptions.Compiled | RegexOptions.ExplicitCapture);
    /// <summary>
    /// Component names accepted when no declared data type is found; an aggregate using any other
    /// name is reported as an unknown type in UpdateItem.
    /// </summary>
    readonly HashSet<string> validComponents = new HashSet<string>(new[]
    {
      "X", "Y", "Z",
      "A", "B", "C",
      "S", "T",
      "A1", "A2", "A3", "A4", "A5", "A6",
      "E1", "E2", "E3", "E4", "E5", "E6"
    });

    ITraceLogger traceLogger;

    #endregion

    #region Constructors

    /// <summary>
    /// The dispatcher may be null, in which case every update runs synchronously on the calling
    /// thread (see Invoke).
    /// </summary>
    public AdjustExternalAxisItem([NotNull] IKrlAggregate aggregate, [CanBeNull] IDispatcher dispatcher)
    {
      if (aggregate == null)
      {
        throw new ArgumentNullException(nameof(aggregate));
      }

      this.dispatcher = dispatcher;
      this.Aggregate = aggregate;

      this.DataType = this.GetDataType();
      this.aggregateDescription = AggregateDescription.FromAggregate(this.Aggregate);
      // Only ArgumentException is caught, which GetDoubleValue throws for a component that is
      // neither int nor double; storing it lets the item still be built and report the problem.
      try
      {
        this.originalAxisData = this.GetOriginalAxisData(this.aggregateDescription);
      }
      catch (ArgumentException ex)
      {
        this.originalAxisDataError = ex;
      }
      this.OriginalKrl = this.GetOriginalKrl();
      this.ModifiedKrl = this.OriginalKrl;
      this.OriginalStartLine = this.Aggregate.Line;

      // The identity transform runs the data-type check, so warnings and errors describe the
      // aggregate as it currently stands.
      this.Update(o => o);
    }

    #endregion

    #region Public Methods and Operators

    /// <summary>
    /// The transformation always receives the original values, not the last result, so repeated
    /// calls don't accumulate: adding 10 to an original E1 of 5 gives 15 on every call.
    /// </summary>
    public void Update(Func<ExternalAxisData, ExternalAxisData> transformation)
    {
      try
      {
        if (this.originalAxisDataError != null)
        {
          throw this.originalAxisDataError;
        }

        var transformedAxisData = transformation(this.originalAxisData);
        // All six are written even when null, so the rebuilt aggregate follows the
        // transformation's result for every external axis.
        this.aggregateDescription["E1"] = transformedAxisData.E1;
        this.aggregateDescription["E2"] = transformedAxisData.E2;
        this.aggregateDescription["E3"] = transformedAxisData.E3;
        this.aggregateDescription["E4"] = transformedAxisData.E4;
        this.aggregateDescription["E5"] = transformedAxisData.E5;
        this.aggregateDescription["E6"] = transformedAxisData.E6;

        // Rebuilding the text and the status changes made by UpdateItem run as one action, so with
        // a dispatcher they happen together on its thread; the type name is replaced first, then
        // the brace section.
        Action updateAction = () =>
        {
          var modified = this.UpdateItem(this.OriginalKrl, transformedAxisData);
          modified = this.aggregateRegex.Replace(modified, this.aggregateDescription.ToAggregateString());
          this.ModifiedKrl = modified;
        };

        Invoke(this.dispatcher, updateAction);
      }
      catch (Exception ex)
      {
        Invoke(this.dispatcher, () =>
        {
          this.Errors = new[] { Resources.ValueNotComputable };
          this.IsEnabled = this.IsActive = false;
        });
        TraceLogger.Error(ex.Message);
      }
    }

    #endregion

    #region Implemented Interfaces

    #region IModificationItemWithChange

    public BelneVel.Editors.Common.Refactoring.ChangeBase CreateChange()
    {
      return new BelneVel.Editors.Common.Refactoring.ReplaceLineChange(this.Aggregate.GetPath(), this.Aggregate.Line, this.ModifiedKrl, true);
    }

    #endregion

    #endregion

    #region Properties

    public IKrlAggregate Aggregate { get; private set; }

    public IKrlDataType DataType { get; private set; }

    #endregion

    #region Public Properties

    public ITraceLogger TraceLogger => this.traceLogger ?? (this.traceLogger = LoggerFactory.GetLogger("BelneVel.EditorsAdapter"));

    #endregion

    #region Methods

    /// <summary>
    /// Null stays null, meaning the axis is absent; an int such as 3 becomes 3.0; any other type
    /// throws ArgumentException.
    /// </summary>
    static double? GetDoubleValue(object value)
    {
      if (value == null)
      {
        return null;
      }

      if (value is double)
      {
        return (double)value;
      }

      if (value is int)
      {
        var converted = Convert.ChangeType(value, typeof(double));
        if (converted != null)
        {
          return (double)converted;
        }
      }

      throw new ArgumentException($"Value {value} can not be converted to a double");
    }

    /// <summary>
    /// BeginInvoke only queues the action, so when Update returns with a dispatcher, ModifiedKrl
    /// and the status may not be updated yet.
    /// </summary>
    static void Invoke(IDispatcher dispatcher, Action updateAction)
    {
      if (dispatcher != null)
      {
        dispatcher.BeginInvoke(updateAction);
      }
      else
      {
        updateAction();
      }
    }

    /// <summary>
    /// Returns null when the aggregate isn't inside a variable declaration, which sends UpdateItem
    /// to the component-name check instead.
    /// </summary>
    IKrlDataType GetDataType()
    {
      var declaration = this.Aggregate.GetParentNode<IVariableDeclaration>();
      if (declaration != null)
      {
        return declaration.Type;
      }

      return null;
    }

    ExternalAxisData GetOriginalAxisData(AggregateDescription description)
    {
      return new ExternalAxisData
      {
        E1 = GetDoubleValue(description["E1"]),
        E2 = GetDoubleValue(description["E2"]),
        E3 = GetDoubleValue(description["E3"]),
        E4 = GetDoubleValue(description["E4"]),
        E5 = GetDoubleValue(description["E5"]),
        E6 = GetDoubleValue(description["E6"])
      };
    }

    /// <summary>
    /// Prefers the enclosing statement's text, then the enclosing declaration's, then the
    /// aggregate's alone; this is the full line that CreateChange writes back.
    /// </summary>
    string GetOriginalKrl()
    {
      var declaration = this.Aggregate.GetParentNode<IKrlStatement>();
      if (declaration != null)
      {
        return declaration.ToKrl();
      }

      var statement = this.Aggregate.GetParentNode<IKrlDeclaration>();
      if (statement != null)
      {
        return statement.ToKrl();
      }

      return this.Aggregate.ToKrl();
    }

    /// <summary>
    /// Status is reset first, then chosen by the declared type. For example, a POS with E1 set gets
    /// a warning and its type name swapped for E6POS, while a POS with all six axes null is left as
    /// is.
    /// </summary>
    string UpdateItem(string modified, ExternalAxisData transformedAxisData)
    {
      this.Errors = this.Warnings = null;
      this.IsActive = this.IsEnabled = true;

      if (this.DataType != null)
      {
        if (this.DataType.Equals(BaseDataType.Pos) || this.DataType.Equals(BaseDataType.Frame))
        {
          if (transformedAxisData.GetAxis().Any(exAx => exAx.HasValue))
          {
            this.Warnings = new[] { string.Format(Resources.DataTypeChangeWarning, this.DataType.GetName(), BaseDataType.E6Pos.Name) };
            // Every occurrence of the type name followed by a space in the line text is replaced.
            return modified.Replace($"{this.DataType.GetName()} ", "E6POS ");
          }
          return modified;
        }

        if (this.DataType.Equals(BaseDataType.E3Axis) || this.DataType.Equals(BaseDataType.E3Pos))
        {
          // E3 types hold only E1..E3; a value in E4..E6 needs E6AXIS or E6POS.
          if (transformedAxisData.GetAxis().Skip(3).Any(exAx => exAx.HasValue))
          {
            var isAxis = this.DataType.Equals(BaseDataType.E3Axis);
            this.Warnings = new[] { string.Format(Resources.DataTypeChangeWarning, this.DataType.GetName(), isAxis ? BaseDataType.E6Axis.Name : BaseDataType.E6Pos.Name) };
            return modified.Replace($"{this.DataType.GetName()} ", isAxis ? "E6AXIS " : "E6POS ");
          }
          return modified;
        }

        if (this.DataType.Equals(BaseDataType.E6Axis) || this.DataType.Equals(BaseDataType.E6Pos))
        {
          return modified;
        }

        // Every other declared type is rejected: the item gets an error and is disabled, and the
        // text is returned unchanged.
        this.Errors = new[] { string.Format(Resources.InvalidDataType, this.DataType.GetName()) };
        this.Warnings = null;
        this.IsActive = false;
        this.IsEnabled = false;

        return modified;
      }

      // Without a declared type the item stays enabled unless some component name falls outside
      // validComponents.
      if (this.aggregateDescription.ComponentNames.Any(cn => !this.validComponents.Contains(cn)))
      {
        this.Errors = new[] { Resources.UnknownDataType };
        this.Warnings = null;
        this.IsActive = false;
        this.IsEnabled = false;
      }

      return modified;
    }

    #endregion
  }
}
