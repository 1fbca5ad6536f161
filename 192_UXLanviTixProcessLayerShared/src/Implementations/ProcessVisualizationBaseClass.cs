using System;
using System.Collections.Generic;
using UX.LanviTix.ProcessLayer.Shared.Interfaces;
using TelveVo.Create3D;
using System.Windows.Media.Imaging;
using LanviTix.Programming.TechnologyCore.Statements;
using System.ComponentModel.Composition;
using System.Windows.Media.Media3D;
using LanviTix.ProgrammingCore;
using TelveVo.UX.Shared;

namespace UX.LanviTix.ProcessLayer.Shared.Implementations
{
    /// <summary>
    /// Concrete subclasses are exported through MEF as process visualisation definitions. They must
    /// supply Name, Label and CanHandle.
    /// </summary>
    [Export(typeof(IProcessVisualizationDefinition))]
    public abstract class ProcessVisualizationBaseClass : IProcessVisualizationDefinition, IMotionVisualizationDefinition
    {
        protected ProcessVisualizationBaseClass()
        {
            // Every visualisation starts with one boolean property named "IsChecked" that notifies
            // on changes. Subclasses may add to this list or replace it, since the setter is
            // protected.
            Properties = new List<IProperty>();
            Properties.Add(new UxProperty<Boolean>()
            {
                Name = "IsChecked",
                NotifyOnChanges = true
            });
        }

        /// <summary>
        /// The visialization could be shown as an image in the menu. This property returns the needed image.
        /// </summary>
        public virtual BitmapImage Image
        {
            // Null means no image is shown for this entry.
            get { return null; }
        }

        /// <summary>
        /// Each menu item has a name
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// Each menu item has a category name. e.g. ApproachRetract etc. Which is for grouping visuals of any similar kind
        /// </summary>
        public abstract string Label { get; }

        /// <summary>
        /// Action triggered when an entry is clicked in the menu
        /// </summary>
        public virtual Action MouseClickAction
        {
            // Null means clicking the entry triggers no extra action.
            get { return null; }
        }

        /// <summary>
        /// Default priority for which element to set active
        /// </summary>
        public virtual int Priority
        {
            // All entries default to the same priority of 1; override to change which element is
            // preferred as active.
            get { return 1; }
        }

        /// <summary>
        /// Checks if the given statements conforms to the process visualization.
        /// </summary>
        /// <param name="statement">Statement to check if it conforms to the process visulization</param>
        /// <returns></returns>
        public abstract bool CanHandle(InlineFormMotionStatement statement);

        /// <summary>
        /// Visual process properties, this can be referenced as accessible variables inside the program
        /// </summary>
        public IList<IProperty> Properties { get; protected set; }
    }
}
