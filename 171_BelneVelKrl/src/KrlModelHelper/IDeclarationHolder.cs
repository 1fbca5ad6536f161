/*
 * Source of declarations, enumerated through GetDeclarations.
 */
using System.Collections.Generic;

namespace BelneVel.Krl.KrlModelHelper
{
    public interface IDeclarationHolder
    {
        IEnumerable<Declaration> GetDeclarations();
    }
}
