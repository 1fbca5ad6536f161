/*
 * Sets the default compare settings: comments are ignored, text is compared with the invariant
 * culture ignoring case, and both the MatchFold and CreateSourceFold insertion flags are set.
 */
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.Compare
{
    public class Options : IComparerOptions
    {
        public Options()
        {
            IgnoreComments = true;
            StringComparison = System.StringComparison.InvariantCultureIgnoreCase;
			InsertionStrategy = InsertionStrategy.MatchFold | InsertionStrategy.CreateSourceFold;
        }

        public bool IgnoreComments { get; set; }

        public System.StringComparison StringComparison { get; set; }

        public InsertionStrategy InsertionStrategy { get; set; }
    }
}
