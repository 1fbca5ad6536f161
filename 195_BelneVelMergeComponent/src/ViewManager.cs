/*
 * Finds the view for a view model. A view the model supplies itself comes first; otherwise the
 * control type named by a ViewAttribute on the model's class is created through the container;
 * otherwise an UnresolvedView placeholder is returned. Before returning, AttachViewModel sets the
 * DataContext, following IViewModelProvider redirection.
 */
using JetBrains.Annotations;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.Merge.UI;
using BelneVel.MergeComponent.View;
using System;
using System.Linq;
using System.Windows;

namespace BelneVel.MergeComponent
{
    internal class ViewManager : IViewManager, IDisposable
    {
        private readonly IContainer container;

        public ViewManager([NotNull] IContainer container)
        {
            if (container == null) throw new ArgumentNullException(nameof(container));

            this.container = container;
        }

        /// <summary>
        /// Nothing is held to release; ExecuteMerge still calls this in its finally block.
        /// </summary>
        public void Dispose()
        {
        }

        public FrameworkElement GetView([NotNull] object viewModel)
        {
            if (viewModel == null)
            {
                throw new ArgumentNullException(nameof(viewModel));
            }

            var viewProvider = viewModel as IViewProvider;
            if (viewProvider != null)
            {
                var view = viewProvider.GetView();

                if (view != null) // return custom view instead of resolving one via container
                    return view.DataContext == null ? AttachViewModel(view, viewModel) : view;
            }
            // Inherited attributes count, so a base class's ViewAttribute applies to subclasses.
            var attribute =
                viewModel.GetType().GetCustomAttributes(typeof(ViewAttribute), true).FirstOrDefault() as ViewAttribute;

            if (attribute != null)
            {
                var controlType = attribute.ViewType;
                // If the container does not produce a FrameworkElement, resolution falls through
                // to the placeholder.
                var control = container.Create(controlType) as FrameworkElement;
                if (control != null)
                {
                    return AttachViewModel(control, viewModel);
                }
            }

            return new UnresolvedView();
        }

        private static FrameworkElement AttachViewModel(FrameworkElement view, object viewModel)
        {
            var viewModelProvider = viewModel as IViewModelProvider;
            if (viewModelProvider != null)
            {
                var providedViewModel = viewModelProvider.GetViewModel();
                // Recursion stops when a model returns itself as its view model or is not a
                // provider. For example, a chain A to B to B ends with B as DataContext.
                if (!Equals(providedViewModel, viewModel))
                {
                    return AttachViewModel(view, providedViewModel);
                }
            }

            view.DataContext = viewModel;
            return view;
        }
    }
}
