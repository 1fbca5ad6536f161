/*
 * Creates an Io model object for an I/O node, either as the factor of an arithmetic entity or as
 * one end of a signal. It returns the Io so that a child number node can set its index.
 */
using System;
using Antlr.Runtime.Tree;


namespace BelneVel.Krl.Parsing.ModelTransformer
{
  internal class ModelTransformerIo : BaseModelTransformer
  {
    public override object Transform(CommonTree tree, object parent)
    {
      if (parent is ExpressionArithmeticEntity)
      {
        ExpressionArithmeticEntity eae = parent as ExpressionArithmeticEntity;
        ExpressionFactorIo efio = new ExpressionFactorIo();
        Io io = new Io();
        efio.Io = io;
        eae.Factor = efio;
        return io;
      }

      Signal signal = parent as Signal;
      if (signal != null)
      {
        Io io = new Io();
        // The grammar parent's text chooses the end: under SignalTo, in any case, the Io becomes
        // the end I/O, and otherwise it becomes the start.
        if (tree.Parent.Text.Equals("SignalTo", StringComparison.InvariantCultureIgnoreCase))
        {
          signal.EndIo = io;
        }
        else
        {
          signal.StartIo = io;
        }
        return io;
      }

      

      return base.Transform(tree, parent);
    }
  }
}
