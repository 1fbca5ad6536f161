/*
 * Serves as a leaf item for difference trees: a name, a flag saying whether that name is a
 * resource key to localize, and a string value. Because GetMergeChildren returns null,
 * EcDifferenceInformation.AddMergeable records it as a single value rather than a group.
 */
using System.Collections;

namespace BelneVel.Dtms.EtherCat.Ctk
{
    public class EcMergeableString : IEcMergeable
    {
        public string Name { get; set; }
        public bool IsResourcenName { get; set; }
        public string Value { get; set; }

        public string GetMergeName()
        {
            return Name;
        }

        public bool MergeIsResourcenName()
        {
            return IsResourcenName;
        }

        public string GetMergeValue()
        {
            return Value;
        }

        public IEnumerable GetMergeChildren()
        {
            return null;
        }
    }
}
