/*
 * Root of the code model built from one schema, holding its summary, symbol, name, classes, enums
 * and prefix mappings.
 */
namespace BelneVel.RuntimeTools.FdtDomGenerator.Doms {
    public class CodeDom {
        public string Summary { get; set; }

        public string Symbol { get; set; }

        public string Name { get; set; }

        public CodeEnum[] Enums { get; set; }

        public CodeClass[] Classes { get; set; }

        public CodeNamespace[] Namespaces { get; set; }
    }
}
