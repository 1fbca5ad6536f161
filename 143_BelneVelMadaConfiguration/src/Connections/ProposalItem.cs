/*
 * Base class for nodes of the proposal tree. Each node has a name, an old name, a state, and
 * children, an image and an old image that are computed lazily. Subclasses supply those three
 * values through the abstract Get methods. Each Get method is called at most once per instance, on
 * first read, and its result is cached even when it is null.
 */
namespace BelneVel.MadaConfiguration.Connections
{
    using System.Collections.Generic;
    using System.Windows.Media;
    using CoreUtil.Windows;

    public abstract partial class ProposalItem : NotifyPropertyChanged
    {
        /// <summary>
        /// Each cached value has its own init flag, so a null result is not recomputed on later
        /// reads.
        /// </summary>
        private ICollection<ProposalItem> children;
        private bool childrensInit;
        private ImageSource image;
        private bool imageInit;
        private ImageSource oldImage;
        private bool oldImageInit;

        /// <summary>
        /// The collection is fixed after the first read; later changes in the subclass's data do
        /// not rebuild it.
        /// </summary>
        public virtual ICollection<ProposalItem> Children
        {
            get
            {
                if (!this.childrensInit)
                {
                    this.children = this.GetChildren();
                    this.childrensInit = true;
                }

                return this.children;
            }
        }

        public ImageSource Image
        {
            get
            {
                if (!this.imageInit)
                {
                    this.image = this.GetImage();
                    this.imageInit = true;
                }

                return this.image;
            }
        }

        public string Name { get; set; }

        public ImageSource OldImage
        {
            get
            {
                if (!this.oldImageInit)
                {
                    this.oldImage = this.GetOldImage();
                    this.oldImageInit = true;
                }

                return this.oldImage;
            }
        }

        public string OldName { get; set; }

        public ProposalItemState State { get; set; }

        /// <summary>
        /// May return null for a leaf, as ProposalComponentItem does.
        /// </summary>
        protected abstract IList<ProposalItem> GetChildren();

        protected abstract ImageSource GetImage();

        protected abstract ImageSource GetOldImage();
    }
}
