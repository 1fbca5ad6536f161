/*
 * Marker attribute with no members, allowed at most once on a class or property.
 */
using System;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml.MetadataAttributes
{
  [AttributeUsage( AttributeTargets.Class | AttributeTargets.Property, AllowMultiple = false )]
  public class MandatoryAttribute : Attribute
  {
    #region Constructors

    #endregion
  }
}
