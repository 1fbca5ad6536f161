/*
 * Holds the attributes and child elements shared by submodule items and reads them for a derived
 * class's ReadXml. ReadAttribute and ReadElement handle their own names and pass unknown ones on
 * to AnySubmoduleItemBase, returning its result. A false return therefore means no level of the
 * hierarchy accepted the name. Each optional numeric or boolean attribute has a companion
 * Specified flag set alongside it, which separates an absent attribute from one written as zero or
 * false. GetIoData exposes the IOData child through the base-class contract.
 */
using System;
using System.Xml;

using JetBrains.Annotations;

using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Data;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;


namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
   [PublicAPI]
   public abstract class SubmoduleItemBase : AnySubmoduleItemBase, ISubmoduleItemBase
   {
      #region Methods

      public override IIoData GetIoData()
      {
         return IoData;
      }

      protected override bool ReadAttribute(XmlReader reader, string attributeName)
      {
         // Matches on the reader's current attribute name; the derived ReadXml calls this while
         // positioned on that attribute.
         switch (reader.Name)
         {
            case "API":
               Api = SerializerHelper.ReadContentAsUInt(reader);
               ApiSpecified = true;
               return true;
            case "MayIssueProcessAlarm":
               MayIssueProcessAlarm = reader.ReadContentAsBoolean();
               MayIssueProcessAlarmSpecified = true;
               return true;
            case "PROFIsafeSupported":
               PROFIsafeSupported = reader.ReadContentAsBoolean();
               PROFIsafeSupportedSpecified = true;
               return true;
            case "SubsysModuleDirIndex":
               SubsysModuleDirIndex = SerializerHelper.ReadContentAsUShort(reader);
               SubsysModuleDirIndexSpecified = true;
               return true;
            // No Specified flag here: on a new item the string stays null when the attribute is
            // absent.
            case "SupportedSubstitutionModes":
               SupportedSubstitutionModes = string.Intern(reader.ReadContentAsString());
               return true;
            case "Max_iParameterSize":
               MaxiParameterSize = SerializerHelper.ReadContentAsUInt(reader);
               MaxiParameterSizeSpecified = true;
               return true;
            case "Writeable_IM_Records":
               // Range<int>.ParseList turns the interned attribute text into a single Range<int>.
               // There is no Specified flag, so null on a new item means absent.
               WriteableIMRecords = Range<int>.ParseList(string.Intern(reader.ReadContentAsString()));
               return true;
            default:
               return base.ReadAttribute(reader, attributeName);
         }
      }

      protected override bool ReadElement(XmlReader reader, string elementName)
      {
         switch (elementName)
         {
            // Each child element builds a fresh object and lets it consume its own subtree. A
            // repeated element replaces the earlier one.
            case "ModuleInfo":
               ModuleInfo = new ModuleInfo();
               ModuleInfo.ReadXml(reader);
               // The name reference from ModuleInfo fills TextId only when none was given. A
               // TextId attribute, read before any child, therefore takes precedence.
               if (ModuleInfo != null && ModuleInfo.Name != null && String.IsNullOrEmpty(TextId))
               {
                  TextId = ModuleInfo.Name.TextId;
               }
               return true;
            case "IOData":
               IoData = new IoData();
               IoData.ReadXml(reader);
               return true;
            case "Graphics":
               Graphics = new Graphics();
               Graphics.ReadXml(reader);
               return true;
            case "IsochroneMode":
               IsochroneMode = new IsochroneMode();
               IsochroneMode.ReadXml(reader);
               return true;
            case "SlotCluster":
               SlotCluster = new SlotCluster();
               SlotCluster.ReadXml(reader);
               return true;
            case "PROFIenergy":
               ProfiEnergy = new PROFIEnergy();
               ProfiEnergy.ReadXml(reader);
               return true;
            default:
               return base.ReadElement(reader, elementName);
         }
      }

      #endregion Methods

      #region Public properties

      public uint Api { get; set; }

      public bool ApiSpecified { get; set; }

      public Graphics Graphics { get; set; }

      /// <summary>
      /// Typed as IIoData, so GetIoData returns the parsed IoData, or null when no IOData element
      /// was read into a new item.
      /// </summary>
      public IIoData IoData { get; set; }

      public IsochroneMode IsochroneMode { get; set; }

      public uint MaxiParameterSize { get; set; }

      public bool MaxiParameterSizeSpecified { get; set; }

      public IModuleInfo ModuleInfo { get; set; }

      /// <summary>
      /// Private setter, so only ReadAttribute fills this and its Specified flag.
      /// </summary>
      [PublicAPI]
      public bool MayIssueProcessAlarm { get; private set; }

      [PublicAPI]
      public bool MayIssueProcessAlarmSpecified { get; private set; }

      public bool PROFIsafeSupported { get; set; }

      public bool PROFIsafeSupportedSpecified { get; set; }

      public PROFIEnergy ProfiEnergy { get; set; }

      public SlotCluster SlotCluster { get; set; }

      public ushort SubsysModuleDirIndex { get; set; }

      public bool SubsysModuleDirIndexSpecified { get; set; }

      public string SupportedSubstitutionModes { get; set; }

      public Range<int> WriteableIMRecords { get; set; }
      #endregion
   }
}
