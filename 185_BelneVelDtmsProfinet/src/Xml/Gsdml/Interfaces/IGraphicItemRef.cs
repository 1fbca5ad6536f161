/*
 * Links an item to a graphic by target id, typed as symbol, icon or Unknown.
 */
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Enumerations;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces
{
    public interface IGraphicItemRef : IXmlReadable
    {
        string           GraphicItemTarget { get; set; }
        GraphicItemType   Type              { get; set; }
    }
}
