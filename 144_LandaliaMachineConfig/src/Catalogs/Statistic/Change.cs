using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using Landalia.MachineConfig.Model;

namespace Landalia.MachineConfig.Catalogs.Statistic
{
    /// <summary>
    /// Represents a change of two machine configurations, subset of a machine configuration, or fields within.
    /// </summary>
    public class Change
    {
        private readonly Lazy<IReadOnlyList<Change>> childChanges;
        private readonly ChangeDetectionSettings settings;

        /// <summary>
        /// Creates a new instance of the <see cref="Change"/> class.
        /// </summary>
        private Change(Change parentChange, FieldDescriptor field, object oldValue, object newValue, ChangeDetectionSettings settings)
        {
            this.ParentChange = parentChange;
            this.Field = field;
            this.OldValue = oldValue;
            this.NewValue = newValue;
            this.settings = settings;
            this.ValueType = CalculateValueType(parentChange, field);
            // ChildChanges is built on first read, not in this constructor, because child kinds
            // read this.ChangeType, which the Create methods set in an object initializer only
            // after the constructor returns. PublicationOnly lets concurrent first reads each
            // build a list, and only one result is kept, so InitChildChanges must not change this
            // instance.
            this.childChanges = new Lazy<IReadOnlyList<Change>>(this.InitChildChanges, LazyThreadSafetyMode.PublicationOnly);
        }

        /// <summary>
        /// Gets the parent change.
        /// </summary>
        public Change ParentChange { get; }

        /// <summary>
        /// Gets the index of the value in the old value list on a list change.
        /// Is <see langword="null"/> if the parentchange is not a list change or to many entries where found in the new value list.
        /// </summary>
        public int? OldListIndex { get; private set; }

        /// <summary>
        /// Gets the index of the value in the new value list on a list change.
        /// Is <see langword="null"/> if the parentchange is not a list change of to many entries where found in the old value list.
        /// </summary>
        public int? NewListIndex { get; private set; }

        /// <summary>
        /// The dictionary key of the change if the parent change is a dictionary change.
        /// </summary>
        public object DictionaryKey { get; private set; }

        /// <summary>
        /// Gets the corresponding scalar, message or list field-descriptor if present.
        /// </summary>
        public FieldDescriptor Field { get; }

        /// <summary>
        /// Gets the overall kind of the change.
        /// </summary>
        public ChangeType ChangeType { get; private set; }

        /// <summary>
        /// Gets the kind of value of the change.
        /// </summary>
        public ChangeValueType ValueType { get; }

        /// <summary>
        /// Gets the old value before the change.
        /// </summary>
        public object OldValue { get; }

        /// <summary>
        /// Gets the new value after the change.
        /// </summary>
        public object NewValue { get; }

        /// <summary>
        /// Gets the child changes, or <see langword="null"/> for scalar values.
        /// </summary>
        /// <remarks>This may need a **lot** of time as it is immediately evaluated at the first access</remarks>
        public IReadOnlyList<Change> ChildChanges => this.childChanges.Value;

        /// <summary>
        /// Gets the name of the change.
        /// For scalars, messages and lists it is the field-name.
        /// For list entries it is the index in the list or the "index -> index" if the index is changes.
        /// For dictionary entries it is ["key"] where key is the dictionary key.
        /// </summary>
        public string Name =>
            this.DictionaryKey != null ? $"[\"{this.DictionaryKey}\"]" :
            this.OldListIndex != null && this.NewListIndex != null ? this.OldListIndex == this.NewListIndex ? $"[{this.NewListIndex}]" : $"[{this.OldListIndex}->{this.NewListIndex}]" :
            this.OldListIndex != null || this.NewListIndex != null ? $"[{this.OldListIndex ?? this.NewListIndex}]" :
                                      this.Field?.Name;

        /// <summary>
        /// Gets the full name of the change.
        /// In contrast to <see cref="Name"/> for lists and dictionaries the full path to a deep change is provided.
        /// </summary>
        public string FullName => this.ParentChange == null ? ((IMessage)this.OldValue).Descriptor.Name + "." + this.Name : this.ParentChange.FullName + "." + this.Name;


        /// <summary>
        /// Calculate the <see cref="Change"/> of two <see cref="IMessage"/> instances with the default settings.
        /// </summary>
        public static Change Calculate(IMessage oldMessage, IMessage newMessage)
        {
            // New settings carry no list matchers, so every list is compared by position.
            return CreateRootChange(oldMessage, newMessage, new ChangeDetectionSettings());
        }

