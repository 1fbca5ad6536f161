/*
 * Creates a VWKrlGenerator with the argument "Ilfs" at construction and exposes it through
 * KrlCodeGenerator, whose setter is private to the class.
 */
using BelneVel.VWCodeGenerator;
using BelneVel.VWCodeGenerator.Interfaces;

namespace BelneVel.DraraNor.InlineForms.Parser.Sps
{
    public class SpsCommandParser
    {
        public SpsCommandParser(ITechAccess techAccess = null)
        {
            this.KrlCodeGenerator = new VWKrlGenerator("Ilfs");
        }

        public VWKrlGenerator KrlCodeGenerator { get; private set; }

        public void ParseLine(string plcCommand)
        {
        }
    }
}
