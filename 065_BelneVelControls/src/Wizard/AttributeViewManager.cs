namespace BelneVel.Controls.Wizard
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using BelneVel.Controls.Wizard.Contracts;
    using BelneVel.CoreUtil.DependencyInjection;

    /// <summary>
    /// Creates the view of a page from the <see cref="ViewTypeAttribute"/> on the page's view model
    /// type, through the container, so the view's dependencies are injected.
    /// </summary>
    public class AttributeViewManager : IWizardViewManager
    {
        private readonly IContainer container;
        private readonly Dictionary<IWizardPageViewModel, FrameworkElement> views = new Dictionary<IWizardPageViewModel, FrameworkElement>();

        public AttributeViewManager(IContainer container)
        {
            this.container = container;
        }

        /// <summary>
        /// A cached view is returned again for the same view model; the new view's DataContext is
        /// the view model.
        /// </summary>
        public FrameworkElement GetView(IWizardPageViewModel viewModel, bool cacheView)
        {
            if (viewModel == null)
            {
                throw new ArgumentNullException(nameof(viewModel));
            }

            FrameworkElement view;
            if (this.views.TryGetValue(viewModel, out view))
            {
                return view;
            }

            var attribute = viewModel.GetType().GetCustomAttributes(typeof(ViewTypeAttribute), true).OfType<ViewTypeAttribute>().FirstOrDefault();
            if (attribute == null)
            {
                throw new InvalidOperationException($"{viewModel.GetType().FullName} has no {nameof(ViewTypeAttribute)}.");
            }

            view = (FrameworkElement)this.container.Create(attribute.ViewType);
            view.DataContext = viewModel;
            if (cacheView)
            {
                this.views[viewModel] = view;
            }

            return view;
        }

        public FrameworkElement GetView(IWizardPageViewModel viewModel)
        {
            return this.GetView(viewModel, true);
        }
    }
}
