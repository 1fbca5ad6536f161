using System;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace BelneVel.InspectionFunctionApi.V0_2_0.Contracts
{
    /// <summary>
    /// The outcome of parameter value validation. Its constructors are internal, so only this
    /// assembly produces it.
    /// </summary>
    public sealed class InspectionFunctionParameterValuesValidationResult
    {
        #region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="InspectionFunctionParameterValuesValidationResult"/> class.
		/// </summary>
		/// <param name="succeeded">if set to <c>true</c> the validation succeeded.</param>
		internal InspectionFunctionParameterValuesValidationResult(bool succeeded) :
			this(succeeded, new List<string>())
		{			
		}

		/// <summary>
        /// Initializes a new instance of the <see cref="InspectionFunctionParameterValuesValidationResult" /> class.
        /// </summary>
		/// <param name="succeeded">if set to <c>true</c> the validation succeeded.</param>
		/// <param name="messages">The messages.</param>
		/// <exception cref="ArgumentNullException">Thrown if on or more arguments are null.</exception>
        internal InspectionFunctionParameterValuesValidationResult(bool succeeded, [NotNull] IList<String> messages)
        {
            // Messages is never null. The flag-only constructor supplies an empty list.
            if (messages == null)
            {
                throw new ArgumentNullException("messages");
            }

            this.Succeeded = succeeded;
            // The list is stored as given and stays mutable through the interface.
            this.Messages = messages;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the messages.
        /// </summary>
        public IList<String> Messages { get; private set; }

		/// <summary>
		/// Gets a value indicating whether the validation succeeded.
		/// </summary>
		public bool Succeeded { get; private set; }

        #endregion
    }
}
