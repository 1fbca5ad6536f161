/*
 * Represents one CASE or DEFAULT branch of a KRL SWITCH: the constants that select it and the
 * statements it runs. ToKrl writes the header line, then each statement one indent level deeper,
 * and returns text with no trailing line break so the enclosing switch can end it with AppendLine.
 * The indexer, IndexOf, Insert, Remove and Add all pass straight through to the StatementList
 * created for this case.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Krl2.ObjectModel
{
  [DebuggerDisplay("CASE {SwitchIdsText}")]
  internal class SwitchCase : Statement, IKrlSwitchCase, IStatementContainer, IStatementHolder, ISpanLines
  {
    

    public SwitchCase()
    {
      this.Statements   = new StatementList(this);
      this.SwitchIds = new List<IKrlSwitchConstant>();
    }

    public override String ToKrl(IFormatterContext context)
    {
      StringBuilder sb = new StringBuilder(context.GetIndentation());

      // IsDefaultCase chooses the header; for DEFAULT the switch constants are not written at all.
      if (this.IsDefaultCase)
      {
        sb.Append("DEFAULT");
      }
      else
      {
        sb.Append("CASE ");
        sb.Append(String.Join(", ", this.SwitchIds.Select(id => id.ToKrl(context))));
      }

      this.AppendComment(sb, this);

      sb.AppendLine();

      context.IncreaseIndent();
      foreach (var statement in this.Statements)
      {
        sb.AppendLine(statement.ToKrl(context));
      }

      context.DecreaseIndent();

      // Drops the newline left by the last statement's AppendLine, so 'CASE 1, 2', a line break
      // and one indented statement come back with no final newline. With no statements, the
      // newline after the header is kept.
      if (this.Statements.Count > 0)
      {
        sb.Length -= Environment.NewLine.Length;
      }

      return sb.ToString();
    }

    public IList<IKrlSwitchConstant> SwitchIds { get;  set; }

    public StatementList Statements { get; }

    public Int32 Count
    {
      get { return this.Statements.Count; }
    }

    public IKrlStatement this[Int32 index]
    {
      get { return this.Statements[index]; }
    }

    public Int32 IndexOf(IKrlStatement statement)
    {
      return this.Statements.IndexOf(statement);
    }

    public void Insert(Int32 index, IKrlStatement statement)
    {
      this.Statements.Insert(index, statement);
    }

    public void Remove(IKrlStatement statement)
    {
      this.Statements.Remove(statement);
    }

    public IKrlStatement Add(IKrlStatement statement)
    {
      this.Statements.Add(statement);
      return statement;
    }

    public IEnumerable<IKrlStatement> GetStatements()
    {
      return this.Statements;
    }

    /// <inheritdoc />
    public override void AcceptVisitor([NotNull] IStatementVisitor visitor)
    {
      if (visitor == null)
      {
        throw new ArgumentNullException("visitor");
      }

      visitor.VisitSwitchCase(this);
    }

    public override Object Clone()
    {
      var clone = new SwitchCase
                  {
                    Line           = this.Line,
                    Column         = this.Column,
                    ParsedToLine   = this.ParsedToLine,
                    EndColumn      = this.EndColumn,
                    Comment        = this.Comment,
                    IsDefaultCase = IsDefaultCase
                  };

      foreach (var swId in this.SwitchIds)
      {
        // Every constant must be a SwitchId for this cast, and each copy is reparented to the
        // clone.
        var id = (SwitchId)swId.Clone();
        id.Parent = clone;
        clone.SwitchIds.Add(id);
      }

      clone.CommentElement = this.CloneProperty(clone, x => x.CommentElement);

      foreach (var statement in this.Statements)
      {
        var stmtClone = (IKrlStatement) statement.Clone();

        clone.Add(stmtClone);
      }

      return clone;
    }

    /// <summary>
    /// A case has no closing keyword of its own, so it reports no end element and -1 as its end
    /// line.
    /// </summary>
    public IKrlNode EndElement { get { return null; } }
    public Int32 EndLine { get { return -1; } }
    public IKrlNode StartElement { get { return this; } }
    public Int32 StartLine
    {
      get { return this.Line; }
    }

    public String SwitchIdsText
    {
      get
      {
        return ToCommaSeparatedString();
      }
    }

    internal Boolean IsDefaultCase { get; set; }

    /// <summary>Returns comma separated string from all ids in the list.
    /// </summary>
    /// <returns>String with ids.</returns>
    private String ToCommaSeparatedString()
    {
      StringBuilder sb = new StringBuilder();

      foreach (IKrlSwitchConstant id in this.SwitchIds)
      {
        sb.AppendFormat("{0}, ", id.ToKrl());
      }

      // Builds 'id, ' for each constant with the context-free ToKrl, then trims the tail:
      // constants 1 and 2 give '1, 2, ' and then '1, 2'. TrimEnd strips every trailing comma or
      // space, not just the last separator.
      return sb.ToString().TrimEnd(new [] { ',', ' ' });
    }
  }
}
