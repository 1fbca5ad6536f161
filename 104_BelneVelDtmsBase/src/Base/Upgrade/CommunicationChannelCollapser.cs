using System.Collections.Generic;
using Syritia.Fdt.Container;

namespace BelneVel.Dtms.Base.Base.Upgrade
{
    /// <summary>
    ///     Helper class to set the hide flags of communication channels to true
    /// </summary>
    internal class CommunicationChannelCollapser
    {
        private readonly ISyritiaFdtContainer container;

        public CommunicationChannelCollapser(ISyritiaFdtContainer fdtContainer)
        {
            container = fdtContainer;
        }

        /// <summary>
        ///     Sets the hiding flags of communication channels to true without calling an upgrade on whole project
        /// </summary>
        public void HideCommunicationChannels()
        {
            HideCommunicationChannels(container.Project.Children);
        }

        /// <summary>
        ///     Sets the hiding flags of communication channels to true without calling an upgrade on whole project
        /// </summary>
        ///<param name="projectNodes"> Childnodes to work on </param>
        public void HideCommunicationChannels(IEnumerable<IProjectNode> projectNodes)
        {
            if (projectNodes == null)
            {
                return;
            }

            foreach (IProjectNode projectNode in projectNodes)
            {
                HideCommunicationChannel(projectNode);
            }
        }

        /// <summary>
        ///     Sets the hiding flags of the channels of a project node and its children to true
        /// </summary>
        ///<param name="projectNode">Project node parent node of communication channel</param>
        internal void HideCommunicationChannel(IProjectNode projectNode)
        {
            var dtmProxy = projectNode as IDtmProxy;

            // Only communication or gateway DTMs own channels; recursion stops at any other node,
            // so their children are never visited.
            if (dtmProxy != null && HasChannel(dtmProxy))
            {
                // Both flags are set so used and unused channels are hidden alike.
                dtmProxy.HideUnusedChannels = true;
                dtmProxy.HideUsedChannels = true;
                if (dtmProxy.HasChildren())
                {
                    HideCommunicationChannels(dtmProxy.DtmChildren);
                }
            }
        }

        private static bool HasChannel(IDtmProxy dtmProxy)
        {
            return dtmProxy.DtmType == DtmType.Communication || dtmProxy.DtmType == DtmType.DeviceGateway;
        }
    }
}
