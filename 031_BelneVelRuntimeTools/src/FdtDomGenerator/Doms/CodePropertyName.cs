/*
 * One XML name a property can bind to, with that name's namespace, XSD data type, .NET type and
 * constraints.
 */
using BelneVel.RuntimeTools.FdtDomGenerator.Constraints;

namespace BelneVel.RuntimeTools.FdtDomGenerator.Doms {
    public class CodePropertyName {
        public string Name { get; set; }

        public string Namespace { get; set; }

        public string DataType { get; set; }

        public string DotNetType { get; set; }

        public Constraint[] Constraints { get; set; }
    }
}
