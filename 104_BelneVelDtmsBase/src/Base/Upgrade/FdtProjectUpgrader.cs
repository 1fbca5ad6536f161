/*
 * Brings a loaded or newly created FDT project up to the tool's state once per tool version.
 * GetInstance builds one shared instance, and its constructor subscribes to the container's load,
 * silent-load and create events, each of which ends in UpdateAllAtOnce. That method runs only when
 * the project version differs from LastUpdateTool. It then marks the project changed, refreshes
 * the icons of DTM nodes from the catalog, runs the expansion pass, and stamps the version before
 * saving. Dispose removes the three subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using JetBrains.Annotations;
using BelneVel.Dtms.Base.Description;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Fdt;

namespace BelneVel.Dtms.Base.Base.Upgrade
{
    /// <inheritdoc />
    public class FdtProjectUpgrader : IFdtProjectUpgrader, IDisposable
    {
        #region private

        private static readonly object SynchObject = new object();
        private readonly CommunicationChannelCollapser collapser;
        private readonly IDtmCatalog dtmCatalog;
        private readonly ISyritiaFdtContainer fdtContainer;
        private readonly IFdtProjectInfo fdtProjectInfo;
        /// <summary>
        /// Static and never cleared, so the container and project info from the first GetInstance
        /// call stay in use afterwards, even after Dispose.
        /// </summary>
        private static IFdtProjectUpgrader instance;
        #endregion


        #region constructor

        //avoid manually invokation
        private FdtProjectUpgrader()
        {
        }

        private FdtProjectUpgrader(ISyritiaFdtContainer container, IFdtProjectInfo projectInfo)
        {
            fdtProjectInfo = projectInfo;
            fdtContainer = container;
            collapser = new CommunicationChannelCollapser(container);
            dtmCatalog = fdtContainer.DtmCatalog;
            SubscribeFdtContainerEvents();
        }
        #endregion


        #region public methods

        /// <inheritdoc />
        public void HideCommunicationChannels()
        {
            collapser.HideCommunicationChannels();
        }

        /// <inheritdoc />
        public void ExpandBusstructureTree()
        {
            // Passes false, and the helper returns at once when isExpanded is false, so this call
            // changes no node's expansion flag.
            ExpandBusstructureTree(fdtContainer.Project.Children, false);
        }

        /// <inheritdoc />
        public void UpdateFdtProjectIcons()
        {
            // A fresh index is built on each call, so it matches the current catalog; where two
            // catalog entries share a key, the first one wins.
            DtmCatalogIndex dtmCatalogIndex = new DtmCatalogIndex();
            dtmCatalogIndex.Build(dtmCatalog.DtmTypes);

            UpdateFdtProjectIcons(fdtContainer.Project.Children, dtmCatalogIndex);
        }

        /// <inheritdoc />
        public void UpdateAllAtOnce()
        {
            // Makes the upgrade run once per tool version: UpdateVersionAndSaveFdtProject sets
            // Project.Version to LastUpdateTool, so a later call finds them equal and does
            // nothing. Saving comes last, so the icon changes are included in the saved project.
            if (IsRequiredUpgrade())
            {
                ProjectChanged();
                UpdateFdtProjectIcons();
                ExpandBusstructureTree();
                UpdateVersionAndSaveFdtProject();
            }
        }

        /// <summary>
        ///     Provides singleton access to the instance of this class
        /// </summary>
        public static IFdtProjectUpgrader GetInstance([NotNull] ISyritiaFdtContainer fdtContainer,
            [NotNull] IFdtProjectInfo projectInfo)
        {
            if (fdtContainer == null)
            {
                throw new ArgumentNullException("fdtContainer");
            }

            if (projectInfo == null)
            {
                throw new ArgumentNullException("projectInfo");
            }

            if (instance == null)
            {
                lock (SynchObject)
                {
                    if (instance == null)
                    {
                        instance = new FdtProjectUpgrader(fdtContainer, projectInfo);
                    }
                }
            }

            return instance;
        }
        #endregion


        #region private method

        /// <summary>
        /// Recurses only through IDtmProxy nodes, so children of other node types are not visited;
        /// once called with true, every proxy below is marked expanded.
        /// </summary>
        private static void ExpandBusstructureTree(IEnumerable<IProjectNode> projectNodes, bool isExpanded)
        {
            if (!isExpanded)
            {
                return;
            }

            if (projectNodes == null)
            {
                return;
            }

            foreach (IProjectNode projectNode in projectNodes)
            {
                var dtmProxy = projectNode as IDtmProxy;

                if (dtmProxy != null)
                {
                    dtmProxy.IsNodeExpanded = true;
                    ExpandBusstructureTree(dtmProxy.DtmChildren, true);
                }
            }
        }

        /// <summary>
        /// An index hit returns the catalog entry's icon, which may be null and then lets the
        /// second round run. On a miss, the Profinet helper may set the node's icon directly, but
        /// it returns null, so the later rounds still run and can overwrite that icon.
        /// </summary>
        private static Icon GetDtmCatalogIconFirstRound(IDtmProxy dtmNode, DtmCatalogIndex index)
        {
            IDtmProxy correspondingToDtmCatalogModel = index.Search(dtmNode);
            return correspondingToDtmCatalogModel != null
                ? correspondingToDtmCatalogModel.Icon
                : UpdateProfinetIconFromLogo(dtmNode);
        }

        private static Icon UpdateProfinetIconFromLogo(IDtmProxy dtmNode)
        {
            if (dtmNode.BusCategories.GetBusProtocols().Contains(BusProtocols.Profinet))
            {
                var evalTimeObject = dtmNode.EncapsulatedObject as IDtmBase;

                // Only nodes whose encapsulated object is an IDtmBase with a device image are
                // changed; the image is copied into a new bitmap and turned into an icon through
                // its handle.
                if (evalTimeObject?.DeviceImage != null)
                {
                    Bitmap profinetImageOld = new Bitmap(evalTimeObject.DeviceImage);
                    Icon updatedProfinteIcon = Icon.FromHandle(profinetImageOld.GetHicon());

                    dtmNode.Icon = updatedProfinteIcon;
                }
                return null;
            }

            return null;
        }

        /// <summary>
        /// Last fallback: only nodes with an ExpandedPosition category get a factory icon.
        /// </summary>
        private static Icon GetDtmCatalogIconThirdRound(IDtmProxy dtmProxy)
        {
            if (dtmProxy.BusCategories.GetBusProtocols().Contains(BusProtocols.ExpandedPosition))
            {
                return DtmIconFactory.GetDeviceDtmIcon(BusProtocols.ExpandedPosition);
            }
            return null;
        }

        private void FdtContainerOnProjectLoaded(object sender, ProjectLoadedEventArgs projectLoadedEventArgs)
        {
            // Stops on a failed load or when the container has no project, because the upgrade
            // reads Project.Version.
            if (!projectLoadedEventArgs.Success)
            {
                return;
            }

            if (!IsProjectLoaded())
            {
                return;
            }
            UpdateAllAtOnce();
        }

        private bool IsProjectLoaded()
        {
            return fdtContainer.Project != null;
        }

        private void FdtContainerProjectCreated(object sender, ProjectCreatedEventArgs e)
        {
            // in case of opening "old" projects the fdtProjectInfo 
            // is not initialized at the time projectcreated event is fired so we have to call the method 
            // that holds the neccessary checks        
            UpdateAllAtOnce();
        }

        private void FdtContainerOnProjectLoadedSilent(object sender, ProjectLoadedEventArgs projectLoadedEventArgs)
        {
            if (!projectLoadedEventArgs.Success || !IsProjectLoaded())
            {
                return;
            }
            UpdateAllAtOnce();
        }

        /// <summary>
        /// Linear search by OriginalName over the live catalog; the first match wins, and a match
        /// without an icon still yields null.
        /// </summary>
        private Icon GetDtmCatalogIconSecondRound(IDtmProxy dtmProxy)
        {
            IDtmProxy dtmModel = dtmCatalog.DtmTypes.FirstOrDefault(
                d => d.OriginalName == dtmProxy.OriginalName);
            return dtmModel != null ? dtmModel.Icon : null;
        }

        private bool IsRequiredUpgrade()
        {
            return fdtContainer.Project.Version != fdtProjectInfo.LastUpdateTool;
        }

        /// <summary>
        /// Date is the local time as an invariant-culture string; the version written here is what
        /// IsRequiredUpgrade compares on the next load.
        /// </summary>
        private void UpdateVersionAndSaveFdtProject()
        {
            var project = fdtContainer.Project;
            project.Version = fdtProjectInfo.LastUpdateTool;
            project.Date = DateTime.Now.ToString(CultureInfo.InvariantCulture);
            project.Notes = fdtProjectInfo.GetNotes();
            SaveProject();
        }

        private void ProjectChanged()
        {
            fdtContainer.Project.ProjectChanged = true;
        }

        private void SaveProject()
        {
            fdtContainer.SaveProject();
        }

        private void SubscribeFdtContainerEvents()
        {
            fdtContainer.ProjectLoadedSilent += FdtContainerOnProjectLoadedSilent;
            fdtContainer.ProjectLoaded += FdtContainerOnProjectLoaded;
            fdtContainer.ProjectCreated += FdtContainerProjectCreated;
        }

        /// <summary>
        /// Walks the tree depth-first and tries the three rounds in order for each proxy, taking
        /// the first non-null icon. Example: an index miss followed by a name match with an icon
        /// yields that icon, and the third round is skipped.
        /// </summary>
        private void UpdateFdtProjectIcons(IEnumerable<IProjectNode> projectNodes,
            DtmCatalogIndex dtmCatalogIndex)
        {
            if (projectNodes == null)
            {
                return;
            }

            foreach (IProjectNode projectNode in projectNodes)
            {
                var dtmProxy = projectNode as IDtmProxy;
                if (dtmProxy != null)
                {

                    Icon dtmIcon = GetDtmCatalogIconFirstRound(dtmProxy, dtmCatalogIndex) ??
                                         GetDtmCatalogIconSecondRound(dtmProxy) ??
                                         GetDtmCatalogIconThirdRound(dtmProxy);

                    // A null result leaves the current icon, and the assignment is skipped when
                    // the node already holds that exact icon object.
                    if (dtmIcon != null && !ReferenceEquals(dtmProxy.Icon, dtmIcon))
                    {
                        dtmProxy.Icon = dtmIcon;
                    }

                    UpdateFdtProjectIcons(dtmProxy.DtmChildren, dtmCatalogIndex);
                }
            }
        }

        #endregion

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Removes the three handlers added in the constructor, whatever the value of disposing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            fdtContainer.ProjectLoadedSilent -= FdtContainerOnProjectLoadedSilent;
            fdtContainer.ProjectLoaded -= FdtContainerOnProjectLoaded;
            fdtContainer.ProjectCreated -= FdtContainerProjectCreated;
        }
    }
}
