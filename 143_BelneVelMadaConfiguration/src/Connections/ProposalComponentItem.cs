/*
 * Wraps one controller component as a leaf of the proposal tree. Its name is copied from the
 * component's display name once, at construction. Its image comes from the component, and it has
 * no children and no old image.
 */
namespace BelneVel.MadaConfiguration.Connections
{
    using System.Collections.Generic;
    using System.Windows.Media;
    using AtomsServices.ExtensionMethods;
    using Atoms;
    using Atoms.Device;

    public class ProposalComponentItem : ProposalItem
    {
        private readonly IControllerComponent component;

        /// <summary>
        /// The state comes from the caller: ProposalControllerItem passes Added, Deleted or
        /// Unchanged depending on how the component was matched.
        /// </summary>
        public ProposalComponentItem(IControllerComponent component, ProposalItemState state)
        {
            this.component = component;
            this.Name = this.component.DisplayName;
            this.State = state;
        }

        public IControllerComponent Component
        {
            get
            {
                return this.component;
            }
        }

        /// <summary>
        /// The base Children property caches this null, so code walking the tree must treat a null
        /// collection as a leaf.
        /// </summary>
        protected override IList<ProposalItem> GetChildren()
        {
            return null;
        }

        protected override ImageSource GetImage()
        {
            return this.component.GetImageSource();
        }

        protected override ImageSource GetOldImage()
        {
            return null;
        }
    }
}
