using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.CtrlFile
{
    /// <summary>
    /// Represents the element <c>Controller</c> in <c>ctrlname.xml</c>.
    /// Is corresponding to the following element type: "Controller"
    /// </summary>
    public class Controller
    {
        /// <summary>
        /// Wraps the live element; reads and writes go straight to it.
        /// </summary>
        private readonly XElement element;

        public Controller(XElement element) => this.element = element;

        /// <summary>
        /// Gets or sets the value of attribute <c>Controller/@ID</c>.
        /// </summary>
        public int ID
        {
            // Read through GetAttributeValue<int> with no default value given.
            get => element.GetAttributeValue<int>("ID");
            set => element.SetAttributeValue("ID", value);
        }

        public XElement ToXElement()
        {
            // Returns the wrapped instance itself, not a copy.
            return element;
        }
    }
}
