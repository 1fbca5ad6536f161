using System.Collections.Generic;
using System.Drawing;
using Syritia.Fdt.Container;
using System.Diagnostics.CodeAnalysis;
namespace BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts
{
   /// <summary>
   /// This class represents the content of a <see cref="ProjectTreeNode"/> that is a <see cref="Dtm"/>
   /// The structure corresponds to theconcept of the <see cref="ITreeNode"/> (see there for details)
   /// </summary>
   public class DtmTreeNode : IDtmTreeNode
   {
      /// <summary>
      /// Default constructor
      /// </summary>
      public DtmTreeNode()
      {
         // Starts with an empty child list, because Nodes has only a private setter and callers
         // add children through it.
         Nodes = new List<IDtmTreeNode>();
      }

      /// <summary>
      /// A time cache file
      /// </summary>
      public IDtmProxy DtmClone { get; set; }
      /// <summary>
      /// The original DTM
      /// </summary>
      public IDtmProxy DtmProxy { get; set; }
      /// <summary>
      /// Gets or sets the dtm proxy parameters as string.
      /// </summary>
      /// <value>
      /// The dtm proxy parameters as string.
      /// </value>
      public string DtmProxyParametersAsString { get; set; }
      /// <summary>
      /// Unique name tag of the DTM.
      /// </summary>
      /// <remarks>
      /// This is a by FDT defined mechanism to find a DTM by name
      /// </remarks>
      public string DtmSystemTag { get; set; }
      /// <summary>
      /// The icon of the DTM
      /// </summary>
      public Icon Icon { get; set; }
      /// <summary>
      /// The children DTMs
      /// </summary>
      public IList<IDtmTreeNode> Nodes { get; private set; }
      /// <summary>
      /// The name
      /// </summary>
      public string Name { get; set; }
      /// <summary>
      /// The reuse flag which tells, whether the cache file can be used instead of creating a new one
      /// </summary>
      public bool? Reuse { get; set; }
      
      /// <summary>
      /// Clones the dtm tree node (flat without children).
      /// </summary>
      public IDtmTreeNode CloneWithoutChildren()
      {
         // Reuse is not copied, so the clone starts with Reuse null whatever the source had.
         var dtmTreeNode = new DtmTreeNode();
         dtmTreeNode.DtmClone = DtmClone;
         dtmTreeNode.DtmProxy = DtmProxy;
         dtmTreeNode.DtmProxyParametersAsString = DtmProxyParametersAsString;
         dtmTreeNode.DtmSystemTag = DtmSystemTag;
         dtmTreeNode.Icon = Icon;
         dtmTreeNode.Name = Name;
         return dtmTreeNode;
      }

   }
}
