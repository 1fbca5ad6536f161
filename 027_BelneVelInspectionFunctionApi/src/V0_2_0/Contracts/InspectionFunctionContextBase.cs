using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using JetBrains.Annotations;
using BelneVel.CoreUtil.DependencyInjection;

namespace BelneVel.InspectionFunctionApi.V0_2_0.Contracts
{
    /// <summary>
    /// Carries the data provider and parameter values that an inspection function reads while it
    /// runs.
    /// </summary>
    public class InspectionFunctionContextBase
    {
        #region Private Fields

        private readonly IInspectionFunctionDataProvider inspectionFunctionDataProvider;
		private readonly ReadOnlyCollection<InspectionFunctionParameterValue> parameterValues;

        #endregion

        #region Constructors

        /// <summary>
        /// The initializes a new instance of the <see cref="InspectionFunctionContextBase"/> class.
        /// </summary>
        /// <param name="dataContainer">The data container.</param>
        /// <exception cref="ArgumentNullException">Thrown if argument is null.</exception>
		public InspectionFunctionContextBase([NotNull] IContainer dataContainer) :
			this(dataContainer, new ReadOnlyCollection<InspectionFunctionParameterValue>(new List<InspectionFunctionParameterValue>())) 
		{ 
		}

        /// <summary>
        /// The initializes a new instance of the <see cref="InspectionFunctionContextBase"/> class.
        /// </summary>
        /// <param name="dataContainer">The data container.</param>
        /// <exception cref="ArgumentNullException">Thrown if argument is null.</exception>
        public InspectionFunctionContextBase([NotNull] IContainer dataContainer, ReadOnlyCollection<InspectionFunctionParameterValue> parameterValues)
        {
            // The container is required because the data provider below cannot be built without
            // it.
            if (dataContainer == null)
            {
                throw new ArgumentNullException("dataContainer");
            }

            this.inspectionFunctionDataProvider = new InspectionFunctionDataProvider(dataContainer);
			// A null value list is replaced with an empty one, so ParameterValues is never null
			// and validation treats it as success.
			this.parameterValues = parameterValues ?? new ReadOnlyCollection<InspectionFunctionParameterValue>(new List<InspectionFunctionParameterValue>());
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the inspection function data provider.
        /// </summary>
        public IInspectionFunctionDataProvider InspectionFunctionDataProvider
        {
            get
            {
                return this.inspectionFunctionDataProvider;
            }
        }

        /// <summary>
		/// Gets the inspection function parameter values.
		/// </summary>
		public ReadOnlyCollection<InspectionFunctionParameterValue> ParameterValues
		{
			get
			{
				return this.parameterValues;
			}
		}

		#endregion
    }
}
