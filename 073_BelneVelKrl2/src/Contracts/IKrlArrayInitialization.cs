/*
 * Contract for an array initialization declaration. It ties an array name to a settable constant
 * and an identifier reference, and can look up the matching variable declaration.
 */
using System.Collections.Generic;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlArrayInitialization : IKrlDeclaration, ICommentedItem
    {
        string ArrayName { get; }

        IKrlConstant Constant { get; set; }

        IKrlIdentifierReference IdentifierReference { get; }

        bool HasValidIndices { get; } 
        
        /// <summary>
        /// Entries are int?, so any index position may hold no value; HasValidIndices is offered as
        /// a separate check.
        /// </summary>
        IReadOnlyCollection<int?> Indices { get; }
        
        IVariableDeclaration GetArrayDeclaration();
    }
}
