/*
 * Factory that hands out a new KRL parser and a KRLGeneratorImplementation typed as KRLGenerator.
 */
using System.CodeDom;
using System.CodeDom.Compiler;

namespace BelneVel.KrcFileLib.Code
{
    public sealed class KRLDomProvider
    {
        public static KRLParser CreateParser()
        {
            return new KRLParser();
        }
        public static KRLGenerator CreateGenerator()
        {
            return new KRLGeneratorImplementation();
        }

    }
}
