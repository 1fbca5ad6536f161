namespace Syritia.Fdt.Mediator
{
    /// <summary>
    /// Which control the mediator shows for the selected DTM.
    /// </summary>
    public enum ActiveControlType
    {
        NoEmbeddedMainFunctionControl,
        FdtEditor
    }
}
