/*
 * Interprets an integer literal according to its parent. The value can become a switch case value,
 * a constant, an arithmetic factor, an array index on an Id, an I/O index, a FOR step, a file
 * header revision or a trigger distance flag. Where a constant is created, it is usually returned
 * so that child nodes can act on it.
 */
using System;
using Antlr.Runtime.Tree;
using BelneVel.Krl.Interfaces;


namespace BelneVel.Krl.Parsing.ModelTransformer
{
  internal class ModelTransformerLiteralNumber : BaseModelTransformer
  {
    public override object Transform(CommonTree tree, object parent)
    {
      if (parent is SwitchCase)
      {
        SwitchCase switchCase = parent as SwitchCase;
        Constant constant = GetConstantFromInt(tree); 
        switchCase.SwitchIds.Add(new ConstantValueSwitchId(constant));
        return constant;
      }
      if (parent is IConstantHolding)
      {
        ((IConstantHolding)parent).Constant = this.GetConstantFromInt(tree);
        return ((IConstantHolding)parent).Constant;
      }
      
      ExpressionArithmeticEntity eae = parent as ExpressionArithmeticEntity;
      if (eae != null)
      {
        ExpressionFactorConstant efc = new ExpressionFactorConstant(GetConstantFromInt(tree));
        eae.Factor = efc;
        return efc.Constant;
      }
      // Each number under an Id adds one more index, so a dimension list such as [3,4] adds 3 and
      // then 4.
      if (parent is Id)
      {
        ((Id)parent).AddIndex(Convert.ToInt32(tree.Text));
        return parent as Id;
      }

      if (parent is Io)
      {
        ((Io)parent).Index = Convert.ToUInt32(tree.Text);
        return null;
      }
      if (parent is For)
      {
        ((For)parent).Step = Convert.ToInt32(tree.Text);
        return parent as For;
      }
      if (parent is FileHeaderMinorRevision)
      {
        ((FileHeaderMinorRevision)parent).Value = Convert.ToUInt32(tree.Text);
        return null;
      }

      // A number directly under a Function is consumed without any effect.
      if (parent is Function)
      {
        return null;
      }
      Trigger trigger = parent as Trigger;
      if(trigger != null)
      {
        // Only 0 and 1 change the distance flag, to false and true respectively. Any other or
        // unparsable value leaves the flag as it was.
        if (trigger.TriggerType == TriggerTypeEnum.Distance) 
        { 
          int dist = -1;
          if(int.TryParse(tree.Text, out dist))
          {
            if (dist == 0)
            {
              trigger.Distance = false;
            } 
            if(dist == 1) 
            {
              trigger.Distance = true;
            }
          }
        }
        return null;
      }

      return base.Transform(tree, parent);
    }

    /// <summary>
    /// A value that fits an int becomes a normal ConstantInteger. Text beyond the int range, such
    /// as 3000000000, raises a warning and yields a ConstantInteger that keeps the raw text in
    /// OutOfRangeValue.
    /// </summary>
    private Constant GetConstantFromInt(CommonTree tree)
    {
      int val = -1;
      if(int.TryParse(tree.Text, out val))
      {
        return new ConstantInteger(val);
      }
      MessageHandler.AddWarning("Invalid integer value", this.File, (uint)tree.Line, (uint)tree.CharPositionInLine);
      return new ConstantInteger()
      {
        OutOfRangeValue = tree.Text
      };
    }
  }
}
