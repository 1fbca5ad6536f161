using System;
using System.Diagnostics;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Tci.FdtConnector.XmlWrapper;

// Constants were defined because the generated code should always use the same namespace name alias.
using NamespaceConstants = Syritia.Internal.Tci.FdtConnector.XmlWrapper;

namespace Syritia.Internal.Tci.FdtConnector.XmlWrapper
{
   /// <summary>
   /// Represents a general TPF element of a domain configuration from the FDT connector schema namespace.
   /// This is a generated wrapper class.
   /// </summary>
   /// <remarks>
   /// CurrentLanguage;
   /// 
   /// Element type attribute CurrentLanguage.
   /// 
   /// SelectedEntryPoint;
   /// 
   /// Element type attribute SelectedEntryPoint.
   /// 
   /// BusCategory;
   /// 
   /// Element type attribute BusCategory.
   /// 
   /// CommServerProgId;
   /// 
   /// Element type attribute CommServer-ProgID.
   /// 
   /// ProjectRelatedPath;
   /// 
   /// Element type attribute ProjectRelatedPath.
   /// 
   /// PlcName;
   /// 
   /// Element type attribute PlcName.
   /// 
   /// PlcId;
   /// 
   /// Element type attribute PlcId.
   /// 
   /// SchemaPath;
   /// 
   /// Element type attribute SchemaPath.
   /// 
   /// DisplayNameES;
   /// 
   /// Element type attribute DisplayNameES.
   /// 
   /// SubSystemItem;
   /// </remarks>
   public class GeneralTpf : AbstractBaseElement, IGeneralTpf
   {
      #region Fields

      private string currentLanguage;
      private string selectedEntryPoint;
      private string busCategory;
      private string commServerProgId;
      private string projectRelatedPath;
      private string plcName;
      private string plcId;
      private string schemaPath;
      private string displayNameES;
      /// <summary>
      /// Only set in the XML reader constructor's fallback path, and there only for schema version
      /// 1.0, and cloned by the copy constructor; every other path leaves it null.
      /// </summary>
      private readonly ISubSystemItem subSystemItem;

      /// <summary>
      /// Used for both PlcName and PlcId when the XML lacks valid PLC attributes.
      /// </summary>
      private const string DefaultPlcName = "AutomationXplorer";
      #endregion //Fields

      #region Properties

      /// <summary>
      /// Gets or sets currentLanguage; 
      /// Element type attribute CurrentLanguage.
      /// </summary>
      public string CurrentLanguage
      {
         get
         {
            return this.currentLanguage;
         }
         set
         {
            this.currentLanguage = value;
         }
      }

      /// <summary>
      /// Gets or sets selectedEntryPoint; 
      /// Element type attribute SelectedEntryPoint.
      /// </summary>
      public string SelectedEntryPoint
      {
         get
         {
            return this.selectedEntryPoint;
         }
         set
         {
            this.selectedEntryPoint = value;
         }
      }

      /// <summary>
      /// Gets or sets busCategory; 
      /// Element type attribute BusCategory.
      /// </summary>
      public string BusCategory
      {
         get
         {
            return this.busCategory;
         }
         set
         {
            this.busCategory = value;
         }
      }

      /// <summary>
      /// Gets or sets commServerProgId; 
      /// Element type attribute CommServer-ProgID.
      /// </summary>
      public string CommServerProgId
      {
         get
         {
            return this.commServerProgId;
         }
         set
         {
            this.commServerProgId = value;
         }
      }

      /// <summary>
      /// Gets or sets projectRelatedPath; 
      /// Element type attribute ProjectRelatedPath.
      /// </summary>
      public string ProjectRelatedPath
      {
         get
         {
            return this.projectRelatedPath;
         }
         set
         {
            this.projectRelatedPath = value;
         }
      }

      /// <summary>
      /// Gets or sets plcName; 
      /// Element type attribute PlcName.
      /// </summary>
      public string PlcName
      {
         get
         {
            return this.plcName;
         }
         set
         {
            this.plcName = value;
         }
      }

      /// <summary>
      /// Gets or sets plcId; 
      /// Element type attribute PlcId.
      /// </summary>
      public string PlcId
      {
         get
         {
            return this.plcId;
         }
         set
         {
            this.plcId = value;
         }
      }

      /// <summary>
      /// Gets or sets schemaPath; 
      /// Element type attribute SchemaPath.
      /// </summary>
      public string SchemaPath
      {
         get
         {
            return this.schemaPath;
         }
         set
         {
            this.schemaPath = value;
         }
      }

