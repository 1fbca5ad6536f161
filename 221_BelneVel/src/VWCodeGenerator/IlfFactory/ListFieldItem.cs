using System;
using BelneVel.VWCodeGenerator.Interfaces;

namespace BelneVel.VWCodeGenerator.IlfFactory
{
    /// <summary>
    /// One entry of a list field: the text shown (Value) and the key the code works with.
    /// </summary>
    public class ListFieldItem : ICloneable
    {
        public ListFieldItem(string value, string key)
        {
            this.Value = value;
            this.Key = key;
        }

        public ListFieldItem(string value, string key, IInlineForm parent) : this(value, key)
        {
            this.Parent = parent;
        }

        public string Value { get; set; }

        public string Key { get; set; }

        public IInlineForm Parent { get; set; }

        /// <summary>
        /// The item element of the list field XML, e.g. &lt;Item Disp="VW"/&gt;.
        /// </summary>
        public string XMLString
        {
            get
            {
                return string.Format("<Item Disp=\"{0}\"/>{1}", System.Security.SecurityElement.Escape(this.Value ?? string.Empty), Environment.NewLine);
            }
        }

        public object Clone()
        {
            return new ListFieldItem(this.Value, this.Key, this.Parent);
        }
    }
}
