/*
 * Creates IdReference objects, stamped with the current module, for identifier nodes and wires
 * them into the enclosing model element. It returns the reference so that path parts can be added
 * beneath it. When the parent already is an IdReference or one of its path parts, that parent is
 * returned unchanged so that further children keep filling it.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
  internal class ModelTransformerIdReference : BaseModelTransformer
  {
    public override object Transform(CommonTree tree, object parent)
    {
      DeclArrayPreset declArrayPreset = parent as DeclArrayPreset;
      if (declArrayPreset != null)
      {
        IdReference result = new IdReference() { Module = this.Module };
        declArrayPreset.IdReference = result;
        return result;
      }
      AggregateComponent aggregateComponent = parent as AggregateComponent;
      if (aggregateComponent != null)
      {
        IdReference result = new IdReference() { Module = this.Module};
        aggregateComponent.IdReference = result;
        return result;
      }
      MoveEmi moveEmi = parent as MoveEmi;
      if (moveEmi != null)
      {
        IdReference idReference = new IdReference() { Module = this.Module };
        Expression expression = new Expression(idReference);
        // For MoveEmi the first identifier fills the device name and the second fills the file
        // name. Once both are set, the node falls through to the remaining checks.
        if (moveEmi.DeviceName == null)
        {
          moveEmi.DeviceName = expression;
          return idReference;
        }
        else if (moveEmi.FileName == null)
        {
          moveEmi.FileName = expression;
          return idReference;
        }
      }
      if (parent is IdReferencePathPart)
      {
        return parent;
      }
      if (parent is IdReference)
      {
        return parent;
      }
      return base.Transform(tree, parent);
    }
  }
}
