using System.Runtime.InteropServices;

namespace Syritia.Fdt.Container
{
#pragma warning disable 618
    /// <summary>
    /// The stream the container persists a DTM into.
    /// </summary>
    public interface IPersistenceContainer : UCOMIStream
    {
    }
#pragma warning restore 618
}
