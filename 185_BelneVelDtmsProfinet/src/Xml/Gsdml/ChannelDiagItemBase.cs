/*
 * Abstract base for channel diagnosis items, each of which supplies its own ReadXml to satisfy
 * IXmlReadable.
 */
#region Using Directives

using System.Xml;
using BelneVel.Dtms.Common;

#endregion

namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
    public abstract class ChannelDiagItemBase : IXmlReadable
    {
        public abstract void ReadXml(XmlReader reader);
    }
}
