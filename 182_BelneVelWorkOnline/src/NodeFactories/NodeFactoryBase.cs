/*
 * Shared base for the node factories. It stores the container and the options, creates a drag-drop
 * handler and a keyboard handler for each instance, and forwards option change events to the
 * virtual OnOptionsChanged hook. Derived classes implement creating nodes and loading children,
 * while both template selectors return null here.
 */
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.View;
using BelneVel.WorkOnline.ViewModel;
using System.Collections.Generic;
using System.Windows;

namespace BelneVel.WorkOnline.NodeFactories {

    public abstract class NodeFactoryBase : INodeFactory {
        #region Properties

        public IDragDropHandler DragDropHandler { get; private set; }

        public IKeyboardHandler KeyboardHandler { get; private set; }

        /// <summary>
        /// May be null; in that case no option change events are received.
        /// </summary>
        protected IFactoryOptions Options { get; private set; }
        public IContainer Container { get; private set; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// The container must not be null, because the constructor resolves IWorkOnlineFactory from
        /// it. A null options object only skips the event subscription.
        /// </summary>
        protected NodeFactoryBase(IContainer container, IFactoryOptions options) {
            Options = options;
            Container = container;
            if (Options != null) {
                Options.OptionsChanged += OnFactoryOptionsChanged;
            }

            DragDropHandler = new FileDragDropHandler();
            KeyboardHandler = new FileKeyboardHandler(container.Resolve<IWorkOnlineFactory>());
        }

        #endregion Constructors

        #region Methods

        public abstract IEnumerable<NodeViewModel> LoadChildren(ParentNodeViewModel parentNode,
            HashSet<object> handledObjects);

        public abstract bool CanLoadChildren(ParentNodeViewModel parentNode);

        public abstract bool CanCreateNode(object nodeObject, bool handled);

        public abstract NodeViewModel CreateNode(ParentNodeViewModel parent, object nodeObject);

        /// <summary>
        /// Not virtual, so derived factories cannot change it, and it always returns null.
        /// </summary>
        public DataTemplate SelectEditTemplate(NodeViewModel node, DependencyObject container) {
            return null;
        }

        /// <summary>
        /// Derived factories may override this; the default returns null.
        /// </summary>
        public virtual DataTemplate SelectTemplate(NodeViewModel node, DependencyObject container) {
            return null;
        }

        /// <summary>
        /// Runs only when OptionsChanged fires and not during construction, so any state a subclass
        /// derives from options keeps its default until the first change.
        /// </summary>
        protected virtual void OnOptionsChanged() {
        }

        /// <summary>
        /// Ignores the sender and the event arguments and simply calls the hook.
        /// </summary>
        private void OnFactoryOptionsChanged(object sender, OptionChangedEventArgs e) {
            OnOptionsChanged();
        }
        #endregion Methods
    }
}
