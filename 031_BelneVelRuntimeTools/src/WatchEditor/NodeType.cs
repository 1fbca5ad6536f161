namespace BelneVel.RuntimeTools.WatchEditor
{
    /// <summary>
    /// The kind of a node in the watch tree: a field or property value, or a class (static members).
    /// </summary>
    public enum NodeType
    {
        Field,
        Property,
        Class,
    }
}
