using System.Collections.Generic;
using System.Linq;
using Landalia.MachineConfig.Io;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files
{
    /// <summary>
    /// The machine data parameters of a CMS machine directory (Parameters.xml):
    /// &lt;Parameters AxisCount="6"&gt;&lt;Parameter Name="..." Value="..."/&gt;...&lt;/Parameters&gt;.
    /// Parameters that carry a Value attribute are the value based ones.
    /// </summary>
    public class MadaCmsParametersXmlFile : XmlMadaFile
    {
        public MadaCmsParametersXmlFile(IFileInfo fileInfo)
            : base(fileInfo)
        {
        }

        /// <summary>
        /// 0 when the root has no AxisCount.
        /// </summary>
        public int AxisCount => this.Document.Root.GetAttributeValue("AxisCount", 0);

        public IEnumerable<MadaCmsValueBasedParameter> GetValueBasedParameters() =>
            this.Document.Root.Elements("Parameter").Where(e => e.Attribute("Value") != null).Select(e => new MadaCmsValueBasedParameter(e));
    }
}
