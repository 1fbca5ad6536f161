/*
 * Models a KRL SWITCH block: an expression, an ordered list of CASE entries, an optional DEFAULT
 * and a separate end marker set through SetEndSwitch. ToKrl writes them in that order and hands
 * each case and the end marker to its own ToKrl, all sharing one formatter context whose indent it
 * raises around the cases. Clone rebuilds the same tree and points each cloned case back at the
 * new switch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Krl2.ObjectModel
{
  internal class Switch : InstructionFlow, IKrlSwitchStatement, IStatementHolder, ISpanLines, IMultiElementLine
  {
    /// <summary>
    /// Kept apart from Cases and null until SetEndSwitch is called; while it is null, EndLine falls
    /// back to Line.
    /// </summary>
    private EndSwitch endSwitch;

    public Switch()
    {
      this.Cases = new List<IKrlSwitchCase>();
      this.SwitchComments = new List<string>();
    }

    public IList<IKrlSwitchCase> Cases { get; }
    public IKrlSwitchCase Default { get; internal set; }

    public IKrlEndSwitch EndSwitch
    {
      get { return this.endSwitch; }
    }

    public IKrlExpression Expression { get; set; }

    public override string ToKrl(IFormatterContext context)
    {
      StringBuilder sb = new StringBuilder();

      sb.Append(context.GetIndentation() + "SWITCH ");

      sb.Append(this.Expression.ToKrl(context));

      this.AppendCommentIfExisting(sb);

      // Each extra comment line goes on its own line after the header, prefixed with the KRL
      // comment character ';'.
      foreach (string comment in this.SwitchComments)
      {
        sb.AppendLine();
        sb.Append(";");
        sb.Append(comment);
      }

      sb.AppendLine();

      // The raise and the lower are guarded by the same flag, so the context's indent returns to
      // its old level and ENDSWITCH is written at the SWITCH level.
      if (context.IndentSwitchCases)
      {
        context.IncreaseIndent();
      }

      foreach (var @case in this.Cases)
      {
        sb.AppendLine(@case.ToKrl(context));
      }

      // A DEFAULT with no statements is left out of the output, although GetStatements still
      // yields it.
      if (this.Default != null && this.Default.Statements.Count > 0)
      {
        sb.AppendLine(this.Default.ToKrl(context));
      }

      if (context.IndentSwitchCases)
      {
        context.DecreaseIndent();
      }

      sb.Append(this.EndSwitch.ToKrl(context));

      return sb.ToString();
    }

    public override void AcceptVisitor([NotNull] IStatementVisitor visitor)
    {
      if (visitor == null)
      {
        throw new ArgumentNullException("visitor");
      }

      visitor.VisitSwitch(this);
    }

    public IEnumerable<IKrlNode> GetElements()
    {
      // Only the expression counts as an element of the SWITCH line; cases are written as lines of
      // their own.
      yield return this.Expression;
    }

    public IKrlNode EndElement
    {
      get { return this.endSwitch; }
    }

    public Int32 EndLine
    {
      get { return this.endSwitch?.Line ?? this.Line; }
    }

    public IKrlNode StartElement
    {
      get { return this; }
    }

    public Int32 StartLine
    {
      get { return this.Line; }
    }

    public IEnumerable<IKrlStatement> GetStatements()
    {
      foreach (var switchCase in this.Cases)
      {
        yield return switchCase;
      }

      if (this.Default != null)
      {
        yield return this.Default;
      }
    }
    /// <summary>
    ///   Gets or sets the comment lines written after the SWITCH line.
    /// </summary>
    public IList<string> SwitchComments { get; set; }

    internal void SetEndSwitch(EndSwitch value)
    {
      this.endSwitch = value;
    }

    public override Object Clone()
    {
      var clone = new Switch
                  {
                    Line         = this.Line,
                    Column       = this.Column,
                    ParsedToLine = this.ParsedToLine,
                    EndColumn    = this.EndColumn,
                    Comment      = this.Comment
                  };

      clone.CommentElement = this.CloneProperty(clone, x => x.CommentElement);
      clone.Expression     = this.CloneProperty(clone, x => x.Expression);

      foreach (var comment in this.SwitchComments)
      {
        clone.SwitchComments.Add(comment);
      }

      foreach (var @case in this.Cases)
      {
        // Each case must be a SwitchCase for this cast, and its Parent is pointed at the clone
        // rather than at the original switch.
        var caseClone = (SwitchCase) @case.Clone();
        caseClone.Parent = clone;
        clone.Cases.Add(caseClone);
      }

      clone.Default = this.CloneProperty(clone, x => x.Default);
      clone.endSwitch = this.CloneProperty(clone, x => x.endSwitch);

      return clone;
    }
  }
}
