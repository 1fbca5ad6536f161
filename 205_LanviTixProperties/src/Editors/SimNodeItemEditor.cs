/*
 * Property editor for choosing a scene node: it offers a list of nodes and a pick button that
 * obtains a node from the environment. Each refresh rebuilds the list: a multiple-values
 * placeholder when values differ, a null entry labelled World, then every UI-visible node of each
 * world component. Choosing an entry writes its Value to all selected objects, and choosing the
 * placeholder restores the values captured at the last refresh. IsRefreshingPropertyItem and
 * IsUpdating keep refreshes and writes from triggering each other.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using LanviTix.Properties.Properties;
using TelveVo.Create3D;

namespace LanviTix.Properties.Editors
{
    public class SimNodeItemEditor: Control, IPropertyItemEditor
    {
        #region private dependency properties

        private static readonly DependencyPropertyKey HasMultipleValuesPropertyKey =
            DependencyProperty.RegisterReadOnly(
                "HasMultipleValues",
                typeof(bool),
                typeof(SimNodeItemEditor),
                new PropertyMetadata(false));

        private static readonly DependencyPropertyKey LabelModePropertyKey = DependencyProperty.RegisterReadOnly(
            "LabelMode",
            typeof(LabelMode),
            typeof(SimNodeItemEditor),
            new PropertyMetadata(LabelMode.Default));

        #endregion

        #region public dependency properties
        // ReSharper disable MemberCanBePrivate.Global
        // ReSharper disable UnusedMember.Global
        public static readonly DependencyProperty AllowedValuesProperty = DependencyProperty.Register(
            "AllowedValues",
            typeof(IList),
            typeof(SimNodeItemEditor),
            new PropertyMetadata(null));
				
        public static DependencyProperty HasMultipleValuesProperty = HasMultipleValuesPropertyKey.DependencyProperty;

        /// <summary>
        /// Changing SelectedItem, whether through a binding or code, calls UpdateSelectedObjects,
        /// which writes to the selected objects unless a refresh is running.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(
            "SelectedItem",
            typeof(object),
            typeof(SimNodeItemEditor),
            new PropertyMetadata(null, OnSelectedItemChanged));
        
        public static readonly DependencyProperty LabelModeProperty = LabelModePropertyKey.DependencyProperty;
        // ReSharper restore MemberCanBePrivate.Global
        // ReSharper restore UnusedMember.Global
        #endregion

        #region constructor and static constructor

        static SimNodeItemEditor()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SimNodeItemEditor), new FrameworkPropertyMetadata(typeof(SimNodeItemEditor)));
        }

        #endregion

        #region public methods

        public bool MultiSelectionSupport => true;

        public void Load(IPropertyItem propertyItem)
        {
            CurrentItem = propertyItem;
            CurrentItem.ObjectValueChanged += OnObjectValueChanged;
            CurrentItem.MetadataChanged += OnObjectMetadataChanged;
            RefreshPropertyItem();
        }

        /// <summary>
        /// CurrentItem is cleared before SelectedItem, so the change callback that clearing
        /// SelectedItem triggers finds no item and writes nothing.
        /// </summary>
        public void Close()
        {
            if (CurrentItem == null)
            {
                return;
            }

            CurrentItem.ObjectValueChanged -= OnObjectValueChanged;
            CurrentItem.MetadataChanged -= OnObjectMetadataChanged;

            CurrentItem = null;
            OriginalValues = null;
            AllowedValues = null;
            SelectedItem = null;
        }
        #endregion

        #region public properties

        public IList AllowedValues
        {
            get => (IList) GetValue(AllowedValuesProperty);
            set => SetValue(AllowedValuesProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public bool HasMultipleValues
        {
            get => (bool)GetValue(HasMultipleValuesProperty);
            private set => SetValue(HasMultipleValuesPropertyKey, value);
        }
        
        public LabelMode LabelMode
        {
            get => (LabelMode)GetValue(LabelModeProperty);
            set => SetValue(LabelModePropertyKey, value);
        }
        #endregion

        #region event handling

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate" />. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The pick button is optional; without it only the list is offered.
            if (GetTemplateChild("PART_PickButton") is Button pickButton)
            {
                pickButton.Click += OnPickButtonClick;
            }
        }
        #endregion

        #region private properties

        private IPropertyItem CurrentItem { get; set; }

        /// <summary>
        /// Values captured at the last refresh, index-matched to SelectedObjects so the placeholder
        /// entry can restore them.
        /// </summary>
        private object[] OriginalValues { get; set; }

        private bool IsRefreshingPropertyItem { get; set; }

        private bool IsUpdating { get; set; }

        /// <summary>
        /// Resolved through AppLoader on every access, not cached.
        /// </summary>
        private static IApplication Application => AppLoader.Instance.GetExport<IApplication>().Value;
        #endregion

        #region private methods
        /// <summary>
        /// Walks up the visual tree to the nearest PropertyGrid and returns null when the editor is
        /// not hosted in one.
        /// </summary>
        private PropertyGrid GetParentGrid()
        {
            var parent = VisualTreeHelper.GetParent(this);

            while (parent != null)
            {
                if (parent is PropertyGrid grid)
                {
                    return grid;
                }
                parent = VisualTreeHelper.GetParent(parent);
            }

            return null;
        }

        private static void OnSelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((SimNodeItemEditor) d).UpdateSelectedObjects();
        }


        private void OnPickButtonClick(object sender, RoutedEventArgs e)
        {
            var env = GetParentGrid()?.Environment;
            if (env == null)
            {
                return;
            }
            
            // The item is captured because the pick callback may run later. If the editor has
            // since been closed or loaded with another item, the ReferenceEquals check drops the
            // picked node.
            var pickItem = CurrentItem;
            env.PickNodeAction(node =>
            {
                if (pickItem != null && ReferenceEquals(CurrentItem, pickItem))
                {
                    SetPickedNode(node);
                }
            });
        }

        /// <summary>
        /// Writes are not wrapped in IsUpdating, so each assignment's change event also refreshes
        /// the editor before the final refresh here.
        /// </summary>
        private void SetPickedNode(ISimNode node)
        {
            foreach (var item in CurrentItem.SelectedObjects.ToArray())
            {
                item.Value = node;
            }

            RefreshPropertyItem();
        }


        private void OnObjectValueChanged(object sender, PropertyItemObjectValueChangedEventArgs e)
        {
            RefreshPropertyItem();            
        }

        private void OnObjectMetadataChanged(object sender, EventArgs e)
        {
            RefreshPropertyItem();
        }
        private void RefreshPropertyItem()
        {
            if (CurrentItem == null || IsUpdating)
            {
                return;
            }

            try
            {
                // Set first so that assigning AllowedValues and SelectedItem below does not write
                // back to the objects.
                IsRefreshingPropertyItem = true;
                HasMultipleValues = CurrentItem.HasMultipleValues();
                OriginalValues = CurrentItem.SelectedObjects.Select(i => i.Value).ToArray();
                AllowedValues = GetAllowedValues();
                // With mixed values the selection is the placeholder string, which
                // GetAllowedValues placed first in the list.
                SelectedItem = HasMultipleValues ? Properties.Resources.MultipleValuesInfo : GetSelectedItemForValue(CurrentItem.SelectedObjects[0].Value);
            }
            finally
            {
                IsRefreshingPropertyItem = false;
            }
        }

        private object GetSelectedItemForValue(object value)
        {
            // Equals handles null, so a null value matches the World entry. A value not in the
            // list, such as a node hidden from the UI, gives null.
            return AllowedValues.OfType<AllowedValue>().FirstOrDefault(v => Equals(v.Value, value));
        }

        private IList GetAllowedValues()
        {
            var list = new List<object>();

            if (HasMultipleValues)
            {
                list.Add(Properties.Resources.MultipleValuesInfo);
            }

            list.AddRange(GetNodes());
            return list;
        }

        /// <summary>
        /// Although lazy, the sequence is consumed at once by AddRange in GetAllowedValues.
        /// </summary>
        private IEnumerable<AllowedValue> GetNodes()
        {
            var app = Application;
            yield return new AllowedValue(null, Properties.Resources.World);
            
            foreach (var component in app.World.Components)
            {
                if (component.Nodes != null)
                {
                    foreach (var node in component.Nodes)
                    {
                        if (node.IsVisibleInUI)
                        {
                            // A component root shows its own name; other nodes are qualified, so
                            // node "Arm" in component "Robot" becomes "Robot::Arm".
                            var nodeName = node.IsComponentRoot ? node.Name : component.Name + "::" + node.Name;
                            yield return new AllowedValue(node, nodeName);
                        }
                    }
                }
            }
        }

        private void UpdateSelectedObjects()
        {
            if (IsRefreshingPropertyItem || CurrentItem == null)
            {
                return;
            }

            try
            {
                IsUpdating = true;

                // An AllowedValue writes its node, or null for World, to every selected object and
                // skips the branch below.
                if (SelectedItem is AllowedValue allowedValue)
                {
                    foreach(var item in CurrentItem.SelectedObjects.ToArray())
                    {
                        item.Value = allowedValue.Value;
                    }
                    return;
                }

                // Only the multiple-values placeholder is a string here, so choosing it undoes
                // earlier list choices by restoring the captured values. A null selection writes
                // nothing.
                if (SelectedItem is string)
                {
                    SetOriginalValues();
                }
            }
            finally
            {
                IsUpdating = false;
            }
        }

        private void SetOriginalValues()
        {
            // Assumes SelectedObjects still has the count and order it had when OriginalValues was
            // captured.
            for (var i = 0; i < CurrentItem.SelectedObjects.Count; i++)
            {
                CurrentItem.SelectedObjects[i].Value = OriginalValues[i];
            }
        }
        #endregion
    }
}
