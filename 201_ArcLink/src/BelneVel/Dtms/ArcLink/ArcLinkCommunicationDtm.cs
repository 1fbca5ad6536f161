using System;
using System.Runtime.InteropServices;
using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.Dtms.ArcLink.Resources;

namespace BelneVel.Dtms.ArcLink
{
    /// <summary>
    /// Simple communication DTM with manual channel connection management.
    /// </summary>
    [ComVisible(true)]
    [Guid("5C8F5428-F6F7-44D1-92FF-AF83C0087F84")]
    [SupportsDevice("ArcLink XT")]
    [Resources(typeof(ArcLinkResources))]
    [CommunicationChannel(typeof(ArcLinkCommunicationChannel), "ArcLink XT")]
    public class ArcLinkCommunicationDtm : CommunicationDtmBase
    {
        /// <summary>
        /// Return the number of configuration files.
        /// </summary>
        protected override int DetermineNumberOfConfigurationFiles()
        {
            // tell framework that there are no configuration files
            return 0;
        }

        /// <summary>
        /// Return the content of the configuration file with the given index.
        /// </summary>
        protected override byte[] GetContentOfConfigurationFile(int index)
        {
            // Never reached while DetermineNumberOfConfigurationFiles returns 0, because no index
            // is valid.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Return name of configuration file with the given index.
        /// </summary>
        protected override string GetNameOfConfigurationFile(int index)
        {
            // Same as above: no configuration file index is valid.
            throw new NotSupportedException();
        }
    }
}
