/*
 * Combines the token rules, in the order they were added, into one alternation anchored with \G,
 * and matches it at a given index to produce one token. The pattern is built on the first Scan,
 * after which no rules can be added. The named group that matched identifies which rule produced
 * the token.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

#endregion

namespace BelneVel.KRLDom.Parser
{
    internal class RegexScanner
    {
        #region Members

        private readonly IList<RegexRule> _tokenRules;

        private Regex _scannerPattern;

        #endregion

        #region Constructors

        public RegexScanner()
        {
            this._tokenRules = new List<RegexRule>();
            this._scannerPattern = null;
        }

        #endregion

        #region Properties

        private int TokenRuleCount
        {
            get { return this._tokenRules.Count; }
        }

        #endregion

        #region Methods

        public void AddTokenRule(RegexRule tokenRule, bool ignore)
        {
            // Adding a rule after compilation throws, because the combined pattern would not
            // include the new rule.
            if (this._scannerPattern != null)
            {
                throw new Exception("RegexScanner already compiled!");
            }

            this._tokenRules.Add(tokenRule);
            tokenRule.Ignore = ignore;
        }

        public void AddTokenRule(RegexRule tokenRule)
        {
            AddTokenRule(tokenRule, false);
        }

        public RegexNode Scan(string input, int startIndex)
        {
            if (this._scannerPattern == null)
            {
                Compile();
            }

            // \G forces the match to begin exactly at startIndex, so the scanner never skips
            // characters to find a token further on.
            Match match = this._scannerPattern.Match(input, startIndex);
            int tokenNum = GetTokenNum(match);

            // -1 means no rule matched at startIndex. TokenInput turns the resulting null into a
            // "Bad Token" exception.
            if (tokenNum == -1)
            {
                return null;
            }
            else
            {
                RegexNode node = GetTokenRule(tokenNum).CreateNode();
                node.Text = match.Value;
                return node;
            }
        }

        private void Compile()
        {
            bool first = true;
            StringBuilder patternBuilder = new StringBuilder();
            patternBuilder.Append(@"\G");
            patternBuilder.Append("(");

            for (int i = 0; i < this._tokenRules.Count; i++)
            {
                RegexRule tokenRule = GetTokenRule(i);

                if (first)
                {
                    first = false;
                }
                else
                {
                    patternBuilder.Append("|");
                }

                patternBuilder.Append("(");
                // Each rule is wrapped in a group named token_ plus its index. For example, rules
                // WS and IntNum give \G((?<token_0>\s+)|(?<token_1>[\+-]?[0-9]+)).
                patternBuilder.Append("?<token_" + i + ">");
                patternBuilder.Append(tokenRule.Pattern);
                patternBuilder.Append(")");
            }

            patternBuilder.Append(")");
            // Multiline lets ^ and $ in rule patterns match at line breaks. \A in a rule still
            // means the start of the whole input.
            this._scannerPattern = new Regex(patternBuilder.ToString(), RegexOptions.Multiline | RegexOptions.Compiled);
        }

        private int GetTokenNum(Match match)
        {
            // Only the alternative that matched has a successful token group, so the first success
            // found in index order identifies the rule.
            for (int i = 0; i < TokenRuleCount; i++)
            {
                if (match.Groups["token_" + i].Success)
                {
                    return i;
                }
            }
            return -1;
        }

        private RegexRule GetTokenRule(int index)
        {
            return this._tokenRules[index];
        }

        #endregion
    }
}
