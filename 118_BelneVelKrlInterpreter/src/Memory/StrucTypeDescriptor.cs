/*
 * Describes a KRL structure type so that instances and default values can be created for it. The
 * constructor builds one prototype Structure: a built-in structure object when the declaration
 * aliases a base type, or otherwise a generic Structure typed by the declaration itself.
 * GetProtoType and GetDefaultValue each work on a fresh clone of that prototype, so callers never
 * share it. GetDefaultValue fills every declared member by its type, and resolves nested structure
 * members through the memory scope, which recurses into their own descriptors.
 */
namespace BelneVel.KrlInterpreter.Memory
{
    using BelneVel.KrlInterpreter.MotionExecution.Types;
    using BelneVel.Krl2.Contracts;
    using BelneVel.Krl2.Interfaces;
    using BelneVel.Krl2.ObjectModel;
    using System;
    using System.Diagnostics;
    using System.Linq;

    [DebuggerDisplay("{TypeName}: {protoType.ToString()}")]
    internal class StrucTypeDescriptor : ITypeDescriptor
    {
        private readonly Structure protoType;

        public StrucTypeDescriptor(IMemoryScope memoryScope, IKrlStrucDeclaration declaration)
        {
            TypeDeclaration = declaration ?? throw new ArgumentNullException(nameof(declaration));
            MemoryScope = memoryScope ?? throw new ArgumentNullException(nameof(memoryScope));

            TypeName = declaration.Name;

            // The declaration's type is read through IDataTypedItem; a base-type result means the
            // declaration is an alias such as FRAME, and any other type falls through to the
            // member-based structure.
            IKrlBaseDataType baseType = ((IDataTypedItem)declaration).Type as IKrlBaseDataType;
            if (baseType != null)
            {
                // The structure declaration is a type alias for a base type.
                this.protoType = GetProtoTypeStructureForBaseType(baseType.Type);
            }
            else
            {
                this.protoType = new Structure(new StructureTypeInfo(memoryScope, declaration));
            }
        }

        public IKrlDeclaration TypeDeclaration { get; }


        public string TypeName { get; set; }

        public object GetProtoType()
        {
            return this.protoType.Clone();
        }

        public object GetDefaultValue()
        {
            Structure defaultValue = this.protoType.Clone();
            // Only a structure built from a declaration carries member names to fill; an alias
            // prototype without type info is returned as the clone alone.
            IKrlStrucDeclaration structDecl = defaultValue.TypeInfo?.TypeDeclaration;

            if (structDecl == null)
            {
                return defaultValue;
            }

            foreach (IKrlStrucMember member in structDecl.Members)
            {
                foreach (IKrlIdentifier identifier in member.Identifiers)
                {
                    // Each identifier of a member gets its own value, so a member declaring two
                    // names of the same type produces two separate default entries.
                    defaultValue[identifier.Name] = GetDefaultValueForType(member.Type, this.MemoryScope, identifier);
                }
            }

            return defaultValue;
        }

        public IMemoryScope MemoryScope { get; }

        private static object GetDefaultValueForType(IKrlDataType dataType, IMemoryScope scope, IKrlIdentifier identifier)
        {
            IKrlBaseDataType baseDataType = dataType as IKrlBaseDataType;
            if (baseDataType != null)
            {
                return GetDefaultValueForBaseType(baseDataType.Type);
            }

            IKrlArrayType arrayDataType = dataType as IKrlArrayType;
            if (arrayDataType != null)
            {
                return CreateArray(arrayDataType, identifier);
            }
            else if (scope.TryGetType(dataType.GetName(), out ITypeDescriptor struDataType))
            {
                return struDataType.GetDefaultValue();
            }

            return null;
        }

        private static object GetDefaultValueForBaseType(BaseTypeEnum baseTypeEnum)
        {
            switch (baseTypeEnum)
            {
                case BaseTypeEnum.Bool:
                    return false;

                case BaseTypeEnum.Char:
                case BaseTypeEnum.Integer:
                    // CHAR and INT both default to the int 0, not to a char.
                    return 0;

                case BaseTypeEnum.Real:
                    return 0d;

                case BaseTypeEnum.Frame:
                    return new Frame();

                case BaseTypeEnum.Pos:
                    return new Pos();

                case BaseTypeEnum.E3Pos:
                    return new E3Pos();

                case BaseTypeEnum.E6Pos:
                    return new E6Pos();

                case BaseTypeEnum.Axis:
                    return new Axis();

                case BaseTypeEnum.E3Axis:
                    return new E3Axis();

                case BaseTypeEnum.E6Axis:
                    return new E6Axis();

                case BaseTypeEnum.CONTROLSTRUC:
                    // CONTROLSTRUC maps to the CALL_STACK declaration in the shared built-in scope
                    // rather than to the descriptor's own scope.
                    IKrlStrucDeclaration declaration = StrucDeclaration.FromName("CALL_STACK", null);
                    return new Structure(new StructureTypeInfo(BuildInTypeMemoryScope.SharedScope, declaration));
            }

            return null;
        }

        private static Structure GetProtoTypeStructureForBaseType(BaseTypeEnum baseTypeEnum)
        {
            switch (baseTypeEnum)
            {
                case BaseTypeEnum.Frame:
                    return new Frame();

                case BaseTypeEnum.Pos:
                    return new Pos();

                case BaseTypeEnum.E3Pos:
                    return new E3Pos();

                case BaseTypeEnum.E6Pos:
                    return new E6Pos();

                case BaseTypeEnum.Axis:
                    return new Axis();

                case BaseTypeEnum.E3Axis:
                    return new E3Axis();

                case BaseTypeEnum.E6Axis:
                    return new E6Axis();

                case BaseTypeEnum.CONTROLSTRUC:
                    IKrlStrucDeclaration declaration = StrucDeclaration.FromName("CALL_STACK", null);
                    return new Structure(new StructureTypeInfo(BuildInTypeMemoryScope.SharedScope, declaration));
            }

            // Base types with no structure form, such as BOOL or INT, land here, so aliasing one
            // of them makes the constructor throw.
            throw new NotSupportedException($"The data type {baseTypeEnum} is not a structure.");
        }

        private static IArray CreateArray(IKrlArrayType dataType, IKrlIdentifier identifier)
        {
            // An array member can only be given a default when its size is known.
            if (!dataType.Size.HasValue)
            {
                throw new InvalidOperationException();
            }

            // The first declared index of the identifier sets the length; an identifier with no
            // indices uses the declared size of the array type.
            int initialSize = identifier.Indices.Any() ? identifier.Indices.First() : dataType.Size.Value;

            // A single dimension is created from one length, even when the identifier lists more
            // indices.
            return new KrlArray(new int[] { initialSize });
        }
    }
}
