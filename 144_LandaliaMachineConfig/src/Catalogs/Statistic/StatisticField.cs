using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using Landalia.MachineConfig.Model;

namespace Landalia.MachineConfig.Catalogs.Statistic
{
    /// <summary>
    /// Represents a analysed field of a machine.
    /// </summary>
    public class StatisticField
    {
        /// <summary>
        /// Keyed by the value's string form, so equal strings share one counter.
        /// </summary>
        private readonly Dictionary<string, StatisticFieldValue> values;

        /// <summary>
        /// Creates a new instance of the <see cref="StatisticField"/> class.
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="field"></param>
        public StatisticField(StatisticField parent, FieldDescriptor field)
        {
            this.Parent = parent;
            this.Field = field;

            if (this.Parent == null)
            {
                // Names follow the same scheme as FieldIdentifier: the containing type's full name
                // for roots, otherwise the parent's FullName, then the camel-cased field name.
                this.FullName = $"{Field.ContainingType.FullName}.{ToUpperCamelCase(this.Field.Name)}";
            }
            else
            {
                this.FullName = $"{Parent.FullName}.{ToUpperCamelCase(this.Field.Name)}";
            }

            this.Name = ToUpperCamelCase(this.Field.Name);
            this.values = new Dictionary<string, StatisticFieldValue>();
            this.Childs = new List<StatisticField>();
        }

        /// <summary>
        /// Gets the parent field.
        /// </summary>
        public StatisticField Parent { get; }
        
        /// <summary>
        /// Gets the analysed field of a machine.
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
        /// Gets all statistic informations about values of the field.
        /// Is never null (but might be empty).
        /// </summary>
        public IReadOnlyCollection<StatisticFieldValue> Values => this.values.Values;

        /// <summary>
        /// Gets all statistic informations about child fields.
        /// Is never null (but might be empty).
        /// </summary>
        public IList<StatisticField> Childs { get; }
        
        /// <summary>
        /// Adds statistic information from a value of a field to the instance.
        /// </summary>
        /// <param name="message">The message to extract and analyse the value of the field from.</param>
        public void AddValueFromMessage(IMessage message)
        {
            // A repeated value field is tallied as one joined string per message, not one count
            // per element.
            if (this.Field.IsList())
            {
                var list = this.Field.Accessor.GetValue(message);
                this.AddValueFromList((IEnumerable)list);
                return;
            }

            var value = this.Field.Accessor.GetValue(message);
            // A null value is tallied as "[NULL]". Any other value is tallied by its ToString
            // result.
            this.AddValue(value?.ToString() ?? "[NULL]");
        }

        /// <summary>
        /// Adds statistic information from a directly provided value.
        /// </summary>
        /// <param name="value">The value to analyse.</param>
        public void AddValue(string value)
        {
            if (value == null) value = "[NULL]";

            // The first sighting creates the entry with Count 0, and the increment below brings it
            // to 1.
            if(!this.values.TryGetValue(value, out var sFieldValue))
            {
                sFieldValue = new StatisticFieldValue(this, value);
                this.values.Add(value, sFieldValue);
            }

            sFieldValue.Count += 1;
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return $"Name: {this.FullName}, Values: {Values.Count}, Childs: {Childs.Count}";
        }

        /// <summary>
        /// For example, "max_speed" becomes "MaxSpeed" and "a__b" becomes "AB", while a leading
        /// separator is kept as it is.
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

        /// <summary>
        /// Items are quoted and comma-separated, so items a and b give "a", "b" as a single value.
        /// An empty list is tallied as "[EMPTYLIST]".
        /// </summary>
        private void AddValueFromList(IEnumerable list)
        {
            var builder = new StringBuilder();
            var any = false;

            foreach (var item in list)
            {
                if (builder.Length > 0) builder.Append(", ");
                builder.Append($"\"{item}\"");
                any = true;
            }

            if (any)
                this.AddValue(builder.ToString());
            else
                this.AddValue("[EMPTYLIST]");
        }
    }
}
