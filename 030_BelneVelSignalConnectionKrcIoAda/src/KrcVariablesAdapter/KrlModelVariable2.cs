/*
 * Adapts an identifier declaration from the Krl2 object model to IKrlModelVariable, and
 * KrlModelProvider2 creates one for each typed declaration of a module. The module data and the
 * config and system flags come from the caller. Everything else is read from the declaration on
 * each access, and the type name is cached after first use.
 */
namespace BelneVel.SignalConnection.KrcIoAdapter.KrcVariablesAdapter
{
    using JetBrains.Annotations;
    using BelneVel.Krl2.Contracts;
    using BelneVel.Krl2.Interfaces;
    using BelneVel.Krl2.ObjectModel;
    using BelneVel.SignalConnection.Common.KrcSpecific;
    using System.Collections.Generic;

    public class KrlModelVariable2 : IKrlModelVariable
    {
        private readonly bool isConfigVariable;
        private readonly bool isSystemVariable;
        private readonly string moduleName;
        private readonly string modulePath;
        private readonly IKrlDeclarationWithDataType typedDeclaration;
        private readonly IIdentifierDeclaration variable;
        private string typeName;

        public KrlModelVariable2(string modulePath, string moduleName, bool isConfigVariable, bool isSystemVariable, IIdentifierDeclaration variable)
        {
            this.modulePath = modulePath;
            this.moduleName = moduleName;
            this.isConfigVariable = isConfigVariable;
            this.isSystemVariable = isSystemVariable;
            this.variable = variable;

            // The same object is viewed through its typed-declaration interface. GetVariables
            // passes only declarations that implement both interfaces; any other argument makes
            // this cast throw InvalidCastException.
            typedDeclaration = (IKrlDeclarationWithDataType)variable;
        }

        public string ModulePath => modulePath;

        public bool IsConfigVariable => isConfigVariable;

        public bool IsSystemVariable => isSystemVariable;

        public string ModuleName => moduleName;

        public string Name => variable.Identifier.Name;

        public string Comment => variable.Comment;

        public bool IsGlobal => typedDeclaration.Global;

        public int ParsedFromLine => variable.Line;

        public int ParsedFromColumn => variable.Column;

        public IList<int> ArrayIndices
        {
            get
            {
                // Without an indexer a new empty array is returned, so callers always get a
                // non-null list; being an array, it throws NotSupportedException on Add.
                if (!variable.Identifier.HasIndexer())
                {
                    return new int[0];
                }
                return variable.Identifier.Indices;
            }
        }

        /// <summary>
        /// Relies on HasIndexer in the same way as ArrayIndices, so the two properties always
        /// agree.
        /// </summary>
        public bool IsArray => variable.Identifier.HasIndexer();

        public bool IsEnum
        {
            get
            {
                var customTypeDeclaration = typedDeclaration.Type as CustomDataType;
                // Enum detection is delegated to IsEnum() on the custom type; base types always
                // give false.
                return customTypeDeclaration is not null && customTypeDeclaration.IsEnum();
            }
        }

        public string TypeName => typeName ??= GetKrlTypeName();

        private string GetKrlTypeName()
        {
            // Base types map to fixed names such as "Integer" for Int. Names like "E6Pos" match
            // the keys of KrlSupportedStructures because that lookup ignores case.
            if (typedDeclaration.Type is BaseDataType baseTypeDeclaration)
            {
                switch (baseTypeDeclaration.Type)
                {
                    case BaseTypeEnum.Axis: return "Axis";
                    case BaseTypeEnum.Bool: return "Bool";
                    case BaseTypeEnum.E6Axis: return "E6Axis";
                    case BaseTypeEnum.E3Axis: return "E3Axis";
                    case BaseTypeEnum.E6Pos: return "E6Pos";
                    case BaseTypeEnum.E3Pos: return "E3Pos";
                    case BaseTypeEnum.FRAME: return "Frame";
                    case BaseTypeEnum.POS: return "Pos";
                    case BaseTypeEnum.Char: return "Char";
                    case BaseTypeEnum.Int: return "Integer";
                    case BaseTypeEnum.Real: return "Real";
                    case BaseTypeEnum.String: return "String";
                    default:
                        return typedDeclaration.Type.ToKrl();
                }
            }

            if (typedDeclaration.Type is CustomDataType customTypeDeclaration)
            {
                return customTypeDeclaration.Name;
            }

            return typedDeclaration.Type.ToKrl(); // not good but better than throwing an exception
        }
    }
}
