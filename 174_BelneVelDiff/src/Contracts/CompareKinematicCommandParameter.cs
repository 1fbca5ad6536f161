/*
 * Carries the two kinematic machines and a title for a compare command. ToString writes <empty>
 * for a null machine or for a null or empty title, e.g. Left: "A", Right: "<empty>", Title:
 * "<empty>".
 */
using BelneVel.Atoms;
using AtomsKinematicMachine = BelneVel.Atoms.KinematicMachine;

namespace BelneVel.Diff.Contracts
{
    class CompareKinematicCommandParameter
    {
        public AtomsKinematicMachine.IKinematicMachine Left { get; set; }
        public AtomsKinematicMachine.IKinematicMachine Right { get; set; }
        public string Title { get; set; }

        public override string ToString()
        {
            string left = this.Left != null ? this.Left.DisplayName : "<empty>";
            string right = this.Right != null ? this.Right.DisplayName : "<empty>";
            string title = !string.IsNullOrEmpty(this.Title) ? this.Title : "<empty>";

            return $@"Left: ""{left}"", Right: ""{right}"", Title: ""{title}""";
        }
    }
}
