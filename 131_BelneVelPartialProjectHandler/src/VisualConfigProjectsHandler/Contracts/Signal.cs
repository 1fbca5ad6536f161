using System;
using System.Diagnostics.Contracts;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Syritia.Fdt.Container;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil;
using BelneVel.PartialProjectHandler.Shared;

namespace BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts
{
   /// <summary>
   /// One connection endpoint. It is either read from attributes of a connection element, or built
   /// from a bare system name for group members, where the XML value is the name itself.
   /// </summary>
   public sealed class Signal
     : ParsedXElement, ISignal, IXElement
   {
      /// <summary>
      /// Splits a tail such as "Inputs12" into letters "Inputs" and number 12; the match need not
      /// start at the string's first character.
      /// </summary>
      private static readonly Regex Regex = new Regex("(?<ResourceName>[a-zA-Z]+)(?<Index>\\d+)", RegexOptions.IgnoreCase);
      private int index;
      private string resourceListName;

      internal Signal(XElement xmlSignal, IConnection<ISignal> connection)
        : base(xmlSignal)
      {
         Connection = connection;
         Initialize();
      }

      /// <summary>
      /// XmlElement is null here; FromSystemName sets it right after construction.
      /// </summary>
      private Signal(string systemName)
        : base(null)
      {
         InitializeFromSystemName(systemName);
      }

      public static Signal FromSystemName(XElement xmlElement)
      {
         return new Signal(xmlElement.Value) { XmlElement = xmlElement };
      }

      /// <summary>
      /// Parses the part after "Items#". For example "KrcIo/Items#Outputs5" gives ("Outputs", 5).
      /// The two named constants map to predefined indexes 1025 and 1026. Returns false and (null,
      /// -1) otherwise.
      /// </summary>
      public static bool GetResourceListAndIndex(string signalSystemName, out string resourceList, out int index)
      {
         resourceList = null;
         index = -1;
         var iItemsString = signalSystemName.IndexOf("Items#", StringComparison.Ordinal);

         if (iItemsString == -1)
            return false;

         var rest = signalSystemName.Substring(iItemsString + "Items#".Length);
         var match = Regex.Match(rest);
         if (match.Success)
         {
            resourceList = match.Groups["ResourceName"].Value;
            // The regex accepts any number of digits, so a value beyond Int32 range throws
            // OverflowException.
            index = Int32.Parse(match.Groups["Index"].Value);
            return true;
         }

         if (rest.Equals("ALWAYS_LOW", StringComparison.OrdinalIgnoreCase))
         {
            resourceList = PredefinedResourceList.Signal.ToString();
            index = 1026;
            return true;
         }
         if (rest.Equals("ALWAYS_HIGH", StringComparison.OrdinalIgnoreCase))
         {
            resourceList = PredefinedResourceList.Signal.ToString();
            index = 1025;
            return true;
         }
         return false;
      }

      /// <summary>
      /// Gets or sets the display name.
      /// </summary>
      /// <value>
      /// The display name.
      /// </value>
      public string DisplayName { get; set; }

      [SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods",
          Justification = "'Get' in the sense of the property defines the fact why we have this property.")]
      public string FdtDeviceName { get; private set; }

      public bool IsFdtSignal
      {
         get { return KnownAdapters.FdtAdapterName.Equals(SignalProviderSystemName); }
      }

      public bool IsKrcSignal
      {
         get { return KnownAdapters.KrcIoAdapterName.Equals(SignalProviderSystemName); }
      }

      /// <summary>
      /// Determines whether [is same] [the specified signal1].
      /// </summary>
      /// <param name="signal">The signal1.</param>
      /// <returns>
      /// Signals has the same display path and or name signal1
      /// </returns>
      public bool IsSame(ISignal signal)
      {
         // Display names are compared only when both paths are empty; otherwise the paths decide,
         // and a null signal equals only a null path.
         if (String.IsNullOrEmpty(DisplayPath))
         {
            if (String.IsNullOrEmpty(signal?.DisplayPath))
            {
               return DisplayName == signal?.DisplayName;
            }
         }
         return DisplayPath == signal?.DisplayPath;
      }

      /// <summary>
      /// Gets or sets the display path. This is the path in the display hierarchy which describes the signal.
      /// </summary>
      /// <value>
      /// The display path.
      /// </value>
      public string DisplayPath { get; set; }

