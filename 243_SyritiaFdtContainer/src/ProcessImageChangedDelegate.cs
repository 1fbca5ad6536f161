namespace Syritia.Fdt.Container
{
    /// <summary>
    /// A DTM reported that its process image changed; <paramref name="parameterId"/> runs over the ids of the changed parameters.
    /// </summary>
    public delegate void ProcessImageChangedDelegate(string senderSystemTag, System.Collections.IEnumerator parameterId);
}
