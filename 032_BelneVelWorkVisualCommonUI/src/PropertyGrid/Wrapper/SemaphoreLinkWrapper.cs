/*
 * Adds the semaphore link's Master flag to the property grid under Details, on top of what the
 * GraphLinkWrapper base exposes.
 */
using System.ComponentModel;
using BelneVel.WorkVisualCommonUI.GraphLinks;

namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    public class SemaphoreLinkWrapper : GraphLinkWrapper<ISemaphoreGraphLink>
    {
        public SemaphoreLinkWrapper(ISemaphoreGraphLink originalObject) : base(originalObject)
        {
        }

        [Category("Details")]
        public bool Master => OriginalObject.Master;
    }
}
