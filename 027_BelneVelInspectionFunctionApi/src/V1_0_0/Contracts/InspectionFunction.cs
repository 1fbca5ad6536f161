/*
 * Defines the base for inspection functions: subclasses supply identity, description and
 * validation, and declare their parameters in a protected list. A caller builds a context with
 * CreateInspectionFunctionContext, which gives each declared parameter its default value. It then
 * passes that context to CreateInspectionFunctionContextAdapter, which validates the values
 * through the injected service and pairs them with the result. CanExecuteValidation and Validate
 * receive that adapter.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.CoreUtil.DependencyInjection;

namespace BelneVel.InspectionFunctionApi.V1_0_0.Contracts
{
    public abstract class InspectionFunction
    {
        /// <summary>
        /// Filled by subclasses through Parameters; a context copies it when created, so parameters
        /// added afterwards are not in that context.
        /// </summary>
        private readonly List<InspectionFunctionParameter> parameters;

        private readonly IInspectionFunctionValidationService inspectionFunctionValidationService;

        protected InspectionFunction(IInspectionFunctionValidationService inspectionFunctionValidationService)
        {
            this.inspectionFunctionValidationService = inspectionFunctionValidationService;
            this.parameters = new List<InspectionFunctionParameter>();
        }

        protected InspectionFunction()
            : this(new InspectionFunctionValidationService())
        {
        }

        /// <summary>
        /// Fixed and not overridable, unlike Version; each read builds a new Version object.
        /// </summary>
        public Version ApiVersion => new Version("1.0.0.0");

        public virtual Version Version => new Version("1.0.0.0");

        public abstract Guid Id { get; }

        public abstract string Name { get; }

        public abstract string Description { get; }

        public virtual SeverityType DefaultSeverity => SeverityType.Error;

        protected List<InspectionFunctionParameter> Parameters => this.parameters;

        protected IInspectionFunctionValidationService InspectionFunctionValidationService => this.inspectionFunctionValidationService;

        public virtual InspectionFunctionContextBase CreateInspectionFunctionContext(
            [NotNull] IContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            // Each declared parameter becomes a value holding its DefaultValue, in declaration
            // order; with no parameters the context gets an empty collection.
            ReadOnlyCollection<InspectionFunctionParameterValue> parameterValues =
                new ReadOnlyCollection<InspectionFunctionParameterValue>(
                    this.Parameters.Select(
                            parameter => new InspectionFunctionParameterValue(parameter, parameter.DefaultValue))
                        .ToList());
            return new InspectionFunctionContextBase(container, parameterValues);
        }

        public virtual bool CanExecuteValidation(InspectionFunctionContextAdapter inspectionFunctionContextAdapter)
        {
            return true;
        }

        public abstract InspectionFunctionValidationResult Validate(
            InspectionFunctionContextAdapter inspectionFunctionContextAdapter);

        public virtual ReadOnlyCollection<InspectionFunctionParameter> GetParameters()
        {
            // Wraps the live list without copying it, so the view shows later additions but cannot
            // change the list.
            return new ReadOnlyCollection<InspectionFunctionParameter>(this.Parameters);
        }

        /// <summary>
        /// The only public way to get an adapter, whose constructor is internal; the validation
        /// result reflects the values at this call, and later changes to a value are not
        /// revalidated.
        /// </summary>
        public InspectionFunctionContextAdapter CreateInspectionFunctionContextAdapter(
            [NotNull] InspectionFunctionContextBase inspectionFunctionContext)
        {
            if (inspectionFunctionContext == null)
            {
                throw new ArgumentNullException("inspectionFunctionContext");
            }

            InspectionFunctionParameterValuesValidationResult inspectionFunctionParameterValuesValidationResult =
                this.inspectionFunctionValidationService.ValidateInspectionFunctionParameterValues(
                    this,
                    inspectionFunctionContext.ParameterValues);
            return new InspectionFunctionContextAdapter(
                inspectionFunctionContext,
                inspectionFunctionParameterValuesValidationResult);
        }
    }
}
