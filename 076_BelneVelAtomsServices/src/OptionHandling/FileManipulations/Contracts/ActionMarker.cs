/*
 * Immutable holder for the three marker strings tied to a manipulated block: the opening Fold, the
 * closing Endfold and a RemovedMarker. ToString shows only the first two.
 */
namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Contracts
{
    public class ActionMarker
    {
        private readonly string endfold;

        private readonly string fold;

        private readonly string removedMarker;
        public ActionMarker(string fold, string endfold, string removedMarker)
        {
            this.fold = fold;
            this.endfold = endfold;
            this.removedMarker = removedMarker;
        }

        public string Endfold => endfold;

        public string Fold => fold;

        public string RemovedMarker => removedMarker;

        public override string ToString()
        {
            return $"Fold = \"{Fold}\" Endfold = \"{Endfold}\"";
        }
    }
}
