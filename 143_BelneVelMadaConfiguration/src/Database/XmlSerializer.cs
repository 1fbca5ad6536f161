/*
 * Plain data holders for drive-channel interfaces, named parameter sets and channels. Each
 * constructor stores its arguments as given, and the properties have private setters, so the
 * values are fixed once built.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using BelneVel.CodeGeneration;

namespace BelneVel.MadaConfiguration.Database
{
	/// <summary>
    /// Describes an interface of a drive channel.
    /// </summary>
    [DebuggerDisplay("InterfaceId={InterfaceId}, MasterInterface={MasterInterface}, ExcludeFromWaggonDriverConfig={ExcludeFromWaggonDriverConfig}")]
    public class InterfaceDescription
    {
        #region Public Constructors and Destructors

        /// <summary>
        /// Stores each argument in the matching property, without validation or copying.
        /// </summary>
        public InterfaceDescription(string interfaceId, bool isWaggonDriverInterface, string masterInterface, bool overwritesExisting)
        {
            InterfaceId = interfaceId;
            // ExcludeFromWaggonDriverConfig takes the isWaggonDriverInterface argument unchanged.
            ExcludeFromWaggonDriverConfig = isWaggonDriverInterface;
            MasterInterface = masterInterface;
            OverwritesExisting = overwritesExisting;
        }

        #endregion

        #region Public Properties

        public bool ExcludeFromWaggonDriverConfig { get; private set; }

        public bool OverwritesExisting { get; private set; }

        public string InterfaceId { get; private set; }

        public string MasterInterface { get; private set; }

        #endregion
    }

    /// <summary>
    /// This class represents a parameter set of a specified <see cref="DriveControllerParameter"/>.
    /// </summary>
    public class ParameterSet
    {
        #region Public Constructors and Destructors

        /// <summary>
        /// Pairs a set name with the default value a DriveControllerParameter uses in that set;
        /// both stay strings and are not parsed here.
        /// </summary>
        public ParameterSet(string name, string defaultValue)
        {
            Name = name;
            DefaultValue = defaultValue;
        }

        #endregion

        #region Public Properties

        public string DefaultValue { get; private set; }

        public string Name { get; private set; }

        #endregion
    }

    /// <summary>
    /// This class implements the <see cref="IChannel"/> interface.
    /// </summary>
    public class Channel : IChannel
    {
        #region Public Constructors and Destructors

        /// <summary>
        /// Keeps the list reference it is given, so later changes made through that list show up in
        /// ChannelVariables.
        /// </summary>
        public Channel(IChannelType channelType, ChannelIoType ioType, IList<IChannelVariable> channelVariables)
        {
            Type = channelType;
            IoType = ioType;
            ChannelVariables = channelVariables;
        }

        #endregion

        #region Public Properties

        public IList<IChannelVariable> ChannelVariables { get; private set; }

        public IChannelType Type { get; private set; }
        
        public ChannelIoType IoType { get; private set; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Needs Type and ChannelVariables to be non-null; for a type id "T1" with three variables
        /// it returns "T1 with 3 variables".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} with {1} variables", Type.Id, ChannelVariables.Count);
        }

        #endregion
    }
}
