/*
 * Base for GO TO targets in KRL code: it keeps the model the target belongs to and the source
 * path, line, column and length that subclasses set.
 */
using BelneVel.AtomsServices.Interfaces.GoTo;
using BelneVel.Krl2.Contracts;

namespace BelneVel.EditorsAdapter.GoToProviders
{
    abstract class KrlGotoTarget : GotoTarget
    {
        public IKrlModel Model
        {
            get;
        }

        protected KrlGotoTarget(string filterText, string title, IKrlModel model)
            : base(filterText, title)
        {
            Model = model;
        }

        public int Length { get; protected set; }
        public string Path { get; protected set; }
        public int Line { get; protected set; }
        public int Column { get; protected set; }
    }
}
