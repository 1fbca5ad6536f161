using BelneVel.MadaConfiguration.Interfaces;
using System;

namespace BelneVel.MadaConfiguration.Parsing
{
    /// <summary>
    /// A plain holder for the values given at construction. Only KinematicType can be changed
    /// afterwards.
    /// </summary>
    public class ParsingEnvironmentContext : IEnvironmentContext
    {
        #region Initialization / Dispose

        /// <summary>
        /// Initializes a new instance of the <see cref="ParsingEnvironmentContext"/> class.
        /// </summary>
        /// <param name="krcType">Type of the krc.</param>
        /// <param name="krcVersion">The KRC version.</param>
        /// <param name="environmentInfo">The environment info.</param>
        /// <param name="kinematicType">The kinematic type.</param>
        public ParsingEnvironmentContext(string krcType, Version krcVersion, EnvironmentInfo environmentInfo, string kinematicType)
        {
            // No argument is checked, so any of these values may be null.
            KrcType = krcType;
            KrcVersion = krcVersion;
            EnvironmentInfo = environmentInfo;
            KinematicType = kinematicType;
        }

        #endregion //Intialization / Dispose

        #region Properties

        /// <summary>
        /// Gets the type of the krc.
        /// </summary>
        /// <value>
        /// The type of the krc.
        /// </value>
        public string KrcType { get; private set; }

        /// <summary>
        /// Gets or sets the kinematic type.
        /// </summary>
        /// <value>
        /// The kinematic type.
        /// </value>
        public string KinematicType { get; set; }

        /// <summary>
        /// Gets the KRC version.
        /// </summary>
        /// <value>
        /// The KRC version.
        /// </value>
        public Version KrcVersion { get; private set; }

        /// <summary>
        /// Gets the environment info.
        /// </summary>
        /// <value>
        /// The environment information.
        /// </value>
        public EnvironmentInfo EnvironmentInfo { get; private set; }
        #endregion //Properties
    }
}
