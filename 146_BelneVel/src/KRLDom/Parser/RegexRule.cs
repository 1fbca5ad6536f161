/*
 * Names one token pattern for RegexScanner, which splices Pattern into its combined expression,
 * while Regex checks single texts for RegexNode. Ignore marks tokens that TokenInput drops.
 */
#region Using Directives

using System;
using System.Text.RegularExpressions;

#endregion

namespace BelneVel.KRLDom.Parser
{
    internal class RegexRule
    {
        #region Members

        /// <summary>
        /// RegexScanner.AddTokenRule sets this flag, not the constructor, so it stays false until a
        /// rule is added.
        /// </summary>
        internal bool Ignore;

        #endregion

        #region Constructors

        internal RegexRule(string name, string pattern)
        {
            this.Name = name;
            this.Pattern = pattern;
            this.Regex = new Regex(this.Pattern);
        }

        internal RegexRule(string name, Regex regex)
        {
            this.Name = name;
            // Pattern comes from the given Regex, so the two agree. Options on that Regex are not
            // carried into the scanner's combined pattern, which uses only the text.
            this.Pattern = regex.ToString();
            this.Regex = regex;
        }

        #endregion

        #region Properties

        public string Name { get; private set; }

        public string Pattern { get; private set; }

        public Regex Regex { get; private set; }

        #endregion

        #region Methods

        public RegexNode CreateNode()
        {
            return new RegexNode(this);
        }

        /// <summary>
        /// The match is not anchored: it succeeds if the pattern occurs anywhere in the text, so
        /// AssertMatch rejects only text with no match at all.
        /// </summary>
        public bool IsMatch(string text)
        {
            return this.Regex.IsMatch(text);
        }

        public override string ToString()
        {
            return base.ToString() + " : \"" + this.Pattern + "\"";
        }

        internal void AssertMatch(string text)
        {
            if (!IsMatch(text))
            {
                throw new Exception("bad match!");
            }
        }

        #endregion
    }
}
