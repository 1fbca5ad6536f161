/*
 * Holds an ordered list of child form elements and provides factory methods that create typed
 * fields, bound to this container's Generator and resources, and either append them or insert them
 * at an index. When the caller passes no key, a new GUID string becomes the key. Public lookups
 * and removals by key scan only the direct children and act on the first match. The internal
 * ChangeChild methods find the target by key through a one-level flattening of nested holders and
 * pass the change to that child's OnChangedCore. Keys are never checked for uniqueness.
 */
using System;
using System.Collections.Generic;
using BelneVel.Common.Technology.TechHandler2;

namespace BelneVel.Common.Technology.InlineFormGeneration
{
    public abstract class ChildHoldingBase : ChildBase
    {
        /// <summary>
        /// Only the constructor that takes resources creates the Children list. After this
        /// constructor, Children stays null, and a derived class cannot assign it because the
        /// setter is private.
        /// </summary>
        protected ChildHoldingBase()
        {
        }

        /// <summary>
        /// The base receives a null generator. Fields created by the Add and Insert methods receive
        /// whatever this.Generator holds at that point.
        /// </summary>
        protected ChildHoldingBase(ResourceProvider resources)
            : base(null, resources)
        {
            this.Children = new List<ChildBase>();
        }

        internal List<ChildBase> Children { get; private set; }

        public InlineFormBoolField AddBoolField(
            string key,
            bool value,
            Action<ChildBase, bool, bool> onChangedAction = null)
        {
            // A null or empty key is replaced by a fresh GUID, so every field built here gets a
            // non-empty key.
            if (string.IsNullOrEmpty(key))
            {
                key = Guid.NewGuid().ToString();
            }

            // Setting Value in the initializer runs the ChangingChildBase setter. That setter
            // compares against default(bool) and calls Generator.RefreshInlineForm only when the
            // value differs. For example, value=false causes no refresh and value=true causes one.
            var result = new InlineFormBoolField(onChangedAction, this.Generator, this.resources)
            {
                Value = value,
                Key = key
            };
            this.Children.Add(result);
            return result;
        }

        public InlineFormIntField AddIntField(
            string key,
            int min,
            int max,
            int value,
            Action<ChildBase, int, int> onChangedAction = null)
        {
            if (string.IsNullOrEmpty(key))
            {
                key = Guid.NewGuid().ToString();
            }

            // Value is assigned before Min and Max. Nothing in this method checks the value
            // against that range.
            var result = new InlineFormIntField(onChangedAction, this.Generator, this.resources)
            {
                Value = value,
                Min = min,
                Max = max,
                Key = key
            };
            this.Children.Add(result);
            return result;
        }

        /// <summary>
        /// A GUID key is always generated here. No existing key is reused.
        /// </summary>
        public InlineFormLabel AddLabel(string content)
        {
            return this.AddLabel(Guid.NewGuid().ToString(), content);
        }

        /// <summary>
        /// Unlike the other Add methods, this overload uses the key exactly as given, so a null or
        /// empty key is stored unchanged.
        /// </summary>
        public InlineFormLabel AddLabel(string key, string content)
        {
            var result = new InlineFormLabel(this.Generator, this.resources) { Text = content, Key = key };
            this.Children.Add(result);
            return result;
        }

        public InlineFormListField AddListField(
            string key,
            Dictionary<string, string> items,
            Action<ChildBase, string, string> onChangedAction = null)
        {
            if (string.IsNullOrEmpty(key))
            {
                key = Guid.NewGuid().ToString();
            }

            // The items dictionary goes to the list field's constructor. No initial Value is set
            // here.
            var result = new InlineFormListField(items, onChangedAction, this.Generator, this.resources)
            {
                Key = key
            };
            this.Children.Add(result);
            return result;
        }

        public InlineFormNameField AddNameField(
            string key,
            string content,
            Action<ChildBase, string, string> onChangedAction)
        {
            if (string.IsNullOrEmpty(key))
            {
                key = Guid.NewGuid().ToString();
            }

            var result = new InlineFormNameField(onChangedAction, this.Generator, this.resources)
            {
                Value = content,
                Key = key
            };
            this.Children.Add(result);
            return result;
        }

        public InlineFormRealField AddRealField(
            string key,
            double min,
            double max,
            double value,
            Action<ChildBase, double, double> onChangedAction = null)
        {
            if (string.IsNullOrEmpty(key))
            {
                key = Guid.NewGuid().ToString();
            }

            var result = new InlineFormRealField(onChangedAction, this.Generator, this.resources)
            {
                Value = value,
                Min = min,
                Max = max,
                Key = key
            };
            this.Children.Add(result);
            return result;
        }

