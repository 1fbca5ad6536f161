/*
 * Creates one call parameter domain object through the object store and appends it to a list set
 * by the caller. Before execution the caller sets CallParameterList, ParameterDescriptionList,
 * ParameterDescriptionListIndex and TargetValueType, and DoExecute reads them all. The new object
 * stays readable through CallParameter afterwards.
 */
using Syritia.ObjectStore;
using BelneVel.Atoms.Actions;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Device;

namespace BelneVel.WorkVisualCommonUI.PropertyGrid
{
    public class CreateCallParameterCommand : CommandBase
    {
        public CreateCallParameterCommand(IObjectStore objectStore)
            : base(objectStore)
        {
        }

        /// <summary>
        /// Set only by DoExecute, so it holds the object from the last execution, or null if
        /// creation did not give an ICallParameter.
        /// </summary>
        public BelneVel.Atoms.Actions.ICallParameter CallParameter
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the call parameter list.
        /// </summary>
        /// <value>
        /// The call parameter list.
        /// </value>
        public IDomainObjectList<ICallParameter> CallParameterList
        {
            get;
            set;
        }


        public override string CommandName
        {
            get
            {
                return "CreateCallParameterCommand";
            }
        }


        public IDomainObjectList<IParameterDescription> ParameterDescriptionList
        {
            get;
            set;
        }

        public int ParameterDescriptionListIndex
        {
            get;
            set;
        }

        public TargetValueType TargetValueType
        {
            get;
            set;
        }

        #region Execution Methods
        /// <summary>
        /// If the manager returns null or a non-ICallParameter object, the as-cast gives null and
        /// nothing is set or added. Otherwise the value type is set, then the target comes from the
        /// description at the chosen index, then the object joins the list.
        /// </summary>
        protected override void DoExecute()
        {
            CallParameter = ObjectStore.DomainObjectManager.CreateDomainObject(typeof(ICallParameter)) as ICallParameter;
            if (CallParameter != null)
            {
                CallParameter.Value = TargetValueType;
                CallParameter.Target = ParameterDescriptionList[ParameterDescriptionListIndex].Parameter;
                CallParameterList.Add(CallParameter);
            }
        }
        #endregion
    }
}
