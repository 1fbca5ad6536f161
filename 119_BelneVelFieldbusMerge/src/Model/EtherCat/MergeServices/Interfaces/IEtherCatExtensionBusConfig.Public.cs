namespace BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.Interfaces
{
    using BelneVel.Dtms.Common.Interfaces.EtherCat;
    using BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema;

    /// <summary>
    ///     Definitions for handling options of the extension choice for master as well as for the slave extension dtms (COE
    ///     EoE..)
    /// </summary>
    public interface IEtherCatExtensionBusConfig
    {
        /// <summary>
        ///     Gets the options for the .
        /// </summary>
        /// <value>
        ///     The options for the extension
        ///     Problem with ETHERCAT_StackOptions because base choice is not using specialized choice*
        /// </value>
        IEtherCatStackOptions StackOptions { get; }

        /// <summary>
        ///     Saves the specified StackOptions.
        /// </summary>
        /// <param name="source">The stackOptions.</param>
        void Save(IEtherCatStackOptions source);
    }
}
