/*
 * Builds a value-frequency statistic over many MachineVariant messages. Each Add walks one variant
 * by reflection through Process. Process records plain values on StatisticField nodes and recurses
 * into sub-messages and list elements. GetField creates or reuses those nodes through fieldsCache,
 * so counts from all variants and list entries merge into one tree rooted in fields. valueFields
 * is computed once per instance and decides which descriptors are counted as values instead of
 * being descended into.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using Landalia.MachineConfig.Model;

namespace Landalia.MachineConfig.Catalogs.Statistic
{
    /// <summary>
    /// Represents a statistic for a collection of <see cref="MachineVariant"/> instances.
    /// </summary>
    public class MachineVariantStatistic
    {
        /// <summary>
        /// Keyed by the path built in GetField, so each path maps to one node shared by all added
        /// variants.
        /// </summary>
        private readonly Dictionary<string, StatisticField> fieldsCache;
        private readonly List<StatisticField> fields;
        /// <summary>
        /// Descriptor full names of the fields that are recorded as values rather than traversed.
        /// </summary>
        private readonly ICollection<string> valueFields;

        /// <summary>
        /// Creates a new instance of the <see cref="MachineVariantStatistic"/> class.
        /// </summary>
        public MachineVariantStatistic()
        {
            this.fieldsCache = new Dictionary<string, StatisticField>();
            this.fields = new List<StatisticField>();
            this.valueFields = SetupValueFields();
        }

        /// <summary>
        /// Gets the total count of analysed machine variants.
        /// </summary>
        public int Count { get; private set; }

        /// <summary>
        /// Gets the analysed machine properties or fields.
        /// </summary>
        public IReadOnlyCollection<StatisticField> Fields => this.fields;

        /// <summary>
        /// Adds and analysis machine variant.
        /// </summary>
        /// <param name="machineVariant"></param>
        public void Add(MachineVariant machineVariant)
        {
            this.Count++;
            this.Process(machineVariant, null, false);
        }

        private static ICollection<string> SetupValueFields()
        {
            var result = new HashSet<string>();
            // A non-dictionary field qualifies if it is not a message. A message field qualifies
            // only if its type has more than one usage under MachineVariant and all of that type's
            // fields are non-list, non-dictionary and non-message; such a message is then counted
            // by its ToString text as one value.
            var usages = 
                from d in MachineVariant.Descriptor.GetDescendantFields()
                where !d.IsDictionary() && (d.IsMessage() ? d.MessageType.GetUsages(MachineVariant.Descriptor).Count() > 1 && d.MessageType.Fields.InDeclarationOrder().All(f => !f.IsList() && !f.IsDictionary() && !f.IsMessage()) : true)
                select d.FullName;

            foreach (var usage in usages)
            {
                result.Add(usage);
            }

            return result;
        }

        private bool IsValueField(FieldDescriptor fieldDescriptor)
        {
            return this.valueFields.Contains(fieldDescriptor.FullName);
        }

        private void Process(IMessage message, StatisticField parent, bool parentIsNull)
        {
            var childFields = new List<FieldDescriptor>();
            foreach (var fieldDescriptor in message.Descriptor.Fields.InDeclarationOrder())
            {
                if (fieldDescriptor.IsDictionary()) // dictionary are not supported yet
                {
                    continue;
                }

                if (this.IsValueField(fieldDescriptor))
                {
                    // Under a placeholder for a missing sub-message the field is counted as
                    // [PARENT=NULL], so a variant still contributes a value for that field.
                    if (parentIsNull)
                        this.GetField(parent, fieldDescriptor).AddValue("[PARENT=NULL]");
                    else
                        this.GetField(parent, fieldDescriptor).AddValueFromMessage(message);

                    continue;
                }

                childFields.Add(fieldDescriptor);
            }

            // Sub-fields are traversed only after all value fields of this message have been
            // recorded.
            foreach (var childField in childFields)
            {
                if (childField.IsList())
                {
                    // Every element is processed under the one node of the list field, so the
                    // values of all elements pool together; elements are cast to IMessage.
                    foreach (IMessage msg in (IEnumerable)childField.Accessor.GetValue(message))
                    {
                        this.Process(msg, this.GetField(parent, childField), false);
                    }

                    continue;
                }

                var field = this.GetField(parent, childField);

                var subMessage = (IMessage)childField.Accessor.GetValue(message);
                if (subMessage != null)
                {
                    this.Process(subMessage, field, false);
                }
                else
                {
                    // A missing sub-message is replaced by a fresh default instance of its CLR
                    // type and traversed with parentIsNull set, so its value fields still appear
                    // in the tree with the marker value.
                    this.Process((IMessage)Activator.CreateInstance(childField.MessageType.ClrType), field, true);
                }
            }
        }

        private StatisticField GetField(StatisticField parent, FieldDescriptor fieldDescriptor)
        {
            // Root keys use the descriptor full name. Nested keys append the raw proto field name
            // to the parent's FullName: parent "X.Axis" with field max_speed gives
            // "X.Axis.max_speed".
            var key = parent == null ? fieldDescriptor.FullName : parent.FullName + "." + fieldDescriptor.Name;
            if (this.fieldsCache.TryGetValue(key, out var result)) return result;

            result = new StatisticField(parent, fieldDescriptor);
            this.fieldsCache.Add(key, result);
            // Only top-level nodes go into fields; nested ones are attached to their parent's
            // Childs.
            if (parent == null)
                this.fields.Add(result);
            else 
                parent.Childs.Add(result);

            return result;
        }
    }
}
