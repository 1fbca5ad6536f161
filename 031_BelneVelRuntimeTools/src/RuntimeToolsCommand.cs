/*
 * A global command that hides itself for users outside a valid domain. The constructors pass their
 * arguments straight to GlobalSyritiaCommand. GetCommandState asks ActiveDirectoryManager to check
 * GetUserDomainName against GetDomainName, and returns the base state only when that check passes.
 */
using Syritia.Components;
using BelneVel.CoreUtil.Misc;
using BelneVel.CoreUtil.Misc.Interfaces;

namespace BelneVel.RuntimeTools
{
    public class RuntimeToolsCommand : GlobalSyritiaCommand
    {
        #region ConstructorsDestructors

        public RuntimeToolsCommand(string originalName, ExecuteCommandMethod executeMethod, CommandStateMethod stateMethod) :
            base(originalName, executeMethod, stateMethod)
        {
        }

        public RuntimeToolsCommand(string originalName, ExecuteCommandMethodWithParams executeMethodWithParams, CommandStateMethodWithParams stateMethodWithParams) : 
            base(originalName, executeMethodWithParams, stateMethodWithParams)
        {
        }

        public RuntimeToolsCommand(string originalName, ExecuteCommandMethod executeMethod) : 
            base(originalName, executeMethod)
        {
        }

        public RuntimeToolsCommand(string originalName, ExecuteCommandMethodWithParams executeMethodWithParams) : 
            base(originalName, executeMethodWithParams)
        {
        }

        #endregion ConstructorsDestructors

        #region Properties

        /// <summary>
        /// Created on first access and reused afterwards.
        /// </summary>
        public IActiveDirectoryManager ActiveDirectoryManager
        {
            get { return activeDirectoryManager ?? (activeDirectoryManager = new ActiveDirectoryManager()); }
        }

        /// <summary>
        /// Computed on the first query and cached in isValidDomain, so the directory lookup runs
        /// once per command instance; that instance doesn't see a later domain change.
        /// </summary>
        private bool IsValidDomain
        {
            get
            {
                if (isValidDomain == null)
                {
                    isValidDomain = ActiveDirectoryManager.IsValidDomain(ActiveDirectoryManager.GetUserDomainName(),
                        ActiveDirectoryManager.GetDomainName());
                }
                return isValidDomain.Value;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Returns Invisible rather than Disabled, so users outside the domain don't see the
        /// command at all; inside the domain, the state delegate given at construction decides.
        /// </summary>
        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            if (IsValidDomain)
            {
                return base.GetCommandState(context, parameters);
            }
            else
            {
                return CommandStates.Invisible;
            }
        }

        #endregion Methods

        #region Variables
        private IActiveDirectoryManager activeDirectoryManager;
        /// <summary>
        /// Null means the domain hasn't been checked yet.
        /// </summary>
        private bool? isValidDomain;

        #endregion Variables
    }
}
