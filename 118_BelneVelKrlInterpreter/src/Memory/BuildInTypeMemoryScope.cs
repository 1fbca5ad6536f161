/*
 * Holds one process-wide memory scope that defines the built-in structure types: the frame,
 * position and axis types from BaseDataType, plus CALL_STACK by name. The static constructor runs
 * once per application domain. It builds the list and defines each type in a scope named
 * BuildInTypeScope.
 */
using System.Collections.Generic;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.KrlInterpreter.Memory
{
    internal static class BuildInTypeMemoryScope
    {
        static BuildInTypeMemoryScope()
        {
            BuildInStructures = new List<IKrlStrucDeclaration>
            {
                StrucDeclaration.FromType(BaseDataType.Frame),
                StrucDeclaration.FromType(BaseDataType.Pos),
                StrucDeclaration.FromType(BaseDataType.E3Pos),
                StrucDeclaration.FromType(BaseDataType.E6Pos),
                StrucDeclaration.FromType(BaseDataType.Axis),
                StrucDeclaration.FromType(BaseDataType.E3Axis),
                StrucDeclaration.FromType(BaseDataType.E6Axis),
                StrucDeclaration.FromName("CALL_STACK"),
            };

            SharedScope = new MemoryScope(null, null, "BuildInTypeScope");
            foreach (var declaration in BuildInStructures)
            {
                SharedScope.DefineType(declaration);
            }
        }

        public static List<IKrlStrucDeclaration> BuildInStructures { get; }

        public static IMemoryScope SharedScope { get; }
    }
}
