/*
 * Registers, through MEF exports for both directions, the transformer that maps DEPART statements
 * to and from KRL ';FOLD DEPART' blocks. All conversion is inherited from
 * ScopeToFoldTransformerBase; this class only supplies the fold keyword and priority 100.
 */
namespace UX.LanviTix.ProcessLayer.Common.General.Transformers
{
  using System.ComponentModel.Composition;
  using global::LanviTix.ProgrammingCore.Transformation;
  using global::LanviTix.ProgrammingCore.Transformation.KrlToModel;
  using global::LanviTix.ProgrammingCore.Transformation.ModelToKrl;
  using BelneVel.Krl2.Contracts;
  using UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements;

  [Export(typeof(ILanviTixStatementToKrlTransformer))]
  [Export(typeof(IKrlToLanviTixStatementTransformer))]
  public class DepartStatementTransformer : ScopeToFoldTransformerBase<DepartStatement>
  {
    /// <summary>Gets the priority.</summary>
    /// <value>The priority.</value>
    public override int Priority => 100;

    /// <summary>Gets the name of the statement.</summary>
    /// <value>The name of the statement.</value>
    public override string StatementName => "DEPART";
  }
}
