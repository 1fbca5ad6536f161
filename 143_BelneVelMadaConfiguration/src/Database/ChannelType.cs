/*
 * Pairs a channel type id with its interface descriptions; both are set once in the constructor
 * and have no public setters.
 */
namespace BelneVel.MadaConfiguration.Database
{
    using System.Collections.Generic;
    using System.Diagnostics;

    using JetBrains.Annotations;

    [DebuggerDisplay("Id={Id}, InterfacesCount={Interfaces.Count}")]
    public class ChannelType : IChannelType
    {
        #region Instantiation and Disposal

        public ChannelType(string id, IList<InterfaceDescription> interfaces)
        {
            Id = id;
            // Stores the caller's list itself, so later edits to that list show through
            // Interfaces.
            Interfaces = interfaces;
        }

        #endregion

        #region Public Properties

        [PublicAPI]
        public string Id { get; private set; }

        [PublicAPI]
        public IList<InterfaceDescription> Interfaces { get; private set; }

        #endregion
    }
}
