/*
 * Shows a graph link in a property grid as a single read-only Information row holding the link's
 * wire type presentation text.
 */
namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    using System.ComponentModel;
    using GraphLinks;

    public class GraphLinkWrapper<T> : Wrapper<T> where T : IGraphLink
    {
        public GraphLinkWrapper(T originalObject) : base(originalObject)
        {
        }

        [Category("Details")]
        [DisplayName("Information")]
        public string DisplayName
        {
            get
            {
                // Although the property is named DisplayName, it shows WireTypePresentation under
                // the label Information.
                return this.OriginalObject.WireTypePresentation;
            }
        }
    }
}
