namespace BelneVel.RuntimeTools.FdtDomGenerator.Doms
{
    /// <summary>
    /// How a generated property is serialized: as an XML attribute, a child element, text, any element, or text or any element.
    /// </summary>
    public enum CodePropertyType
    {
        Attribute,
        Element,
        Text,
        AnyElement,
        TextOrAnyElement,
    }
}
