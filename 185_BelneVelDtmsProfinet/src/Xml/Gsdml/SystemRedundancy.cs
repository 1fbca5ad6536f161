/*
 * Reads a SystemRedundancy element whose redundancy settings are all attributes, each stored with
 * a Specified flag recording its presence. The properties have private setters, so ReadXml is the
 * only shown way to fill them after construction. ValidateMandatoryAttributes checks DeviceType
 * and MaxSwitchOverTime once the whole attribute loop has finished. The element may contain only
 * comments and whitespace. Unlike the neighbouring readers, it does not check the element name
 * itself and walks attributes from first to last.
 */
using System;
using JetBrains.Annotations;
using System.Xml;

using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
   [PublicAPI]
   public class SystemRedundancy : ISystemRedundancy, IXmlReadable
   {
      #region Constructor

      public SystemRedundancy()
      {
         // MaxSwitchOverTime starts at 1 and keeps that value until a MaxSwitchOverTime attribute
         // is read. Its Specified flag stays false until then.
         MaxSwitchOverTime = 1;
      }
      #endregion Constructor

      #region Methods

      public void ReadXml(XmlReader reader)
      {
         // Read on the element node. After MoveToAttribute, IsEmptyElement reports false, and the
         // child loop would then run past this element.
         bool emptyElement = reader.IsEmptyElement;

         for (int index = 0; index < reader.AttributeCount; ++index)
         {
            reader.MoveToAttribute(index);

            switch (reader.Name)
            {
               case "DataInvalidOnBackupAR_Supported":
                  DataInvalidOnBackupAR_Supported = reader.ReadContentAsBoolean();
                  DataInvalidOnBackupAR_SupportedSpecified = true;
                  break;
               case "DeviceType":
                  // Enum.Parse takes the raw attribute text case-sensitively. A name not defined
                  // in RedundantDeviceType throws ArgumentException, and numeric text is accepted
                  // as the underlying value even if no member has it.
                  DeviceType = (RedundantDeviceType) Enum.Parse(typeof (RedundantDeviceType), reader.Value);
                  DeviceTypeSpecified = true;
                  break;
               case "MaxSwitchOverTime":
                  MaxSwitchOverTime = SerializerHelper.ReadContentAsUShort(reader);
                  MaxSwitchOverTimeSpecified = true;
                  break;
               case "MinRDHT":
                  MinRDHT = SerializerHelper.ReadContentAsUShort(reader);
                  MinRDHTSpecified = true;
                  break;
               case "NumberOfAR_Sets":
                  // Read as a byte, so the stored range is 0 to 255; how out-of-range text is
                  // handled rests with SerializerHelper.
                  NumberOfAR_Sets = SerializerHelper.ReadContentAsByte(reader);
                  NumberOfAR_SetsSpecified = true;
                  break;
               case "PrimaryAR_OnBothNAPsSupported":
                  PrimaryAR_OnBothNAPsSupported = reader.ReadContentAsBoolean();
                  PrimaryAR_OnBothNAPsSupportedSpecified = true;
                  break;
               case "R2MaxInputOnBackupDelay":
                  R2MaxInputOnBackupDelay = SerializerHelper.ReadContentAsUShort(reader);
                  R2MaxInputOnBackupDelaySpecified = true;
                  break;
               case "RT_InputOnBackupAR_Supported":
                  RT_InputOnBackupAR_Supported = reader.ReadContentAsBoolean();
                  RT_InputOnBackupAR_SupportedSpecified = true;
                  break;
               case "S2MaxInputOnBackupDelay":
                  S2MaxInputOnBackupDelay = SerializerHelper.ReadContentAsUShort(reader);
                  S2MaxInputOnBackupDelaySpecified = true;
                  break;
               default:
                  if (reader.Prefix != "xmlns")
                  {
                     SerializerHelper.UnexpectedAttribute(reader);
                  }
                  break;
            }
         }

         // Runs after every attribute has been seen, so the required attributes may appear in any
         // order.
         ValidateMandatoryAttributes(reader);

         if (!emptyElement)
         {
            while (reader.Read() && reader.NodeType != XmlNodeType.EndElement)
            {
               switch (reader.NodeType)
               {
                  case XmlNodeType.Element:
                  {
                     // No child element is defined, so every element reaches the default branch
                     // and is reported.
                     switch (reader.LocalName)
                     {
                        default:
                           SerializerHelper.UnexpectedElement(reader);
                           break;
                     }
                     break;
                  }
                  case XmlNodeType.Comment:
                  case XmlNodeType.Whitespace:
                     break;
                  default:
                     SerializerHelper.UnexpectedNodeType(reader);
                     break;
               }
            }
         }
      }

      /// <summary>
      /// Hands each mandatory attribute whose Specified flag is false to SerializerHelper.ExpectIf.
      /// The reader is still on the last attribute visited, or on the element if it has none.
      /// </summary>
      private void ValidateMandatoryAttributes(XmlReader reader)
      {
         SerializerHelper.ExpectIf(reader, !DeviceTypeSpecified, XmlNodeType.Attribute, "DeviceType", null);
         SerializerHelper.ExpectIf(reader, !MaxSwitchOverTimeSpecified, XmlNodeType.Attribute, "MaxSwitchOverTime", null);
      }
      #endregion Methods

      #region Public properties

      [PublicAPI]
      public bool DataInvalidOnBackupAR_Supported { get; private set; }

      [PublicAPI]
      public bool DataInvalidOnBackupAR_SupportedSpecified { get; private set; }

      [PublicAPI]
      public RedundantDeviceType DeviceType { get; private set; }

      [PublicAPI]
      public bool DeviceTypeSpecified { get; private set; }

      /// <summary>
      /// Holds 1 from the constructor, not 0, until the attribute is read.
      /// </summary>
      [PublicAPI]
      public ushort MaxSwitchOverTime { get; private set; }

      [PublicAPI]
      public bool MaxSwitchOverTimeSpecified { get; private set; }

      [PublicAPI]
      public ushort MinRDHT { get; private set; }

      [PublicAPI]
      public bool MinRDHTSpecified { get; private set; }

      [PublicAPI]
      public byte NumberOfAR_Sets { get; private set; }

      [PublicAPI]
      public bool NumberOfAR_SetsSpecified { get; private set; }

      [PublicAPI]
      public bool PrimaryAR_OnBothNAPsSupported { get; private set; }

      [PublicAPI]
      public bool PrimaryAR_OnBothNAPsSupportedSpecified { get; private set; }

      [PublicAPI]
      public ushort R2MaxInputOnBackupDelay { get; private set; }

      [PublicAPI]
      public bool R2MaxInputOnBackupDelaySpecified { get; private set; }

      [PublicAPI]
      public bool RT_InputOnBackupAR_Supported { get; private set; }

      [PublicAPI]
      public bool RT_InputOnBackupAR_SupportedSpecified { get; private set; }

      [PublicAPI]
      public ushort S2MaxInputOnBackupDelay { get; private set; }

      /// <summary>
      /// Like every flag here, false on a new instance and set only by ReadXml.
      /// </summary>
      [PublicAPI]
      public bool S2MaxInputOnBackupDelaySpecified { get; private set; }

      #endregion Public properties
   } // SystemRedundancy
} // BelneVel.Dtms.Profinet.Xml.Gsdml
