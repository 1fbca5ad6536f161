/*
 * Holds what EXT and EXTFCT declarations share: a path, an identifier and a Function object
 * carrying the parameter definitions and return type. ToKrl assembles the declaration from the
 * subclass prefix, the path, the function name and the parameter list, and GetElements lists the
 * child nodes in source order. GetReferences turns each call found in the function into an
 * identifier reference. Setting Id can turn the function's type into a fixed-length array for
 * names listed in arrayTypes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Krl2.ObjectModel
{
    internal abstract partial class ExtBase : Declaration, IMultiElementLine, IKrlExternalBase
    {
        private Id id;

        protected abstract string GetPrefix(IFormatterContext context);

        /// <summary>
        /// Path starts empty and Function is created with this node as parent, so Id can be set
        /// before any other Function is assigned.
        /// </summary>
        protected ExtBase()
        {
            Path = new ExtPath() {Value = string.Empty};
            Function = new Function() {Parent = this, Module = Module, EndColumn = 0};
        }

        public IKrlIdentifier Identifier => Id;

        /// <summary>
        /// Lazily yields one new IdReference per call the function finds in ascending scope,
        /// positioned at the call's identifier and parented to the call; nothing is yielded without
        /// a module.
        /// </summary>
        public IEnumerable<IKrlIdentifierReference> GetReferences()
        {
            if (HasModule && Function != null)
            {
                foreach (var call in Function.GetCalls(SearchScope.Ascending))
                {
                    var reference = new IdReference(call.Id.As<Id>())
                    {
                        Module = call.Module.AsModule(),
                        Line = call.Id.Line,
                        Column = call.Id.Column,
                        Parent = call.As<Call>(),
                        AccessMode = AccessMode.None
                    };

                    yield return reference;
                }
            }
        }

        IKrlFunction IKrlExternalBase.Function => Function;

        /// <summary>
        /// The path is written directly before the function name with no separator; for example
        /// prefix EXT, an empty path and name FOO start the text as EXT FOO( before the parameters
        /// and the closing bracket.
        /// </summary>
        public override string ToKrl(IFormatterContext context)
        {
            var result = new StringBuilder();
            result.Append(GetPrefix(context));
            result.Append(" ");
            result.Append(Path.Value);
            result.Append(Function.Name);
            result.Append("(");
            AppendParametersDefinitions(result, IsExtPointer());
            result.Append(")");
            AppendCommentIfExisting(result);
            return result.ToString();
        }

        protected virtual bool IsExtPointer()
        {
            return false;
        }

        /// <summary>
        /// Identifier first, then per parameter its type, its id only in the pointer form, and its
        /// modifier, then any comment.
        /// </summary>
        public virtual IEnumerable<IKrlNode> GetElements()
        {
            yield return Id;

            if (Function != null)
            {
                foreach (var parameterDefinition in Function.ParameterDefinitions)
                {
                    if (parameterDefinition.Type != null)
                        yield return parameterDefinition.Type;

                    if (IsExtPointer() && parameterDefinition.Id != null)
                        yield return parameterDefinition.Id;

                    if (parameterDefinition.Modifier != null)
                        yield return parameterDefinition.Modifier;
                }
            }

            if (CommentElement != null)
                yield return CommentElement;
        }

        /// <summary>
        /// Setting the identifier also adjusts the function type, so the value must be non-null and
        /// Function must already exist.
        /// </summary>
        public Id Id
        {
            get { return id; }
            internal set
            {
                id = value;
                AdjustTypeIfRequired(id.Name);
            }
        }

        public ExtPath Path { get; }

        internal Function Function { get; set; }

        /// <summary>
        /// Names found case-insensitively in arrayTypes wrap the current function type in an
        /// ArrayOf of the listed length, so an id named remoteread yields an array of 256 of the
        /// previous type.
        /// </summary>
        private void AdjustTypeIfRequired(string idName)
        {
            int length;
            if (arrayTypes.TryGetValue(idName, out length))
                Function.Type = new ArrayOf(Function.Type, length);
        }

        /// <summary>
        /// The plain form writes each parameter's type without its name, then for an indexed id
        /// brackets holding one comma per index after the first, so two indices give [, ]; a
        /// parameter is IN only when In is set and true, otherwise OUT.
        /// </summary>
        protected void AppendParametersDefinitions(StringBuilder builder, bool isExtPointer)
        {
            if (isExtPointer)
            {
                AppendExternalParametersDefinitions(builder);
                return;
            }

            var first = true;
            foreach (var parameterDefinition in Function.ParameterDefinitions)
            {
                if (first)
                    first = false;
                else
                    builder.Append(", ");

                builder.Append(parameterDefinition.Type.ToKrl());

                if (parameterDefinition.Id.HasIndexer())
                {
                    builder.Append("[");
                    var addComma = false;
                    foreach (var index in parameterDefinition.Id.Indices)
                    {
                        if (addComma)
                            builder.Append(", ");
                        else
                            addComma = true;
                    }

                    builder.Append("]");
                }

                if (parameterDefinition.In != null && parameterDefinition.In.Value)
                    builder.Append(" :IN");
                else
                    builder.Append(" :OUT");
            }
        }

        /// <summary>
        /// The pointer form writes type and name for each parameter, joined by commas, with the
        /// direction marker attached to the name without a space.
        /// </summary>
        private void AppendExternalParametersDefinitions(StringBuilder builder)
        {
            builder.Append(String.Join(", ", GetParametersAsString()));
        }

        private IEnumerable<string> GetParametersAsString()
        {
            foreach (var parameterDefinition in Function.ParameterDefinitions)
            {
                var builder = new StringBuilder();
                builder.Append(parameterDefinition.Type.ToKrl());
                builder.Append(" ");
                builder.Append(parameterDefinition.Id.ToKrl());

                if (parameterDefinition.In != null && parameterDefinition.In.Value)
                    builder.Append(":IN");
                else
                    builder.Append(":OUT");

                yield return builder.ToString();
            }
        }

        /// <summary>
        /// Case-insensitive table of identifier names whose function type becomes a fixed-length
        /// array, read by AdjustTypeIfRequired.
        /// </summary>
        private static readonly Dictionary<string, int> arrayTypes = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
        {
            {"REMOTEREAD", 256}
        };
    }
}
