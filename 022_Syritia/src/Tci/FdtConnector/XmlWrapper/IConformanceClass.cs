using System.Collections.Generic;

namespace Syritia.Tci.FdtConnector.XmlWrapper
{
    /// <summary>
    /// The TCI conformance class a tool or a call supports, with its optional features.
    /// </summary>
    public interface IConformanceClass : IAbstractBaseElement
    {
        string Name { get; }
        ConformanceClassEnumT ConformanceClassType { get; }
        IList<IOptionalFeature> OptionalFeatures { get; }
    }
}
