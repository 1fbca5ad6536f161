/*
 * Looks up custom data types by name, optionally narrowed to one file. GetTypes returns a sequence
 * because a name can match more than one type, and an overload filters that sequence by
 * KnownCustomTypes kind. GetType resolves a single type.
 */
using System.Collections.Generic;
using BelneVel.Krl2.ObjectModel;
using BelneVel.Krl2.Parsing;

namespace BelneVel.Krl2.Contracts
{
  public interface IKrlTypeCache
  {
    bool Contains(string file, string name);

    bool Contains(string name);

    TypeInfo GeTypeInfo(string name);

    IEnumerable<CustomDataType> GetTypes(string name);

    IEnumerable<CustomDataType> GetTypes(string name, KnownCustomTypes type);

    CustomDataType GetType(string file, string name);

    CustomDataType GetType(string name);
  }
}