      /// <summary>
      /// Gets or sets displayNameES; 
      /// Element type attribute DisplayNameES.
      /// </summary>
      public string DisplayNameES
      {
         get
         {
            return this.displayNameES;
         }
         set
         {
            this.displayNameES = value;
         }
      }

      /// <summary>
      /// Gets subSystemItem; 
      /// </summary>
      public ISubSystemItem SubSystemItem
      {
         get
         {
            return this.subSystemItem;
         }
      }
      #endregion //Properties

      #region Constructors

      /// <summary>
      /// Constructor for all required parameters.
      /// </summary>
      /// <param name="currentLanguage">Element type attribute CurrentLanguage.</param>
      /// <param name="selectedEntryPoint">Element type attribute SelectedEntryPoint.</param>
      /// <param name="busCategory">Element type attribute BusCategory.</param>
      /// <param name="commServerProgId">Element type attribute CommServer-ProgID.</param>
      /// <param name="projectRelatedPath">Element type attribute ProjectRelatedPath.</param>
      /// <param name="plcName">Element type attribute PlcName.</param>
      /// <param name="plcId">Element type attribute PlcId.</param>
      /// <param name="schemaPath">Element type attribute SchemaPath.</param>
      /// <param name="displayNameES">Element type attribute DisplayNameES.</param>
      /// <param name="resourceManager">The resource manager with all valid language resources of this dll.</param>
      public GeneralTpf(ResourceManager resourceManager, string schemaVersion, string currentLanguage, string selectedEntryPoint, string busCategory, string commServerProgId, string projectRelatedPath, string plcName, string plcId, string schemaPath, string displayNameES)
         : base(resourceManager)
      {
         this.currentLanguage = currentLanguage;
         if (this.currentLanguage == null || this.currentLanguage.Length < 1)
         {
            throw new ArgumentNullException("currentLanguage");
         }

         this.selectedEntryPoint = selectedEntryPoint;
         // A null SelectedEntryPoint becomes empty, and WriteInstanceToXml skips empty values, so
         // neither case produces the attribute.
         if (this.selectedEntryPoint == null)
         {
            this.selectedEntryPoint = String.Empty;            
         }         

         // BusCategory is required and stored only for schema "1.0"; for any other version the
         // argument is ignored and the field stays null, so the attribute is not written.
         if (schemaVersion == "1.0")
         {
            this.busCategory = busCategory;
            if (this.busCategory == null || this.busCategory.Length < 1)
            {
               throw new ArgumentNullException("busCategory");
            }
         }

         this.commServerProgId = commServerProgId;
         // Null becomes empty, and an empty value is left out when writing.
         if (this.commServerProgId == null)
         {
            this.commServerProgId = String.Empty;
         }

         this.projectRelatedPath = projectRelatedPath;
         if (this.projectRelatedPath == null || this.projectRelatedPath.Length < 1)
         {
            throw new ArgumentNullException("projectRelatedPath");
         }

         this.plcName = plcName;
         if (this.plcName == null || this.plcName.Length < 1)
         {
            TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.PlcName", TraceEventType.Error);
            throw new ArgumentNullException("plcName");
         }

         this.plcId = plcId;
         if (this.plcId == null || this.plcId.Length < 1)
         {
            TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.PlcId", TraceEventType.Error);
            throw new ArgumentNullException("plcId");
         }

         this.schemaPath = schemaPath;
         if (this.schemaPath == null || this.schemaPath.Length < 1)
         {
            TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.SchemaPath", TraceEventType.Error);
            throw new ArgumentNullException("schemaPath");
         }

         // DisplayNameES is stored only for schema "1.1"; there an empty string is allowed but
         // null is not, and for other versions the field stays null.
         if (schemaVersion == "1.1")
         {
            this.displayNameES = displayNameES;
            if (this.displayNameES == null)
            {
               TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.DisplayNameES", TraceEventType.Error);
               throw new ArgumentNullException("displayNameES");
            }
         }

      }

