/*
 * Scans the whole input into a token list when constructed, then serves it to the parser through a
 * movable position. Ignored tokens such as whitespace are dropped, and text that no rule matches
 * throws at construction, quoting up to 16 characters of it.
 */
#region Using Directives

using System;
using System.Collections.Generic;

#endregion

namespace BelneVel.KRLDom.Parser
{
    internal class TokenInput
    {
        #region Members

        private readonly string _input = string.Empty;
        private readonly RegexScanner _scanner;
        private int _pos = 0;
        private IList<RegexNode> _tokens;

        #endregion

        #region Constructors

        public TokenInput(RegexScanner scanner, string input)
        {
            this._scanner = scanner;
            this._input = input;
            this._pos = 0;
            Scan();
        }

        #endregion

        #region Properties

        public int CurrentPosition
        {
            get { return this._pos; }
        }

        public RegexNode CurrentToken
        {
            get { return GetToken(this._pos); }
        }

        public bool IsAtEndOfInput
        {
            // Consume does no bounds check, so the position can pass the count; this property and
            // CanGet compare against the count.
            get { return this._pos >= this._tokens.Count; }
        }

        public int Length
        {
            get { return this._tokens.Count; }
        }

        public int Remaining
        {
            get { return this._tokens.Count - this._pos; }
        }

        #endregion

        #region Methods

        public bool CanGet(int length)
        {
            // True when at least length tokens remain from the position. With 3 tokens at position
            // 1, CanGet(2) holds and CanGet(3) does not.
            return (this._pos + length) <= this._tokens.Count;
        }

        public void Consume(int length)
        {
            this._pos += length;
        }

        public RegexNode GetToken(int index)
        {
            // There is no bounds check, so reading past the last token throws from the list
            // indexer.
            return this._tokens[index];
        }

        public void ResetPosition()
        {
            this._pos = 0;
        }

        public void SetPosition(int position)
        {
            this._pos = position;
        }

        private void Scan()
        {
            this._tokens = new List<RegexNode>();
            int pos = 0;

            while (pos < this._input.Length)
            {
                RegexNode node = this._scanner.Scan(this._input, pos);
                if (node == null)
                {
                    // Up to 16 characters from the failing position are quoted, fewer near the end
                    // of the input.
                    string badToken = this._input.Substring(pos, Math.Min(16, this._input.Length - pos));
                    throw new Exception("Bad Token: " + badToken);
                }
                
                if (!node.Rule.Ignore)
                {
                    this._tokens.Add(node);
                }

                // The position advances by the matched length for ignored tokens too, which is how
                // whitespace is skipped.
                pos += node.Text.Length;
            }
        }

        #endregion
    }
}
