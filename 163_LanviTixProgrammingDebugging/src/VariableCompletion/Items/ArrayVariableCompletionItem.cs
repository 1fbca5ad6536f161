/*
 * Completion entry for an array variable whose display name follows the indices the user types. It
 * starts as the identifier with empty brackets that hold one comma per extra dimension. On each
 * query change it parses the numbers after the first '[' in the query and caches that list in the
 * shared query dictionary, so several items parse one query only once. The parsed numbers fill the
 * dimension slots in order; extra numbers are dropped and missing ones are left blank.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace LanviTix.Programming.Debugging.VariableCompletion.Items
{
    internal class ArrayVariableCompletionItem : CompletionItemBase, IDynamicVariableCompletionItem
    {
        private const string ArrayNumbersCacheKey = "ArrayNumbers";

        /// <summary>
        /// The declaration's type must be an ArrayOf, because the cast below throws
        /// InvalidCastException otherwise.
        /// </summary>
        public ArrayVariableCompletionItem(IVariableDeclaration variableDeclaration, IKrlIdentifier identifier, bool isSourceFileVariable, int priority)
            : base(variableDeclaration.Module, isSourceFileVariable, GetIconFromType(variableDeclaration.Type), priority)
        {
            VariableDeclaration = variableDeclaration;
            ArrayType = (ArrayOf)variableDeclaration.Type;
            Identifier = identifier;

            // Example: identifier A with rank 3 gives A[,,], and rank 1 gives A[].
            DefaultName = Identifier.Name + "[" + GetRankSeparators() + "]";
            Name = DefaultName;
        }

        public string DefaultName { get; }

        public ArrayOf ArrayType { get; }

        public IVariableDeclaration VariableDeclaration { get; }

        public IKrlIdentifier Identifier { get; }

        public void NotifiyQueryChanges(string query, Dictionary<string, object> queryCache)
        {
            IList<int> arrayIndices = GetArrayNumbers(query, queryCache);
            // If no index parses, for example when the query has no '[', the empty-bracket form
            // comes back.
            if (arrayIndices.Count == 0)
            {
                Name = DefaultName;
                return;
            }

            Name = Identifier.Name + "[" + GetNameWithIndices(arrayIndices) + "]";
        }

        private static string GetIconFromType(IKrlDataType variableDeclarationType)
        {
            // Order matters: a rank-1 char array gets the text icon before the general array check
            // can claim it, and the first matching branch wins.
            if (variableDeclarationType.IsCharArray() && variableDeclarationType is ArrayOf { Rank: 1 })
            {
                return DebuggingIconNames.ProgramVariableTextIcon;
            }

            if (variableDeclarationType.IsArray())
            {
                return DebuggingIconNames.ProgramVariableArrayIcon;
            }

            if (variableDeclarationType.IsEnum())
            {
                return DebuggingIconNames.ProgramVariableEnumIcon;
            }

            if (variableDeclarationType.IsStruc())
            {
                return DebuggingIconNames.ProgramVariableStructIcon;
            }

            if (variableDeclarationType.IsBool())
            {
                return DebuggingIconNames.ProgramVariableBoolIcon;
            }

            if (variableDeclarationType.IsNumeric())
            {
                return DebuggingIconNames.ProgramVariableNumberIcon;
            }

            if (variableDeclarationType.IsChar())
            {
                return DebuggingIconNames.ProgramVariableCharIcon;
            }

            return DebuggingIconNames.ProgramVariableIcon;
        }

        private string GetNameWithIndices(IList<int> arrayNumbers)
        {
            var stringBuilder = new StringBuilder(DefaultName.Length + 10);

            // Traced for rank 3 and numbers [1, 2]: first '1', then ',2', then a lone ',', giving
            // 1,2,. With [1, 2, 3, 4] and rank 2, only 1,2 is kept.
            for (var i = 0; i < ArrayType.Rank; i++)
            {
                if (stringBuilder.Length > 0)
                {
                    stringBuilder.Append(',');
                }

                if (i < arrayNumbers.Count)
                {
                    stringBuilder.Append(arrayNumbers[i]);
                }
            }

            return stringBuilder.ToString();
        }

        private IList<int> GetArrayNumbers(string query, Dictionary<string, object> queryCache)
        {
            // Every array item that receives the same dictionary shares this key, so the first
            // item parses and the rest reuse the same list instance, which therefore must not be
            // modified.
            if (queryCache.TryGetValue(ArrayNumbersCacheKey, out object value))
            {
                return (IList<int>)value;
            }

            IList<int> arrayNumbers = GetArrayNumbers(query);
            queryCache.Add(ArrayNumbersCacheKey, arrayNumbers);

            return arrayNumbers;
        }

        private IList<int> GetArrayNumbers(string query)
        {
            // Only the first '[' in the whole query counts; the text before it is not compared
            // with this item's name.
            int startIndex = query.IndexOf('[');
            if (startIndex < 0)
            {
                return System.Array.Empty<int>();
            }

            var nameWithIndices = query.Substring(startIndex + 1);

            int endIndex = nameWithIndices.IndexOf(']');
            // A missing ']' keeps everything after '[', so a half-typed A[3,1 still yields
            // numbers. An endIndex of 0, as in A[], leaves ']', which parses to nothing.
            if (endIndex > 0)
            {
                nameWithIndices = nameWithIndices.Substring(0, endIndex);
            }

            var results = new List<int>();
            var indices = nameWithIndices.Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
            foreach (var indice in indices)
            {
                // Entries that fail to parse are skipped rather than kept as gaps, so A[x,2]
                // yields [2] and shows 2 in the first slot.
                if (int.TryParse(indice, out var number))
                {
                    results.Add(number);
                }
            }

            return results;
        }

        private string GetRankSeparators()
        {
            if (ArrayType.Rank > 1)
            {
                return new string(Enumerable.Repeat(',', ArrayType.Rank - 1).ToArray());
            }

            return string.Empty;
        }
    }
}