      /// <summary>
      /// General Schema Version 1.0 only:
      /// Constructor for all required parameters.
      /// </summary>
      /// <param name="currentLanguage">Element type attribute CurrentLanguage.</param>
      /// <param name="busCategory">Element type attribute BusCategory.</param>
      /// <param name="commServerProgId">Element type attribute CommServer-ProgID.</param>
      /// <param name="projectReleatedPath">Element type attribute ProjectRelatedPath.</param>
      /// <param name="plcName">Element type attribute PlcName.</param>
      /// <param name="plcId">Element type attribute PlcId.</param>
      /// <param name="schemaPath">Element type attribute SchemaPath.</param>
      /// <param name="displayNameES">Element type attribute DisplayNameES.</param>
      /// <param name="resoureManager">The resource manager with all valid language resources of this dll.</param>
      public GeneralTpf(ResourceManager resoureManager, string schemaVersion, string currentLanguage, string busCategory, string commServerProgId, string projectReleatedPath, string plcName, string plcId, string schemaPath, string displayNameES)
         : this(resoureManager, schemaVersion, currentLanguage, null, busCategory, commServerProgId, projectReleatedPath, plcName, plcId, schemaPath, displayNameES)
      {
      }

      /// <summary>
      /// General Schema Version 1.0 only:
      /// Constructor for only the required parameters .
      /// </summary>
      /// <param name="currentLanguage">Element type attribute CurrentLanguage.</param>
      /// <param name="busCategory">Element type attribute BusCategory.</param>
      /// <param name="projectReleatedPath">Element type attribute ProjectRelatedPath.</param>
      /// <param name="plcName">Element type attribute PlcName.</param>
      /// <param name="plcId">Element type attribute PlcId.</param>
      /// <param name="schemaPath">Element type attribute SchemaPath.</param>
      /// <param name="displayNameES">Element type attribute DisplayNameES.</param>
      /// <param name="resourceManager">The resource manager with all valid language resources of this dll.</param>
      public GeneralTpf(ResourceManager resourceManager, string schemaVersion, string currentLanguage, string busCategory, string projectReleatedPath, string plcName, string plcId, string schemaPath, string displayNameES)
         : this(resourceManager, schemaVersion, currentLanguage, null, busCategory, null, projectReleatedPath, plcName, plcId, schemaPath, displayNameES)
      {
      }

      /// <summary>
      /// Constructor using an XML reader.
      /// </summary>
      /// <param name="xmlReader">The XML reader pointed to an element of the FDT connector schema namespace.</param>
      /// <param name="resourceManager">The resource manager with all valid language resources of this dll.</param>
      public GeneralTpf(ResourceManager resourceManager, string schemaVersion, XmlReader xmlReader)
         : base(resourceManager, xmlReader)
      {
         this.currentLanguage = xmlReader.GetAttribute("CurrentLanguage");
         if (this.currentLanguage == null || this.currentLanguage.Length < 1)
         {
            throw new ArgumentNullException("currentLanguage");
         }
         this.selectedEntryPoint = xmlReader.GetAttribute("SelectedEntryPoint");
         // For "1.0" a missing BusCategory becomes empty rather than failing, so the attribute is
         // written as an empty value; this differs from the parameter constructor, which demands a
         // non-empty value.
         if (schemaVersion == "1.0")
         {
            this.busCategory = xmlReader.GetAttribute("BusCategory");
            if (this.busCategory == null)
            {
               this.busCategory = String.Empty;
            }
         }
         this.commServerProgId = xmlReader.GetAttribute("CommServer-ProgID");
         this.projectRelatedPath = xmlReader.GetAttribute("ProjectRelatedPath");
         if (this.projectRelatedPath == null || this.projectRelatedPath.Length < 1)
         {
            throw new ArgumentNullException("projectRelatedPath");
         }
         // Any failure among PlcName, PlcID and SchemaPath switches to the subsystem fallback;
         // values read before the failure stay assigned, so schemaPath may be null after it.
         try
         {
            this.plcName = xmlReader.GetAttribute("PlcName");
            if (this.plcName == null || this.plcName.Length < 1)
            {
               throw new ArgumentNullException("plcName");
            }
            // PlcID may be empty here, though the parameter constructor demands a non-empty value.
            this.plcId = xmlReader.GetAttribute("PlcID");
            if (this.plcId == null)
            {
               throw new ArgumentNullException("plcId");
            }
            this.schemaPath = xmlReader.GetAttribute("SchemaPath");
            if (this.schemaPath == null || this.schemaPath.Length < 1)
            {
               throw new ArgumentNullException("schemaPath");
            }
         }
         catch
         {
            // On the fallback path both name and id take the default name, and the subsystem
            // attributes become mandatory instead.
            this.PlcName = DefaultPlcName;
            this.PlcId = DefaultPlcName;
            string subSystemName = xmlReader.GetAttribute("SubsystemName");
            if (subSystemName == null || subSystemName.Length < 1)
            {
               throw new ArgumentNullException("subSystemName");
            }
            string subSystemId = xmlReader.GetAttribute("SubsystemID");
            if (subSystemId == null || subSystemId.Length < 1)
            {
               throw new ArgumentNullException("subSystemId");
            }
            // For schema versions other than "1.0" the subsystem attributes are checked but no
            // SubSystemItem is created.
            if (schemaVersion == "1.0")
            {
               this.subSystemItem = new NamespaceConstants.SubSystemItem(this.resourceManager, schemaVersion, subSystemName, subSystemId, null);
            }
         }

         if (schemaVersion == "1.1")
         {
            this.displayNameES = xmlReader.GetAttribute("DisplayNameES");
            if (this.displayNameES == null)
            {
               throw new ArgumentNullException("displayNameES");
            }
         }

      }

