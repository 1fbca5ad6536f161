using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace BelneVel.Editors.Common.ContextActions.Views
{
    /// <summary>
    /// The actions shown by a context actions bulb: gathered from the providers for the editor's current context.
    /// </summary>
    public class ContextActionsBulbViewModel
    {
        private readonly IContextActionsProvider[] providers;

        public ContextActionsBulbViewModel(params IContextActionsProvider[] providers)
        {
            this.providers = providers ?? new IContextActionsProvider[0];
            this.Actions = new ObservableCollection<ContextActionViewModel>();
        }

        /// <summary>
        /// The actions available at the last <see cref="Refresh"/>.
        /// </summary>
        public ObservableCollection<ContextActionViewModel> Actions { get; }

        /// <summary>
        /// Asks each provider for the actions available in the context; a provider that returns null adds none.
        /// </summary>
        public void Refresh(EditorContext context)
        {
            this.Actions.Clear();
            foreach (var action in this.providers.SelectMany(provider => provider.GetAvailableActions(context) ?? Enumerable.Empty<IContextAction>()))
            {
                this.Actions.Add(new ContextActionViewModel(action, context));
            }
        }
    }
}
