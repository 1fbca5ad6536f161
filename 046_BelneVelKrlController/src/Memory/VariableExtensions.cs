/*
 * Helpers that turn text into a KRL expression and map the identifiers it references onto memory
 * values. TryParseExpression uses the narrowest parse context a scope offers and reports failure
 * through out parameters instead of throwing. ContainsCalls and ResolveAllValues both walk every
 * term of a parsed expression. ResolveAllValues sorts the identifier references into values found
 * in the scope and references that are not found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.Processing;
using BelneVel.KrlController.Core.Memory;
using BelneVel.KrlController.Properties;

namespace BelneVel.KrlController.Memory
{
    internal static class VariableExtensions
    {
        public static bool ContainsCalls(this IKrlExpression expression)
        {
            // Returns true as soon as any term is a call; VariableMonitor uses this to reject such
            // expressions.
            return expression.GetAllTerms().OfType<IKrlCall>().Any();
        }

        public static bool TryParseExpression(string value, IMemoryScope memoryScope, out IKrlExpression expression, out Exception error)
        {
            error = null;

            try
            {
                // parse expression in memory scope context (including type cast support)
                if (memoryScope?.Function != null)
                {
                    // The first non-null of Function, Module and Model wins, so a function scope
                    // parses with function-local context. A null memoryScope falls through to the
                    // context-free parse.
                    expression = memoryScope.Function.ParseExpression(value);
                }
                else if (memoryScope?.Module != null)
                {
                    expression = memoryScope.Module.ParseExpression(value);
                }
                else if (memoryScope?.Model != null)
                {
                    expression = memoryScope.Model.ParseExpression(value);
                }
                else
                {
                    expression = Statements.FromString<IKrlExpression>(value);
                }

                return true;
            }
            catch (Exception e)
            {
                // On failure expression is null and error holds the thrown exception, so callers
                // must check the return value.
                expression = null;
                error = e;
                return false;
            }
        }

        public static IList<IMemoryValue> ResolveAllValues(this IKrlExpression expression, IMemoryScope memoryScope, out IList<IKrlIdentifierReference> unresolved)
        {
            unresolved = new List<IKrlIdentifierReference>();

            var memoryValues = new List<IMemoryValue>();
            var terms = expression.GetAllTerms();
            // Values keep the order of the terms, and an identifier referenced twice is added
            // twice; VariableMonitor relies on that order when it compares lists by index.
            foreach (var identifierReference in terms.OfType<IKrlIdentifierReference>())
            {
                IMemoryValue memoryValue;
                // A null scope sends every reference into unresolved.
                if (memoryScope != null && memoryScope.TryGet(identifierReference.Name, out memoryValue))
                {
                    memoryValues.Add(memoryValue);
                }
                else
                {
                    unresolved.Add(identifierReference);
                }
            }
            return memoryValues;
        }
    }
}
