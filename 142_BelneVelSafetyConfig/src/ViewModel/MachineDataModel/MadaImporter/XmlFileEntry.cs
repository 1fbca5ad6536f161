using System.Collections.Generic;
using System.Text.RegularExpressions;

using BelneVel.CoreUtil.Attributes;
using BelneVel.SafetyConfig.ViewModel.Interfaces;

namespace BelneVel.SafetyConfig.ViewModel.MachineDataModel.MadaImporter
{/// <summary>
 /// Special mada entry class for xml files.
 /// </summary>
 internal class XmlFileEntry : DatFileEntry
 {
   /// <summary>
   /// Initializes a new instance of the <see cref="XmlFileEntry" /> class.
   /// </summary>
   /// <param name="dataPath">Data path.</param>
   /// <param name="valueData">Value data.</param>
   /// <param name="root">Root.</param>
   [ExcludeFromAutomaticTest]
   public XmlFileEntry(string dataPath, IInternalValueData valueData, XmlFileEntry root)
     : base(dataPath, valueData)
   {
     // A null root marks a top-level entry. A sub param's resolved Value is substituted into its
     // root's placeholders. When Expression is set, it must define a group named "value", and only
     // that group's text is used.
     this.Root = root;
   }

   /// <summary>
   /// Gets or sets the expression.
   /// </summary>
   /// <value>Expression.</value>
   public Regex Expression { get; set; }

   /// <summary>
   /// Gets a value indicating whether this instance is sub param.
   /// </summary>
   /// <value>Whether it is a sub param.</value>
   public bool IsSubParam
   {
     get { return this.Root != null; }
   }

   /// <summary>
   /// Gets the root.
   /// </summary>
   /// <value>Root entry.</value>
   public XmlFileEntry Root { get; }

   /// <summary>
   /// Gets or sets the sub params.
   /// </summary>
   /// <value>Sub params.</value>
   public IList<XmlFileEntry> SubParams { get; set; }

   /// <summary>
   /// Gets or sets the value.
   /// </summary>
   /// <value>Value.</value>
   public string Value { get; set; }
 }
}
