namespace BelneVel.CoreUtil.FileComparing
{
    using BelneVel.CoreUtil.FileComparing.Comparers;

    /// <summary>
    /// What an XML comparison disregards. Without an <see cref="AttributeComparer"/> the attributes are compared by name and value.
    /// </summary>
    public class XOptions
    {
        public bool IgnoreComments { get; set; }

        public bool IgnoreAttributeOrder { get; set; }

        public bool IgnoreElementOrder { get; set; }

        public bool IgnoreDeclaration { get; set; }

        public AttributComparer AttributeComparer { get; set; }
    }
}
