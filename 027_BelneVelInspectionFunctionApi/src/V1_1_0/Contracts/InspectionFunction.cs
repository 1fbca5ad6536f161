namespace BelneVel.InspectionFunctionApi.V1_1_0.Contracts
{
    #region

    using JetBrains.Annotations;
    using BelneVel.CoreUtil.DependencyInjection;
    using BelneVel.InspectionFunctionApi.V1_1_0.Resources;
    using BelneVel.AtomsServices;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    #endregion

    /// <summary>
    ///     Client abstract class that represents an abstract inspection function.
    /// </summary>
    public abstract class InspectionFunction
    {
        #region fields

        /// <summary>
        /// Subclasses fill this through the protected Parameters property, usually in their
        /// constructor; it is never null.
        /// </summary>
        private readonly List<InspectionFunctionParameter> parameters;

        private readonly IInspectionFunctionValidationService inspectionFunctionValidationService;
        #endregion

        /// <summary>
        ///     Gets the inspection function identifier.
        /// </summary>
        public abstract Guid Id { get; }

        /// <summary>
        ///     Gets the name of the inspection function.
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        ///     Gets the description of the inspection function.
        /// </summary>
        public abstract string Description { get; }

        #region abstract methods

        /// <summary>
        ///     Validates inspection function
        /// </summary>
        /// <param name="inspectionFunctionContextAdapter">
        ///     InspectionFunctionContext object containing access to elements of
        ///     data e.g. KRL programs.
        /// </param>
        /// <returns>True if check of specific requirements is successful.</returns>
        public abstract InspectionFunctionValidationResult Validate(InspectionFunctionContextAdapter inspectionFunctionContextAdapter);

        #endregion

        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="InspectionFunction"/> class.
        /// </summary>
        /// <param name="inspectionFunctionValidationService">Needs to be provided by extending class e.g. for more than one parameter</param>
        protected InspectionFunction(IInspectionFunctionValidationService inspectionFunctionValidationService)
        {
            // The service is stored as given and not checked for null;
            // CreateInspectionFunctionContextAdapter relies on it being set.
            this.inspectionFunctionValidationService = inspectionFunctionValidationService;
            this.parameters = new List<InspectionFunctionParameter>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InspectionFunction"/> class.
        /// </summary>
        /// 
        protected InspectionFunction()
            : this(new InspectionFunctionValidationService())
        {
        }
        #endregion

        /// <summary>
        ///     Gets the inspection function API version 
        /// </summary> 
        public Version ApiVersion => new Version("1.1.0.0");

        /// <summary>
        ///     Gets the version of the inspection function (without API version)
        /// </summary> 
        public virtual Version Version => new Version("1.0.0.0");

        /// <summary>
        ///     The severity for the result list of the validation.
        /// </summary>
        public virtual SeverityType DefaultSeverity => SeverityType.Error;

        #region properties

        /// <summary>
        ///     Gets a list of inspection function parameters.
        /// </summary>
        protected List<InspectionFunctionParameter> Parameters => this.parameters;

        /// <summary>
        ///     Gets the inspection function validation service.
        /// </summary>
        protected IInspectionFunctionValidationService InspectionFunctionValidationService => this.inspectionFunctionValidationService;
        #endregion

        #region methods

        /// <summary>
        /// Creates an inspection function context from the given contribution application service.
        /// </summary>
        /// <param name="container">The dependency injection container.</param> 
        /// <returns>An instance of the inspection function context</returns> 
        public virtual InspectionFunctionContextBase CreateInspectionFunctionContext([NotNull] IContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }
            // Every declared parameter starts with its DefaultValue, in declaration order. The
            // same default object is shared between the parameter and the new value.
            ReadOnlyCollection<InspectionFunctionParameterValue> parameterValues = new ReadOnlyCollection<InspectionFunctionParameterValue>(
                this.Parameters
                    .Select(parameter => new InspectionFunctionParameterValue(parameter, parameter.DefaultValue))
                    .ToList());
            return new InspectionFunctionContextBase(container, parameterValues);
        }

        /// <summary>
        /// CanExecute method for validating if an inspection function can be executed or not.
        /// </summary>
        /// <param name="inspectionFunctionContextAdapter">
        /// The inspection function context.
        /// </param>
        /// <returns>Returns <c>true</c> if the inspection function can be executed, else returns <c>false</c></returns>
        public virtual InspectionFunctionCanExecuteValidationResult CanExecuteValidation(InspectionFunctionContextAdapter inspectionFunctionContextAdapter)
        {
            List<string> messages = new List<string>();

            IInspectionFunctionDataProvider dataProvider = null;
            // Covers both a null adapter and an adapter without a context; either yields false
            // with a single message.
            if (inspectionFunctionContextAdapter?.InspectionFunctionContext == null)
            {
                messages.Add(Resources.ValidateContextErrorMessage);
                return new InspectionFunctionCanExecuteValidationResult(false, messages);
            }
            if (inspectionFunctionContextAdapter.InspectionFunctionContext.InspectionFunctionDataProvider != null)
            {
                dataProvider = inspectionFunctionContextAdapter.InspectionFunctionContext.InspectionFunctionDataProvider;
            }

            if (dataProvider == null)
            {
                messages.Add(Resources.NoDataProviderAvailableErrorMessage);
                return new InspectionFunctionCanExecuteValidationResult(false, messages);
            }

            var solution = dataProvider.GetSolution();
            var objectStore = dataProvider.GetObjectStore();
            AtomsServicesComponent atomsSvcs = null;
            if (objectStore != null)
            {
                atomsSvcs = new AtomsServicesComponent(objectStore);
            }

            // Execution needs both a solution and an object store whose cell is present. Any
            // missing piece gives the same "no project" message.
            if (solution != null)
            {
                if (atomsSvcs?.TheCell != null)
                {
                    return new InspectionFunctionCanExecuteValidationResult(true, messages);
                }
            }

            messages.Add(Resources.NoProjectAvailableErrorMessage);
            return new InspectionFunctionCanExecuteValidationResult(false, messages);
        }

        /// <summary>
        /// Gets the parameters.
        /// </summary>
        /// <returns></returns>
        public virtual ReadOnlyCollection<InspectionFunctionParameter> GetParameters()
        {
            // A read-only wrapper over the live list, not a copy; later additions to Parameters
            // show through it.
            return new ReadOnlyCollection<InspectionFunctionParameter>(this.Parameters);
        }

        /// <summary>
        /// Creates the inspection function context adapter.
        /// </summary>
        /// <param name="inspectionFunctionContext">The inspection function context.</param>
        /// <returns></returns>
        public InspectionFunctionContextAdapter CreateInspectionFunctionContextAdapter([NotNull]InspectionFunctionContextBase inspectionFunctionContext)
        {
            if (inspectionFunctionContext == null)
            {
                throw new ArgumentNullException(nameof(inspectionFunctionContext));
            }

            // Parameter values are validated here, but failures do not throw. The result is
            // carried inside the adapter for callers to inspect.
            InspectionFunctionParameterValuesValidationResult validationResult = this.inspectionFunctionValidationService
                .ValidateInspectionFunctionParameterValues(this, inspectionFunctionContext.ParameterValues);

            return new InspectionFunctionContextAdapter(inspectionFunctionContext, validationResult);
        }
        #endregion
    }
}
