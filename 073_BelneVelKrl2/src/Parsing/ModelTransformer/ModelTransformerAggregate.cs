/*
 * Creates one Aggregate per parsed node and wires it into the parent, wrapping it in a
 * ConstantAggregate when the parent stores constants. The Aggregate itself is always returned, so
 * the aggregate's members attach to it regardless of how the parent holds it.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Parsing.ModelTransformer;

internal class ModelTransformerAggregate : ModelTransformerLiterals
{
    public override object? Transform(CommonTree tree, object parent)
    {
        Aggregate aggregate = new();

        // Checked before IConstantHolding, so a declaration always gets the Parent link and the
        // EnsureIsInDatFile call, even if it also holds constants.
        if (parent is VariableDeclaration decl)
        {
            decl.Constant = new ConstantAggregate(aggregate) { Module = Module, Parent = decl };
            EnsureIsInDatFile(decl, tree);

            return aggregate;
        }

        if (parent is IConstantHolding constantHolding)
        {
            ConstantAggregate value = new(aggregate) { Module = Module };
            // Parent is only set when the holder is a KrlElement; other holders leave the
            // wrapper's Parent unset.
            if (constantHolding is KrlElement element)
            {
                value.Parent = element;
            }

            constantHolding.Constant = value;
            return aggregate;
        }

        if (parent is GeometricOperandAggregate geometricOperandAggregate)
        {
            geometricOperandAggregate.Aggregate = aggregate;
            return aggregate;
        }

        if (parent is ConstantAggregate constantAggregate)
        {
            constantAggregate.Value = aggregate;
            return aggregate;
        }

        if (parent is Negation negation)
        {
            negation.Term = new ConstantAggregate(aggregate) { Module = Module, Parent = negation };
            return aggregate;
        }

        if (parent is Exec exec)
        {
            exec.Aggregate = aggregate;
            return aggregate;
        }

        return TransformerFallback<Aggregate>(tree, parent);
    }
}
