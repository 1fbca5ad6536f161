namespace BelneVel.MadaConfiguration.WorkVisual.View
{
    using System.Windows;
    using System.Windows.Controls;
    using MadaConfiguration.ViewModel;

    /// <summary>
    /// Selects the corresponding <see cref="DataTemplate"/> for the given <see cref="Filter"/>.
    /// </summary>
    public class FilterTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Gets or sets <see cref="DataTemplate"/> for a FilterKinematicMachine
        /// </summary>
        public DataTemplate FilterKinematicMachineTemplate { get; set; }

        /// <summary>
        /// Gets or sets <see cref="DataTemplate"/> for a FilterKinematicNode
        /// </summary>
        public DataTemplate FilterKinematicNodeTemplate { get; set; }

        /// <summary>
        /// Gets or sets <see cref="DataTemplate"/> for a FilterDrive
        /// </summary>
        public DataTemplate FilterDriveTemplate { get; set; }

        /// <summary>
        /// Selects the corresponding data template.
        /// </summary>
        /// <param name="item">The presented item.</param>
        /// <param name="container">The data-bound object.</param>
        /// <returns>The data template to apply or null if the selector cannot provide a template.</returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Null is returned for any container that is not a FrameworkElement or any item that
            // is not a Filter, so no template is applied.
            var containerAsFrameworkElement = container as FrameworkElement;
            if (containerAsFrameworkElement == null)
            {
                return null;
            }

            var viewModel = item as Filter;
            if (viewModel == null)
            {
                return null;
            }

            var domainObject = viewModel.Object;

            // A kinematic machine is tested first and always gets the machine template.
            if (domainObject is Atoms.KinematicMachine.IKinematicMachine)
            {
                return this.FilterKinematicMachineTemplate;
            }

            var drive = domainObject as Atoms.KinematicMachine.IDrive;
            Atoms.KinematicMachine.IKinematicNode node;

            // A drive shown by a ContentPresenter whose own Filter wraps this same drive and which
            // has a DataContext is shown as the top-level entry, with the machine template.
            if (drive != null)
            {
                var containerAsContentPresenter = containerAsFrameworkElement as ContentPresenter;
                if (containerAsContentPresenter != null)
                {
                    var containerFilter = containerAsContentPresenter.Content as Filter;
                    if (containerFilter != null)
                    {
                        if (containerAsFrameworkElement.DataContext != null && containerFilter.Object == drive)
                        {
                            return this.FilterKinematicMachineTemplate;
                        }
                    }
                }

                return this.FilterDriveTemplate;
            }
            else if ((node = domainObject as Atoms.KinematicMachine.IKinematicNode) != null)
            {
                var containerAsContentPresenter = containerAsFrameworkElement as ContentPresenter;
                if (containerAsContentPresenter != null)
                {
                    var containerFilter = containerAsContentPresenter.Content as Filter;
                    if (containerFilter != null)
                    {
                        if (containerAsFrameworkElement.DataContext != null && containerFilter.Object == node)
                        {
                            return this.FilterKinematicMachineTemplate;
                        }
                    }
                }

                return this.FilterKinematicNodeTemplate;
            }
            else
            {
                // Any other domain object gets no template.
                return null;
            }
        }
    }
}