        /// <summary>
        /// Calculate the <see cref="Change"/> of two <see cref="Model.Machine"/> instances with the provided settings.
        /// </summary>
        public static Change Calculate(Model.Machine oldMessage, Model.Machine newMessage, ChangeDetectionSettings settings)
        {
            return CreateRootChange(oldMessage, newMessage, settings);
        }

        /// <inheritdoc />
        public override string ToString()
        {
            // Added and Deleted entries have no value on one side, so that side prints as
            // "[not-existing]" rather than "[null]".
            switch (this.ChangeType)
            {
                case ChangeType.Unchanged:
                case ChangeType.Changed:
                case ChangeType.Set:
                case ChangeType.Cleared:
                    return $"{this.Name}: \"{GetShortString(this.OldValue)}\" -> \"{GetShortString(this.NewValue)}\" ({this.ChangeType})";
                case ChangeType.Added:
                    return $"{this.Name}: \"[not-existing]\" -> \"{GetShortString(this.NewValue)}\" ({this.ChangeType})";
                case ChangeType.Deleted:
                    return $"{this.Name}: \"{GetShortString(this.OldValue)}\" -> \"[not-existing]\" ({this.ChangeType})";
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private static Change CreateRootChange(IMessage oldMessage, IMessage newMessage, ChangeDetectionSettings settings)
        {
            // Both roots are required. Below the root, a missing side is represented by null
            // values instead.
            var rootOldMessage = oldMessage ?? throw new ArgumentNullException(nameof(oldMessage));
            var rootNewMessage = newMessage ?? throw new ArgumentNullException(nameof(newMessage));
            // The root kind relies on the generated message Equals, which compares whole message
            // trees by value. An Unchanged root is inherited by every descendant.
            return new Change(null, null, rootOldMessage, rootNewMessage, settings)
            {
                OldListIndex = null,
                NewListIndex = null,
                DictionaryKey = null,
                ChangeType = oldMessage.Equals(newMessage) ? ChangeType.Unchanged : ChangeType.Changed,
            };
        }

        private static Change CreateValueChange(Change parentChange, FieldDescriptor field, object oldValue, object newValue)
        {
            return new Change(parentChange, field, oldValue, newValue, parentChange.settings)
            {
                OldListIndex = null,
                NewListIndex = null,
                DictionaryKey = null,
                ChangeType = CalculateChangeType(parentChange.ChangeType, oldValue, newValue)
            };
        }

        private static Change CreateListChange(Change parentChange, object oldValue, int? oldIndex, object newValue, int? newIndex)
        {
            return new Change(parentChange, parentChange.Field, oldValue, newValue, parentChange.settings)
            {
                OldListIndex = oldIndex,
                NewListIndex = newIndex,
                DictionaryKey = null,
                ChangeType = CalculateListChangeType(parentChange.ChangeType, oldValue, oldIndex, newValue, newIndex)
            };
        }

        private static Change CreateDictionaryChange(Change parentChange, object oldValue, object newValue, object key, bool oldEntryFound, bool newEntryFound)
        {
            // Protobuf map fields are repeated entry messages with the key as field 1 and the
            // value as field 2, so each entry change is described by the value field.
            var dictionaryValueField = parentChange.Field.MessageType.FindFieldByNumber(2);
            return new Change(parentChange, dictionaryValueField, oldValue, newValue, parentChange.settings)
            {
                OldListIndex = null,
                NewListIndex = null,
                DictionaryKey = key,
                ChangeType = CalculateDictionaryChangeType(parentChange.ChangeType, oldValue, newValue, oldEntryFound, newEntryFound)
            };
        }

        private static ChangeValueType CalculateValueType(Change parentChange, FieldDescriptor field)
        {
            // The root has no field and always holds two messages.
            if(parentChange == null) return ChangeValueType.Message;
            // Map fields are repeated fields in protobuf, so the map test must run before the list
            // test.
            if(field.IsDictionary()) return ChangeValueType.Dictionary;
            // List entries share the list's field descriptor. The parent test makes an entry
            // classify by its element kind (Message or Scalar) instead of as another list.
            if(parentChange.ValueType != ChangeValueType.List && field.IsList()) return ChangeValueType.List;
            if(field.IsMessage()) return ChangeValueType.Message;

            return ChangeValueType.Scalar;
        }

        private static ChangeType CalculateChangeType(ChangeType parentChangeType, object oldValue, object newValue)
        {
            // Any parent kind other than Changed is inherited. Below an Unchanged, Added, Deleted,
            // Set or Cleared parent, every descendant gets that kind without comparing values.
            if(parentChangeType != ChangeType.Changed) return parentChangeType;
            // Equals also covers both sides being null, which counts as Unchanged.
            if(Equals(oldValue, newValue)) return ChangeType.Unchanged;
            if (oldValue == null) return ChangeType.Set;
            if (newValue != null) return ChangeType.Changed;

            return ChangeType.Cleared;
        }

        private static ChangeType CalculateListChangeType(ChangeType parentChangeType, object oldValue, int? oldIndex, object newValue, int? newIndex)
        {
            if(parentChangeType != ChangeType.Changed) return parentChangeType;
            // A missing index marks an entry present on one side only. It is tested before the
            // values because the missing side is passed as null.
            if(oldIndex == null) return ChangeType.Added;
            if(newIndex == null) return ChangeType.Deleted;
            // Equal values at different positions count as Changed. For example, an entry moved
            // from index 1 to index 0 is reported as "[1->0]" Changed.
            if(Equals(oldValue, newValue)) return oldIndex == newIndex ? ChangeType.Unchanged : ChangeType.Changed;
            if (oldValue == null) return ChangeType.Set;
            if (newValue != null) return ChangeType.Changed;

            return ChangeType.Cleared;
        }

        private static ChangeType CalculateDictionaryChangeType(ChangeType parentChangeType, object oldValue, object newValue, bool oldEntryFound, bool newEntryFound)
        {
            if(parentChangeType != ChangeType.Changed) return parentChangeType;
            // Presence flags, not null values, decide Added and Deleted, so an entry whose value
            // is null is not mistaken for a missing one.
            if(!oldEntryFound) return ChangeType.Added;
            if(!newEntryFound) return ChangeType.Deleted;
            if(Equals(oldValue, newValue)) return ChangeType.Unchanged;
            if (oldValue == null) return ChangeType.Set;
            if (newValue != null) return ChangeType.Changed;

            return ChangeType.Cleared;
        }

        private static string GetShortString(object value)
        {
            if (value == null) return "[null]";
            // Lists and messages are abbreviated so that ToString stays a single short line.
            if (value is IList) return "[list]";
            if (value is IMessage) return "[message]";

            return value.ToString();
        }

        private List<Change> InitChildChanges()
        {
            switch (this.ValueType)
            {
                case ChangeValueType.Scalar:
                    return null;
                case ChangeValueType.Message:
                    return this.CalculateMessageChildChanges();
                case ChangeValueType.List:
                    return this.CalculateListChanges();
                case ChangeValueType.Dictionary:
                    return this.CalculateDictionaryChanges();
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private List<Change> CalculateMessageChildChanges()
        {
            var changes = new List<Change>();

            var oldMessage = (IMessage)this.OldValue;
            var newMessage = (IMessage)this.NewValue;

            // One side is null when a message field was set or cleared. The descriptor comes from
            // whichever side exists, and the missing side yields null for every field.
            var descriptor = newMessage?.Descriptor ?? oldMessage.Descriptor;
            // Every field produces a child, including unchanged ones, in declaration order.
            foreach (var field in descriptor.Fields.InDeclarationOrder())
            {
                var fieldOldValue = oldMessage == null ? null : field.Accessor.GetValue(oldMessage);
                var fieldNewValue = newMessage == null ? null : field.Accessor.GetValue(newMessage);

                var childChange = CreateValueChange(this, field, fieldOldValue, fieldNewValue);

                changes.Add(childChange);
            }

            return changes;
        }

        private List<Change> CalculateListChanges()
        {
            // Lists without a matcher registered for this field descriptor are compared position
            // by position.
            if (!this.settings.ListMatcher.TryGetValue(this.Field, out var matcher))
            {
                return this.CalculateListChangesWithIndex();
            }

            return this.CalculateListChangesWithMatcher(matcher);
        }

        private List<Change> CalculateListChangesWithIndex()
        {
            var changes = new List<Change>();

            var oldList = (IList)this.OldValue ?? Array.Empty<object>();
            var newList = (IList)this.NewValue ?? Array.Empty<object>();

            // Positions are paired regardless of content, so an insertion shifts everything after
            // it. For example, old [A,B] against new [X,A,B] gives [0] Changed, [1] Changed and
            // [2] Added.
            for (var i = 0; i < Math.Max(oldList.Count, newList.Count); i++)
            {
                if (i < oldList.Count && i < newList.Count)
                {
                    var oldValue = oldList[i];
                    var newValue = newList[i];
                    changes.Add(CreateListChange(this, oldValue, i, newValue, i));
                }
                else if (i < oldList.Count)
                {
                    var oldValue = oldList[i];
                    changes.Add(CreateListChange(this, oldValue, i, null, null));
                }
                else
                {
                    var newValue = newList[i];
                    changes.Add(CreateListChange(this, null, null, newValue, i));
                }
            }

            return changes;
        }

        /// <summary>
        /// Each new entry is paired greedily with the first unused old entry the matcher accepts.
        /// Output lists new entries in new order, then unmatched old entries as Deleted. This takes
        /// up to old count times new count matcher calls.
        /// </summary>
        private List<Change> CalculateListChangesWithMatcher(Func<IMessage, IMessage, bool> matcher)
        {
            var changes = new List<Change>();
            
            var oldList = (IList)this.OldValue ?? Array.Empty<object>();
            var oldVisitedIndices = new HashSet<int>();

            var newList = (IList)this.NewValue ?? Array.Empty<object>();

            var newIndex = 0;
            foreach (IMessage newValue in newList)
            {
                if (FindMatch(matcher, newValue, oldList, oldVisitedIndices, out var foundValue, out var foundIndex))
                {
                    changes.Add(CreateListChange(this, foundValue, foundIndex, newValue, newIndex));
                    // Marking the index keeps one old entry from matching two new entries, for
                    // example when the new list holds duplicates.
                    oldVisitedIndices.Add(foundIndex);
                }
                else
                {
                    changes.Add(CreateListChange(this, null, null, newValue, newIndex));
                }

                newIndex++;
            }

            // Old entries left unmatched after all new entries are placed are reported as Deleted,
            // after all the additions.
            for (var i = 0; i < oldList.Count; i++)
            {
                if (! oldVisitedIndices.Contains(i))
                {
                    changes.Add(CreateListChange(this, oldList[i], i, null, null));
                }
            }

            return changes;
        }

        /// <summary>
        /// Returns the first acceptable index in list order, calling the matcher with the searched
        /// message first. When nothing matches, foundIndex is -1 and foundValue is null.
        /// </summary>
        private static bool FindMatch(Func<IMessage, IMessage, bool> matcher, IMessage searchMessage, IList list, ICollection<int> ignoreIndices, out IMessage foundValue, out int foundIndex)
        {
            foundValue = null;
            foundIndex = -1;
            var index = 0;
            foreach (IMessage listValue in list)
            {
                if (! ignoreIndices.Contains(index) && matcher(searchMessage, listValue))
                {
                    foundValue = listValue;
                    foundIndex = index;
                    return true;
                }
                index++;
            }

            return false;
        }

        private List<Change> CalculateDictionaryChanges()
        {
            var changes = new List<Change>();

            var oldDictionary = (IDictionary)this.OldValue ?? new Hashtable();
            var newDictionary = (IDictionary)this.NewValue ?? new Hashtable();

            // Entries of the new map come first, in its enumeration order, followed by keys
            // present only in the old map.
            foreach (DictionaryEntry newEntry in newDictionary)
            {
                if (oldDictionary.Contains(newEntry.Key))
                {
                    var oldValue = oldDictionary[newEntry.Key];
                    changes.Add(CreateDictionaryChange(this, oldValue, newEntry.Value, newEntry.Key, true, true));
                }
                else
                {
                    changes.Add(CreateDictionaryChange(this, null, newEntry.Value, newEntry.Key, false, true));
                }
            }

            foreach (DictionaryEntry oldEntry in oldDictionary)
            {
                if (!newDictionary.Contains(oldEntry.Key))
                {
                    changes.Add(CreateDictionaryChange(this, oldEntry.Value, null, oldEntry.Key, true, false));
                }
            }

            return changes;
        }
    }
}
