/*
 * Communication DTM that publishes ProgrammableFocusingChannel under the name "PFO IO" and
 * provides no configuration files. It reports a count of zero, and both index-based accessors
 * throw NotSupportedException for any index.
 */
using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Base.Base;
using System;
using System.Runtime.InteropServices;

namespace BelneVel.Dtms.ProgrammableFocusing
{
    [ComVisible(true)]
    [Guid("6CF08D18-F404-4a66-8647-826D83856F8F")]
    [SupportsDevice("LANDALIA PFO Interface (SYS-X47)")]
    [CommunicationChannel(typeof(ProgrammableFocusingChannel), "PFO IO")]
    [Resources(typeof(Resources.ProgrammableFocusingDtmResources))]
    public class ProgrammableFocusingCommunicationDtm : CommunicationDtmBase
    {
        #region CommunicationDtmBase

        /// <summary>
        /// A count of zero means callers that loop up to this count never reach the two accessors
        /// below, which throw for every index.
        /// </summary>
        protected override int DetermineNumberOfConfigurationFiles()
        {
            return 0;
        }

        protected override byte[] GetContentOfConfigurationFile(int index)
        {
            throw new NotSupportedException();
        }

        protected override string GetNameOfConfigurationFile(int index)
        {
            throw new NotSupportedException();
        }

        #endregion CommunicationDtmBase
    }
}