      /// <summary>
      /// Copy constructor.
      /// </summary>
      /// <param name="generalTpf">the content of this object will be copied.</param>
      public GeneralTpf(GeneralTpf generalTpf)
         : base(generalTpf)
      {
         this.currentLanguage = GetClonedString(generalTpf.CurrentLanguage);
         this.selectedEntryPoint = GetClonedString(generalTpf.SelectedEntryPoint);
         // The null checks keep a field that was never set for this schema version null in the
         // copy too, so the writer leaves out the same attributes.
         if (generalTpf.BusCategory != null)
         {
            this.busCategory = GetClonedString(generalTpf.BusCategory);
         }
         this.commServerProgId = GetClonedString(generalTpf.CommServerProgId);
         this.projectRelatedPath = GetClonedString(generalTpf.ProjectRelatedPath);
         this.plcName = GetClonedString(generalTpf.PlcName);
         this.plcId = GetClonedString(generalTpf.PlcId);
         this.schemaPath = GetClonedString(generalTpf.SchemaPath);
         if (generalTpf.DisplayNameES != null)
         {
            this.displayNameES = GetClonedString(generalTpf.DisplayNameES);
         }
         this.subSystemItem = generalTpf.SubSystemItem?.Clone() as ISubSystemItem;
      }
      #endregion //Constructors

      #region Methods

      /// <summary>
      /// Clones this object. See also copy constructor.
      /// </summary>
      /// <returns>
      /// A cloned copy of this class.
      /// </returns>
      /// <exception cref="NotSupportedException">if an unsupported subtype is encountered.</exception>
      public override object Clone()
      {
         return new GeneralTpf(this);
      }

      /// <summary>
      /// Writes this instance to a stream. The XML reader will be set to an open element position.
      /// </summary>
      /// <param name="xmlWriter">The XML writer of the current stream.</param>
      public override void WriteInstanceToXml(XmlWriter xmlWriter)
      {
         if (xmlWriter == null)
         {
            TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
            throw new ArgumentNullException("xmlWriter");
         }

         // Optional attributes are written only when set, so a read-then-write cycle reproduces
         // the fields this instance holds; SubSystemItem is never written.
         xmlWriter.WriteStartElement("General");

         // CurrentLanguage
         xmlWriter.WriteAttributeString("CurrentLanguage", this.currentLanguage);

         // SelectedEntryPoint
         if (this.selectedEntryPoint != null && this.selectedEntryPoint.Length > 0)
         {
            xmlWriter.WriteAttributeString("SelectedEntryPoint", this.selectedEntryPoint);
         }

         // ProjectRelatedPath
         xmlWriter.WriteAttributeString("ProjectRelatedPath", this.projectRelatedPath);

         // BusCategory
         if (this.busCategory != null)
         {
            xmlWriter.WriteAttributeString("BusCategory", this.busCategory);
         }

         // CommServer-ProgID
         if (this.commServerProgId != null && this.commServerProgId.Length > 0)
         {
            xmlWriter.WriteAttributeString("CommServer-ProgID", this.commServerProgId);
         }

         // PlcID
         xmlWriter.WriteAttributeString("PlcID", this.plcId);

         // PlcName
         xmlWriter.WriteAttributeString("PlcName", this.plcName);

         // SchemaPath
         xmlWriter.WriteAttributeString("SchemaPath", this.schemaPath);

         // DisplayNameES
         if (this.displayNameES != null)
         {
            xmlWriter.WriteAttributeString("DisplayNameES", this.displayNameES);
         }

         xmlWriter.WriteEndElement();
      }
      #endregion //Methods
   } //end of class definition
} //end of namespace