        public InlineFormTextField AddTextField(
            string key,
            string content,
            Action<ChildBase, string, string> onChangedAction)
        {
            if (string.IsNullOrEmpty(key))
            {
                key = Guid.NewGuid().ToString();
            }

            var result = new InlineFormTextField(onChangedAction, this.Generator, this.resources)
            {
                Value = content,
                Key = key
            };
            this.Children.Add(result);
            return result;
        }

        /// <summary>
        /// This is the same as the other AddTextField overload, except that the Label is also set.
        /// </summary>
        public InlineFormTextField AddTextField(
            string key,
            string content,
            string label,
            Action<ChildBase, string, string> onChangedAction)
        {
            if (string.IsNullOrEmpty(key))
            {
                key = Guid.NewGuid().ToString();
            }

            var result = new InlineFormTextField(onChangedAction, this.Generator, this.resources)
            {
                Value = content,
                Label = label,
                Key = key
            };
            this.Children.Add(result);
            return result;
        }

        /// <summary>
        /// Removes all direct children. Nothing is detached or notified.
        /// </summary>
        public void ClearAll()
        {
            this.Children.Clear();
        }

        /// <summary>
        /// An index outside 0..Count-1 throws ArgumentOutOfRangeException from the list.
        /// </summary>
        public ChildBase GetChildByIndex(int index)
        {
            return this.Children[index];
        }

        public int GetChildCount()
        {
            return this.Children.Count;
        }

        /// <summary>
        /// The first direct child with the key decides the result. A hidden first match returns
        /// false even if a later child with the same key is visible.
        /// </summary>
        public bool IsChildWithNameExistingAndVisible(string key)
        {
            foreach (var child in this.Children)
            {
                if (child.Key == key)
                {
                    return child.IsVisible;
                }
            }

            return false;
        }

        [Obsolete("Please use ContainsChildWithKey")]
        public bool ContainsChildWithName(string name)
        {
            return this.ContainsChildWithKey(name);
        }

