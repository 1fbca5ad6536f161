/*
 * Accepts a SlotCluster element without reading it: ReadXml neither checks nor advances the reader
 * and stores nothing, so the caller's reader stays where it was.
 */
using System.Xml;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Enumerations;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
  /// <summary>
  /// Represents the gsdml element /ProfileHeader/ProfileBody/ApplicationProcess/DeviceIdentity/Slot/ApplicationProcess/SlotCluster
  /// </summary>
  ///
  public class SlotCluster : IXmlReadable
  {
    #region Generated

    #region IXmlReadable Members

    public void ReadXml(XmlReader reader)
    {
    }
    #endregion

    #endregion



  }
}
