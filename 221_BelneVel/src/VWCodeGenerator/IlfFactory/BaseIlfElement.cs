using System;
using System.Security;
using BelneVel.VWCodeGenerator.Interfaces;

namespace BelneVel.VWCodeGenerator.IlfFactory
{
    /// <summary>
    /// Common part of the inline form fields (static, number and list fields): key, soft key bar,
    /// value, visibility, enable state, parent form and visual group. Each field writes its own
    /// XML element.
    /// </summary>
    public abstract class BaseIlfElement : IBaseIlfElement
    {
        private string value = string.Empty;
        private bool enable = true;

        protected BaseIlfElement()
        {
            this.Key = string.Empty;
            this.SoftkeyBar = string.Empty;
            this.FileName = string.Empty;
            this.VWValue = string.Empty;
            this.Visible = true;
        }

        protected BaseIlfElement(string value) : this()
        {
            this.value = value;
        }

        protected BaseIlfElement(string value, IInlineForm parent) : this(value)
        {
            this.Parent = parent;
        }

        protected BaseIlfElement(string value, bool enable, string softkeyBar, bool visible, string key, string fileName) : this(value)
        {
            this.enable = enable;
            this.SoftkeyBar = softkeyBar;
            this.Visible = visible;
            this.Key = key;
            this.FileName = fileName;
        }

        protected BaseIlfElement(string value, bool enable, string softkeyBar, bool visible, string key, string fileName, IInlineForm parent)
            : this(value, enable, softkeyBar, visible, key, fileName)
        {
            this.Parent = parent;
        }

        protected BaseIlfElement(string value, bool enable, string softkeyBar, bool visible, string key, string fileName, IInlineForm parent, VisualGroupModifier visualGroup)
            : this(value, enable, softkeyBar, visible, key, fileName, parent)
        {
            this.VisualGroup = visualGroup;
        }

        public string Key { get; set; }

        public string SoftkeyBar { get; set; }

        public string FileName { get; set; }

        public virtual string Value
        {
            get { return this.value; }
            set { this.value = value; }
        }

        public string VWValue { get; set; }

        public bool Visible { get; set; }

        public virtual bool Enable
        {
            get { return this.enable; }
            set { this.enable = value; }
        }

        public abstract string XMLString { get; }

        public IInlineForm Parent { get; set; }

        public VisualGroupModifier VisualGroup { get; set; }

        public abstract object Clone();

        public virtual void Dispose()
        {
            this.Parent = null;
        }

        /// <summary>
        /// Escapes the characters that may not stand in an XML attribute value (&amp;, &lt;,
        /// &gt;, quotes); null gives an empty text.
        /// </summary>
        protected static string ValidateXMLString(string text)
        {
            return SecurityElement.Escape(text ?? string.Empty);
        }
    }
}
