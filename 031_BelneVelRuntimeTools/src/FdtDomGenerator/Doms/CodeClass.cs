/*
 * One generated class: its root flag, doc summary, code symbol, source name and properties.
 */
namespace BelneVel.RuntimeTools.FdtDomGenerator.Doms {
    public class CodeClass {
        public bool IsRoot { get; set; }

        public string Summary { get; set; }

        public string Symbol { get; set; }

        public string Name { get; set; }

        public CodeClassProperty[] Properties { get; set; }
    }
}
