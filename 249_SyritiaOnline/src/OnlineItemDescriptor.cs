using System.Collections.Generic;

namespace Syritia.Online
{
    /// <summary>
    /// Describes one variable of a source text that can be watched online: where it stands in the
    /// text (one-based lines and columns), its id on the controller and how it may be edited.
    /// </summary>
    public class OnlineItemDescriptor
    {
        public OnlineItemDescriptor()
        {
        }

        /// <summary>
        /// Copies every value of <paramref name="descriptor"/>; the dictionary of enumeration values is shared.
        /// </summary>
        public OnlineItemDescriptor(OnlineItemDescriptor descriptor)
        {
            this.ItemId = descriptor.ItemId;
            this.DataType = descriptor.DataType;
            this.Units = descriptor.Units;
            this.StartLine = descriptor.StartLine;
            this.StartColumn = descriptor.StartColumn;
            this.EndLine = descriptor.EndLine;
            this.EndColumn = descriptor.EndColumn;
            this.Width = descriptor.Width;
            this.IsArray = descriptor.IsArray;
            this.IsStructure = descriptor.IsStructure;
            this.IsEnumeration = descriptor.IsEnumeration;
            this.EnumerationValues = descriptor.EnumerationValues;
            this.TrueLabel = descriptor.TrueLabel;
            this.FalseLabel = descriptor.FalseLabel;
            this.IsForcingAllowed = descriptor.IsForcingAllowed;
            this.IsOverwritingAllowed = descriptor.IsOverwritingAllowed;
        }

        public string ItemId { get; set; }

        public string DataType { get; set; }

        public string Units { get; set; }

        public int StartLine { get; set; }

        public int StartColumn { get; set; }

        public int EndLine { get; set; }

        public int EndColumn { get; set; }

        /// <summary>
        /// Number of columns the value box takes in the online text.
        /// </summary>
        public int Width { get; set; }

        public bool IsArray { get; set; }

        public bool IsStructure { get; set; }

        public bool IsEnumeration { get; set; }

        /// <summary>
        /// Enumeration value to its text.
        /// </summary>
        public IDictionary<string, string> EnumerationValues { get; set; } = new Dictionary<string, string>();

        public string TrueLabel { get; set; }

        public string FalseLabel { get; set; }

        public bool IsForcingAllowed { get; set; }

        public bool IsOverwritingAllowed { get; set; }
    }
}
