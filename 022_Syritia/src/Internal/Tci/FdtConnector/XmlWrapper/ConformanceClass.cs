/*
 * Models the ConformanceClass element of a TCI file: a required class name and its list of
 * optional features. It can be built from values, read from an XmlReader standing on the element,
 * or deep-copied through Clone. WriteInstanceToXml writes it back in the same shape the reader
 * constructor consumes, and ConformanceClassType maps the name onto ConformanceClassEnumT.
 */
namespace Syritia.Internal.Tci.FdtConnector.XmlWrapper
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Resources;
    using System.Xml;
    using Syritia.Fdt.Container;
    using Syritia.Tci.FdtConnector.XmlWrapper;

    /// <summary>
    /// The ConformanceClass element: the class name ("C1", "C2", "C3") and its optional features.
    /// </summary>
    public class ConformanceClass : AbstractBaseElement, IConformanceClass
    {
        private readonly string name;
        private readonly IList<IOptionalFeature> optionalFeatures;

        public string Name
        {
            get { return this.name; }
        }

        public ConformanceClassEnumT ConformanceClassType
        {
            get
            {
                // The match is exact and case-sensitive: "C1" gives ClassA, "C2" gives ClassB, and
                // every other name, including "C3" and "c1", gives TciCommunication.
                switch (this.name)
                {
                    case "C1":
                        return ConformanceClassEnumT.ClassA;
                    case "C2":
                        return ConformanceClassEnumT.ClassB;
                    default:
                        return ConformanceClassEnumT.TciCommunication;
                }
            }
        }

        public IList<IOptionalFeature> OptionalFeatures
        {
            get { return this.optionalFeatures; }
        }

        /// <summary>
        /// Starts with an empty, writable feature list that callers can add to through
        /// OptionalFeatures.
        /// </summary>
        public ConformanceClass(ResourceManager resourceManager, string name)
            : this(resourceManager, name, new List<IOptionalFeature>(2))
        {
        }

        public ConformanceClass(ResourceManager resourceManager, string name, IList<IOptionalFeature> optionalFeatures)
            : base(resourceManager)
        {
            this.name = name;
            if (string.IsNullOrEmpty(this.name))
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.Name", TraceEventType.Error);
                throw new ArgumentNullException("name");
            }

            // The caller's list is stored by reference, so changes the caller later makes to it
            // show up in this object and in its written XML.
            this.optionalFeatures = optionalFeatures;
            if (this.optionalFeatures == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.OptionalFeatures", TraceEventType.Error);
                throw new ArgumentNullException("optionalFeatures");
            }
        }

        /// <summary>
        /// Reads the Name attribute and the OptionalFeature children of the element the reader stands on.
        /// </summary>
        public ConformanceClass(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            this.optionalFeatures = new List<IOptionalFeature>(2);
            this.name = xmlReader.GetAttribute("Name");
            if (string.IsNullOrEmpty(this.name))
            {
                throw new ArgumentNullException("name");
            }

            // The subtree reader covers only this element and its descendants. The check matches
            // OptionalFeature elements at any depth below it, and an element with no such children
            // leaves the list empty.
            XmlReader subTreeReader = xmlReader.ReadSubtree();
            while (subTreeReader.Read())
            {
                if (subTreeReader.NodeType == XmlNodeType.Element && subTreeReader.LocalName == "OptionalFeature")
                {
                    this.optionalFeatures.Add(new OptionalFeature(this.resourceManager, subTreeReader));
                }
            }

            // Closing the subtree reader leaves the outer reader at the end of this element, so
            // the caller carries on with what follows it.
            subTreeReader.Close();
        }

        public ConformanceClass(ConformanceClass conformanceClass)
            : base(conformanceClass)
        {
            this.name = GetClonedString(conformanceClass.Name);
            // Deep copy: each feature is cloned, so edits to the copy's features do not reach the
            // original. A feature whose clone is not an IOptionalFeature is added as null.
            this.optionalFeatures = new List<IOptionalFeature>(conformanceClass.OptionalFeatures.Count);
            foreach (IOptionalFeature optionalFeature in conformanceClass.OptionalFeatures)
            {
                this.optionalFeatures.Add(optionalFeature.Clone() as IOptionalFeature);
            }
        }

        public override object Clone()
        {
            return new ConformanceClass(this);
        }

        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }

            // The features are written in list order after the Name attribute, which is the layout
            // the reader constructor expects.
            xmlWriter.WriteStartElement("ConformanceClass");
            xmlWriter.WriteAttributeString("Name", this.name);
            foreach (IOptionalFeature optionalFeature in this.optionalFeatures)
            {
                optionalFeature.WriteInstanceToXml(xmlWriter);
            }

            xmlWriter.WriteEndElement();
        }
    }
}
