using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.CoreUtil.DependencyInjection;

namespace BelneVel.InspectionFunctionApi.V0_2_0.Contracts
{
    /// <summary>
    /// The base class for all inspection functions. Subclasses need a public parameterless
    /// constructor so the component scan can create them.
    /// </summary>
    public abstract class InspectionFunction
    {
        #region Fields

        /// <summary>
        /// Subclasses register their parameters by adding to this list, normally in their
        /// constructor, before contexts are created from it.
        /// </summary>
        private readonly List<InspectionFunctionParameter> parameters;
        private readonly IInspectionFunctionValidationService inspectionFunctionValidationService;

        #endregion Fields

        #region Abstract Properties

		/// <summary>
        ///     Gets the unique identifier of the inspection function.
        /// </summary>
        public abstract Guid Id { get; }

        /// <summary>
        ///     Gets the name of the inspection function.
        /// </summary>
        public abstract String Name { get; }

        /// <summary>
        ///     Gets the description of the inspection function.
        /// </summary>
        public abstract String Description { get; }

        #endregion Abstract Properties

        #region Abstract Methods

        public abstract InspectionFunctionValidationResult Validate(InspectionFunctionContextAdapter inspectionFunctionContextAdapter);

        #endregion Abstract Methods

        #region Constructors

        protected InspectionFunction(IInspectionFunctionValidationService inspectionFunctionValidationService)
        {
            // The validation service is not null-checked. A null service makes
            // CreateInspectionFunctionContextAdapter throw NullReferenceException.
            this.inspectionFunctionValidationService = inspectionFunctionValidationService;
            this.parameters = new List<InspectionFunctionParameter>();
        }

        protected InspectionFunction() : this(new InspectionFunctionValidationService())
        {
            
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Gets the API version of the inspection function.
        /// </summary>
        public Version ApiVersion
        {
            get
            {
                // This is fixed to the API version of this assembly and is not overridable, unlike
                // Version.
                return new Version(0, 2, 0, 0);
            }
        }

        /// <summary>
        ///     Gets the version of the inspection function
        /// </summary>
        public virtual Version Version
        {
            get
            {
                return new Version(1, 0, 0, 0);
            }
        }

		/// <summary>
		/// Gets the default severity of the inspection function.
		/// </summary>
		public virtual SeverityType DefaultSeverity
		{
			get
			{
				return SeverityType.Error;
			}
		}

        /// <summary>
        /// Gets the inspection function parameters.
        /// </summary>
        protected List<InspectionFunctionParameter> Parameters
        {
            get
            {
                return this.parameters;
            }
        }

        protected IInspectionFunctionValidationService InspectionFunctionValidationService
        {
            get
            {
                return this.inspectionFunctionValidationService;
            }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Creates the inspection function context.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <returns>The inspection function context.</returns>
        /// <exception cref="ArgumentNullException">Thrown if on or more arguments are null.</exception>
        public virtual InspectionFunctionContextBase CreateInspectionFunctionContext([NotNull] IContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            // Every declared parameter starts at its default value. A null default therefore fails
            // validation unless the caller replaces it.
            ReadOnlyCollection<InspectionFunctionParameterValue> parameterValues = new ReadOnlyCollection<InspectionFunctionParameterValue>(this.Parameters.Select(parameter => new InspectionFunctionParameterValue(parameter, parameter.DefaultValue)).ToList());
            return new InspectionFunctionContextBase(container, parameterValues);
        }

		/// <summary>
		/// Gets a value indicating whether the inspection function can be executed.
		/// </summary>
		/// <returns>
		/// The execution result.
		/// </returns>
		public virtual bool CanExecuteValidation(InspectionFunctionContextAdapter inspectionFunctionContextAdapter)
		{
			return true;
		}

        /// <summary>
		/// Gets the function parameters.
		/// </summary>
		/// <returns>The inspection function parameters.</returns>
		public virtual ReadOnlyCollection<InspectionFunctionParameter> GetParameters()
		{
			// This wraps the live list rather than a copy, so parameters added later show through
			// the returned collection.
			return new ReadOnlyCollection<InspectionFunctionParameter>(this.Parameters);
		}

		/// <summary>
		/// Creates the inspection function context adapter.
		/// </summary>
		/// <param name="inspectionFunctionContext">The inspection function context.</param>
		/// <returns>The inspection function context adapter.</returns>
		/// <exception cref="System.ArgumentNullException">inspectionFunctionContext</exception>
		public InspectionFunctionContextAdapter CreateInspectionFunctionContextAdapter([NotNull]InspectionFunctionContextBase inspectionFunctionContext)
		{
			if (inspectionFunctionContext == null)
			{
				throw new ArgumentNullException("inspectionFunctionContext");
			}

			// Validation runs on every call, so parameter values changed after the context was
			// created are still checked.
			InspectionFunctionParameterValuesValidationResult inspectionFunctionParameterValuesValidationResult = 
				this.inspectionFunctionValidationService.ValidateInspectionFunctionParameterValues(this, inspectionFunctionContext.ParameterValues);

			return new InspectionFunctionContextAdapter(inspectionFunctionContext, inspectionFunctionParameterValuesValidationResult);
		}

		#endregion Public Methods
    }
}
