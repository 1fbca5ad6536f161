/*
 * Holds a WAIT FOR condition as a list of terms, each with a logic operator, a NOT flag and its
 * own operands, and converts it between three forms. Condition text is tokenized and parsed back
 * into terms. Inline-form parameters are read and written as flat key/value pairs whose keys join
 * a prefix constant with term and operand keys. The terms can also be rendered as KRL or as the
 * fold-header string. The key lists stored under the number parameters are what let the flat pairs
 * be reassembled. An operand is either a system variable found in
 * WaitForCodeGenerator.SysVarDictionary or user-list text kept whole.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Landalia.TechnologyCore.InlineForms;

namespace Landalia.TechnologyCore.CodeGenerators
{
    /// <summary>
    /// The condition of a WAIT FOR command as terms of operands, e.g. <c>( $IN[1] AND $OUT[2] ) OR NOT ( $TIMER_FLAG[1] )</c>;
    /// read from and written to the condition text and the parameters of the inline-form fold.
    /// </summary>
    public class WaitForParameters
    {
        /// <summary>
        /// Term keys append the term key to a prefix, and operand keys append opKey + ".Term" +
        /// termKey; the NOT prefix serves both, e.g. NOT prefix + "1" for term 1 and NOT prefix +
        /// "2.Term1" for operand 2 of term 1.
        /// </summary>
        private const string ConditionParamIdentifier = "Landalia.WaitForCondition";
        private const string IndexNameParamIdentifier = "Landalia.WaitForIndexName";
        private const string IndexParamIdentifier = "Landalia.WaitForIndex";
        private const string NotParamIdentifier = "Landalia.WaitForNot";
        private const string OpNumbersParamIdentifier = "Landalia.WaitForOpNumbers";
        private const string SysVarParamIdentifier = "Landalia.WaitForSysVar";
        private const string TermNumbersParamIdentifier = "Landalia.WaitForTermNumbers";
        private const string LogicOpParamIdentifier = "Landalia.WaitLogicOp";
        private const string LogicTermParamIdentifier = "Landalia.WaitLogicTerm";

        public WaitForParameters()
        {
            Terms = new List<TermStructure>();
        }

        public List<TermStructure> Terms { get; set; }

        /// <summary>
        /// Reads the terms from a condition text as <see cref="GetWaitForConditionAsString"/> writes it.
        /// </summary>
        public void DeserializeFromConditionString(string condition)
        {
            Terms.Clear();
            var tokens = Tokenize(condition ?? string.Empty);
            // Operand keys count across the whole condition starting at 2, while term keys start
            // at 1: two terms with two operands each give terms 1 and 2 and operands 2, 3, 4 and
            // 5.
            var operandKey = 2;
            var index = 0;
            while (index < tokens.Count)
            {
                var term = new TermStructure { Key = (Terms.Count + 1).ToString(CultureInfo.InvariantCulture) };
                term.OperandType = ReadOperator(tokens, ref index);
                term.Negated = ReadNot(tokens, ref index);
                // Example: "$IN[1] AND $IN[2]" has no leading bracket, so "(" is inserted here and
                // ")" appended at the end, making the rest one term; the token list is changed in
                // place for the loop below.
                if (index >= tokens.Count || tokens[index] != "(")
                {
                    // a condition without brackets is one term
                    tokens.Insert(index, "(");
                    tokens.Add(")");
                }

                index++;
                // Operands are read until the closing bracket; if it is missing, the loop stops at
                // the end of the tokens.
                while (index < tokens.Count && tokens[index] != ")")
                {
                    var operand = new OperandStructure { Key = (operandKey++).ToString(CultureInfo.InvariantCulture) };
                    operand.Operand = ReadOperator(tokens, ref index);
                    operand.Negated = ReadNot(tokens, ref index);
                    // Past the end, an empty text is used, which SetOperand turns into an empty
                    // user-list operand.
                    SetOperand(operand, index < tokens.Count ? tokens[index] : string.Empty);
                    index++;
                    term.Operands.Add(operand);
                }

                // Steps over the closing bracket so the next term starts at its operator.
                index++;
                Terms.Add(term);
            }
        }

        /// <summary>
        /// Reads the terms from the parameters of the inline-form fold.
        /// </summary>
        public void DeserializeFromInlineFormParameters(IDictionary<string, string> parameters)
        {
            Terms.Clear();
            // A missing key or a null dictionary gives the default; present values are passed
            // through DecodeParameter first.
            string Get(string key, string defaultValue) =>
                parameters != null && parameters.TryGetValue(key, out var value) ? value.DecodeParameter() : defaultValue;

            // With the defaults, an empty dictionary yields one term "1" with no operator and no
            // operands, because operand "2" has no logic-operator key.
            var termKeys = Get(TermNumbersParamIdentifier, "1").Split(',').Select(s => s.Trim()).ToList();
            var opKeys = Get(OpNumbersParamIdentifier, "2").Split(',').Select(s => s.Trim()).ToList();
            foreach (var termKey in termKeys)
            {
                var term = new TermStructure
                {
                    Key = termKey,
                    OperandType = ParseOperandType(Get(LogicTermParamIdentifier + termKey, "None")),
                    Negated = ParseBool(Get(NotParamIdentifier + termKey, "FALSE"))
                };

                // Every operand key is tried against every term, and only those whose
                // logic-operator key exists for this term are taken; this is how operands find
                // their way back to their terms.
                foreach (var opKey in opKeys)
                {
                    var suffix = opKey + ".Term" + termKey;
                    if (parameters == null || !parameters.ContainsKey(LogicOpParamIdentifier + suffix))
                    {
                        continue;
                    }

                    var operand = new OperandStructure
                    {
                        Key = opKey,
                        Operand = ParseOperandType(Get(LogicOpParamIdentifier + suffix, "None")),
                        Negated = ParseBool(Get(NotParamIdentifier + suffix, "FALSE")),
                        SysVar = Get(SysVarParamIdentifier + suffix, string.Empty),
                        Index = int.TryParse(Get(IndexParamIdentifier + suffix, "1"), NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? i : 1,
                        IndexName = Get(IndexNameParamIdentifier + suffix, string.Empty),
                        Condition = Get(ConditionParamIdentifier + suffix, string.Empty)
                    };
                    // IsUserList is not stored but derived: any SysVar missing from the dictionary
                    // counts as a user list.
                    operand.IsUserList = !WaitForCodeGenerator.SysVarDictionary.ContainsKey(operand.SysVar);
                    term.Operands.Add(operand);
                }

                Terms.Add(term);
            }
        }

        /// <summary>
        /// Writes the terms as the parameters of the inline-form fold (values not yet encoded).
        /// </summary>
        public IEnumerable<KeyValuePair<string, string>> SerializeToInlineFormParameters()
        {
            var result = new List<KeyValuePair<string, string>>();
            // Operand keys from all terms go into one list, which
            // DeserializeFromInlineFormParameters later tries against every term.
            var opKeys = new List<string>();
            foreach (var term in Terms)
            {
                result.Add(Pair(LogicTermParamIdentifier + term.Key, term.OperandType.ToString()));
                result.Add(Pair(NotParamIdentifier + term.Key, ToKrl(term.Negated)));
                foreach (var op in term.Operands)
                {
                    opKeys.Add(op.Key);
                    var suffix = op.Key + ".Term" + term.Key;
                    result.Add(Pair(LogicOpParamIdentifier + suffix, op.Operand.ToString()));
                    result.Add(Pair(NotParamIdentifier + suffix, ToKrl(op.Negated)));
                    result.Add(Pair(SysVarParamIdentifier + suffix, op.SysVar));
                    result.Add(Pair(IndexParamIdentifier + suffix, op.Index.ToString(CultureInfo.InvariantCulture)));
                    result.Add(Pair(IndexNameParamIdentifier + suffix, op.IndexName ?? string.Empty));
                    // Only user-list operands store their condition text; for system variables,
                    // Index and IndexName carry the data.
                    if (op.IsUserList)
                    {
                        result.Add(Pair(ConditionParamIdentifier + suffix, op.Condition ?? string.Empty));
                    }
                }
            }

            // Both lists are joined with ", "; the reader splits on "," and trims each item, so
            // the spaces never become part of a key.
            result.Add(Pair(TermNumbersParamIdentifier, string.Join(", ", Terms.Select(t => t.Key))));
            result.Add(Pair(OpNumbersParamIdentifier, string.Join(", ", opKeys)));
            return result;
        }

        /// <summary>
        /// Gets the condition as KRL, e.g. <c> ( $IN[1] AND NOT $TIMER_FLAG[2] )</c>.
        /// </summary>
        public string GetWaitForConditionAsString()
        {
            var sb = new StringBuilder();
            foreach (var term in Terms)
            {
                // A term with OperandType None writes no operator; every piece starts with a
                // space, and the final Trim removes the leading one.
                AppendOperator(sb, term.OperandType, term.Negated);
                sb.Append(" (");
                foreach (var operand in term.Operands)
                {
                    AppendOperator(sb, operand.Operand, operand.Negated);
                    // A user-list operand writes SysVar and Condition joined without a space; a
                    // system variable becomes $NAME[index], where TIMER index 2 gives
                    // $TIMER_FLAG[2].
                    if (operand.IsUserList)
                    {
                        sb.Append(" ").Append(operand.SysVar).Append(operand.Condition);
                    }
                    else
                    {
                        sb.Append(" $").Append(operand.SysVar);
                        if (operand.SysVar == "TIMER")
                        {
                            sb.Append("_FLAG");
                        }

                        sb.Append("[").Append(operand.Index.ToString(CultureInfo.InvariantCulture)).Append("]");
                    }
                }

                sb.Append(" )");
            }

            return sb.ToString().Trim();
        }

        /// <summary>
        /// Gets the condition as the fold header shows it, e.g. <c> ( IN 1 'Part present' )</c>.
        /// </summary>
        public string GetFoldHeaderTermsAndOperandsString()
        {
            var sb = new StringBuilder();
            foreach (var term in Terms)
            {
                AppendOperator(sb, term.OperandType, term.Negated);
                sb.Append(" (");
                foreach (var operand in term.Operands)
                {
                    AppendOperator(sb, operand.Operand, operand.Negated);
                    sb.Append(" ").Append(operand.SysVar);
                    if (operand.IsUserList)
                    {
                        sb.Append(" ").Append(operand.Condition);
                    }
                    else
                    {
                        sb.Append(" ").Append(operand.Index.ToString(CultureInfo.InvariantCulture)).Append(" '").Append(operand.IndexName).Append("'");
                    }
                }

                sb.Append(" )");
            }

            // Unlike the KRL form, this string is not trimmed and keeps its leading space.
            return sb.ToString();
        }

        private static void AppendOperator(StringBuilder sb, OperandType operandType, bool negated)
        {
            if (operandType != OperandType.None)
            {
                // The enum name is upper-cased; ReadOperator and ParseOperandType read it back
                // ignoring case.
                sb.Append(" ").Append(operandType.ToString().ToUpperInvariant());
            }

            if (negated)
            {
                sb.Append(" NOT");
            }
        }

        private static KeyValuePair<string, string> Pair(string key, string value) => new KeyValuePair<string, string>(key, value);

        private static string ToKrl(bool value) => value ? "TRUE" : "FALSE";

        private static bool ParseBool(string value) => string.Equals(value?.Trim(), "TRUE", StringComparison.OrdinalIgnoreCase);

        private static OperandType ParseOperandType(string value) =>
            Enum.TryParse(value, true, out OperandType result) ? result : OperandType.None;

        private static OperandType ReadOperator(IList<string> tokens, ref int index)
        {
            // None is rejected so that a token spelled NONE is not taken as an operator and the
            // index does not move.
            if (index < tokens.Count && Enum.TryParse(tokens[index], true, out OperandType result) && result != OperandType.None)
            {
                index++;
                return result;
            }

            return OperandType.None;
        }

        private static bool ReadNot(IList<string> tokens, ref int index)
        {
            if (index < tokens.Count && string.Equals(tokens[index], "NOT", StringComparison.OrdinalIgnoreCase))
            {
                index++;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets an operand from its text: <c>$IN[3]</c>, <c>$TIMER_FLAG[1]</c> ... or any other expression (user list).
        /// </summary>
        private static void SetOperand(OperandStructure operand, string text)
        {
            operand.IndexName = string.Empty;
            operand.Condition = string.Empty;
            var open = text.IndexOf('[');
            // Example: $IN[3] gives IN with index 3, and $TIMER_FLAG[1] is stored as TIMER so it
            // matches the dictionary; it becomes TIMER_FLAG again when written.
            if (text.StartsWith("$", StringComparison.Ordinal) && open > 0 && text.EndsWith("]", StringComparison.Ordinal))
            {
                var sysVar = text.Substring(1, open - 1).ToUpperInvariant();
                if (sysVar == "TIMER_FLAG")
                {
                    sysVar = "TIMER";
                }

                if (WaitForCodeGenerator.SysVarDictionary.ContainsKey(sysVar) &&
                    int.TryParse(text.Substring(open + 1, text.Length - open - 2), NumberStyles.Integer, CultureInfo.InvariantCulture, out var index))
                {
                    operand.SysVar = sysVar;
                    operand.Index = index;
                    operand.IsUserList = false;
                    return;
                }
            }

            // Anything else, including a known name with a non-numeric index such as $IN[i], is
            // kept whole as a user-list operand with index 1.
            operand.SysVar = text;
            operand.Index = 1;
            operand.IsUserList = true;
        }

        /// <summary>
        /// Splits a condition into brackets, operators and operands (an operand keeps its own brackets, e.g. <c>$IN[1]</c>).
        /// </summary>
        private static List<string> Tokenize(string condition)
        {
            var tokens = new List<string>();
            var current = new StringBuilder();
            var depth = 0;
            void Flush()
            {
                if (current.Length > 0)
                {
                    tokens.Add(current.ToString());
                    current.Clear();
                }
            }

            foreach (var c in condition)
            {
                // Brackets and whitespace split tokens only at depth 0, so a square-bracketed
                // index such as $IN[ 1 ] stays one token.
                if (depth == 0 && (c == '(' || c == ')'))
                {
                    Flush();
                    tokens.Add(c.ToString());
                }
                else if (depth == 0 && char.IsWhiteSpace(c))
                {
                    Flush();
                }
                else
                {
                    depth += c == '[' ? 1 : c == ']' ? -1 : 0;
                    current.Append(c);
                }
            }

            // The final flush keeps the last operand when the text does not end in a bracket or
            // space.
            Flush();
            return tokens;
        }
    }
}
