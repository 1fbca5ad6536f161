/*
 * Toolbar command that opens the cell diagram dock panel, found by the panel id
 * CellDiagramViewModel among the window manager's dock panels. Execute does nothing when that
 * panel exists and is visible. Otherwise it asks the IDockAwareWindowManager to show the panel and
 * reports any exception through the message service. Initialize and Exit have empty bodies.
 */
using System;
using System.Linq;
using Caliburn.Micro;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.CellDiagram.Infrastructure
{
    public class CellDiagramPluginCommand : ActionItem, ICellDiagramPluginCommand
    {
        private readonly IApplication application;
        private readonly IMessageService messageService;

        /// <summary>
        /// Only this constructor stores messageService and application and makes canExecute always
        /// true; the other constructors leave both fields null.
        /// </summary>
        public CellDiagramPluginCommand(IMessageService messageService, IApplication application,
            string id, string translatedTextId, string iconName) : base(id, translatedTextId, iconName)
        {
            this.messageService = messageService;
            this.application = application;
            canExecute = () => true;
        }

        /// <summary>
        /// Uses the control type Button, takes the icon path from file and uses a colored icon.
        /// </summary>
        public CellDiagramPluginCommand(string id, string translatedTextId, string iconName, Action execute) :
            this(id, translatedTextId, iconName, execute, "Button", true, true)
        {
        }

        public CellDiagramPluginCommand(string id, string translatedTextId, string iconName, Action execute,
            string controlType, bool getIconPathFromFile, bool isColoredIcon) : base(id, translatedTextId, iconName,
            execute, controlType, getIconPathFromFile, isColoredIcon)
        {
        }

        public CellDiagramPluginCommand(string id, string translatedTextId, string iconName) : base(id, translatedTextId, iconName)
        {
        }

        public CellDiagramPluginCommand(string id) : base(id)
        {
        }

        public override void Execute()
        {
            if (IsPanelVisible) { return; }
            try
            {
                // The window manager is resolved from IoC on each call; when no panel matches, the
                // list passed to it holds a single null.
                IoC.Get<IDockAwareWindowManager>().ShowDockPanels(new System.Collections.Generic.List<IDockableScreen> { GetDockableScreen() });
            }
            catch (Exception)
            {
                messageService.AppendMessage($"could not initialize {Id}", MessageLevel.Error);
            }
        }

        public void Initialize()
        {
        }

        public void Exit()
        {
        }

        /// <summary>
        /// False when no dock panel has that id.
        /// </summary>
        private bool IsPanelVisible
        {
            get
            {
                var panel = GetDockableScreen();
                return (panel != null && panel.IsVisible);
            }
        }

        private IDockableScreen GetDockableScreen()
        {
            return IoC.Get<IDockAwareWindowManager>().DockPanels
                .FirstOrDefault(x => x.PanelId == "CellDiagramViewModel");
        }
    }
}
