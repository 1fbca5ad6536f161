/*
 * Base for scope transformers whose statements also implement IProcessScopeStatement: reading a
 * KRL fold back runs the inherited conversion, then has the new scope initialize all its
 * substatements.
 */
namespace UX.LanviTix.ProcessLayer.Common.General.Transformers
{
  using global::LanviTix.ProgrammingCore;
  using global::LanviTix.ProgrammingCore.Transformation;
  using global::LanviTix.ProgrammingCore.Transformation.KrlToModel;

  using BelneVel.Krl2.Contracts;

  using UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements.ProcessScopeStatement;

  public abstract class ProcessScopeStatementTransformer<TSimStatement> : ScopeToFoldTransformerBase<TSimStatement>
    where TSimStatement : ILanviTixScopeStatement, IProcessScopeStatement
  {
    public override void TransformToSimStatement(IKrlFold statement, IKrlToLanviTixTransformationContext context)
    {
      // The base call first sets LanviTixScopeStatement, which the next step reads.
      base.TransformToSimStatement(statement, context);

      // The null-conditional guards the case where no scope has been stored yet.
      var scopeSt = this.LanviTixScopeStatement as IProcessScopeStatement;
      scopeSt?.InitializeAllSubstatements();
    }
  }
}
