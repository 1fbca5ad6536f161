/*
 * Wraps a declaration from the older Krl model, reached through a ContextId, as an
 * IKrlModelVariable. The module path, module name and config and system flags come from the
 * caller. Name, position, indices and comment are read from the ContextId on every access, while
 * the type name is computed once and cached.
 */
namespace BelneVel.SignalConnection.KrcIoAdapter.KrcVariablesAdapter
{
    using JetBrains.Annotations;
    using BelneVel.Krl;
    using BelneVel.Krl.Contexts;
    using BelneVel.SignalConnection.Common.KrcSpecific;
    using System.Collections.Generic;

    public class KrlModelVariable : IKrlModelVariable
    {
        private readonly bool isConfigVariable;
        private readonly bool isSystemVariable;
        private readonly string moduleName;
        private readonly string modulePath;
        private readonly DeclarationWithDataType typedDeclaration;
        private readonly ContextId variable;
        private string typeName;

        public KrlModelVariable(string modulePath, string moduleName, bool isConfigVariable, bool isSystemVariable, ContextId variable)
        {
            this.modulePath = modulePath;
            this.moduleName = moduleName;
            this.isConfigVariable = isConfigVariable;
            this.isSystemVariable = isSystemVariable;
            this.variable = variable;

            // Every ContextId passed in must hold a DeclarationWithDataType; any other declaration
            // makes the constructor throw InvalidCastException.
            typedDeclaration = (DeclarationWithDataType)variable.Declaration;
        }

        public string ModulePath => modulePath;

        public bool IsConfigVariable => isConfigVariable;

        public bool IsSystemVariable => isSystemVariable;

        public string ModuleName => moduleName;

        public string Name => variable.Id.Name;

        public string Comment => variable.Declaration.Comment;

        public bool IsGlobal => typedDeclaration.Global;

        public int ParsedFromLine => variable.Id.ParsedFromLine;

        public int ParsedFromColumn => variable.Id.ParsedFromColumn;

        public IList<int> ArrayIndices => variable.Id.Indices;

        /// <summary>
        /// An index list with at least one entry marks an array; ArrayIndices returns that same
        /// list.
        /// </summary>
        public bool IsArray => variable.Id.Indices.Count >= 1;

        public bool IsEnum
        {
            get
            {
                // An enum only when the declared type is a custom type of kind
                // KnownCustomTypes.Enum; base types and other custom types give false.
                var customTypeDeclaration = typedDeclaration.Type as CustomDataType;
                return customTypeDeclaration is not null &&
                       customTypeDeclaration.Type == KnownCustomTypes.Enum;
            }
        }

        /// <summary>
        /// Computed on the first read and stored in typeName for later reads.
        /// </summary>
        public string TypeName => typeName ??= GetKrlTypeName();

        private string GetKrlTypeName()
        {
            // Known base types map to fixed mixed-case names, for example Int to "Integer" and
            // FRAME to "Frame"; unlisted base types fall back to their KRL text. Custom types use
            // their declared name.
            if (typedDeclaration.Type is BaseDataType baseTypeDeclaration)
            {
                switch (baseTypeDeclaration.Type)
                {
                    case BelneVel.Krl.BaseTypeEnum.Axis: return "Axis";
                    case BelneVel.Krl.BaseTypeEnum.Bool: return "Bool";
                    case BelneVel.Krl.BaseTypeEnum.E6Axis: return "E6Axis";
                    case BelneVel.Krl.BaseTypeEnum.E3Axis: return "E3Axis";
                    case BelneVel.Krl.BaseTypeEnum.E6Pos: return "E6Pos";
                    case BelneVel.Krl.BaseTypeEnum.E3Pos: return "E3Pos";
                    case BelneVel.Krl.BaseTypeEnum.FRAME: return "Frame";
                    case BelneVel.Krl.BaseTypeEnum.POS: return "Pos";
                    case BelneVel.Krl.BaseTypeEnum.Char: return "Char";
                    case BelneVel.Krl.BaseTypeEnum.Int: return "Integer";
                    case BelneVel.Krl.BaseTypeEnum.Real: return "Real";
                    case BelneVel.Krl.BaseTypeEnum.String: return "String";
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
