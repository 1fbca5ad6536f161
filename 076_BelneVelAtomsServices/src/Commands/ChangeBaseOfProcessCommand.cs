using Syritia.ObjectStore;
using BelneVel.Atoms.Path;
using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// This command is used to change the base of a motion process.
    /// </summary>
    /// <since>5.5</since>
    public class ChangeBaseOfProcessCommand : CommandBase
    {
        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ChangeBaseOfProcessCommand" /> class.
        /// </summary>
        /// <param name="objectStore">The object store.</param>
        public ChangeBaseOfProcessCommand(IObjectStore objectStore)
            : base(objectStore)
        {
        }

        #endregion constructors

        #region properties

        /// <summary>
        /// Gets the name of the command.
        /// </summary>
        /// <value>The name of the command.</value>
        public override string CommandName
        {
            get { return "BelneVel.ChangeBaseOfProcessCommand"; }
        }

        /// <summary>
        /// Gets or sets the process of which the base will be changed.
        /// </summary>
        /// <since>5.5</since>
        public IPath Process { get; set; }

        /// <summary>
        /// Gets or sets the new base reference of the process.
        /// </summary>
        /// <since>5.5</since>
        public IFrameReference NewFrameReference { get; set; }

        #endregion

        #region methods

        /// <summary>
        /// Executes the new base.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">The process property must not be null.</exception>
        protected override void DoExecute()
        {
            if (Process == null)
            {
                throw new System.InvalidOperationException("The process property must not be null.");
            }

            // A null reference is accepted and clears the base of the process.
            Process.FrameReference = NewFrameReference;
            return;
        }

        #endregion
    }
}
