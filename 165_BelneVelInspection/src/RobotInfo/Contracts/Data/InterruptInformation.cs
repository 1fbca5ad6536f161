using System.Collections.Generic;

namespace BelneVel.Inspection.RobotInfo.Contracts.Data
{
    /// <summary>
    /// Class that represents an interrupt information.
    /// </summary>
    public class InterruptInformation
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InterruptInformation" /> class.
        /// </summary>
        public InterruptInformation()
        {
            // The three lists are created here and have private setters, so callers always get a
            // non-null list to add to and can never replace it.
            DeclaredIn = new List<string>();
            ActivatedIn = new List<string>();
            DeactivatedIn = new List<string>();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        ///     Gets the number.
        /// </summary>
        /// <value> The number of the interrupt. </value>
        public int Number { get; set; }

        /// <summary>
        ///     Gets the identifier.
        /// </summary>
        /// <value> The identifier of the interrupt. </value>
        public string Identifier { get; set; }

        /// <summary>
        /// Gets or sets the declared in.
        /// </summary>
        /// <value>
        /// The declared in.
        /// </value>
        public List<string> DeclaredIn { get; private set; }

        /// <summary>
        /// Gets or sets the activated in.
        /// </summary>
        /// <value>
        /// The activated in.
        /// </value>
        public List<string> ActivatedIn { get; private set; }

        /// <summary>
        /// Gets or sets the deactivated in.
        /// </summary>
        /// <value>
        /// The deactivated in.
        /// </value>
        public List<string> DeactivatedIn { get; private set; }

        #endregion Properties
    }
}
