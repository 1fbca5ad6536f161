/*
 * One property of a generated class: its summary, symbol, XML names, default, .NET type and
 * whether it is required.
 */
namespace BelneVel.RuntimeTools.FdtDomGenerator.Doms {
    public class CodeClassProperty {
        public string Summary { get; set; }

        public string Symbol { get; set; }

        public CodePropertyType Type { get; set; }

        public CodePropertyName[] Names { get; set; }

        public string DefaultValue { get; set; }

        public string DotNetType { get; set; }

        public bool Required { get; set; }
    }
}
