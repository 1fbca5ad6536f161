/*
 * Builds an Addition node for the parsed tree node and attaches it to whichever model element is
 * the current parent, returning the node that later children should attach to. Each parent type
 * has its own slot: a list entry for logical expressions, a single property for statements such as
 * FOR, WAIT SEC or CIRC, or a setter call for analog I/O. Parents that match no branch are handed
 * to TransformerFallback.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Parsing.ModelTransformer;

internal class ModelTransformerAddition : BaseModelTransformer
{
    public override object? Transform(CommonTree tree, object parent)
    {
        // A logical expression can hold several operands, so the new node is appended to its list
        // rather than replacing a slot.
        if (parent is LogicalExpression or)
        {
            Addition orOperand = new();
            or.Operands.Add(orOperand);
            return orOperand;
        }

        if (parent is InterruptDeclaration interrupt)
        {
            Addition constPrio = new();
            interrupt.Priority = constPrio;
            return constPrio;
        }

        // A nested addition does not create a new node; the existing one is returned so its
        // children land in the same Addition.
        if (parent is Addition addition)
        {
            return addition;
        }

        if (parent is For @for)
        {
            Addition constTo = new();
            @for.To = constTo;
            return constTo;
        }

        // Analog input and output take the node through SetExpression, and whatever that call
        // returns becomes the parent for the children instead of the new node itself.
        if (parent is AnalogInput input)
        {
            Addition add = new();
            return input.SetExpression(add);
        }

        if (parent is AnalogOutput output)
        {
            Addition add = new();
            return output.SetExpression(add);
        }

        if (parent is Circ circ)
        {
            circ.Angle = new Addition();
            return circ.Angle;
        }

        if (parent is SCirc scirc)
        {
            scirc.Angle = new Addition();
            return scirc.Angle;
        }

        if (parent is SCircRel scircRel)
        {
            scircRel.Angle = new Addition();
            return scircRel.Angle;
        }

        if (parent is WaitSec wait)
        {
            Addition constTo = new();
            wait.Seconds = constTo;
            return constTo;
        }

        // Only path and distance triggers have an Addition slot; a trigger of any other type
        // matches none of the later branches and reaches the fallback.
        if (parent is Trigger trigger)
        {
            if (trigger.TriggerType == TriggerType.Path)
            {
                trigger.PathExpression = new Addition();
                return trigger.PathExpression;
            }

            if (trigger.TriggerType == TriggerType.Distance)
            {
                trigger.Distance = new Addition();
                return trigger.Distance;
            }
        }

        if (parent is Confirm confirm)
        {
            confirm.Expression = new Addition();
            return confirm.Expression;
        }

        if (parent is InterruptStatement irq)
        {
            irq.Number = new Addition();
            return irq.Number;
        }

        if (parent is StopWhen stopWhen)
        {
            stopWhen.PathExpression = new Addition();
            return stopWhen.PathExpression;
        }

        if (parent is ConstVel constVel)
        {
            constVel.PathExpression = new Addition();
            return constVel.PathExpression;
        }

        if (parent is AnoutParameter anoutParameter)
        {
            anoutParameter.Expression = new Addition();
            return anoutParameter.Expression;
        }

        // Reached for any parent type not listed above, and for triggers that are neither path nor
        // distance triggers.
        return TransformerFallback<Addition>(tree, parent);
    }
}
