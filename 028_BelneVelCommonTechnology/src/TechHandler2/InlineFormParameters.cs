namespace BelneVel.Common.Technology.TechHandler2
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using BelneVel.Common.Technology.TechHandler2.ParameterParser;

    /// <summary>
    /// Contains the parameters of a fold.
    /// The parameters are internaly stored in a <see cref="Dictionary{TKey,TValue}"/> with the key as a <c>string</c> and the value as a <c>string</c>.
    /// </summary>
    public partial class InlineFormParameters : Dictionary<string, string>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InlineFormParameters"/> class.
        /// </summary>
        public InlineFormParameters()
            : base(StringComparer.OrdinalIgnoreCase)
        {
            // -1 marks an undefined line until a parser sets it. EndLine is left at its default of
            // 0.
            this.StartLine = -1;
            this.ParameterFoldIsParent = false;
        }

        /// <summary>
        /// Gets or sets the start line.
        /// </summary>
        /// <value>
        /// The start line. If this is -1 the start line is undefined.
        /// </value>
        protected internal int StartLine { get; set; }

        /// <summary>
        /// Gets or sets the end line.
        /// </summary>
        /// <value>
        /// The end line.If this is -1 the end line is undefined.
        /// </value>
        protected internal int EndLine { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [parameter fold is parent].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [parameter fold is parent]; otherwise, <c>false</c>.
        /// </value>
        protected internal bool ParameterFoldIsParent { get; set; }

        /// <summary>
        /// Gets the name of the parameters.
        /// </summary>
        /// <value>
        /// The name of the parameters.
        /// </value>
        protected virtual string ParametersName => string.Empty;

        /// <summary>
        /// Add or change the parameter.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        public void AddOrChange(string key, string value)
        {
            if (this.ContainsKey(key))
            {
                this[key] = value;
            }
            else
            {
                this.Add(key, value);
            }
        }

        /// <summary>
        /// Add or change the parameter.
        /// The value will be encoded before added to this instance.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        public void AddOrChangeWithEncode(string key, string value)
        {
            if (this.ContainsKey(key))
            {
                // Only the value is encoded; the key is stored as given.
                this[key] = value.EncodeParameter();
            }
            else
            {
                this.Add(key, value.EncodeParameter());
            }
        }

        /// <summary>
        /// Creates a clone of this instance.
        /// </summary>
        /// <returns>A clone of this instance.</returns>
        public InlineFormParameters Clone()
        {
            // The clone copies only key/value pairs. StartLine, EndLine and ParameterFoldIsParent
            // return to their defaults.
            InlineFormParameters result = new InlineFormParameters();
            foreach (var p in this)
            {
                result.Add(p.Key, p.Value);
            }

            return result;
        }

        /// <summary>
        /// Gets the lines of the fold parameters.
        /// These lines can be used as comments for the code.
        /// </summary>
        /// <returns>Strings which can be directly placed as comments in code.</returns>
        public IEnumerable<string> GetLines()
        {
            var result = new StringBuilder();
            foreach (var param in this)
            {
                // The first pair of each line gets the ";Params " prefix, and later pairs are
                // joined with "; ".
                if (result.Length <= 0)
                {
                    result.Append(";Params ");
                    result.Append(this.GetStringFromPair(param));
                }
                else
                {
                    var newParameter = this.GetStringFromPair(param);
                    // Lines are split at about 1500 characters. A single pair longer than that
                    // still goes on its own line uncut.
                    if (result.Length + newParameter.Length > 1500)
                    {
                        yield return result.ToString();
                        result.Clear();
                        result.Append(";Params ");
                        result.Append(newParameter);
                    }
                    else
                    {
                        result.Append("; ");
                        result.Append(newParameter);
                    }
                }
            }

            // If result is not the initial value (empty) return to the caller.
            if (result.Length == 0)
            {
                yield break;
            }

            yield return result.ToString();
        }

        /// <summary>
        /// Converts the parameters to creatable KRL.
        /// </summary>
        /// <returns>An string which is suitable for generating KRL Files</returns>
        public string ToKrl()
        {
            var result = new StringBuilder();

            // The "{{h}}" escape produces a literal ";%{h}", the hidden-fold marker the parser
            // matches case-insensitively.
            result.AppendFormat(";FOLD {0};%{{h}}\r\n", this.ParametersName);
            foreach (string line in this.GetLines())
            {
                result.AppendLine(line);
            }

            // No line break follows ENDFOLD, so callers add their own separator.
            result.AppendFormat(";ENDFOLD {0}", this.ParametersName);
            return result.ToString();
        }

        private string GetStringFromPair(KeyValuePair<string, string> pair)
        {
            return pair.Key + "=" + pair.Value;
        }
    }
}
