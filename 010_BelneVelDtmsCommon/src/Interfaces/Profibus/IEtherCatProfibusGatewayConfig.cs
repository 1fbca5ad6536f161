using BelneVel.Dtms.Common.Profibus;

namespace BelneVel.Dtms.Common.Interfaces.Profibus
{
    /// <summary>
    /// Manipulates the EtherCat config file.
    /// </summary>
    public interface IEtherCatProfibuGatewayConfig
    {
        /// <summary>
        /// <para>Adds the child DTM specified by the system tag</para>
        /// <para>Needs to be called only inside a runner transaction</para>
        /// <para>If there is already a node for the system tag do nothing</para>
        /// </summary>
        /// <param name="systemTag">The tag to add.</param>
        void AddChild(string systemTag);

        /// <summary>
        /// <para>Removes a child DTM specified by the system tag.</para>
        /// <para>Needs to be called only inside a runner transaction</para>
        /// <para>If there is no node for the system tag specified do nothing</para>
        /// </summary>
        /// <param name="systemTag">The tag to remove.</param>
        void RemoveChild(string systemTag);

        /// <summary>
        /// <para>Checks if a child DTM with a specific system tag defined exists.</para>
        /// </summary>
        /// <param name="systemTag">The tag to check</param>
        /// <returns>True if it exists, otherwise false</returns>
        bool ContainsChild(string systemTag);
    }

    /// <summary>
    /// Interface which gives access to the members of EtherCatProfibusMasterGatewayDtm, which are used from other components.
    /// </summary>
    public interface IEtherCatProfibusMasterGatewayDtm
    {
        /// <summary>
        /// Other components can set this, and its ushort type limits it to 0 to 65535.
        /// </summary>
        ushort DeviceId { get; set; }
        /// <summary>
        /// Only a getter is exposed, but the returned dictionary is still mutable, so callers
        /// change the shared entries in place. Add throws on a duplicate or null key, while the
        /// indexer overwrites.
        /// </summary>
        System.Collections.Generic.Dictionary<string, ProfibusDeviceSetting> DeviceSettings { get; }
    }
}
