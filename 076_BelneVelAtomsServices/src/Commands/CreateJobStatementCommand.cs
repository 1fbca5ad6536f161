using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Syritia.ObjectStore;
using BelneVel.Atoms.Actions;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Product;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Command to execute a command during the job process.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Not able to split into smaller parts.")]
    public class CreateJobStatementCommand : CommandBase
    {
        private const string commandName = "CreateJobStatement";

        #region Constructors (1) 

        /// <summary>
        /// Create an instance of this class.
        /// </summary>
        /// <param name="objStore">Object store.</param>
        public CreateJobStatementCommand(IObjectStore objStore)
            : base(objStore)
        {
        }

        #endregion Constructors 

        #region Propeties (7) 

        /// <summary>
        /// Gets the name of the command.
        /// </summary>
        /// <since>6.0</since>
        public override string CommandName
        {
            get { return commandName; }
        }

        /// <summary>
        /// Gets or sets the active device.
        /// </summary>
        /// <value>
        /// The active device.
        /// </value>
        /// <since>6.0</since>
        public IActiveDevice ActiveDevice { get; set; }

        /// <summary>
        /// Gets or sets the command subroutine description.
        /// </summary>
        /// <value>
        /// The command subroutine description.
        /// </value>
        /// <since>6.0</since>
        public ICommandSubroutineDescription CommandSubroutineDescription { get; set; }

        /// <summary>
        /// Gets or sets the index of the statement.
        /// </summary>
        /// <value>
        /// The index of the statement.
        /// </value>
        /// <since>6.0</since>
        [DefaultValue(0)]
        public int IndexOfStatement { get; set; }

        /// <summary>
        /// Gets or sets the job the statement is inserted into.
        /// </summary>
        /// <value>
        /// The job.
        /// </value>
        /// <since>6.0</since>
        public IJob Job { get; set; }
        #endregion Propeties 

        #region Methods (2) 

        /// <summary>Does the execute.</summary>
        /// <since>6.0</since>
        /// <exception cref="System.InvalidOperationException">
        /// The job must not be null, when executing the command.
        /// or
        /// The CommandSubroutineDescription must not be null, when executing the command.
        /// </exception>
        protected override void DoExecute()
        {
            // All checks run before the statement is created, so a failed check leaves nothing
            // behind.
            this.CheckPreferences();

            IExecuteCommandStatement statement = this.ObjectStore.DomainObjectManager.CreateDomainObject(
                typeof(IExecuteCommandStatement)) as IExecuteCommandStatement;

            statement.Command = this.CommandSubroutineDescription;

            // One call parameter per description, in description order, each filled with a value
            // built from that description.
            foreach (BelneVel.Atoms.Device.IParameterDescription parameterDescription in this.CommandSubroutineDescription.Parameters)
            {
                ICallParameter cParameter = statement.Parameters.AddNew();
                cParameter.Target = parameterDescription.Parameter;
                TargetValueType value = new TargetValueType(parameterDescription);
                cParameter.Value = value;
            }

            // A null active device is accepted and copied as it is.
            statement.TargetDevice = this.ActiveDevice;

            // The index is not checked here; the statement is inserted at this position, and the
            // default of 0 puts it first.
            this.Job.Tasks.Insert(this.IndexOfStatement, statement);
        }

        private void CheckPreferences()
        {
            if (this.Job == null)
            {
                throw new System.InvalidOperationException("The job must not be null, when executing the command.");
            }

            if (this.CommandSubroutineDescription == null)
            {
                throw new System.InvalidOperationException("The CommandSubroutineDescription must not be null, when executing the command.");
            }

            // Null parameter descriptions are rejected here, because the loop in DoExecute reads
            // them without a null check.
            foreach (IParameterDescription parameterDescription in this.CommandSubroutineDescription.Parameters)
            {
                if (parameterDescription == null)
                {
                    throw new System.InvalidOperationException("A parameter description saved in a ICommandSubroutineDescription must not be null, when executing the command.");
                }
            }
        }

        #endregion Methods 
    }

}
