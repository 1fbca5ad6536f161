using System;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace BelneVel.InspectionFunctionApi.V0_2_0.Contracts
{
    /// <summary>
    /// The result returned by an inspection function's Validate method. The parameterless
    /// constructor starts out as failed with no messages.
    /// </summary>
    public sealed class InspectionFunctionValidationResult
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InspectionFunctionValidationResult" /> class.
        /// </summary>
        public InspectionFunctionValidationResult() :
			this(false, new List<String>())
		{
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="InspectionFunctionValidationResult" /> class.
        /// </summary>
		/// <param name="succeeded">if set to <c>true</c> the validation succeeded.</param>
		public InspectionFunctionValidationResult(bool succeeded) :
			this(succeeded, new List<string>())
		{			
		}

		/// <summary>
        /// Initializes a new instance of the <see cref="InspectionFunctionValidationResult" /> class.
        /// </summary>
		/// <param name="succeeded">if set to <c>true</c> the validation succeeded.</param>
		/// <param name="messages">The messages.</param>
		/// <exception cref="ArgumentNullException">Thrown if on or more arguments are null.</exception>
        public InspectionFunctionValidationResult(bool succeeded, [NotNull] IList<String> messages)
        {
            if (messages == null)
            {
                throw new ArgumentNullException("messages");
            }

            this.Succeeded = succeeded;
            this.Messages = messages;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the messages.
        /// </summary>
        public IList<String> Messages { get; private set; }

		/// <summary>
		/// Gets the successful flag of the inspection function validation result.
		/// </summary>
		public bool Succeeded { get; set; }

        #endregion
    }
}
