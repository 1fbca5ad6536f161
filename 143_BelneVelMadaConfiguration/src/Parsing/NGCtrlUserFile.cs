using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using BelneVel.CoreUtil.ExtensionMethods;
using ILoader = BelneVel.MadaConfiguration.Interfaces.IMadaFileLoader;

namespace BelneVel.MadaConfiguration.Parsing
{
    /// <summary>
    /// Represents the NGCtrlUser.xml file.
    /// </summary>
    public class NGCtrlUserFile : XmlMadaFile
    {
        #region Fields

        private readonly XElement element;

        private IList<GlobalParameter> globalParameters;

        private IList<Parameter> parameters;

        #endregion //Fields

        #region Initialization / Dispose

        /// <summary>
        /// Initializes a new instance of the <see cref="NGCtrlUserFile"/> class.
        /// </summary>
        /// <param name="path">The path and name of the FSC file. Pass null, if you don't have a valid one.</param>
        /// <param name="loader">The file loader.</param>
        public NGCtrlUserFile(string path, ILoader loader)
            : base(path, loader)
        {
            // Keeps the loaded root element, which CreateDocument later reuses.
            element = Document.Root;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NGCtrlUserFile"/> class.
        /// </summary>
        /// <param name="path">The path and name of the file.</param>
        /// <param name="stream">The stream, which contains the content of the file.</param>
        /// <param name="loader">The loader file, which contains child file.</param>
        public NGCtrlUserFile(string path, Stream stream, ILoader loader)
            : base(path, stream, loader)
        {
            element = Document.Root;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NGCtrlUserFile"/> class.
        /// </summary>
        /// <param name="content">The content of the file as string.</param>
        /// <param name="version">The version of the file.</param>
        internal NGCtrlUserFile(string content, VersionElement version) // Note! This is called in the unit test project. So don't change access modifier to private!
        {
            // Parse throws on content that is not well-formed XML.
            Document = XDocument.Parse(content);
            Version = version;
            element = Document.Root;
        }
        #endregion //Intialization / Dispose

        #region Properties / Methods

        /// <summary>
        /// Gets the GlobalParameters.
        /// </summary>
        /// <value>
        /// The list of global parameters.
        /// </value>
        public IList<GlobalParameter> GlobalParameters
        {
            get
            {
                if (globalParameters == null)
                {
                    globalParameters = new List<GlobalParameter>();
                    // Descendants searches the whole document, so GlobalParameter elements are
                    // found at any depth.
                    IEnumerable<XElement> globalParametersRaw = Document.Descendants("GlobalParameter");

                    foreach (XElement item in globalParametersRaw)
                    {
                        // Descendants never yields null, so this check never skips an item.
                        if (item != null)
                        {
                            GlobalParameter globalParameter = new GlobalParameter(item);
                            globalParameters.Add(globalParameter);
                        }
                    }
                }

                return globalParameters;
            }
        }

        /// <summary>
        /// Gets the Parameters.
        /// </summary>
        /// <value>
        /// The list of parameters.
        /// </value>
        public IList<Parameter> Parameters
        {
            get
            {
                // Cached after the first read; items added to this list are not written to the
                // XML.
                if (parameters == null)
                {
                    parameters = new List<Parameter>();
                    // Descendants also finds Parameter elements nested inside GlobalParameter, if
                    // the file has any.
                    IEnumerable<XElement> parameterRaw = Document.Descendants("Parameter");

                    foreach (XElement item in parameterRaw)
                    {
                        if (item != null)
                        {
                            Parameter parameter = new Parameter(item);
                            parameters.Add(parameter);
                        }
                    }
                }

                return parameters;
            }
        }

        public override XDocument CreateDocument()
        {
            // Passing a root element that already has a parent makes XDocument copy it, so the
            // live document is left untouched.
            return new XDocument(element);
        }
    }

    #endregion //Properties/Methods
}
