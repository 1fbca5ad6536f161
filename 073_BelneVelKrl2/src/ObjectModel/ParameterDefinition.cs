/*
 * Models one parameter in a routine signature: an identifier, an IN or OUT direction, and a data
 * type resolved on demand. The Type getter resolves the type lazily by looking the identifier name
 * up in the owning function's symbol table. It caches the result in the type field and retries
 * while the cached type is still unknown. Clone copies the direction and clones the identifier,
 * modifier and stored type onto the copy.
 */
using System;
using System.Text;
using BelneVel.Krl2.Interfaces;

using System.Diagnostics;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    [DebuggerDisplay("{" + nameof(NameOrType) + "}")]
    internal class ParameterDefinition : KrlElement, IKrlParameterDefinition, IDataTypedItem, IDataTypedItemInternal
    {
        private Id id;
        private IKrlDataType type;

        /// <summary>
        /// Starts with an empty identifier parented to this definition, so Id is non-null on a
        /// fresh instance.
        /// </summary>
        public ParameterDefinition()
        {
            this.id = new Id
            {
                Parent = this
            };
        }

        public void SetType(IKrlDataType dataType)
        {
            this.Type = dataType;
        }

        public override object Clone()
        {
            var result = new ParameterDefinition { Line = this.Line, Column = this.Column, ParsedToLine = this.ParsedToLine, EndColumn = this.EndColumn, In = this.In };
            result.Id = this.CloneProperty(result, x => x.Id);

            result.Modifier = this.CloneProperty(result, x => x.Modifier);

            result.type = this.CloneProperty(result, x => x.type);

            return result;
        }

        public virtual IKrlDataType Type
        {
            get
            {
                return this.GetDataType();
            }

            set
            {
                this.type = value;
            }
        }

        public override string ToKrl(IFormatterContext context)
        {
            var builder = new StringBuilder();
            builder.Append(this.Id.Name);
            if (this.Id.HasIndexer())
            {
                builder.Append("[");
                bool isFirst = true;
                foreach (var idx in this.Id.Indices)
                {
                    if (isFirst)
                    {
                        isFirst = false;
                    }
                    else
                    {
                        builder.Append(", ");
                    }
                }

                builder.Append("]");
            }

            // Only an explicit true writes :IN; false and null both render as :OUT.
            if (this.In != null && this.In.Value)
            {
                builder.Append(":IN");
            }
            else
            {
                builder.Append(":OUT");
            }

            AppendCommentIfExisting(builder);

            return builder.ToString();
        }

        public IKrlIdentifier Id
        {
            get => this.id;

            internal set => this.id = InternalConversionExtensions.As<Id>(value);
        }

        public bool? In { get; set; }

        public IKrlIdentifier Modifier { get; internal set; }

        public IKrlFunction Function { get; internal set; }

        /// <summary>
        /// Debugger label in the form name:modifier, or type name:modifier when the name is empty.
        /// </summary>
        private string NameOrType
        {
            get
            {
                return string.IsNullOrEmpty(this.Id?.Name) ? this.Type.GetName() + ":" + this.Modifier?.Name : this.Id.Name + ":" + this.Modifier?.Name;
            }
        }

        /// <summary>
        /// An empty name gives Unknown. Otherwise a declaration found under that name in Function's
        /// symbol table supplies the type, or else the stored type is kept, or Unknown if there is
        /// none. The result is written back, so later reads return the cache unless it is still
        /// unknown, in which case the lookup runs again.
        /// </summary>
        private IKrlDataType GetDataType()
        {
            IKrlDataType ResolveType(string typeName)
            {
                if (string.IsNullOrEmpty(typeName))
                {
                    return DataType.Unknown;
                }
                if (this.Function != null && this.Function.SymbolTable.TryGetDeclaration(typeName, out VariableDeclaration decl))
                {
                    return decl.GetDataType(typeName);
                }
                return this.type ?? DataType.Unknown;
            }

            if (this.type == null)
            {
                this.type = ResolveType(this.Id.Name);
            }
            else if (this.type.IsUnknown())
            {
                this.type = ResolveType(this.id.Name ?? this.type.GetName());
            }

            return this.type;
        }
    }
}
