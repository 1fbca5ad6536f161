/*
 * Builds the property descriptor list for a path teach view from every IPathTeachPropertyProvider
 * resolved through IoC, and publishes a RefreshPipelineMessage whenever a kept descriptor changes.
 * GetProperties drives the work: it first registers snapper handlers, then yields one hidden
 * descriptor per category in category order, then the providers' descriptors that pass visibility,
 * stage and filter checks. Reset detaches the change handler from the last list built, because
 * each build attaches it to every provider descriptor it keeps.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Caliburn.Micro;
using Landalia.Logging;
using LanviTix.Properties;
using UX.LanviTix.ProcessLayer.Common.Path.Extensions;
using UX.LanviTix.ProcessLayer.Common.Path.TeachEnhancements;
using UX.LanviTix.ProcessLayer.Common.Path.ViewModels;
using TelveVo.UX.Shared;


namespace UX.LanviTix.ProcessLayer.Common.Path.TeachPropertyProviders
{
    public class PathTeachPropertyUiHandler : IPathTeachPropertyUiHandler, IPropertyProvider
    {
        private readonly PathTeachViewKind viewKind;
        /// <summary>
        /// Reset to zero at the start of each build and incremented inside the trace message
        /// lambdas, both in the build and in each change event.
        /// </summary>
        private int debugCounter;

        protected static readonly ILogger Logger = LoggerFactory.GetLogger<PathTeachPropertyUiHandler>();

        private IEventAggregator eventAggregator;

        public PathTeachPropertyUiHandler(PathTeachViewKind viewKind, PathRayTeachViewModel pathRayTeachViewModel)
        {
            // A null view model throws NullReferenceException before the view kind is checked.
            PathRayTeachViewModel = pathRayTeachViewModel ?? throw new NullReferenceException();
            // Only CreateNewAction and UpdateAction are accepted; any other value throws
            // NotSupportedException before the view kind is stored.
            switch (viewKind)
            {
                case PathTeachViewKind.CreateNewAction:
                case PathTeachViewKind.UpdateAction:
                    break;
                default:
                    throw new NotSupportedException($"{viewKind} was not expected as value of {nameof(PathTeachViewKind)}");
            }

            this.viewKind = viewKind;

            // Unsubscribing first keeps this handler from being registered twice with the
            // aggregator.
            EventAggregator?.Unsubscribe(this);
            EventAggregator?.Subscribe(this);
        }


        public IEnumerable<IPropertyDescriptor> GetProperties()
        {
            // ToList runs the lazy pipeline fully here, so change handlers are attached now and
            // Reset later sees these same descriptor instances.
            CurrentPropertyDescriptors = GetPropertiesImp().ToList();
            return CurrentPropertyDescriptors;
        }


        public IEnumerable<IPropertyDescriptor> CurrentPropertyDescriptors { get; protected set; }


        public void Reset()
        {
            // Detaching the handler stops descriptors from an earlier build from still publishing
            // refresh messages.
            CurrentPropertyDescriptors?.ForEach(x => ((AdaptablePropertyDescriptor)x).PropertyChanged -= PathTeachPropertyUiHandlerPropertyChanged);

            CurrentPropertyDescriptors = null;
        }


        /// <summary>
        /// The aggregator is resolved from IoC on first use and cached after that.
        /// </summary>
        protected IEventAggregator EventAggregator => eventAggregator = eventAggregator ?? IoC.Get<IEventAggregator>();


        private PathRayTeachViewModel PathRayTeachViewModel { get; }


        protected IEnumerable<IPropertyDescriptor> GetPropertiesImp()
        {
            debugCounter = 0;
            Logger.Trace(() => $"{viewKind}. GetProperties: {++debugCounter};");

            // Snappers are registered before providers are resolved, so this still happens when
            // provider resolution fails.
            HandleSnappers();

            IEnumerable<IPathTeachPropertyProvider> pathTeachPropertyProviders;
            try
            {
                // If resolution throws, a warning is logged and the sequence ends empty, without
                // even the category descriptors.
                pathTeachPropertyProviders = IoC.GetAll<IPathTeachPropertyProvider>();
            }
            catch (Exception ex)
            {
                Logger.Log(LogLevel.Warn, "No IPathTeachPropertyProvider are available ", ex);
                yield break;
            }

            // Categories are sorted by their order value, so one with value 1 gets its descriptor
            // before one with value 2.
            var pseudoOrderProvider = PathTeachCategory.CategoryOrder.OrderBy(x => x.Value).ToDictionary(x => x.Key, x => x.Value);

            foreach (var teachCategory in pseudoOrderProvider)
            {
                // Yields one hidden descriptor per category, ahead of all provider descriptors.
                yield return PropertySetup.For(teachCategory.Key, $"Dump")
                    .WithCategory (teachCategory.Key)
                    .SetHidden();
            }

            // A provider that also implements the filter interface judges the descriptors of every
            // provider, not only its own.
            var propertyDescriptorFilters = new List<IPathTeachPropertyDescriptorFilter>();
            foreach (var provider in pathTeachPropertyProviders)
            {
                if (provider is IPathTeachPropertyDescriptorFilter bb)
                {
                    propertyDescriptorFilters.Add(bb);
                }
            }

            foreach (var pros in CollectPropertyDescriptorProviders(pathTeachPropertyProviders, propertyDescriptorFilters))
            {
                yield return pros;
            }
        }


        protected virtual void HandleSnappers()
        {
            try
            {
                var snapperHandlers = IoC.GetAll<ITeachActionSnapperHandler>();
                snapperHandlers.ForEach(snapperHandler =>
                {
                    var snapper = TeachActionSnapperSelectionHelper.TeachSnappers.FirstOrDefault(y => y.SnapperName == snapperHandler.SnapperName);
                    if (snapper == null)
                    {
                        TeachActionSnapperSelectionHelper.TeachSnappers.Add(snapperHandler);
                    }
                });
            }
            catch (Exception ex)
            {
                Logger.Log(LogLevel.Warn, "No IPathTeachPropertyProvider are available ", ex);
            }
        }


        private bool CheckVisibility(List<IPathTeachPropertyDescriptorFilter> propertyDescriptorFilters, IPathTeachPropertyProvider pathTeachPropertyProvider)
        {
            // A provider is hidden only when it implements the visibility interface, the action
            // item is a PathRayTeachAction and CanDisplay rejects its pipeline; with any other
            // action item it is shown.
            if (pathTeachPropertyProvider is IPathTeachPropertyProviderVisibility ppv && ((PathRayTeachViewModel.ActionItem as PathRayTeachAction)is var pra && pra != null)
                                                                                      && !ppv.CanDisplay(pra.Pipeline))
            {
                // A hidden provider is also removed from the shared filter list. Because
                // enumeration is lazy, descriptors from providers read before this point were
                // already judged with that filter, and only later ones see the shorter list.
                if (pathTeachPropertyProvider is IPathTeachPropertyDescriptorFilter bb && propertyDescriptorFilters.Contains(bb))
                {
                    propertyDescriptorFilters.Remove(bb);
                }
                return false;
            }

            return true;
        }


        private IEnumerable<IPropertyDescriptor> CollectPropertyDescriptorProviders(IEnumerable<IPathTeachPropertyProvider> pathTeachPropertyProviders, List<IPathTeachPropertyDescriptorFilter> propertyDescriptorFilters)
        {
            foreach (var pathTeachPropertyProvider in pathTeachPropertyProviders)
            {
                IEnumerable<IPropertyDescriptor> pds = null;

                if (CheckVisibility(propertyDescriptorFilters, pathTeachPropertyProvider))
                {
                    try
                    {
                        // A provider that throws is skipped with a warning. A null result is
                        // logged and yields nothing.
                        pds = pathTeachPropertyProvider.GetProperties(viewKind);
                    }
                    catch (Exception ex)
                    {
                        Logger.Log(LogLevel.Warn, "Exception by getting properties ", ex);
                        continue;
                    }

                    if (pds == null)
                    {
                        Logger.Log(LogLevel.Warn, "No Properties are available ");
                    }
                    else
                    {
                        foreach (var pros in CollectPropertyDescriptors(pds, propertyDescriptorFilters))
                        {
                            yield return pros;
                        }
                    }
                }
            }
        }


        private IEnumerable<IPropertyDescriptor> CollectPropertyDescriptors(IEnumerable<IPropertyDescriptor> propertyDescriptors, List<IPathTeachPropertyDescriptorFilter> propertyDescriptorFilters)
        {
            foreach (var propertyDescriptor in propertyDescriptors)
            {
                if (propertyDescriptor != null)
                {
                    // Metadata under RelevantStageKey names a stage type. The descriptor is
                    // dropped when the action's pipeline has no stage whose exact runtime type
                    // matches; subclasses do not count. When the action item is not a
                    // PathRayTeachAction, the descriptor is kept.
                    if (propertyDescriptor.Metadata.TryGetValue(PropertyDescriptorExtensions.RelevantStageKey, out var s))
                    {
                        var type = s as Type;
                        if (PathRayTeachViewModel.ActionItem is PathRayTeachAction pra && pra.Pipeline.Stages.FirstOrDefault(x => x.GetType() == type) == null)
                        {
                            continue;
                        }
                    }

                    // With no filters every descriptor passes; otherwise it needs only one
                    // accepting filter.
                    if (propertyDescriptorFilters.Count == 0 || propertyDescriptorFilters.Any(filter => filter.CanDisplay(propertyDescriptor, viewKind)))
                    {
                        ((AdaptablePropertyDescriptor)propertyDescriptor).PropertyChanged += PathTeachPropertyUiHandlerPropertyChanged;
                        yield return propertyDescriptor;
                    }
                }
            }
        }


        /// <summary>
        /// Any property change on a kept descriptor asks the rest of the UI, through the
        /// aggregator, to refresh the pipeline.
        /// </summary>
        private void PathTeachPropertyUiHandlerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            EventAggregator.Publish(new RefreshPipelineMessage());
            Logger.Trace(() => $"{viewKind}. RefreshPipelineMessage: {++debugCounter}; sender: {sender}; Event: {e}");
        }
    }
}
