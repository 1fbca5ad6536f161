using System;
using System.Collections.Generic;
using System.Text;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using Landalia.MachineConfig.Model;

namespace Landalia.MachineConfig.Catalogs.Statistic
{
    /// <summary>
    /// Represents the compiled type information for a certain field within the <see cref="Machine"/> structure.
    /// </summary>
    public class FieldIdentifier
    {
        /// <summary>
        /// Creates a new instance of the <see cref="FieldIdentifier"/> class.
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="field"></param>
        /// <param name="childs"></param>
        public FieldIdentifier(FieldIdentifier parent, FieldDescriptor field, IReadOnlyList<FieldIdentifier> childs)
        {
            this.Parent = parent;
            this.Field = field;
            this.Childs = childs;

            // Root fields are prefixed by the full protobuf name of their containing type, and
            // deeper fields by the parent's FullName, for example "<type full
            // name>.Axis.MaxSpeed".
            if (this.Parent == null)
            {
                this.FullName = $"{Field.ContainingType.FullName}.{ToUpperCamelCase(this.Field.Name)}";
            }
            else
            {
                this.FullName = $"{Parent.FullName}.{ToUpperCamelCase(this.Field.Name)}";
            }

            this.Name = ToUpperCamelCase(this.Field.Name);
        }

        /// <summary>
        /// Gets the parent field identifier or <see langword="null"/> of root fields.
        /// </summary>
        public FieldIdentifier Parent { get; }
        
        /// <summary>
        /// Gets the corresponding field-descriptor.
        /// </summary>
        public FieldDescriptor Field { get; }

        /// <summary>
        /// Gets the full name of the field (starting at the root type 'Machine' and combined with all parent names till the current field).
        /// </summary>
        public string FullName { get; }
        
        /// <summary>
        /// Gets the upper camel case renamed name of the field.
        /// </summary>
        public string Name { get; }
        
        /// <summary>
        /// Gets the clr-type of the field.
        /// </summary>
        public Type Type => this.Field.GetClrType();

        /// <summary>
        /// Gets all possible direct child fields.
        /// Is empty if there are no direct child fields.
        /// </summary>
        public IReadOnlyList<FieldIdentifier> Childs { get; }

        /// <inheritdoc />
        public override string ToString()
        {
            return this.FullName;
        }

        /// <summary>
        /// Upper-cases the first character and each character after one or more '_' or ' ', and
        /// drops the separators. For example, "max_speed" becomes "MaxSpeed", "a__b" becomes "AB"
        /// and "x_" becomes "X". A leading separator is kept because it is the first character, so
        /// "_x" stays "_x". An empty name gives an empty string.
        /// </summary>
        private static string ToUpperCamelCase(string value)
        {
            var builder = new StringBuilder(value.Length);

            var addSeparatorForNextChar = false;
            var beginningOfWord = true;

            foreach (var c in value)
            {
                if (beginningOfWord)
                {
                    builder.Append(char.ToUpperInvariant(c));
                    beginningOfWord = false;
                }
                else if (c == '_' || c == ' ')
                {
                    addSeparatorForNextChar = true;
                }
                else if (addSeparatorForNextChar)
                {
                    builder.Append(char.ToUpperInvariant(c));
                    addSeparatorForNextChar = false;
                }
                else
                {
                    builder.Append(c);
                }
            }

            return builder.ToString();
        }
    }
}
