/*
 * Holds one scanned token: the rule that matched it and its text. Setting Text checks the value
 * against the rule's pattern and throws if the pattern is not found in it.
 */
#region Using Directives


#endregion

namespace BelneVel.KRLDom.Parser
{
    internal class RegexNode
    {
        #region Members

        private readonly RegexRule regexRule;
        private string _text;

        #endregion

        #region Constructors

        internal RegexNode(RegexRule regexRule)
        {
            this.regexRule = regexRule;
        }

        #endregion

        #region Properties

        public RegexRule Rule
        {
            get { return this.regexRule; }
        }

        public string Text
        {
            get { return _text; }
            set
            {
                this.regexRule.AssertMatch(value);
                this._text = value;
            }
        }

        #endregion
    }
}
