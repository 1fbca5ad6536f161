/*
 * A minimal property item holding one descriptor in a single PropertyItemObject.
 * MultiExtendingEditorHandler uses it to feed sub-editors values such as an action bar, an icon
 * path or an info text. Only ObjectValueChanged is raised here, when the wrapped object reports a
 * change to Value. The get-only members without initializers are never assigned, so they keep
 * their default values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using LanviTix.Properties.Grid;
using TelveVo.UX.Shared;

namespace LanviTix.Properties.Editors.MultiExtendable
{
    internal class MultiExtendablePropertyItem : IPropertyItem
    {
        #region Public events

        public event EventHandler MetadataChanged;

        public event EventHandler<PropertyItemObjectValueChangedEventArgs> ObjectValueChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion


        #region IPropertyItem members

        public string Category { get; }

        public string Description { get; }

        public string DisplayName { get; }

        public Type EditorType { get; }

        public IPropertyGridEnvironment Environment { get; }

        public string Group { get; }

        public bool IsReadOnly { get; }

        public bool IsVisible { get; }

        public IReadOnlyList<string> LockReasons { get; }

        public string Name { get; }

        /// <summary>
        /// Forwards to the descriptor, so the type follows whatever the descriptor reports.
        /// </summary>
        public Type PropertyType => Descriptor.PropertyType;

        public IReadOnlyList<IPropertyItemObject> SelectedObjects { get; private set; }

        #endregion


        #region Constructor

        internal MultiExtendablePropertyItem(IPropertyDescriptor descriptor)
        {
            this.Descriptor = descriptor;
            this.SelectedObjects = new IPropertyItemObject[]
            {
                new PropertyItemObject(
                    this, descriptor, descriptor, "Temp descriptor")
            };

            // SelectedObjects is set just above to one element, so index 0 always exists here.
            this.SelectedObjects[0].PropertyChanged += OnPropertyChanged;
        }

        #endregion


        #region Properties

        public IPropertyDescriptor Descriptor { get; }

        #endregion


        #region Private methods

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change named exactly "Value" is forwarded; other property names are ignored.
            if (e.PropertyName == "Value")
            {
                this.ObjectValueChanged?.Invoke(this, new PropertyItemObjectValueChangedEventArgs(this.SelectedObjects[0]));
            }
        }

        #endregion
    }
}
