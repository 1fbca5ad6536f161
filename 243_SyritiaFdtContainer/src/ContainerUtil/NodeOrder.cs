namespace Syritia.Fdt.ContainerUtil
{
    /// <summary>
    /// Where a parent stands in the list of <see cref="TreeMethods.TraversingTree"/> compared to its children.
    /// </summary>
    public enum NodeOrder
    {
        /// <summary>A parent before its children.</summary>
        BeforeChildren,

        /// <summary>A parent after its children.</summary>
        AfterChildren,

        /// <summary>Children before their parents (the deepest level first when walking level by level).</summary>
        ChildrenFirst = AfterChildren,
    }
}
