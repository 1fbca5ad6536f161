/*
 * Converts scope statements to and from KRL fold blocks of the form ';FOLD NAME title' … ';ENDFOLD
 * NAME'. GetStatementTransformationCount reports how many incoming statements one block spans,
 * TransformToSimStatement rebuilds the scope and passes its inner lines back to the context, and
 * TransformToKrl writes the block again. Scope properties travel through a data store whose id
 * sits in a hidden nested 'Parameters' fold.
 */
namespace UX.LanviTix.ProcessLayer.Common.General.Transformers
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Text.RegularExpressions;

  using Caliburn.Micro;

  using global::LanviTix.ProgrammingCore;
  using global::LanviTix.ProgrammingCore.Transformation;
  using global::LanviTix.ProgrammingCore.Transformation.KrlToModel;
  using global::LanviTix.ProgrammingCore.Transformation.ModelToKrl;

  using BelneVel.Krl2.Contracts;

  using TelveVo.Create3D;

  public abstract class ScopeToFoldTransformerBase<TSimStatement> : StatementTransformer<TSimStatement, IKrlFold>
    where TSimStatement : ILanviTixScopeStatement
  {
    /// <summary>
    /// Counts from the opening fold through its matching end fold inclusive, so fold, two moves,
    /// end fold gives 4; it gives 0 when the first statement is not a fold starting with
    /// StatementName or the end fold never appears.
    /// </summary>
    public override int GetStatementTransformationCount(ITransformationPreparationContext context)
    {
      if (context == null)
      {
        return 0;
      }

      IKrlFold fold = null;
      var count = 0;
      foreach (var statement in context.Statements)
      {
        if (fold == null)
        {
          fold = statement as IKrlFold;
          if (fold == null || !fold.Value.StartsWith(this.StatementName, StringComparison.Ordinal))
          {
            return 0;
          }
        }

        count++;

        if (object.Equals(statement, fold.EndFold))
        {
          return count;
        }
      }

      return 0;
    }

    public virtual string GetTitle(ILanviTixScopeStatement statement)
    {
      var property = statement?.GetProperty("Title");

      if (property != null)
      {
        return property.Value as string;
      }

      return null;
    }

    public override void TransformToKrl(TSimStatement statement,
      ILanviTixStatementTransformationContext context)
    {
      // Recorded before the context check, so derived classes see the statement even when nothing
      // is written.
      this.LanviTixScopeStatement = statement;
      if (context == null)
      {
        return;
      }

      var store = context?.GetDataStore();

      store?.PersistProperties(statement);

      // E.g. ';FOLD DEPART Weld1', a hidden parameters fold with ';Params SimId=7', the child
      // lines, then ';ENDFOLD DEPART'.
      this.AppendFold(context, statement, store?.Id);
      this.AppendChildren(context, statement);
      this.AppendEndfold(context);
    }

    /// <summary>Gets the name of the statement.</summary>
    /// <value>The name of the statement.</value>
    public abstract string StatementName { get; }

    /// <summary>
    /// Reads ";FOLD name [title]" ... ";ENDFOLD name" back into a scope statement: the properties
    /// stored under the SimId of the hidden parameters fold are restored, the title is taken from
    /// the fold text when the scope has a Title property, and the rest of the fold becomes the
    /// scope's children.
    /// </summary>
    public override void TransformToSimStatement(IKrlFold statement, IKrlToLanviTixTransformationContext context)
    {
      if (statement == null || context == null)
      {
        return;
      }

      var scope = context.AddStatement<TSimStatement>();
      this.LanviTixScopeStatement = scope;

      var children = context.GetRemainingStatements().ToList();
      // Only the inner lines become children, so the opening fold and its end fold are dropped
      // from the remaining statements.
      children.Remove(statement);
      children.Remove(statement.EndFold);

      var id = this.GetIdAndRemoveParametersFold(children);
      if (!string.IsNullOrEmpty(id))
      {
        context.KrlDataAccess?.GetDataStore(id)?.RestoreProperties(scope);
      }

      var text = statement.Value ?? string.Empty;
      // E.g. 'DEPART Weld1' yields 'Weld1'; a bare 'DEPART' yields an empty title, which leaves
      // any restored Title untouched.
      var title = text.StartsWith(this.StatementName, StringComparison.Ordinal)
        ? text.Substring(this.StatementName.Length).Trim()
        : string.Empty;
      var titleProperty = scope.GetProperty("Title");
      if (titleProperty != null && title.Length > 0)
      {
        titleProperty.Value = title;
      }

      context.Transform(children, scope);
    }

    protected TSimStatement LanviTixScopeStatement { get; private set; }

    private void AppendChildren(ILanviTixStatementTransformationContext context, TSimStatement statement)
    {
      context.TransformAndAppendLine(statement.Statements);
    }

    private void AppendEndfold(ILanviTixStatementTransformationContext context)
    {
      context.Append(";ENDFOLD " + this.StatementName);
    }

    private void AppendFold(ILanviTixStatementTransformationContext context, ILanviTixScopeStatement statement, string id)
    {
      var title = this.GetTitle(statement);
      var foldStr = ";FOLD " + this.StatementName;
      foldStr += string.IsNullOrWhiteSpace(title) ? "" : " " + title;
      // The parameters fold is written only for a non-blank id, which TransformToSimStatement
      // needs to restore the properties.
      foldStr += string.IsNullOrWhiteSpace(id) ? "" : "\n;FOLD Parameters ;%{h}\n;Params SimId="+ id+"\n;ENDFOLD";

      context.AppendLine(foldStr);
    }

    private string GetIdAndRemoveParametersFold(List<IKrlStatement> statementsList)
    {
      string id = "";
      var firstFold = statementsList.FirstOrDefault() as IKrlFold;
      if (firstFold != null && firstFold != null && firstFold.Value.Contains("Parameters"))
      {
        // The SimId is read from the comment of the statement after the parameters fold header;
        // \S* stops at whitespace, so 'SimId=7 x' gives '7', and no match gives an empty id, which
        // skips the restore.
        id = pattern.Match(statementsList[1].Comment).Groups["storageId"].Value;
        // Removes everything through the parameters fold's end fold; if that end fold is absent,
        // IndexOf gives -1 and nothing is removed.
        statementsList.RemoveRange(0, statementsList.IndexOf(firstFold.EndFold) + 1);
      }
      return id;
    }

    private readonly Regex pattern = new Regex(@"SimId=(?<storageId>\S*)");
  }
}
