/*
 * Holds a parsed declaration, its module path, and whether and in which function it was declared.
 */
using BelneVel.Krl;

namespace BelneVel.Krl.Contexts
{
    public class ContextDeclaration
    {
        public ContextDeclaration(){ }
        public Declaration Declaration { get; set; }
        public bool FromFunction { get; set; }
        public string FunctionName { get; set; }
        public string ModulePath { get; set; }
    }
}
