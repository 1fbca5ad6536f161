/*
 * Exported as one shared ribbon command that adds an EmbeddedMachineData behavior named
 * "MachineData" to the active node and selects it. The base action is passed as null, and the
 * constructor then sets the execute and can-execute delegates. Availability depends on an active
 * node. It is re-evaluated on each active component change in the author context.
 */
namespace LanviTix.MadaService.Commands
{
    using System;
    using System.ComponentModel.Composition;
    using System.Windows;
    using Behaviors;
    using TelveVo.Create3D;
    using TelveVo.UX.Shared;
    
    [Export(typeof(IActionItem))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class CreateEmbeddedMachineDataBehaviorCommand : ActionItem
    {
        public static string Identifier = "CreateEmbeddedMachineDataBehaviorCommand";
        public static string IconKey = "Gallery/Custom/EmbeddedMachineData";
        public static string Text = Properties.Resources.AddEmbeddedMachineDataBehaviorCommand;

        [ImportingConstructor]
        public CreateEmbeddedMachineDataBehaviorCommand(IAuthorContext authorContext, ISelectionManager selectionManager)
            : base(Identifier,
                   Text,
                   IconKey,
                   (Action)null,
                   "ButtonTool",
                   true,
                   true)
        {
            // Both services are required; a null argument throws ArgumentNullException during
            // composition.
            SelectionManager = selectionManager ??
                               throw new ArgumentNullException(nameof(selectionManager));

            AuthorContext = authorContext ?? throw new ArgumentNullException(nameof(authorContext));
            canExecute = CanExecuteCommand;
            executeAction = ExecuteCommand;
            ToolTipVisibility = Visibility.Visible;
            ToolTipHeader = Text;
            ToolTipContent = Properties.Resources.AddEmbeddedMachineDataBehaviorCommandToolTip;
            ToolTipHeaderSeparatorVisibility = Visibility.Collapsed;
            ToolTipFooterSeparatorVisibility = Visibility.Collapsed;
            ContextFilter = "Author";
            // Without this subscription the enabled state would not follow changes of the active
            // component.
            authorContext.ActiveComponentChanged +=
                (s, e) => { EvaluateCanExecute(); };
        }

        public IAuthorContext AuthorContext { get; }

        public ISelectionManager SelectionManager { get; }

        private bool CanExecuteCommand()
        {
            // Guards ExecuteCommand, which dereferences ActiveNode without a null check.
            return AuthorContext.ActiveNode != null;
        }

        private void ExecuteCommand()
        {
            var dataBehavior = AuthorContext.ActiveNode.CreateBehavior<EmbeddedMachineData>("MachineData");
            // Selecting the new behavior brings it into focus right after creation.
            SelectionManager.SetSelection(dataBehavior, false);
        }
    }
}
