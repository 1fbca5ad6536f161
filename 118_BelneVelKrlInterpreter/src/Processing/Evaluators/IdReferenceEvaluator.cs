/*
 * Builds deferred evaluations that resolve a KRL identifier reference, meaning a name with
 * optional indices followed by a path of member parts, to a memory value or to its contents.
 * EvaluateIndices first evaluates every index list into one list of int?[], with one entry for the
 * head name and one for each path part. The public Evaluate* methods wrap that list in a
 * CalculatedEvaluation whose callback calls GetMemoryValue. GetMemoryValue walks memory with the
 * same entry order, so both methods must keep the head-first, one-entry-per-part layout in step.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.Memory.Values;

namespace BelneVel.KrlInterpreter.Processing.Evaluators
{
	[SuppressMessage("ReSharper", "UnusedMethodReturnValue.Local")]
    internal static class IdReferenceEvaluator
    {
        public static IEvaluateProcessor EvaluateIndices(IKrlIdentifierReference idReference, IEvaluator mainEvaluator)
        {
            // Entry 0 always belongs to the head name, so the list has one entry more than Path
            // has parts, whether or not any indices exist.
            var processors = new List<IEvaluateProcessor>
            {
                CreateEvaluation(idReference.Indices, idReference, mainEvaluator)
            };
            processors.AddRange(idReference.Path.Select(part => CreateEvaluation(part.Indices, part, mainEvaluator)));

            // The callback only gathers the finished index arrays in order; a part without indices
            // contributes a null entry.
            return new CalculatedListEvaluation<int?[]>(processors, idReference, (il, c) => il.ToList());
        }

        /// <summary>
        /// The requester is fixed when the evaluation is created, while the EvaluateToValue
        /// variants use the requester of the calculation context.
        /// </summary>
        public static IEvaluateProcessor EvaluateToMemoryValue(this IKrlIdentifierReference idReference, IRequester requester, IEvaluator mainEvaluator)
        {
            return new CalculatedEvaluation<IList<int?[]>>(EvaluateIndices(idReference, mainEvaluator),
                idReference, (il, c) => GetMemoryValue(idReference, requester, c.MemoryAccess, il));
        }

        public static IEvaluateProcessor EvaluateToValue(IdReference idReference, IEvaluator mainEvaluator)
        {
            return new CalculatedEvaluation<IList<int?[]>>(EvaluateIndices(idReference, mainEvaluator),
                idReference, (il, c) => GetValue(idReference, c.MemoryAccess, il, c.Requester));
        }

        public static IEvaluateProcessor EvaluateToValue<T>(IKrlIdentifierReference idReference, IEvaluator mainEvaluator)
        {
            return new CalculatedEvaluation<IList<int?[]>>(EvaluateIndices(idReference, mainEvaluator),
                idReference, (il, c) => GetValue<T>(idReference, c.MemoryAccess, il, c.Requester));
        }

        /// <summary>
        /// Unlike EvaluateToValue, this variant yields default(T) instead of reading a value that
        /// is not initialized.
        /// </summary>
        public static IEvaluateProcessor EvaluateToValueOrDefault<T>(IKrlIdentifierReference idReference, IEvaluator mainEvaluator)
        {
            return new CalculatedEvaluation<IList<int?[]>>(EvaluateIndices(idReference, mainEvaluator),
                idReference, (il, c) => GetValueOrDefault<T>(idReference, c.MemoryAccess, il, c.Requester));
        }

        /// <summary>
        /// Creates an evaluation for the given indices or returns a completed evaluation that yields <see langword="null"/> if <paramref name="indices"/> is <see langword="null"/> or does not contain any elements.
        /// </summary>
        /// <param name="expression">The expression to wrap in a <see cref="CompletedEvaluation"/> if <paramref name="indices"/> is <see langword="null"/> or does not contain any elements.</param>
        /// <returns>An instance of <see cref="IEvaluateProcessor"/> whose evaluation yields an array of nullable <see cref="int"/> values.</returns>
        private static IEvaluateProcessor CreateEvaluation(IReadOnlyCollection<IKrlAddition> indices, IKrlNode expression, IEvaluator mainEvaluator)
        {
            // A null result keeps the slot in the index list, so later entries stay aligned with
            // their path parts.
            if (indices == null || indices.Count <= 0)
            {
                return new CompletedEvaluation(null, expression);
            }

            // Each index is evaluated as int? and kept in source order, so a[1,2] yields the array
            // [1, 2].
            return new CalculatedListEvaluation<int?>(indices.Select(x => mainEvaluator.CreateEvaluation(x, typeof(int?))).ToList(), expression, (i, r) => i.ToArray());
        }

        private static object GetValue(IdReference idReference, IMemoryAccess memoryAccess, IList<int?[]> indicesList, IRequester requester)
        {
            var variable = GetMemoryValue(idReference, requester, memoryAccess, indicesList);
            return variable.GetValue(requester);
        }

        private static T GetValue<T>(IKrlIdentifierReference idReference, IMemoryAccess memoryAccess, IList<int?[]> indicesList, IRequester requester)
        {
            var variable = GetMemoryValue(idReference, requester, memoryAccess, indicesList);
            return variable.GetValue<T>(requester);
        }

        private static T GetValueOrDefault<T>(IKrlIdentifierReference idReference, IMemoryAccess memoryAccess, IList<int?[]> indicesList, IRequester requester)
        {
            var variable = GetMemoryValue(idReference, requester, memoryAccess, indicesList);
            // The state is read as Requesters.System rather than as the caller, and only the read
            // of the value itself uses the caller's requester.
            if (variable.GetState(Requesters.System) != MemoryValueState.Initialized)
            {
                return default(T);
            }
            return variable.GetValue<T>(requester);
        }

        private static IMemoryValue GetMemoryValue(IKrlIdentifierReference idReference, IRequester requester, IMemoryAccess memoryAccess, IList<int?[]> indicesList)
        {
            var partsIndex = 0;
            // The head is resolved as an array only when it carries indices, and the index array
            // is then applied on top of that lookup.
            var startIdentifier = idReference.HasIndices()
                ? new MemoryResolveIdentifier(idReference.Name, MemoryResolveType.Array)
                : new MemoryResolveIdentifier(idReference.Name, MemoryResolveType.NoArray);
            IMemoryValue result = memoryAccess.Get(startIdentifier);

            if (idReference.HasIndices())
            {
                result = new IndexedMemoryValue(result, requester, indicesList[partsIndex]);
            }

            foreach (var part in idReference.Path)
            {
                // partsIndex advances for every part, even parts without indices, which keeps it
                // matched to the list. For a[1].b.c[2] the list is [[1], null, [2]]: the head uses
                // entry 0, b skips entry 1, and c uses entry 2.
                partsIndex++;
                // Each part wraps the previous value, so the result is a chain of member and index
                // wrappers with the memory lookup at its base.
                result = new MemberMemoryValue(result, part.Name);

                if (part.HasIndices())
                {
                    result = new IndexedMemoryValue(result, requester, indicesList[partsIndex]);
                }
            }
            return result;
        }
    }
}
