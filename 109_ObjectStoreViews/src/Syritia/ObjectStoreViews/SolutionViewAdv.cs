using System;
using Syritia.Components;
using Syritia.Components.Design;
using Syritia.Components.Internal;
using Syritia.ObjectStoreUI.Views;

namespace Syritia.ObjectStoreViews
{
    /// <summary>
    /// This control reflects the structure of unsigned LoaData.
    /// </summary>
    /// <remarks>
    /// The SolutionView is the control that shows the structure of solutions. It is based on a
    /// <see cref="StructureTreeViewAdv"/> and adds functionality for filter, tooltips and 
    /// shortcut key functionality. In addition the selection of controlpoints works slightly
    /// different compared to the <see cref="CatalogViewAdv"/>.
    /// </remarks>
    [Obsolete("Use Syritia.ObjectStoreUI.Views.SolutionView class.")]
    [SyritiaComponentConfiguration("Syritia.ObjectStoreViews.SolutionViews", typeof(SolutionViewAdvConfiguration))]
    [Syritia.Components.Internal.SyritiaSuppressMessage("Syritia.Localization", "SYRITIA1000:NotLocalizable")]
    public class SolutionViewAdv : SolutionView
    {
        /// <summary>
        /// Creates a new instance of <see cref="Syritia.ObjectStoreViews.SolutionViewAdv"/>-class.
        /// </summary>
        /// <remarks>
        /// Do not use the constructor directly. Use the function <see cref="Syritia.UIFramework.ISyritiaUIFrameworkViews.CreateView"/> 
        /// for object creation.
        /// </remarks>
        public SolutionViewAdv()
        {
        }
    }
}
