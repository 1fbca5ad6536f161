/*
 * Maps an XML namespace prefix to its namespace URI.
 */
namespace BelneVel.RuntimeTools.FdtDomGenerator.Doms {
    public class CodeNamespace {
        public string Prefix { get; set; }

        public string Schema { get; set; }
    }
}
