/*
 * Represents a chain data document whose DynDat root holds Chain elements, exposed to callers as a
 * typed collection. A file is either opened from an IFileInfo through the XmlMadaFile base or
 * created empty by CreateNew, which supplies a freshly built document. Both paths end in
 * SetupProperties, which binds the Chain collection to the root element, so Chain can be used
 * right after construction.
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

    public class ChainDataFile : XmlMadaFile
    {
        #region private objects

        //**************************************************************************
        // private objects
        //**************************************************************************

        private XElementSequence<Chain> chain;

        #endregion private objects

        #region constructor

        //**************************************************************************
        // constructors
        //**************************************************************************

        /// <summary>
        /// Creates a ChainData file object based on file info, used with File.Open
        /// </summary>
        /// <param name="fileInfo">The file info to be used</param>
        public ChainDataFile(IFileInfo fileInfo) : base(fileInfo)
        {
            // Runs after the base constructor has set up Document, so Element is available when
            // the sequence is bound to the root.
            SetupProperties();
        }

        /// <summary>
        /// Creates a new ChainData file
        /// </summary>
        /// <returns>A newly created ChainData file</returns>
        private ChainDataFile(): base(CreateDocument())
        {
            // CreateDocument is static because it runs as the base constructor argument, before
            // this instance exists; the private access leaves CreateNew as the only way to build
            // an empty file.
            SetupProperties();
        }

        #endregion constructor

        #region properties

        //**************************************************************************
        // properties
        //**************************************************************************

        public System.Collections.Generic.ICollection<Chain> Chain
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
        public static ChainDataFile CreateNew()
        {
            return new ChainDataFile();
        }

        private static XDocument CreateDocument()
        {
            // Declares the xsi prefix for the XML Schema instance namespace on the root and points
            // noNamespaceSchemaLocation at a relative schema path, leaving the root element itself
            // without a namespace.
            XNamespace xsi = "http://www.w3.org/2001/XMLSchema-instance";
            var xmlns = new XAttribute(XNamespace.Xmlns + "xsi", "http://www.w3.org/2001/XMLSchema-instance");
            var schemaLocation = new XAttribute(xsi + "noNamespaceSchemaLocation", "../../../System/Common/Schemes/ChainData.xsd");
            var dynDat = new XElement("DynDat", schemaLocation, xmlns);

            return new XDocument(dynDat);
        }

        private void SetupProperties()
        {
            // The sequence receives the root, the child name Chain, a factory that wraps each
            // XElement in a Chain, and a delegate that calls AddAfter on its first node to place
            // the second node directly after it as a sibling.
            chain = new XElementSequence<Chain>(Element, "Chain",
                e => new Chain(e),
                (p, x) => p.AddAfter(x)
            );
        }

        #endregion static methods
    }
}