      /// <summary>
      /// Gets the index of the signal.
      /// </summary>
      /// <value>
      /// The index.
      /// </value>
      [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces",
          Justification = "KRC ressource type Index type is by convention KR_INT")]
      public int Index
      {
         get { return index; }
         private set { index = value; }
      }
      /// <summary>
      /// Gets or sets a value indicating whether this instance is group signal.
      /// </summary>
      /// <value>
      ///   <c>true</c> if this instance is group; otherwise, <c>false</c>.
      /// </value>
      public bool IsGroup { get; set; }
      /// <summary>
      /// The two predefined indexes from GetResourceListAndIndex are fixed and are never
      /// renumbered.
      /// </summary>
      public bool IsPredefinedKrcSignal
      {
         get
         {
            return IsKrcSignal && (Index == 1025 || Index == 1026)
                   && ResourceListName == PredefinedResourceList.Signal.ToString();
         }
      }

      /// <summary>
      /// Gets the name of the resource list.
      /// </summary>
      /// <value>
      /// The name of the resource list.
      /// </value>
      [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores",
          Justification = "KRC ressource type Index type is by convention KR_INT")]
      public string ResourceListName
      {
         get { return resourceListName; }
         private set { resourceListName = value; }
      }
      public string SignalProviderSystemName { get; set; }
      /// <summary>
      /// Gets or sets the name of the system.
      /// </summary>
      /// <value>
      /// The name of the system.
      /// </value>
      public string SystemName { get; set; }

      /// <summary>
      /// Changes the second part of the system name and the display paths.
      /// </summary>
      /// <param name="treeNodeDtmProxy"></param>
      /// <param name="treeNodeDtmClone"></param>
      /// <returns>
      ///   <c>true</c> if the signals have been updated; otherwise, <c>false</c>.
      /// </returns>
      [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Validated by an assert")]
      public bool ReplaceFdtAdapterData(IDtmProxy treeNodeDtmProxy, IDtmProxy treeNodeDtmClone)
      {
         // Returns false before any change for non-FDT signals or a missing clone; a null proxy
         // throws below.
         if (!IsFdtSignal || treeNodeDtmClone == null)
         {
            return false;
         }
         if (treeNodeDtmProxy.Name != treeNodeDtmClone.Name)
         {
            // The attribute is written from the old cached DisplayPath. Re-parsing happens only if
            // that path contained the proxy name, so the properties can lag behind the XML.
            XmlElement.SetAttributeValue("DisplayPath", DisplayPath.Replace(treeNodeDtmProxy.Name, treeNodeDtmClone.Name));
            if (DisplayPath.Contains(treeNodeDtmProxy.Name))
            {
               Initialize();
            }
         }
         // The system name must start with the proxy's tag for a swap; every occurrence of the tag
         // is then replaced. Properties are not re-read here, so callers must call Initialize.
         if (!SystemName.StartsWith(treeNodeDtmProxy.SystemTag))
         {
            return false;
         }
         XmlElement.SetAttributeValue("SignalSystemName", SystemName.Replace(treeNodeDtmProxy.SystemTag, treeNodeDtmClone.SystemTag));
         return true;
      }

      public IConnection<ISignal> Connection { get; private set; }

      public override string ToString()
      {
         return String.IsNullOrEmpty(DisplayPath) ? DisplayName : DisplayPath;
      }
      internal static bool IsGroupSignal(string signalName)
      {
         // Group signals are marked by the "#G#" prefix in their system name.
         return signalName.StartsWith("#G#");
      }

      public void ReplaceGroupSignalId(string groupSystemName)
      {
         SystemName = groupSystemName;
         XmlElement.SetAttributeValue("SignalSystemName", SystemName);
      }

      /// <summary>
      /// Renumbers "Items#&lt;list&gt;&lt;n&gt;" and "[n]" text to newIndex. Attribute-based
      /// signals are rewritten and re-parsed; bare group members get their element value replaced.
      /// </summary>
      public void ReplaceKrcResourceListIndex(int newIndex)
      {
         if (String.IsNullOrEmpty(ResourceListName) || IsPredefinedKrcSignal)
         {
            return;
         }

         if (XmlElement.Attribute("SignalSystemName") != null)
         {
            XmlElement.SetAttributeValue("SignalSystemName", SystemName.Replace(
              $"Items#{ResourceListName}{Index}", $"Items#{ResourceListName}{newIndex}"));

            XmlElement.SetAttributeValue("DisplayName", DisplayName.Replace(
              String.Format(CultureInfo.InvariantCulture, "[{0}]", Index), 
              String.Format(CultureInfo.InvariantCulture, "[{0}]", newIndex)));
            XmlElement.SetAttributeValue("DisplayPath", DisplayPath.Replace(
              String.Format(CultureInfo.InvariantCulture, "[{0}]", Index),
              String.Format(CultureInfo.InvariantCulture, "[{0}]", newIndex)));
            Initialize();
         }
         else
         {
            var newSystemName = SystemName.Replace($"Items#{ResourceListName}{Index}",
              $"Items#{ResourceListName}{newIndex}");
            XmlElement.SetValue(newSystemName);
            InitializeFromSystemName(newSystemName);
         }
      }

      /// <summary>
      /// Unlike ReplaceKrcResourceListIndex, this takes the old index from the caller and does
      /// nothing for bare system-name elements.
      /// </summary>
      public void ReplaceXmlAttributesForGroup(int oldIndex, int newIndex)
      {
         if (XmlElement.Attribute("SignalSystemName") != null)
         {
            XmlElement.SetAttributeValue("SignalSystemName", SystemName.Replace(
              $"Items#{ResourceListName}{oldIndex}", $"Items#{ResourceListName}{newIndex}"));

            XmlElement.SetAttributeValue("DisplayName", DisplayName.Replace(
              String.Format(CultureInfo.InvariantCulture, "[{0}]", oldIndex),
              String.Format(CultureInfo.InvariantCulture, "[{0}]", newIndex)));
            XmlElement.SetAttributeValue("DisplayPath", DisplayPath.Replace(
              String.Format(CultureInfo.InvariantCulture, "[{0}]", oldIndex),
              String.Format(CultureInfo.InvariantCulture, "[{0}]", newIndex)));
            Initialize();
         }
      }

      /// <summary>
      /// The model is always updated, but the XML is written only for attribute-based signals.
      /// </summary>
      public void SetGroupDisplayName(string groupRefDisplayName)
      {
         DisplayName = groupRefDisplayName;
         if (XmlElement.Attribute("SignalSystemName") != null)
         {
            XmlElement.SetAttributeValue("DisplayName", DisplayName);
         }
      }

      /// <summary>
      /// Initializes this instance.
      /// </summary>
      protected override void Initialize()
      {
         // SignalProviderSystemName, SignalSystemName and DisplayName are required; a missing one
         // throws NullReferenceException.
         SignalProviderSystemName = XmlElement.Attribute("SignalProviderSystemName").Value;
         SystemName = XmlElement.Attribute("SignalSystemName").Value;
         DisplayName = XmlElement.Attribute("DisplayName").Value;
         DisplayPath = XmlElement.Attribute("DisplayPath") != null
                         ? XmlElement.Attribute("DisplayPath").Value
                         : DisplayName;

         if (IsFdtSignal)
         {
            // The device name is the first path segment. For example "Dev1/Slot2/In" gives "Dev1".
            FdtDeviceName = SystemName.Split('/', '\\')[0];
         }
         IsGroup = IsGroupSignal(SystemName);
         // Non-KRC, group or unparsable names get an empty list name and index -1, which makes
         // them skip renumbering.
         if (!IsKrcSignal || IsGroup || !GetResourceListAndIndex(SystemName, out resourceListName, out index))
         {
            ResourceListName = String.Empty;
            Index = -1;
         }
      }

      private void InitializeFromSystemName(string systemName)
      {
         SystemName = systemName;
         // The provider is the text before the first '/', and the display values fall back to the
         // raw name.
         SignalProviderSystemName = SystemName.Split('/')[0];
         DisplayPath = DisplayName = SystemName;
         if (!IsKrcSignal || !GetResourceListAndIndex(SystemName, out resourceListName, out index))
         {
            ResourceListName = String.Empty;
            Index = -1;
         }
      }
      /// <summary>
      /// Re-parents the connection by replacing the appropriate DTM parts.
      /// </summary>
      /// <param name="oldDtm">The old DTM.</param>
      /// <param name="newDtm">The new DTM.</param>
      /// <returns><c>true</c> if the signal has been re-parented; otherwise, <c>false</c>.</returns>
      [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods"), SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Validation is done by the own methods")]
      public bool ReParent(IDtmProxy oldDtm, IDtmProxy newDtm)
      {
         // Initialize re-reads the XML that ReplaceFdtAdapterData rewrote, so the properties match
         // the new tags.
         if (!ReplaceFdtAdapterData(oldDtm, newDtm))
         {
            return false;
         }
         Initialize();
         return true;
      }

      /// <summary>
      /// Re-parents the specified get partner.
      /// </summary>
      [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Validated by an assert")]
      public bool ReParent(Func<string, bool, bool, IDtmProxy> getPartner)
      {
         if (!IsFdtSignal) return false;

         // Get the DtmProxy using the FdtDeviceName from the first signal 
         IDtmProxy newDtm = getPartner.Invoke(FdtDeviceName, false, false);

         // in order to find the right node from tree to replace we need to define it with
         // getReferencedDtm: true function and replace it's system name and display path
         var node = getPartner.Invoke(FdtDeviceName, false, true);

         // Both lookups must succeed, and the name must start with the first partner's tag, before
         // the tag and name are swapped for the referenced node's.
         if (newDtm == null || !SystemName.StartsWith(newDtm.SystemTag) || node == null) return false;
         XmlElement.SetAttributeValue("SignalSystemName", SystemName.Replace(newDtm.SystemTag, node.SystemTag));
         XmlElement.SetAttributeValue("DisplayPath", DisplayPath.Replace(newDtm.Name, node.Name));
         Initialize();
         return true;
      }
   }
}
