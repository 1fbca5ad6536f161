/*
 * A generated enum with its summary, symbol, name and values.
 */
namespace BelneVel.RuntimeTools.FdtDomGenerator.Doms {
    public class CodeEnum {
        public string Summary { get; set; }

        public string Symbol { get; set; }

        public string Name { get; set; }

        public CodeEnumValue[] Values { get; set; }
    }
}
