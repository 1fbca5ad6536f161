/*
 * Makes a KRL array a GO TO target that can follow the typed query to one element. The constructor
 * points the target at the declaration or first initialization and builds a tolerant regex from
 * the array name. AddIndex records initialization nodes by their first index. QueryChanges is
 * called with the query text; it uses that regex to pull an index from the query and, if that
 * index was recorded, retitles the target and moves Line and Column to that node.
 */
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using BelneVel.AtomsServices.Interfaces.GoTo;
using BelneVel.Krl2.Contracts;

namespace BelneVel.EditorsAdapter.GoToProviders
{
    sealed class ArrayIndexGotoTarget : KrlGotoTarget, IDynamicGotoTarget
    {
        private readonly string arrayName;

        /// <summary>
        /// Keyed by the first array index of each initialization, not by line; the first node added
        /// for an index is kept.
        /// </summary>
        private readonly Dictionary<int, IKrlNode> linesToNode = new Dictionary<int, IKrlNode>();

        private readonly Regex arrayRegex;

        public ArrayIndexGotoTarget(IKrlNode declarationOrFirstInitialization, string name, string path)
            : base(name + "[", name + "[...]", declarationOrFirstInitialization.Module.Model)
        {
            Description = Properties.Resources.TypeArrayIndex;
            arrayName = name;
            arrayRegex = BuildRegex(name);

            Path = path;
            Line = declarationOrFirstInitialization.Line;
            Column = declarationOrFirstInitialization.Column;
            Length = name.Length;
        }

        public void QueryChanges(string query)
        {
            var match = arrayRegex.Match(query);
            if (match.Success)
            {
                FilterText = query;
                Title = arrayName + "[...]";

                int index;
                // When the query holds digits, e.g. name "POS" and query "pos[3]", Index is 3. If
                // index 3 was added, Title becomes "POS[3]" and the position moves to that
                // initialization; otherwise the title stays "POS[...]".
                if (int.TryParse(match.Groups["Index"].Value, out index))
                {
                    IKrlNode node;
                    if (linesToNode.TryGetValue(index, out node))
                    {
                        Title = string.Format("{0}[{1}]", arrayName, index);
                        Line = node.Line;
                        Column = node.Column;
                    }
                    return;
                }
            }

            // Without a usable index, the filter and title fall back to the values the constructor
            // set.
            FilterText = arrayName + "[";
            Title = arrayName + "[...]";
        }

        public void AddIndex(IKrlArrayInitialization arrayInitialization)
        {
            // An initialization with no first index is filed under 0.
            var index = arrayInitialization.IdentifierReference.GetIndex(0) ?? 0;
            if (!linesToNode.ContainsKey(index))
            {
                linesToNode.Add(index, arrayInitialization);
            }
        }

        Regex BuildRegex(string name)
        {
            var stringBuilder = new StringBuilder();
            var baseName = name;
            if (name.StartsWith("$"))
            {
                // KRL process variables always start with a dollar sign which is optional for GO TO.
                stringBuilder.Append(@"\$?");
                baseName = name.Substring(1);
            }

            foreach (var ch in baseName)
            {
                if (ch == '_')
                {
                    // Underscores in an variable name are always ignored by the compiler!
                    stringBuilder.AppendFormat("_?");
                }
                else
                {
                    stringBuilder.AppendFormat("[{0}|{1}]?", char.ToUpper(ch), char.ToLower(ch));
                }
            }

            // The closing array brace in GO TO is always optional, further, you can specify an array without an
            // index which limits the search to the initialization section of the array.
            stringBuilder.Append(@"\[?(?<Index>\d+)?\]?");
            return new Regex(stringBuilder.ToString(), RegexOptions.IgnoreCase);
        }
    }
}
