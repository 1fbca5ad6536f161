namespace BelneVel.AtomsServices.Interfaces.ToolBaseManagement
{
    using System;

    using JetBrains.Annotations;

    using BelneVel.Atoms.PhysicalObject;

    /// <summary>
    /// This Class is to pass data to a subscriber when a change of a frame/tcp/base accured.
    /// </summary>
    public class FrameChangedEventArgs : EventArgs
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FrameChangedEventArgs"/> class. 
        /// </summary>
        /// <param name="frameObject">A frame/tcp/base which changed.</param>
        /// <param name="oldData">The description of the parameter of the frame/tcp/base before the change occured.</param>
        /// <param name="parameters">Parameters of the transaction.</param>
        public FrameChangedEventArgs([NotNull] IFrameTcpBaseReference frameObject, [NotNull] FrameChangeDescription oldData, FrameChangeParameters parameters)
        {
            // Both the frame and its old data are required; parameters may be null.
            if (frameObject == null)
            {
                throw new ArgumentNullException("frameObject");
            }
            if (oldData == null)
            {
                throw new ArgumentNullException("oldData");
            }
            FrameObject = frameObject;
            OldData = oldData;
            Parameters = parameters;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// This is the modified frame/tcp/base.
        /// </summary>
        public IFrameTcpBaseReference FrameObject { get; private set; }

        /// <summary>
        /// This is the data of the frame/tcp/base before the change occurred.
        /// </summary>
        public FrameChangeDescription OldData { get; private set; }

        /// <summary>
        /// Parameters of the Transaction.
        /// </summary>
        public FrameChangeParameters Parameters { get; private set; }

        #endregion
    }
}
