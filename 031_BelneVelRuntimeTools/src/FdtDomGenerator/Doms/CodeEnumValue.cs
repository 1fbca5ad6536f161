/*
 * One member of a generated enum: its summary, symbol and name.
 */
namespace BelneVel.RuntimeTools.FdtDomGenerator.Doms {
    public class CodeEnumValue {
        public string Summary { get; set; }

        public string Symbol { get; set; }

        public string Name { get; set; }
    }
}
