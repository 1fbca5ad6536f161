/*
 * Represents a chain data document whose DynDat root holds Chain elements, exposed as a typed
 * collection of ChainV9 wrappers. A file is either opened from an IFileInfo through the
 * XmlMadaFile base or created empty by CreateNew, which supplies a freshly built document. Both
 * paths end in SetupProperties, which binds the Chain collection to the root element, so Chain can
 * be used as soon as construction finishes.
 */
namespace Landalia.MachineConfig.Files.ChainData.GeneratedClasses
{
    // **************************************************************************
    // * Name:       ChainDataFile
    // **************************************************************************

    using System.Collections.Generic;
    using System.Xml.Linq;

    using Landalia.MachineConfig.Io;
    using Landalia.MachineConfig.Tools;

    public class ChainDataFileV9 : XmlMadaFile
    {
        #region private objects

        //**************************************************************************
        // private objects
        //**************************************************************************

        private XElementSequence<ChainV9> chain;

        #endregion private objects

        #region constructor

        //**************************************************************************
        // constructors
        //**************************************************************************

        /// <summary>
        /// Creates a ChainData file object based on file info, used with File.Open
        /// </summary>
        /// <param name="fileInfo">The file info to be used</param>
        public ChainDataFileV9(IFileInfo fileInfo) : base(fileInfo)
        {
            // Runs after the base constructor has set up Document, so Element is available when
            // the sequence is bound to the root.
            SetupProperties();
        }

        /// <summary>
        /// Creates a new ChainData file
        /// </summary>
        /// <returns>A newly created ChainData file</returns>
        private ChainDataFileV9(): base(CreateDocument())
        {
            // CreateDocument is static because it is evaluated as the base constructor argument,
            // before this instance exists; the private access makes CreateNew the only way to
            // build an empty file.
            SetupProperties();
        }

        #endregion constructor

        #region properties

        //**************************************************************************
        // properties
        //**************************************************************************

        public System.Collections.Generic.ICollection<ChainV9> Chain
        {
            // Returns the one sequence created in SetupProperties on every read, exposed only
            // through the ICollection interface.
            get { return chain; }
        }

        /// <summary>
        /// Reads Document.Root on each use, so it reflects the current root of the loaded or
        /// created document.
        /// </summary>
        protected XElement Element => Document.Root;

        #endregion properties

        #region static methods

        //**************************************************************************
        // static methods
        //**************************************************************************

        /// <summary>
        /// Create a new ChainData file
        /// </summary>
        /// <returns></returns>
        public static ChainDataFileV9 CreateNew()
        {
            return new ChainDataFileV9();
        }

        private static XDocument CreateDocument()
        {
            // Declares the xsi prefix for the XML Schema instance namespace on the root and points
            // noNamespaceSchemaLocation at a relative schema path, so the root element itself
            // carries no namespace.
            XNamespace xsi = "http://www.w3.org/2001/XMLSchema-instance";
            var xmlns = new XAttribute(XNamespace.Xmlns + "xsi", "http://www.w3.org/2001/XMLSchema-instance");
            var schemaLocation = new XAttribute(xsi + "noNamespaceSchemaLocation", "../../../System/Common/Schemes/ChainData.xsd");
            var dynDat = new XElement("DynDat", schemaLocation, xmlns);

            return new XDocument(dynDat);
        }

        private void SetupProperties()
        {
            // The sequence receives the root, the child name Chain, a factory that wraps each
            // XElement in a ChainV9, and a delegate that calls AddAfter on its first node to
            // insert the second node directly after it as a sibling.
            chain = new XElementSequence<ChainV9>(Element, "Chain",
                e => new ChainV9(e),
                (p, x) => p.AddAfter(x)
            );
        }

        #endregion static methods
    }
}
