/*
 * Handles a node that names one of the built-in structure types by setting the data type on the
 * enclosing typed item. The node text is matched against a fixed set of names: eight map to base
 * types and two map to custom struct types. An unknown name reports a parse error and assigns a
 * null type. The method returns null because no model object follows this node.
 */
using System;
using Antlr.Runtime.Tree;
using BelneVel.Krl.Interfaces;


namespace BelneVel.Krl.Parsing.ModelTransformer
{
  internal class ModelTransformerInternalStrucs : BaseModelTransformer
  {
    public override object Transform(CommonTree tree, object parent)
    {
      if (parent is IDataTypedItem)
      {
        ((IDataTypedItem)parent).Type = this.GetDataTypeFormInternalStrucs(tree);
        return null;
      }
      return base.Transform(tree, parent);
    }

    private DataType GetDataTypeFormInternalStrucs(CommonTree tree)
    {
      // Lower-casing makes the match case-insensitive, so FRAME, Frame and frame all yield
      // BaseTypeEnum.Frame.
      string text = tree.Text.ToLowerInvariant();
      if (text == "frame")
      {
        return new BelneVel.Krl.BaseDataType(BaseTypeEnum.Frame);
      }
      if (text == "call_stack")
      {
        return new BelneVel.Krl.BaseDataType(BaseTypeEnum.CallStack);
      }
      if (text == "e6axis")
      {
        return new BelneVel.Krl.BaseDataType(BaseTypeEnum.E6Axis);
      }
      if (text == "e6pos")
      {
        return new BelneVel.Krl.BaseDataType(BaseTypeEnum.E6Pos);
      }
      if (text == "e3axis")
      {
        return new BelneVel.Krl.BaseDataType(BaseTypeEnum.E3Axis);
      }
      if (text == "e3pos")
      {
        return new BelneVel.Krl.BaseDataType(BaseTypeEnum.E3Pos);
      }
      if (text == "pos")
      {
        return new BelneVel.Krl.BaseDataType(BaseTypeEnum.Pos);
      }
      if (text == "axis")
      {
        return new BelneVel.Krl.BaseDataType(BaseTypeEnum.Axis);
      }
      if (text == "fdat")
      {
        // FDAT and PDAT are modelled as named structs with upper-case names rather than as base
        // types.
        return new BelneVel.Krl.CustomDataType("FDAT", KnownCustomTypes.Struc);
      }
      if (text == "pdat")
      {
        return new BelneVel.Krl.CustomDataType("PDAT", KnownCustomTypes.Struc);
      }
      MessageHandler.AddError("Error parsing", base.File, tree.Line, tree.CharPositionInLine);
      return null;
    }

    private string GetPositionString(CommonTree tree)
    {
      return " at line " + tree.Line.ToString() + "," + tree.CharPositionInLine.ToString() + " of file " + base.File;
    }
  }
}
