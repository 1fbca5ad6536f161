using System.Collections.Generic;
using System.Windows.Forms;

namespace BelneVel.BrisaLio.ToolPanel.Implementation
{
    /// <summary>
    /// Service interface to handle the tool panel factories
    /// </summary>
    public interface IToolPanelFactory
    {
        /// <summary>
        /// Method to fill the tool panel in the given content
        /// </summary>
        /// <param name="toolPanelConfig">Configuration
        /// for the tool panel</param>
        /// <returns>List of controls witch fill the whole
        /// tool panel content area</returns>
        List<Control> FillToolPanelContent(ToolPanelConfiguration toolPanelConfig);

        /// <summary>
        /// Method to update the items states in the view made
        /// by FillToolPanelContent method
        /// </summary>
        /// <param name="container">List of controls which fill 
        /// the tool panel content area</param>
        void UpdateItemStates(List<Control> container);
    }
}
