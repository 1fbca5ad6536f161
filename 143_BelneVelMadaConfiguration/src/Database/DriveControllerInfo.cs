namespace BelneVel.MadaConfiguration.Database
{
    using System.Collections.Generic;

    using JetBrains.Annotations;

    /// <summary>
    /// The <see cref="DriveControllerInfo"/> class
    /// </summary>
    internal class DriveControllerInfo : IDriveControllerInfo
    {
        #region Instantiation and Disposal

        /// <summary>
        /// Initializes a new instance of the <see cref="DriveControllerInfo"/> class
        /// </summary>
        /// <param name="name">
        /// The name
        /// </param>
        /// <param name="id">
        /// The id
        /// </param>
        /// <param name="channels">
        /// The channels
        /// </param>
        /// <param name="parameters">
        /// The drive configuration parameters
        /// </param>
        internal DriveControllerInfo(string name, int id, IList<DriveChannel> channels, IList<DriveControllerParameter> parameters)
        {
            // Nothing is checked here; name, channels and parameters may be null, and id is stored
            // as given.
            Name = name;
            Id = id;
            // Both lists are kept by reference, so items added to them afterwards by the caller
            // appear in Channels and Parameters.
            Channels = channels;
            // The class is internal with an internal constructor, so only this assembly creates
            // instances, though they are exposed through the interface.
            Parameters = parameters;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the channels for the <see cref="DriveControllerInfo"/>
        /// </summary>
        [PublicAPI]
        public IList<DriveChannel> Channels { get; private set; }
        
        /// <summary>
        /// Gets the id
        /// </summary>
        [PublicAPI]
        public int Id { get; private set; }

        /// <summary>
        /// Gets the name
        /// </summary>
        [PublicAPI]
        public string Name { get; private set; }

        /// <summary>
        /// Gets the <see cref="IList{T}"/> of <see cref="DriveControllerParameter"/>
        /// </summary>
        [PublicAPI]
        public IList<DriveControllerParameter> Parameters { get; private set; }

        #endregion
    }
}
