using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using BelneVel.Editors.Common.Common;

namespace BelneVel.Editors.Common.ContextActions.Views
{
    /// <summary>
    /// A context action as the bulb menu shows it: title, image, child actions, and the command
    /// executing it in the context it was offered for.
    /// </summary>
    public class ContextActionViewModel
    {
        public ContextActionViewModel(IContextAction action, EditorContext context)
        {
            this.Action = action;
            this.Children = (action.GetChildActions(context) ?? Enumerable.Empty<IContextAction>())
                .Select(child => new ContextActionViewModel(child, context))
                .ToList();
            this.ActionCommand = new RelayCommand(parameter => action.Execute(context));
        }

        public IContextAction Action { get; }

        public string Title => this.Action.Title;

        public object Image => this.Action.Image;

        public bool IsExecutable => this.Action.IsExecutable;

        public IList<ContextActionViewModel> Children { get; }

        public bool HasChilds => this.Children.Count > 0;

        public ICommand ActionCommand { get; }
    }
}
