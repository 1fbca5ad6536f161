using BelneVel.Diff.Components;
using BelneVel.Diff.Contracts;
using BelneVel.AtomsServices.AccessRights;

namespace BelneVel.Diff.DataContracts
{
    /// <summary>
    /// Settings carried through one compare run, including who handles values protected by access
    /// rights.
    /// </summary>
    public class CompareOptions
    {
        /// <summary>
        /// Arguments are stored as passed, without null checks. Each instance gets its own
        /// display-name resolver.
        /// </summary>
        public CompareOptions(IProgressReporter progressReporter, AccessRightsHandling accessRightsHandling, IAccessRightsManager accessRightsManager, CompareScope compareScope)
        {
            AccessRightsManager = accessRightsManager;
            CompareScope = compareScope;
            AccessRightsHandling = accessRightsHandling;
            ProgressReporter = progressReporter;
            DomainObjectDisplayNameResolver = new DomainObjectDisplayNameResolver();
        }

        /// <summary>
        /// Options of a compare within the project merge (scope <see cref="DataContracts.CompareScope.ProjectMerge"/>).
        /// </summary>
        public CompareOptions(IProgressReporter progressReporter, AccessRightsHandling accessRightsHandling, IAccessRightsManager accessRightsManager)
            : this(progressReporter, accessRightsHandling, accessRightsManager, CompareScope.ProjectMerge)
        {
        }

        #region public properties

        public IProgressReporter ProgressReporter { get; private set; }

        internal IChangeRecognizer ChangeRecognizer { get; set; }

        internal bool FirstDifferenceFound { get; set; }

        internal bool OnlyTillFirstChange { get; set; }

        /// <summary>
        /// The manager which knows the access rights
        /// </summary>
        public IAccessRightsManager AccessRightsManager { get; private set; }

        /// <summary>
        /// The scope of the compare operation.
        /// </summary>
        public CompareScope CompareScope { get; private set; }

        public DomainObjectDisplayNameResolver DomainObjectDisplayNameResolver { get; private set; }

        /// <summary>
        /// Flag to signal who is responsible for handling access
        /// right protected values. 
        /// </summary>
        public AccessRightsHandling AccessRightsHandling { get; private set; }
        #endregion
    }
}
