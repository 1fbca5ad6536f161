/*
 * Base of every watch-grid row: it holds the owning grid, the monitoring service, the variable
 * reference, the displayed texts and flags, and a tree of child ComponentRows. The bindable
 * setters of Name, Value, Path and GroupName go through abstract SetNew* hooks, so each row type
 * decides how an edit reaches the monitoring service. The protected Set* methods only update the
 * field and raise PropertyChanged when the value really changes. UpdateComponents turns a raw
 * value into child rows, updating existing rows in place when the child count matches, and stops
 * long arrays and lists at fifty item rows until LoadAllComponents lifts the limit.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using BelneVel.KrlController.Core.Memory;
using BelneVel.KrlController.Memory;
using LanviTix.Programming.Debugging.Properties;
using LanviTix.ProgrammingCore.Debugging.VariableMonitoring;

namespace LanviTix.Programming.Debugging.WatchWindow.Grid.Rows
{
    internal abstract class RowBase : INotifyPropertyChanged
    {
        private string name;
        private string formattedValue;
        private string path;
        private string groupName;
        private string imageSource;
        private bool valueAvailable;
        private bool isReadOnly;
        private bool loadAll;

        protected RowBase(VariablesGrid owner, IVariableMonitoring variableMonitoring, IVariableReference variableReference)
        {
            // Owner is required, but the monitoring service and the reference may be null;
            // ComponentRow treats either null as read-only.
            Owner = owner ?? throw new ArgumentNullException(nameof(owner));
            VariableMonitoring = variableMonitoring;
            VariableReference = variableReference;
            Components = new ObservableCollection<ComponentRow>();
            name = string.Empty;
            formattedValue = string.Empty;
            path = string.Empty;
            groupName = string.Empty;
            imageSource = null;
            valueAvailable = true;
            // Rows start read-only until a subclass computes otherwise.
            isReadOnly = true;
            loadAll = false;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public VariablesGrid Owner { get; }

        public IVariableMonitoring VariableMonitoring { get; }

        public IVariableReference VariableReference { get; }

        public ObservableCollection<ComponentRow> Components { get; }

        /// <summary>
        /// The setter is the edit path used by binding; row types that do not support renaming
        /// throw from SetNewName.
        /// </summary>
        public string Name
        {
            get { return name; }
            set { SetNewName(value); }
        }

        public string Value
        {
            get { return formattedValue; }
            set { SetNewValue(value); }
        }

        public string Path
        {
            get { return path; }
            set { SetNewPath(value); }
        }

        public string GroupName
        {
            get { return groupName; }
            set { SetNewGroupName(value); }
        }

        public string ImageSource
        {
            get { return imageSource; }
        }

        public bool ValueAvailable
        {
            get { return valueAvailable; }
        }

        public bool IsReadOnly
        {
            get { return isReadOnly; }
        }

        public bool LoadAll
        {
            get { return loadAll; }
        }

        /// <summary>
        /// One-shot: loadAll is never cleared again, so every later UpdateComponents call on this
        /// row builds full child lists.
        /// </summary>
        public void LoadAllComponents()
        {
            if (loadAll)
            {
                return;
            }

            loadAll = true;
            LoadChilds();
        }

        /// <summary>
        /// Null becomes empty text, and any collection shows the ArrayCount resource text with its
        /// count, so three items give that text followed by ": 3". Strings and chars are wrapped in
        /// double quotes, so abc becomes "abc", and anything else uses ToString.
        /// </summary>
        protected static string FormatValue(object value)
        {
            if (value == null)
            {
                return string.Empty;
            }

            if (value is ICollection collection)
            {
                return $"{Resources.ArrayCount}: {collection.Count}";
            }

            if (value is string str)
            {
                return "\"" + str + "\"";
            }

            if (value is char c)
            {
                return $"\"{c}\"";
            }

            return value.ToString();
        }

        protected abstract void LoadChilds();

        protected void SetName(string value)
        {
            // An equal value raises no event, so repeated refreshes with unchanged data cause no
            // UI updates.
            if ((name == value))
            {
                return;
            }

            name = value;
            OnPropertyChanged(nameof(Name));
        }

        protected abstract void SetNewName(string value);

        protected void SetValue(string value)
        {
            if ((formattedValue == value))
            {
                return;
            }

            formattedValue = value;
            OnPropertyChanged(nameof(Value));
        }

        protected abstract void SetNewValue(string value);

        protected void SetPath(string value)
        {
            if ((path == value))
            {
                return;
            }

            path = value;
            OnPropertyChanged(nameof(Path));
        }

        protected abstract void SetNewPath(string value);

        protected void SetGroupName(string value)
        {
            if ((groupName == value))
            {
                return;
            }

            groupName = value;
            OnPropertyChanged(nameof(GroupName));
        }

        protected abstract void SetNewGroupName(string value);

        protected void SetImageSource(string value)
        {
            if ((imageSource == value))
            {
                return;
            }

            imageSource = value;
            OnPropertyChanged(nameof(ImageSource));
        }

        protected void SetValueAvailable(bool value)
        {
            if ((valueAvailable == value))
            {
                return;
            }

            valueAvailable = value;
            OnPropertyChanged(nameof(ValueAvailable));
        }

        protected void SetIsReadOnly(bool value)
        {
            if ((isReadOnly == value))
            {
                return;
            }

            isReadOnly = value;
            OnPropertyChanged(nameof(IsReadOnly));
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Order matters: System.Array also implements ICollection, so arrays must be tested before
        /// the ICollection case to get index names from their dimensions. A value that is none of
        /// these removes any existing children.
        /// </summary>
        protected void UpdateComponents(object value)
        {
            if (value is IStructureValue complexType)
            {
                UpdateComplexComponents(complexType);
                return;
            }

            if (value is Array array)
            {
                UpdateArrayComponents(array);
                return;
            }

            if (value is ICollection collection)
            {
                UpdateListComponents(collection);
                return;
            }

            if (Components.Count != 0)
            {
                ClearComponents();
            }
        }

        protected void ClearComponents()
        {
            Components.Clear();
        }

        public abstract string GetKrlIdentifier();

        /// <summary>
        /// Turns zero-based indices into one-based display text: {0, 2} becomes [1, 3], or [1, 3, ]
        /// for a string array.
        /// </summary>
        private static string FormatArrayIndices(int[] zeroBasedIndices, bool isStringArray)
        {
            var indicesAsString = zeroBasedIndices.Select(i => i + 1);
            if (isStringArray)
            {
                // This will add an extra ",". This mimics the real krl controller behavior
                return $"[{string.Join(", ", indicesAsString)}, ]";
            }

            return $"[{string.Join(", ", indicesAsString)}]";
        }

        /// <summary>
        /// The check uses the array's element type, so an empty string array still counts as a
        /// string array.
        /// </summary>
        private static bool IsStringArray(Array list)
        {
            return list.GetType().GetElementType() == typeof(string);
        }

        private void UpdateArrayComponents(Array list)
        {
            // Counting through ICollection covers every element of a multi-dimensional array, so a
            // 2x3 array gives 6.
            var length = ((ICollection)list).Count;
            if (length > 50 && !loadAll)
            {
                length = 53;
            }

            var isStringArray = IsStringArray(list);
            // A differing child count rebuilds every row; otherwise the existing rows are updated
            // in place, so the grid keeps the same row objects.
            if (Components.Count != length)
            {
                ClearComponents();

                var index = 1;
                // Each entry from ArrayIndicesResolver is an index array that is passed both to
                // the name formatter and to Array.GetValue.
                foreach (var indices in ArrayIndicesResolver.GetAllIndices(list))
                {
                    Components.Add(new ComponentRow(this, FormatArrayIndices(indices, isStringArray), list.GetValue(indices), true));
                    index++;
                    // index is always one more than the number of item rows added so far; without
                    // LoadAll, once fifty item rows exist a LazyLoadingComponentRow is appended
                    // and enumeration stops.
                    if (index > 50 && !loadAll)
                    {
                        Components.Add(new LazyLoadingComponentRow(this));
                        break;
                    }
                }
            }
            else
            {
                var index = 0;
                // Rows are refreshed by position, in the array's enumeration order.
                foreach (var item in list)
                {
                    Components[index].UpdateValue(item);
                    index++;
                }
            }
        }

        private void UpdateComplexComponents(IStructureValue complexType)
        {
            // A changed field count rebuilds the rows; otherwise each field updates the row with
            // the same name, and a field with no matching row is skipped.
            if (Components.Count != complexType.Count)
            {
                ClearComponents();
                foreach (var element in complexType.Values)
                {
                    Components.Add(new ComponentRow(this, element.Name, element.Value, false));
                }
            }
            else
            {
                foreach (var element in complexType.Values)
                {
                    Components.FirstOrDefault(c => c.Name.Equals(element.Name))?.UpdateValue(element.Value);
                }
            }
        }

        private void UpdateListComponents(ICollection list)
        {
            var length = list.Count;
            if (length > 50 && !loadAll)
            {
                length = 53;
            }

            if (Components.Count != length)
            {
                ClearComponents();

                var index = 1;
                foreach (var item in list)
                {
                    // List items are named by their one-based position, so the first item is [1].
                    Components.Add(new ComponentRow(this, $"[{index}]", item, true));
                    index++;
                    if (index > 50 && !loadAll)
                    {
                        Components.Add(new LazyLoadingComponentRow(this));
                        break;
                    }
                }
            }
            else
            {
                var index = 0;
                foreach (var item in list)
                {
                    Components[index].UpdateValue(item);
                    index++;
                }
            }
        }
    }
}
