using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace BelneVel.Controls.ByteArea
{
    /// <summary>
    /// A user control to display a <see cref="ByteArea"/> in edit mode.
    /// </summary>
    internal partial class ByteAreaEditBox
    {
        #region DependencyProperty Item

        /// <summary>
        /// A <see cref="ByteArea"/> object.
        /// </summary>
        public static readonly DependencyProperty ItemProperty =
            DependencyProperty.Register(
                "Item",
                typeof(ByteArea),
                typeof(ByteAreaEditBox),
                new UIPropertyMetadata(null, (o, args) => ((ByteAreaEditBox) o).RefreshItem())
            );

        /// <summary>
        /// A <see cref="ByteArea"/> object.
        /// </summary>
        public ByteArea Item
        {
            get => (ByteArea) GetValue(ItemProperty);
            set => SetValue(ItemProperty, value);
        }

        #endregion
        #region Private Fields

        /// <summary>
        /// Indicates whether this element instance is virtualized.
        /// </summary>
        private readonly bool isVirtualized;

        private readonly Dictionary<string, FrameworkElement> lazyCreatedControls;

        /// <summary>
        /// The styles and template are cached on first use and shared by all instances. Later
        /// changes to the resources of other instances are not picked up.
        /// </summary>
        private static DataTemplate bitBoxDataTemplate;
        private static Style connectionLineStyle;
        private static Style bitLabelStyle;
        private static Style labelLineStyle;
        private static Style bitLabelLineStyle;

        private ByteArea currentItem;

        #endregion

        /// <summary>
        /// Indicates whether the BitBox is visible or not.
        /// </summary>
        private bool BitBoxVisible => IsCurrentItemOfType
        (
            ByteAreaType.Default,
            ByteAreaType.DefaultWithConnection,
            ByteAreaType.NoLabels
        );

        /// <summary>
        /// Indicates whether the connections line is visible or not.
        /// </summary>
        private bool ConnectionsLineVisible => IsCurrentItemOfType
        (
            ByteAreaType.DefaultWithConnection,
            ByteAreaType.NoBitMarkWithConnection
        );

        /// <summary>
        /// Indicates whether the bit label is visible or not.
        /// </summary>
        private bool BitLabelVisible => IsCurrentItemOfType
        (
            ByteAreaType.Default,
            ByteAreaType.DefaultWithConnection,
            ByteAreaType.NoBitMark,
            ByteAreaType.NoBitMarkWithConnection
        );

        /// <summary>
        /// Indicates whether the bit label border is visible or not.
        /// </summary>
        private bool BitLabelBorderVisible => IsCurrentItemOfType
        (
            ByteAreaType.Default,
            ByteAreaType.DefaultWithConnection,
            ByteAreaType.NoBitMark,
            ByteAreaType.NoBitMarkWithConnection,
            ByteAreaType.NoLabels
        );

        /// <summary>
        /// Indicates whether the bit label line is visible or not.
        /// </summary>
        private bool BitLabelLineVisible => BitLabelVisible && currentItem.Length > 3;

        /// <summary>
        /// Gets the number of signals.
        /// </summary>
        /// <remarks>
        /// Returns zero if the item has no signals for the current item was set to null.
        /// </remarks>
        private int SignalsCount
        {
            get
            {
                // NoLabels and Placeholder areas count as having zero signals even if their
                // Signals list is not empty, so no signal editor is shown for them.
                if (currentItem == null || IsCurrentItemOfType(ByteAreaType.NoLabels, ByteAreaType.Placeholder))
                {
                    return 0;
                }

                // Signals is assumed to be non-null whenever an item is set.
                return currentItem.Signals.Count;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ByteAreaEditBox"/> class.
        /// </summary>
        public ByteAreaEditBox()
        {
            this.isVirtualized = false;
            // The capacity of 6 is only an initial size. The dictionary can grow beyond it.
            this.lazyCreatedControls = new Dictionary<string, FrameworkElement>(6);

            this.InitializeComponent();

            // Runs with a null Item during construction, which sets the height to zero and
            // releases every part.
            this.RefreshItem();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ByteAreaEditBox"/> class.
        /// </summary>
        /// <param name="isVirtualized"><c>true</c> if this instance should be
        /// created virtualized. Otherwise <c>false</c>.</param>
        internal ByteAreaEditBox(bool isVirtualized)
        {
            this.isVirtualized = isVirtualized;
            this.lazyCreatedControls = new Dictionary<string, FrameworkElement>(6);

            this.InitializeComponent();

            this.RefreshItem();
        }

        /// <summary>
        /// Determines if the current type of the item matches one of the specified types.
        /// </summary>
        /// <param name="types">A range of possible types.</param>
        /// <returns><c>true</c> if one type matches, otherwise <c>false</c>.</returns>
        private bool IsCurrentItemOfType(params ByteAreaType[] types)
        {
            // Returns false when no item is set, so every visibility flag is false and all parts
            // are released.
            return currentItem != null && types.Any(t => t == currentItem.Type);
        }

        #region Refresh Logic

        /// <summary>
        /// Called when the item has been changed.
        /// </summary>
        private void RefreshItem()
        {
            // Handlers must be removed from the previous item before currentItem is replaced, or
            // the old item would keep calling into this box.
            UnregisterEvents();
            // currentItem holds the item whose events are subscribed, so RefreshItem can
            // unsubscribe from it even after Item has changed.
            currentItem = Item;
            RegisterEvents();
            RefreshCurrentItem();
        }

        /// <summary>
        /// Unregisters all events.
        /// </summary>
        private void UnregisterEvents()
        {
            if (currentItem == null)
            {
                return;
            }

            currentItem.PropertyChanged -= OnItemPropertyChanged;
            // Signal changes are followed only when the collection raises CollectionChanged. A
            // plain list is read only on a full refresh or on a Type change.
            if (currentItem.Signals is INotifyCollectionChanged signals)
            {
                signals.CollectionChanged -= OnItemSignalsChanged;
            }
        }

        /// <summary>
        /// Registers all events.
        /// </summary>
        private void RegisterEvents()
        {
            if (currentItem == null)
            {
                return;
            }

            currentItem.PropertyChanged += OnItemPropertyChanged;
            if (currentItem.Signals is INotifyCollectionChanged signals)
            {
                signals.CollectionChanged += OnItemSignalsChanged;
            }
        }

        /// <summary>
        /// Called when the item has changed.
        /// </summary>
        private void OnItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(ByteArea.Length) :
                    // Only the height and the bit label line depend on Length. The other parts are
                    // left alone on a length change.
                    this.Height =
                        (double)currentItem.Length.GetHeight(); // Length is considered when calculating the height
                    RefreshBitLabelLine();
                    break;
                case nameof(ByteArea.Type) :
                    // A Type change can show or hide any of the parts, so every part is refreshed.
                    RefreshCurrentItem();
                    break;
                case nameof(ByteArea.Opacity) :
                    this.Opacity = currentItem.Opacity;
                    break;
            }
        }

        /// <summary>
        /// Called when the signals has changed.
        /// </summary>
        private void OnItemSignalsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RefreshSignals();
        }
        
        /// <summary>
        /// Resets the item values and refresh all children.
        /// </summary>
        private void RefreshCurrentItem()
        {
            if (currentItem == null)
            {
                // With no item the box collapses to zero height and full opacity.
                this.Height = 0;
                this.Opacity = 1.0;
            }
            else
            {
                this.Height = (double) currentItem.Length.GetHeight();
                this.Opacity = currentItem.Opacity;
            }

            RefreshBitBox();
            RefreshConnectionsLine();
            RefreshBitLabel();
            RefreshBitLabelBorder();
            RefreshBitLabelLine();
            RefreshSignals();
        }

        /// <summary>
        /// Refreshes the bit box.
        /// </summary>
        private void RefreshBitBox()
        {
            if (!BitBoxVisible)
            {
                // With isVirtualized passed in, releasing may keep a control for reuse instead of
                // discarding it, depending on the helper's behaviour.
                lazyCreatedControls.ReleaseControl(this.layoutGrid, "BitBox", isVirtualized);
                return;
            }

            if (bitBoxDataTemplate == null)
            {
                bitBoxDataTemplate = (DataTemplate)Resources["SelectableBitBoxTemplate"];
            }

            var control = lazyCreatedControls.GetControl<ContentPresenter>(
                this.layoutGrid,
                "BitBox"
            );
            // The column, style, data context and bindings are set again each time because a
            // reused control may have been configured for an earlier item.
            Grid.SetColumn(control, 1);
            control.Content = currentItem;
            // The same control may be reused for a different item, so the content and template are
            // assigned again on every refresh.
            control.ContentTemplate = null;
            // Setting the template to null before assigning it again forces the presenter to
            // rebuild the template's content for the new item, even when the same shared template
            // is already in use.
            control.ContentTemplate = bitBoxDataTemplate;
        }

        /// <summary>
        /// Refreshes the connections line.
        /// </summary>
        /// <remarks>
        /// The connections line is visible for <see cref="ByteAreaType.DefaultWithConnection"/> and
        /// <see cref="ByteAreaType.NoBitMarkWithConnection"/>.
        /// </remarks>
        private void RefreshConnectionsLine()
        {
            if (!ConnectionsLineVisible)
            {
                lazyCreatedControls.ReleaseControl(this.layoutGrid, "TopConnectionLine", isVirtualized);
                lazyCreatedControls.ReleaseControl(this.layoutGrid, "BottomConnectionLine", isVirtualized);
                return;
            }

            if (connectionLineStyle == null)
            {
                connectionLineStyle = (Style)Resources["ConnectionLineStyle"];
            }

            // Top connection line
            var topLine = lazyCreatedControls.GetControl<Line>(layoutGrid, "TopConnectionLine");
            Grid.SetColumn(topLine, 0);
            topLine.VerticalAlignment = VerticalAlignment.Top;
            topLine.Style = connectionLineStyle;
            topLine.DataContext = currentItem;
            // The binding path is resolved against the data context, so the stroke follows the
            // item's Foreground.
            topLine.SetBinding(Shape.StrokeProperty, "Foreground");

            // Bottom connection line
            var bottomLine = lazyCreatedControls.GetControl<Line>(layoutGrid, "BottomConnectionLine");
            Grid.SetColumn(bottomLine, 0);
            bottomLine.VerticalAlignment = VerticalAlignment.Bottom;
            bottomLine.Style = connectionLineStyle;
            bottomLine.DataContext = currentItem;
            bottomLine.SetBinding(Shape.StrokeProperty, "Foreground");
        }

        /// <summary>
        /// Refreshes the bit label.
        /// </summary>
        private void RefreshBitLabel()
        {
            if (!BitLabelVisible)
            {
                lazyCreatedControls.ReleaseControl(this.layoutGrid, "BitLabel", isVirtualized);
                return;
            }

            if (bitLabelStyle == null)
            {
                bitLabelStyle = (Style)Resources["BitLabelStyle"];
            }

            var label = lazyCreatedControls.GetControl<TextBlock>(layoutGrid, "BitLabel");
            Grid.SetColumn(label, 2);
            // The label spans the label and signal columns, so it is placed over the area of the
            // signal editor.
            Grid.SetColumnSpan(label, 2);
            label.Style = bitLabelStyle;
            label.DataContext = currentItem;
            label.SetBinding(TextBlock.TextProperty, "Address");
            label.SetBinding(TextBlock.ForegroundProperty, "Foreground");
        }

        /// <summary>
        /// Refreshes the bit label border.
        /// </summary>
        private void RefreshBitLabelBorder()
        {
            if (!BitLabelBorderVisible)
            {
                lazyCreatedControls.ReleaseControl(this.layoutGrid, "TopLabelLine", isVirtualized);
                lazyCreatedControls.ReleaseControl(this.layoutGrid, "BottomLabelLine", isVirtualized);
                return;
            }

            if (labelLineStyle == null)
            {
                labelLineStyle = (Style)Resources["LabelLineStyle"];
            }

            // Top label line
            var topLine = lazyCreatedControls.GetControl<Line>(layoutGrid, "TopLabelLine");
            Grid.SetColumn(topLine, 2);
            topLine.VerticalAlignment = VerticalAlignment.Top;
            topLine.Style = labelLineStyle;
            topLine.DataContext = currentItem;

            // BottomLine
            var bottomLine = lazyCreatedControls.GetControl<Line>(layoutGrid, "BottomLabelLine");
            Grid.SetColumn(bottomLine, 2);
            bottomLine.VerticalAlignment = VerticalAlignment.Bottom;
            bottomLine.Style = labelLineStyle;
            bottomLine.DataContext = currentItem;
        }

        /// <summary>
        /// Refreshes the bit label line.
        /// </summary>
        private void RefreshBitLabelLine()
        {
            if (!BitLabelLineVisible)
            {
                lazyCreatedControls.ReleaseControl(this.layoutGrid, "BitLabelLine", isVirtualized);
                return;
            }

            if (bitLabelLineStyle == null)
            {
                bitLabelLineStyle = (Style)Resources["BitLabelLineStyle"];
            }

            var line = lazyCreatedControls.GetControl<BitsLine>(layoutGrid, "BitLabelLine");
            Grid.SetColumn(line, 2);
            line.Style = bitLabelLineStyle;
            line.DataContext = currentItem;
            line.SetBinding(Control.ForegroundProperty, "Foreground");
            // The width marker shows the raw length value.
            line.BitLabel = currentItem.Length.ToString();
        }

        /// <summary>
        /// Refreshes the signal(s).
        /// </summary>
        private void RefreshSignals()
        {
            // A released single edit box has only its data context cleared. The multi box also
            // drops its Item so that it no longer refers to the area.
            void releaseSingle(SignalEditBox i) => i.DataContext = null;
            void releaseMulti(SignalsEditBox i)
            {
                i.DataContext = null;
                i.Item = null;
            }
            // Exactly one of the two signal editors exists at a time. The other one is released
            // first, so switching between one and several signals never leaves both in column 3.
            switch (SignalsCount)
            {
                // No signals. Release every one.
                case 0 :
                    lazyCreatedControls.ReleaseControl(layoutGrid, "SingleSignalEdit", isVirtualized, (Action<SignalEditBox>)releaseSingle);
                    lazyCreatedControls.ReleaseControl(layoutGrid, "MultiSignalEdit", isVirtualized, (Action<SignalsEditBox>)releaseMulti);
                    break;
                // One signals. Create an edit box.
                case 1 :
                {
                    lazyCreatedControls.ReleaseControl(layoutGrid, "MultiSignalEdit", isVirtualized, (Action<SignalsEditBox>)releaseMulti);
                    var edit = lazyCreatedControls.GetControl<SignalEditBox>(layoutGrid, "SingleSignalEdit");
                    Grid.SetColumn(edit, 3);
                    edit.Width = 152;
                    edit.DataContext = currentItem.Signals[0];
                    // Name, SignalClass and Editable are bound two-way, so edits write straight
                    // back to the signal.
                    edit.SetBinding(SignalEditBox.TextProperty, new System.Windows.Data.Binding("Name") {Mode = System.Windows.Data.BindingMode.TwoWay});
                    edit.SetBinding(SignalEditBox.SignalClassProperty, new System.Windows.Data.Binding("SignalClass") {Mode = System.Windows.Data.BindingMode.TwoWay});
                    edit.SetBinding(SignalEditBox.EditableProperty, new System.Windows.Data.Binding("Editable") {Mode = System.Windows.Data.BindingMode.TwoWay});
                    // The foreground comes from the signal's owner and not from the signal itself.
                    edit.SetBinding(Control.ForegroundProperty, new System.Windows.Data.Binding("Owner.Foreground"));
                }
                    break;
                // Multiple signals. Create an signals box.
                default :
                {
                    lazyCreatedControls.ReleaseControl(layoutGrid, "SingleSignalEdit", isVirtualized, (Action<SignalEditBox>)releaseSingle);
                    var control = lazyCreatedControls.GetControl<SignalsEditBox>(layoutGrid, "MultiSignalEdit");
                    Grid.SetColumn(control, 3);
                    control.Width = 152;
                    // The multi box is given the whole area, so it can list all of the area's
                    // signals.
                    control.DataContext = currentItem;
                    control.Item = currentItem;
                    control.SetBinding(Control.ForegroundProperty, new System.Windows.Data.Binding("Foreground"));
                }
                    break;
            }
        }

        #endregion
    }
}
