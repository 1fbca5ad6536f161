using Syritia.Fdt.Container.XmlWrapper;
namespace Syritia.Fdt.Container
{
    /// <summary>
    /// The functions a DTM offers to the frame application.
    /// </summary>
    public interface IDtmFunctions : IAbstractBaseElement
    {
        /// <summary>
        /// The DTM's text for this group of functions.
        /// </summary>
        string Label { get; }

        /// <summary>
        /// The functions, standard functions, documents and groups of the group, in the DTM's order.
        /// </summary>
        System.Collections.Generic.IList<IAbstractBaseElement> FunctionEntries { get; }

        IDtmStandardFunction GetStandardFunction(ApplicationID applicationId);
    }
}
