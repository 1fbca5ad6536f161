using System;

using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.DataModel
{
    /// <summary>
    /// The arguments that will be passed to an event for resolving an KRL data type.
    /// </summary>
    public class KrlTypeResolutionEventArgs : EventArgs
    {
        /// <summary>Gets the reference to the unresolved type.</summary>
        /// <value>The unresolved type.</value>
        public IKrlDataType DataType { get; }

        /// <summary>Gets the model for which the type should be resolved. Can be null, if the type is declared in $CONFIG.DAT.</summary>
        /// <value>The model. Or <code>null</code>.</value>
        [CanBeNull]
        public IKrlModel Model { get; }

        /// <summary>Initializes a new instance of the <see cref="KrlTypeResolutionEventArgs"/> class.</summary>
        /// <param name="dataType">Type of the unresolved KRL type.</param>
        /// <param name="model">The model for which the type should be resolved.</param>
        public KrlTypeResolutionEventArgs([NotNull] IKrlDataType dataType, [CanBeNull] IKrlModel model)
        {
            // Model stays null for types declared in $CONFIG.DAT, so handlers must accept a
            // missing model.
            DataType = dataType ?? throw new ArgumentNullException(nameof(dataType));
            Model = model;
        }
    }
}
