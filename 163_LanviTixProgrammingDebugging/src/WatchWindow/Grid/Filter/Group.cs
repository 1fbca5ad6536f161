/*
 * Represents one selectable group name in the watch window's group filter. Setting IsSelected to a
 * new value first raises PropertyChanged for binding and then runs the callback passed to the
 * constructor, which GroupFilter uses to recompute whether filtering is active. Assigning the
 * current value again does nothing.
 */
using System;
using System.ComponentModel;

namespace LanviTix.Programming.Debugging.WatchWindow.Grid.Filter
{
    public class Group : INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// Callback run after every real selection change; it is required, and null is rejected in
        /// the constructor.
        /// </summary>
        private readonly Action onIsSelectedChanged;

        private bool isSelected;

        #endregion

        #region Constructors

        internal Group(string name, bool isSelected, Action onIsSelectedChanged)
        {
            this.onIsSelectedChanged = onIsSelectedChanged ?? throw new ArgumentNullException(nameof(onIsSelectedChanged));
            Name = name ?? throw new ArgumentNullException(nameof(name));
            // This assignment goes through the setter, so an initial true raises PropertyChanged
            // and runs the callback during construction, before any caller can add the group to a
            // collection.
            IsSelected = isSelected;
        }

        #endregion

        #region Properties

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name
        {
            get;
        }

        public bool IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                if (isSelected == value)
                {
                    return;
                }

                isSelected = value;

                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsSelected)));

                onIsSelectedChanged.Invoke();
            }
        }

        #endregion

        #region Methods

        public override string ToString()
        {
            return $"{Name}, {nameof(IsSelected)}: {IsSelected}";
        }

        #endregion
    }
}
