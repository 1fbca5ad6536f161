/*
 * Exports a property editor that decides which objects it can show and wraps a selection in a
 * `SelectedObjectsViewModel`, together with its resolvers, extenders and one shared
 * `PropertyGridEnvironment`. The resolver list puts the default resolver first and the injected
 * resolvers after it, while `CanHandle` checks only the injected ones plus some type checks.
 * `SetActiveObjects` replaces the active model and clears the previous one. The environment
 * receives `PickNode`, which lets a property editor pick a scene node interactively. `PickNode`
 * cancels any pick still running, may ask the current action to abort, and then starts a new pick.
 * When the pick ends, focus goes back to the pane that was active before and a picked shape node
 * is passed to the caller's setter.
 */
namespace LanviTix.Programming.PropertyEditor.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.Composition;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    using Caliburn.Micro;

    using Infragistics.Windows.DockManager;

    using LanviTix.Programming.PropertyEditor.Views;
    using LanviTix.Properties;

    using TelveVo.Create3D;
    using TelveVo.UX.Shared;

    using Binding = System.Windows.Data.Binding;
    using SortOrder = System.Data.SqlClient.SortOrder;

    [Export(typeof(IPropertyEditor))]
    [Export(typeof(LandaliaPropertyEditorViewModel))]
    public class LandaliaPropertyEditorViewModel : Screen, IPropertyEditor, INotifyPropertyChanged
    {
        private readonly IPropertyResolver[] injectedResolvers;
        private readonly List<IPropertyResolver> resolvers;
        private readonly List<IPropertyExtender> extenders;
        private readonly PropertyGridEnvironment propertyGridEnvironment;

        private PickAction currentPick;

        private SelectedObjectsViewModel activeSelectedObjectsModel;

        [ImportingConstructor]
        public LandaliaPropertyEditorViewModel(
            [Import] IApplication application,
            [Import] ILocalizationService localization,
            [Import] IUserSettingService userSettingService,
            [ImportMany] IEnumerable<IPropertyResolver> propertyResolvers,
            [ImportMany] IEnumerable<IPropertyExtender> propertyExtenders
            )
        {
            // The array is a snapshot, so `CanHandle` always checks the same set of injected
            // resolvers.
            this.injectedResolvers = propertyResolvers.ToArray();
            // The capacity allows one extra slot for the default resolver, which is placed ahead
            // of every injected resolver.
            this.resolvers = new List<IPropertyResolver>(this.injectedResolvers.Length + 1) { LanviTix.Properties.Resolvers.DefaultPropertyResolver.Instance };
            this.resolvers.AddRange(this.injectedResolvers);
            this.extenders = propertyExtenders.ToList();
            // `PickNode` is passed in as the environment's callback for interactive node picking.
            this.propertyGridEnvironment = new PropertyGridEnvironment(application, localization, userSettingService, this.PickNode);
        }

        public void Initialize()
        {
        }

        public bool CanHandle(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // The default resolver is not asked here, so an object that only it could handle is
            // accepted only if one of the checks below also matches.
            if (this.injectedResolvers.Any(i => i.CanHandle(obj)))
            {
                return true;
            }

            // For example, an object that implements none of these interfaces is still accepted
            // when its class or a base class carries `PropertyTranslatorAttribute`.
            if (obj is IPropertyProvider
                || obj is IPropertyBoxProvider
                || obj is IPropertyTranslator
                || HasPropertyTranslatorAttribute(obj))
            {
                return true;
            }

            return false;
        }

        public void SortProperties(SortOrder sortOrder)
        {
        }

        void IPropertyEditor.SetFilter(string filterText)
        {
        }

        public void SetActiveObjects(object item, IList<INamed> items)
        {
            var old = this.ActiveSelectedObjectsModel;
            // A null `item` clears the active model even when `items` is given; a non-null `item`
            // with null `items` produces a model with an empty list.
            this.ActiveSelectedObjectsModel = item == null ? null
                : new SelectedObjectsViewModel(items ?? Array.Empty<INamed>(), this.resolvers, this.extenders, this.propertyGridEnvironment, new Thickness());

            // The previous model is cleared only after the new one is assigned, so it releases its
            // grid once the view has been switched over.
            old?.Clear();
        }

        public bool TranslateRotateVisibility
        {
            get;
            set;
        }

        public bool DefinesName => false;

        public SelectedObjectsViewModel ActiveSelectedObjectsModel
        {
            get => this.activeSelectedObjectsModel;

            private set
            {
                if (this.activeSelectedObjectsModel == value)
                    return;

                this.activeSelectedObjectsModel = value;
                this.NotifyOfPropertyChange(nameof(this.ActiveSelectedObjectsModel));
            }
        }

        public ControlDescription CreatePropertyGridAsControlDescription(IList<INamed> selectedObjects)
        {
            PropertyDescription propertyDescription = new PropertyDescription(393294, true, "LandaliaProperyGrid", "LandaliaProperyGrid", 0, string.Empty, null, true, null, null);
            // Each call builds a new, independent model with a -4 left margin; the active model
            // created in `SetActiveObjects` uses a zero margin instead.
            return new ControlDescription
            {
                ControlType = typeof(UserControl),
                ControlViewModel = new SelectedObjectsViewModel(selectedObjects, this.resolvers, this.extenders, this.propertyGridEnvironment, new Thickness(-4, 0, 0, 0)),
                Content = string.Empty,
                PropertyDescription = propertyDescription,
                PropertyName = "LandaliaProperyGrid",
                ElementType = ElementType.Element
            };
        }

        private static bool HasPropertyTranslatorAttribute(object obj)
        {
            // Passing `true` means an attribute declared on a base class also counts.
            return obj.GetType().GetCustomAttributes(typeof(PropertyTranslatorAttribute), true).Length > 0;
        }

        private static ContentPane GetActiveContentPane()
        {
            if (WpfApplication.MainWindow == null)
            {
                return null;
            }

            // Returns null when the focused element in the main window is not a `XamDockManager`.
            return (FocusManager.GetFocusedElement(WpfApplication.MainWindow) as XamDockManager)?.ActivePane;
        }

        private void PickNode(Action<ISimNode> setNode)
        {
            // Only one pick runs at a time; starting a new pick cancels an unfinished one.
            if (this.currentPick != null && !this.currentPick.IsFinished)
            {
                this.currentPick.Cancel();
            }

            if (HelperViewport.IsSnapModeEnabled && HelperViewport.CanPickAbortAction)
            {
                IoC.Get<IEventAggregator>().Publish(new RequestActionAbortMessage { RequestedBy = "EditorProperty.PickValue" });
            }

            // The pane is captured before the pick starts so that focus can be given back to it
            // afterwards.
            ContentPane activePane = GetActiveContentPane();
            this.currentPick = new PickAction();
            // The local copy lets the callback read this action's result even after `currentPick`
            // has been cleared or replaced.
            PickAction action = this.currentPick;

            action.HighlightResult = true;
            action.AbortOnSelection = true;
            action.StartAction(
                (_, args) =>
                {
                    activePane?.Activate();
                    // Cleared before the cancellation check so that both the cancelled path and
                    // the completed path release the pick.
                    this.currentPick = null;
                    if (args.WasCancelled)
                    {
                        return;
                    }

                    // Only shape results reach `setNode`, and the viewport is re-rendered only
                    // after a node has been set.
                    if (action.PickResult.ObjectType == SelectionTypes.Shape)
                    {
                        ISimNode node = action.PickResult.PickedObject as ISimNode;
                        setNode.Invoke(node);

                        IoC.Get<IRenderService>().RequestRender();
                    }
                },
                result => (result.PickedObject is ISimNode));
        }
    }
}