        /// <summary>
        /// Only direct children are checked. A field inside a nested holder is not found here,
        /// although GetChildByKey would find it.
        /// </summary>
        public bool ContainsChildWithKey(string key)
        {
            foreach (var child in this.Children)
            {
                if (child.Key == key)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Unlike GetChildByKey, this searches only direct children and throws when nothing
        /// matches. The key is passed as the exception's parameter name.
        /// </summary>
        public ChildBase GetChildByName(string key)
        {
            foreach (var child in this.Children)
            {
                if (child.Key == key)
                {
                    return child;
                }
            }

            throw new ArgumentException("A child with the given key (" + key + ") was not found.", key);
        }

        /// <summary>
        /// Returns -1 when the child is not a direct child of this holder.
        /// </summary>
        public int GetIndexOfChild(ChildBase child)
        {
            return this.Children.IndexOf(child);
        }

        public InlineFormBoolField InsertBoolField(
            string key,
            int index,
            bool value,
            Action<ChildBase, bool, bool> onChangedAction = null)
        {
            if (string.IsNullOrEmpty(key))
            {
                key = Guid.NewGuid().ToString();
            }

            var result = new InlineFormBoolField(onChangedAction, this.Generator, this.resources)
            {
                Value = value,
                Key = key
            };
            // Valid insert positions are 0..Count. Passing Count appends, and any other value
            // throws ArgumentOutOfRangeException.
            this.Children.Insert(index, result);
            return result;
        }

        /// <summary>
        /// Prebuilt fields are stored as given, without assigning a key or checking one.
        /// </summary>
        public void InsertField(ChildBase field, int index)
        {
            this.Children.Insert(index, field);
        }

        public void AddField(ChildBase field)
        {
            this.Children.Add(field);
        }

        public InlineFormIntField InsertIntField(
            string key,
            int index,
            int min,
            int max,
            int value,
            Action<ChildBase, int, int> onChangedAction = null)
        {
            if (string.IsNullOrEmpty(key))
            {
                key = Guid.NewGuid().ToString();
            }

            var result = new InlineFormIntField(onChangedAction, this.Generator, this.resources)
            {
                Value = value,
                Min = min,
                Max = max,
                Key = key
            };
            this.Children.Insert(index, result);
            return result;
        }

        public InlineFormLabel InsertLabel(int index, string content)
        {
            // Passing a null key makes the other overload generate a GUID.
            return this.InsertLabel(null, index, content);
        }

        public InlineFormLabel InsertLabel(string key, int index, string content)
        {
            if (string.IsNullOrEmpty(key))
            {
                key = Guid.NewGuid().ToString();
            }

            var result = new InlineFormLabel(this.Generator, this.resources) { Text = content, Key = key };
            this.Children.Insert(index, result);
            return result;
        }

        public InlineFormListField InsertListField(
            string key,
            int index,
            Dictionary<string, string> items,
            Action<ChildBase, string, string> onChangedAction = null)
        {
            if (string.IsNullOrEmpty(key))
            {
                key = Guid.NewGuid().ToString();
            }

            var result = new InlineFormListField(items, onChangedAction, this.Generator, this.resources)
            {
                Key = key
            };
            this.Children.Insert(index, result);
            return result;
        }

        public InlineFormNameField InsertNameField(
            string key,
            int index,
            string content,
            Action<ChildBase, string, string> onChangedAction)
        {
            if (string.IsNullOrEmpty(key))
            {
                key = Guid.NewGuid().ToString();
            }

            var result = new InlineFormNameField(onChangedAction, this.Generator, this.resources)
            {
                Value = content,
                Key = key
            };
            this.Children.Insert(index, result);
            return result;
        }

        public InlineFormRealField InsertRealField(
            string key,
            int index,
            double min,
            double max,
            double value,
            Action<ChildBase, double, double> onChangedAction = null)
        {
            if (string.IsNullOrEmpty(key))
            {
                key = Guid.NewGuid().ToString();
            }

            var result = new InlineFormRealField(onChangedAction, this.Generator, this.resources)
            {
                Value = value,
                Min = min,
                Max = max,
                Key = key
            };
            this.Children.Insert(index, result);
            return result;
        }

        public InlineFormTextField InsertTextField(
            string key,
            int index,
            string content,
            Action<ChildBase, string, string> onChangedAction)
        {
            if (string.IsNullOrEmpty(key))
            {
                key = Guid.NewGuid().ToString();
            }

            var result = new InlineFormTextField(onChangedAction, this.Generator, this.resources)
            {
                Value = content,
                Key = key
            };
            this.Children.Insert(index, result);
            return result;
        }

        public InlineFormTextField InsertTextField(
            string key,
            int index,
            string content,
            string label,
            Action<ChildBase, string, string> onChangedAction)
        {
            if (string.IsNullOrEmpty(key))
            {
                key = Guid.NewGuid().ToString();
            }

            var result = new InlineFormTextField(onChangedAction, this.Generator, this.resources)
            {
                Value = content,
                Label = label,
                Key = key
            };
            this.Children.Insert(index, result);
            return result;
        }

        /// <summary>
        /// Both the key overload and the index overload end here, so an override sees every
        /// removal. Removing a field that is not a direct child does nothing.
        /// </summary>
        public virtual void RemoveIlfField(ChildBase field)
        {
            this.Children.Remove(field);
        }

        /// <summary>
        /// Only the first direct child with the key is removed. If there is no match,
        /// InvalidOperationException is thrown.
        /// </summary>
        public void RemoveIlfField(string key)
        {
            ChildBase child = null;
            foreach (var childTemp in this.Children)
            {
                if (childTemp.Key != key)
                {
                    continue;
                }

                child = childTemp;
                break;
            }

            if (child != null)
            {
                this.RemoveIlfField(child);
                return;
            }

            throw new InvalidOperationException("A child with the given key was not found.");
        }

        /// <summary>
        /// An index outside the list throws ArgumentOutOfRangeException before the virtual removal
        /// is reached.
        /// </summary>
        public void RemoveIlfField(int index)
        {
            this.RemoveIlfField(this.Children[index]);
        }

        /// <summary>
        /// The old value is taken from the child's current string form. An unknown key returns null
        /// instead of throwing, so callers can detect it.
        /// </summary>
        internal ChildBase ChangeChild(string childGuid, string newValue)
        {
            var child = this.GetChildByKey(childGuid);
            if (child == null)
            {
                return null;
            }

            // For ChangingChildBase fields, an old value and a new value that convert equal cause
            // no update and no notification.
            child.OnChangedCore(child.GetCurrentValue(), newValue);
            return child;
        }

        /// <summary>
        /// Unlike the overload above, this one uses the old value supplied by the caller instead of
        /// the child's current value.
        /// </summary>
        internal ChildBase ChangeChild(string childGuid, string oldValue, string newValue)
        {
            var child = this.GetChildByKey(childGuid);
            if (child == null)
            {
                return null;
            }

            child.OnChangedCore(oldValue, newValue);
            return child;
        }

        /// <summary>
        /// The search runs over the flattened sequence, so a key that belongs to a nested holder
        /// itself is not matched. Only its children can be matched.
        /// </summary>
        internal ChildBase GetChildByKey(string childGuid)
        {
            foreach (var child in this.IterateChildrenWithoutChildHolding())
            {
                if (child.Key == childGuid)
                {
                    return child;
                }
            }

            return null;
        }

        /// <summary>
        /// Flattens exactly one level. For Children = [A, H{B, H2{C}}], this yields A, B, H2, so C
        /// is never reached.
        /// </summary>
        protected IEnumerable<ChildBase> IterateChildrenWithoutChildHolding()
        {
            foreach (var child in this.Children)
            {
                if (child is ChildHoldingBase holding)
                {
                    foreach (var inner in holding.Children)
                    {
                        yield return inner;
                    }
                }
                else
                {
                    yield return child;
                }
            }
        }
    }
}
