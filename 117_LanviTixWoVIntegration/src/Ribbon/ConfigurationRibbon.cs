/*
 * A ribbon tab exported as a shared part. When the "ShowConfigurationRibbon" app setting flag is
 * set, it registers itself, its groups and their command entries with the UX configuration.
 * Registration is a flat series of RegisterSite calls: first the tab site under Id, then for each
 * group a group site whose path is Id plus a suffix, followed by one entry site per command id on
 * that same path. When the flag is off nothing is registered, and Id, and so Name, become null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using LanviTix.WoVIntegration.Properties;
using BelneVel.CoreUtil.Configuration;
using TelveVo.UX.Shared;

namespace LanviTix.WoVIntegration.Ribbon
{
    [Export(typeof(IRibbonTab))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    internal class ConfigurationRibbon : IRibbonTab
    {
        private readonly IUXConfiguration uxConfiguration;

        public string Id { get; } = "LandaliaTabConfiguration";

        public double Order { get; } = 30;

        public string ContextualTabGroupKey { get; } = string.Empty;

        public ObservableCollection<IRibbonGroup> RibbonGroups { get; } = new ObservableCollection<IRibbonGroup>();

        [ImportingConstructor]
        public ConfigurationRibbon([Import] IUXConfiguration uxConfiguration)
        {
            this.uxConfiguration = uxConfiguration;

            // Registration runs in the constructor, so the flag is read once per part instance,
            // when the part is created.
            if (AppSettings.Flag("ShowConfigurationRibbon"))
            {
                PopulateRibbon();
            }
            else
            {
                Id = null;
            }
        }

        public string Name => Id;

        /// <summary>
        /// The header is upper-cased with the current UI culture each time it is read.
        /// </summary>
        public string Header => Resources.RibbonTabItemConfiguration.ToUpper(CultureInfo.CurrentUICulture);

        private void PopulateRibbon()
        {
            var uxSiteSetup = new UXSiteSetup
            {
                UXSiteIdPath = Id,
                UXSiteCaption = Resources.RibbonTabItemConfiguration.ToUpper(CultureInfo.CurrentUICulture),
                UXSiteType = UXSiteType.SiteRibbonTab,
            };
            this.uxConfiguration.RegisterSite(uxSiteSetup);

            // Group paths nest under the tab id, for example
            // "LandaliaTabConfiguration/ProjectHandlingTab".
            this.PopulateRibbonTab(this.Id + "/ProjectHandlingTab", Resources.ProjectHandlingTabName, new List<string>()
            {
                "ImportWoVProjectActionItem.Id",
                "ExportWoVProjectActionItem.Id"
            });

            this.PopulateRibbonTab(this.Id + "/SynchronizationTab", Resources.SynchronizationTabName, new List<string>()
            {
                "SyncToProjectActionItem.Id",
                "SyncToSimulationActionItem.Id",
                "BrisaLio.File.SaveSolution"
            });

            this.PopulateRibbonTab(this.Id + "/CodeGeneration", "Code generation", new List<string>()
            {
                "KrcOnline.Deploy",
                "KrcOnline.GenerateCode"
            });

            // The last entry matches the name ExternalMergeToolCommand registers under. This
            // group's caption, unlike the tab's, is not upper-cased.
            this.PopulateRibbonTab(this.Id + "/Configuration", Resources.RibbonTabItemConfiguration, new List<string>()
            {
                "BelneVel.OpenToolBaseManagementCommand",
                "MadaConfiguration.OpenDriveConfiguration",
                "Show.SolutionView",
                "ExternalMergeToolCommand"
            });

            // The list is empty, so no Temp group is registered.
            this.PopulateRibbonTab(this.Id + "/Temp", "Temp", new List<string>());
        }

        private void PopulateRibbonTab(string id, string caption, IList<string> list)
        {
            // Returning here also skips the group site, so a group without entries is never
            // registered.
            if (!list.Any())
            {
                return;
            }

            var uxSiteSetup = new UXSiteSetup
            {
                UXSiteIdPath = id,
                UXSiteCaption = caption,
                UXSiteType = UXSiteType.SiteRibbonGroup,
            };
            uxConfiguration.RegisterSite(uxSiteSetup);

            foreach (var entry in list)
            {
                // Each entry reuses the group's path and sets only EntryId, with no caption or
                // site type.
                uxSiteSetup = new UXSiteSetup
                {
                    UXSiteIdPath = id,
                    EntryId = entry
                };

                this.uxConfiguration.RegisterSite(uxSiteSetup);
            }
        }
    }
}
