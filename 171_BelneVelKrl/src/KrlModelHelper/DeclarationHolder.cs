/*
 * Adapts a single Declaration to IDeclarationHolder. GetDeclarations returns a new one-item list
 * that holds it, and holds null if null was given.
 */
using System.Collections.Generic;
using BelneVel.Krl.Parsing.ModelTransformer;

namespace BelneVel.Krl.KrlModelHelper
{
    public class DeclarationHolder : IDeclarationHolder
    {
        private readonly Declaration decl;

        public DeclarationHolder( Declaration decl )
        {
            this.decl = decl;
        }

        public IEnumerable<Declaration> GetDeclarations()
        {
            return new List<Declaration>
            {
                decl
            };
        }
    }
}
