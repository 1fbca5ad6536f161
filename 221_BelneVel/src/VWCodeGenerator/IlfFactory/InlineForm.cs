using System;
using System.Text;
using BelneVel.VWCodeGenerator.Interfaces;

namespace BelneVel.VWCodeGenerator.IlfFactory
{
    /// <summary>
    /// An inline form: a title, its fields in order and the field that has the focus; it writes
    /// the form XML the editor shows.
    /// </summary>
    public class InlineForm : IInlineForm
    {
        private ILFFieldCollection fields = new ILFFieldCollection();

        public InlineForm()
        {
            this.Title = string.Empty;
            this.DefFlield = 1;
        }

        public string Title { get; set; }

        public int DefFlield { get; set; }

        public ILFFieldCollection Fields
        {
            get { return this.fields; }
            set { this.fields = value ?? new ILFFieldCollection(); }
        }

        /// <summary>
        /// The soft key bar of the field that has the focus (DefFlield, 1-based); empty without it.
        /// </summary>
        public virtual string SoftkeyBar
        {
            get
            {
                if (this.DefFlield > 0 && this.DefFlield <= this.fields.Count)
                {
                    return this.fields[this.DefFlield - 1].SoftkeyBar;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// The form element with the XML of each field in order.
        /// </summary>
        public virtual string XMLString
        {
            get
            {
                var xml = new StringBuilder();
                xml.AppendFormat("<InlineForm Title=\"{0}\" DefField=\"{1}\">{2}",
                    System.Security.SecurityElement.Escape(this.Title ?? string.Empty), this.DefFlield, Environment.NewLine);
                foreach (IBaseIlfElement element in this.fields)
                {
                    xml.Append(element.XMLString);
                }
                xml.Append("</InlineForm>" + Environment.NewLine);
                return xml.ToString();
            }
        }

        /// <summary>
        /// The field at a 1-based number, as the forms number their fields.
        /// </summary>
        public IBaseIlfElement IlfField(int fieldNumber)
        {
            return this.fields[fieldNumber - 1];
        }

        public virtual object Clone()
        {
            var copy = new InlineForm { Title = this.Title, DefFlield = this.DefFlield };
            foreach (IBaseIlfElement field in this.fields)
            {
                var fieldCopy = (IBaseIlfElement)field.Clone();
                fieldCopy.Parent = copy;
                copy.Fields.Add(fieldCopy);
            }
            return copy;
        }

        public virtual void Dispose()
        {
            foreach (IBaseIlfElement field in this.fields)
            {
                field.Dispose();
            }
            this.fields.Clear();
        }
    }
}
