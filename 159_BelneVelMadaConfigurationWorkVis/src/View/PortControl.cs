namespace BelneVel.MadaConfiguration.WorkVisual.View
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Media;
    using Syritia.ObjectStore;
    using CabinetConfiguration;
    using ViewModel;

    /// <summary>
    ///   <see cref="PortControl" /> stands for a port of a <see cref="ModuleDeviceControl" />
    ///   showing additional data.
    /// </summary>
    public partial class PortControl
    {
        /// <summary>
        ///   Identifies <see cref="Color" /> DependencyProperty
        /// </summary>
        public static readonly DependencyProperty ColorProperty = DependencyProperty.Register("Color",
            typeof(Brush), typeof(PortControl),
            new UIPropertyMetadata(Brushes.Transparent, OnColorChanged));

        /// <summary>
        ///   Identifies <see cref="CornerRadius" /> DependencyProperty
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(PortControl),
            new UIPropertyMetadata(new CornerRadius(2), OnCornerRadiusChanged));

        /// <summary>
        ///   Identifies <see cref="HasErrors" /> DependencyProperty
        /// </summary>
        private static readonly DependencyProperty HasErrorsProperty = DependencyProperty.Register("HasErrors",
            typeof(bool), typeof(PortControl), new PropertyMetadata(false, HasErrorsChanged));

        /// <summary>
        /// Adorner instance which is used to "skin" user control on error.
        /// </summary>
        private MissingConnectionAdorner adorner;

        /// <summary>
        /// Pushes the radius straight into the inner border, so the property has effect only
        /// through this callback.
        /// </summary>
        private static void OnCornerRadiusChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var p = (PortControl) d;
            p.border.CornerRadius = (CornerRadius) e.NewValue;
        }

        /// <summary>
        ///   Initializes a new instance of the <see cref="PortControl" /> class.
        /// </summary>
        public PortControl()
        {
            InitializeComponent();
            // Automation id and error adorner depend on DataContext and PortId, which are
            // available only once loaded.
            Loaded += OnLoaded;
        }

        /// <summary>
        /// get/set Position where <see cref="CabinetConfiguration.MissingConnectionAdorner"/> will be displayed.
        /// </summary>
        public AdornerPositions AdornerPosition { get; set; }

        /// <summary>
        ///   Gets or sets the color of the rectangle. This is a dependency property.
        /// </summary>
        /// <value> The color. </value>
        public Brush Color
        {
            get { return (Brush) GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        /// <summary>
        ///   Gets or sets the corner radius of the layers. This is a dependency property.
        /// </summary>
        /// <value> The corner radius. </value>
        public CornerRadius CornerRadius
        {
            get { return (CornerRadius) GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        /// <summary>
        ///  Has errors. This is a dependency property.
        /// </summary>
        /// <value> True if this control has errors; false if not </value>
        public bool HasErrors
        {
            get { return (bool) GetValue(HasErrorsProperty); }
            set { SetValue(HasErrorsProperty, value); }
        }

        /// <summary>
        ///   Clears <see cref="AdornerLayer" />.
        /// </summary>            
        /// <param name="adornerLayer"> Layer for <see cref="Adorner" />-Objects </param>
        /// <param name="portControl"> The control whose adorners are removed. </param>
        private static void ClearAdornerLayer(AdornerLayer adornerLayer, PortControl portControl)
        {
            // GetAdorners returns null when the control has no adorners, so that case is skipped.
            Adorner[] oldAdorners = adornerLayer.GetAdorners(portControl);

            if (oldAdorners != null)
            {
                foreach (Adorner adorner in oldAdorners)
                {
                    adornerLayer.Remove(adorner);
                }
            }
        }

        /// <summary>
        ///   Computes the value for the <see cref="AutomationProperties.AutomationId" /> property
        ///   of the <see cref="PortControl" />.
        /// </summary>
        /// <param name="portId"> The ID of the connected port (device specific). </param>
        /// <param name="nodeViewModel"> The node view model containing the capacity of the port. </param>
        /// <returns> </returns>
        private static string ComputeAutomationId(string portId, NodeViewModel nodeViewModel)
        {
            // Falls back to the view model name when the node is neither a drive nor a controller
            // component.
            string name = nodeViewModel.Name;

            var driveNodeViewModel = nodeViewModel as DriveNodeViewModel;
            if (driveNodeViewModel != null)
            {
                var node = driveNodeViewModel.Drive.GetNode();
                if (node != null)
                {
                    name = node.DefaultName();
                }
                // Drive ids combine node and drive names. For a node "N" and drive "D" on port
                // "P", the id is "N#D#P". Without a node, the view model name takes N's place.
                name = name + "#" + driveNodeViewModel.Drive.DefaultName();
            }

            var componentNodeViewModel = nodeViewModel as ControllerComponentNodeViewModel;
            if (componentNodeViewModel != null)
            {
                name = componentNodeViewModel.Component.DefaultName();
            }

            // Appends the port id, so ports of the same node get distinct ids.
            return name + "#" + portId;
        }

        /// <summary>
        ///   Occurs when <see cref="HasErrors" /> is changed.
        /// </summary>
        /// <param name="d"> Dependency Object. Expected instance of <see cref="PortControl" />. </param>
        /// <param name="e"> The change event arguments. </param>
        private static void HasErrorsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PortControl portControl = d as PortControl;
            if (portControl == null)
            {
                return;
            }

            // Null before the control is in a tree that has an adorner layer, which is why
            // OnLoaded calls this handler again.
            AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(portControl);
            Northwoods.GoXam.PartManager.PartBinding partBinding = portControl.DataContext as Northwoods.GoXam.PartManager.PartBinding;
            if (partBinding == null)
            {
                return;
            }
            var node = partBinding.Data as NodeViewModel;
            if (node == null)
            {
                return;
            }

            // Nothing is cleared when the DataContext is not a PartBinding of a NodeViewModel, or
            // when there is no layer.
            if (adornerLayer == null)
            {
                // No adorner for this control
                return;
            }

            // Clear adorner
            ClearAdornerLayer(adornerLayer, portControl);

            var portId = portControl.GetValue(Northwoods.GoXam.Node.PortIdProperty) as string;
            if (portId == null)
            {
                return;
            }

            var error = node.GetError(portId);
            // A new adorner is added only when the flag turned true and the node reports an error
            // for this port. Turning the flag false only clears.
            if (error != null && (bool)e.NewValue)
            {
                var automationId = ComputeAutomationId(portId, node);
                // The last adorner created is kept in a field, but removal goes through the layer.
                portControl.adorner = new MissingConnectionAdorner(portControl, portControl.AdornerPosition, error, portControl.Resources, automationId);
                adornerLayer.Add(portControl.adorner);
            }
        }

        /// <summary>
        ///   Occurs when <see cref="Color" /> is changed.
        /// </summary>
        /// <param name="d"> Dependency Object. Expected instance of <see cref="PortControl" />. </param>
        /// <param name="e"> The change event arguments. </param>
        private static void OnColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PortControl shape = d as PortControl;
            if (shape != null)
            {
                shape.border.Background = e.NewValue as Brush;
            }
        }

        /// <summary>
        ///   Occurs when this control is loaded to the tree.
        /// </summary>
        /// <param name="sender"> The loaded control. </param>
        /// <param name="routedEventArgs"> The event data. </param>
        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            Northwoods.GoXam.PartManager.PartBinding partBinding = DataContext as Northwoods.GoXam.PartManager.PartBinding;
            if (partBinding == null)
            {
                return;
            }
            var node = partBinding.Data as NodeViewModel;
            object portId = GetValue(Northwoods.GoXam.Node.PortIdProperty);

            if (node != null)
            {
                // With a node, the id becomes "name/portId". A null port id then yields "name/",
                // and "Unknown" appears only without a node.
                portId = string.Format("{0}/{1}", node.Name, portId);
            }

            SetValue(AutomationProperties.AutomationIdProperty, portId ?? "Unknown");

            // Replays a HasErrors value set before loading, because its change callback ran when
            // no adorner layer could be found yet.
            if (HasErrors)
            {
                HasErrorsChanged(this, new DependencyPropertyChangedEventArgs(HasErrorsProperty, false, true));
            }
        }
    }
}
