/*
 * Hosts the WPF usages view in a Windows Forms control bar; Initialize reads the UI framework
 * service from Site, so the control must be sited first.
 */
using System.Windows.Forms.Integration;
using Syritia.UIFramework;
using BelneVel.Editors.Krl.FindUsage;

namespace BelneVel.EditorsAdapter.FindUsages
{
    public class FindUsageElementHost: ElementHost, IControlBarControl
    {
        public void Initialize()
        {
         
            var tabedUsagesView = new TabedUsagesView(Site.GetService(typeof(IUIFramework2)) as IUIFramework2);
            Child = tabedUsagesView;    
        }
    }
}
