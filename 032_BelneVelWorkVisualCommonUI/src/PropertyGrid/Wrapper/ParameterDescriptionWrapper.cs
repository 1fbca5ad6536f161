/*
 * Lets the property grid edit a parameter description's up and down delays, and sets
 * WVPropertyGridStatics.Changes only when the new value differs from the old one.
 */
using BelneVel.Atoms.Device;

namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    public class ParameterDescriptionWrapper : NamedDomainObjectWrapper<IParameterDescription>
    {
        public ParameterDescriptionWrapper(IParameterDescription originalObject)
            : base(originalObject)
        {
        }

        public string DelayUp
        {
            get { return OriginalObject.UpDelay; }
            set
            {
                // An equal string returns early, so confirming the same text again in the grid
                // leaves the changes flag untouched; the comparison is ordinal and case-sensitive.
                if (value == OriginalObject.UpDelay)
                {
                    return;
                }

                WVPropertyGridStatics.Changes = true;
                OriginalObject.UpDelay = value;
            }
        }


        public string DelayDown
        {
            get { return OriginalObject.DownDelay; }
            set
            {
                if (value == OriginalObject.DownDelay)
                {
                    return;
                }

                WVPropertyGridStatics.Changes = true;
                OriginalObject.DownDelay = value;
            }
        }
    }
}
