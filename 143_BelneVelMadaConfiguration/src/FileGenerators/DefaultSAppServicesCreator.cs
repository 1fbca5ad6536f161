/*
 * Builds the default SAppServices XML document, for use when no existing file is available.
 * CreateDefaultXml gets the root element from the inherited CreateRootElement, using the
 * configured path and the user schema name. It then appends a Version block, a Buses block holding
 * one placeholder output, and an Operations block with the UserInterface function switched off,
 * followed by a help-text comment. CreateDocument returns the same default document. The only
 * environment-dependent value is the KRC version label, read from the injected context.
 */
namespace BelneVel.MadaConfiguration.FileGenerators
{
    using System.Xml.Linq;

    using BelneVel.MadaConfiguration.Interfaces;
    using BelneVel.MadaConfiguration.Parsing;
    using BelneVel.MadaConfiguration.Properties;

    /// <summary>
    /// Class to create the default SAppServices .xml
    /// </summary>
    public class DefaultSAppServicesCreator : XmlMadaFile, IDefaultXmlCreator
    {
        /// <summary>
        /// Element name of the single function listed under Operations.
        /// </summary>
        private const string UserInterfaceNode = "UserInterface";

        private readonly IEnvironmentContext environmentContext;

        public override XDocument CreateDocument()
        {
            return this.CreateDefaultXml();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DefaultSAppServicesCreator"/> class.
        /// </summary>
        /// <param name="environmentContext">The environment context.</param>
        public DefaultSAppServicesCreator(IEnvironmentContext environmentContext)
        {
            this.environmentContext = environmentContext;
        }

        private string GetKrcVersion()
        {
            // Gives a label such as "LANDALIA V8.6" when KrcVersion is 8.6; only Major and Minor
            // are used.
            return "LANDALIA V" + this.environmentContext.KrcVersion.Major + "." + this.environmentContext.KrcVersion.Minor;
        }

        private XElement GetOperations()
        {
            // The UserInterface function starts out deactivated.
            var userInterfaceNode = new XElement(UserInterfaceNode, new XAttribute("activated", "off"));

            var operationsNode = new XElement("Operations", userInterfaceNode);

            // AddBeforeSelf throws on a node without a parent, so this has to come after
            // userInterfaceNode is placed inside operationsNode.
            userInterfaceNode.AddBeforeSelf(new XComment("This function occupies 9 bytes of output data."));

            return operationsNode;
        }

        private XElement GetUserBus()
        {
            // Driver and bus are literal placeholder names, and the byte offset starts at 0.
            var outputNode = new XElement("Output", new XAttribute("driver", "DriverName"), new XAttribute("bus", "BusName"), new XAttribute("byteOffset", "0"));

            return new XElement("UserBus", outputNode);
        }

        private XElement GetVersion()
        {
            // Info carries the label built by GetKrcVersion, for example "LANDALIA V8.6".
            var infoNode = new XElement("Info", new XAttribute("Version", this.GetKrcVersion()));

            // The schema version is fixed at 100, independent of the controller version.
            var versionNode = new XElement(
                "Schema",
                new XAttribute(
                    "Version",
                    100));

            // The Label attribute is written empty.
            return new XElement("Version", new XAttribute("Label", string.Empty), infoNode, versionNode);
        }

        /// <summary>
        /// Creates a new default SApp Services file
        /// </summary>
        /// <returns>A default SApp Services file XDocument</returns>
        public XDocument CreateDefaultXml()
        {
            var rootElement = this.CreateRootElement("SAppServices", new FilePathProvider().GetPath(ConfigFiles.SAppServices), "SAppServicesUser.xsd");

            var operations = this.GetOperations();

            var userBus = this.GetBuses();

            // The order of these Add calls fixes the child order: Version, then Buses, then
            // Operations.
            rootElement.Add(this.GetVersion());
            rootElement.Add(userBus);
            rootElement.Add(operations);

            // AddAfterSelf needs a parent, so the help comment can only be attached after
            // operations has been added to rootElement; it ends up as the last child.
            operations.AddAfterSelf(new XComment(Resources.SAppServicesHelpText));
            // The declaration states version 1.0 and UTF-8, and leaves out the standalone
            // attribute.
            return
                new XDocument(
                    new XDeclaration("1.0", "utf-8", null),
                    rootElement);
        }

        private XElement GetBuses()
        {
            return new XElement("Buses", this.GetUserBus());
        }
    }
}
