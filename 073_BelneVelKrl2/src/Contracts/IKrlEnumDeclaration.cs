/*
 * Enum type declaration with a name, an enumerable of its items and a membership test by string.
 * It also carries a data type through IDataTypedItem.
 */
using System.Collections.Generic;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlEnumDeclaration : ITypeDeclaration, IDataTypedItem
    {
        IEnumerable<IKrlEnumItem> Items { get; }
        
        string Name { get; }
        
        bool Contains(string member);
    }
}
