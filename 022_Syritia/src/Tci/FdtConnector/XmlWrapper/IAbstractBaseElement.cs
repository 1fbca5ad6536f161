using System;
using System.Xml;

namespace Syritia.Tci.FdtConnector.XmlWrapper
{
    /// <summary>
    /// An element of the TCI XML files (PID, TPF, catalog extension) that can be cloned and written back.
    /// </summary>
    public interface IAbstractBaseElement : ICloneable
    {
        /// <summary>
        /// Writes this element to <paramref name="xmlWriter"/>.
        /// </summary>
        void WriteInstanceToXml(XmlWriter xmlWriter);
    }
}
