/*
 * Applies XML patch documents through UxConfigurationPatcher to an in-memory IUXConfiguration and
 * checks the sites and entries afterwards. New sites go through RegisterSite at the computed
 * index, while entries are added to or removed from the site elements directly. Site and entry
 * names in patches match regardless of case, and an unknown action or parent raises
 * InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using LanviTix.ApplicationCore;
using TelveVo.UX.Shared;
using Xunit;

namespace LanviTix.Tests
{
    public class UxConfigurationPatcherTests
    {
        private class Configuration : IUXConfiguration
        {
            public List<UXSiteConfigElement> Sites { get; } = new List<UXSiteConfigElement>();

            /// <summary>
            /// Inserts at the given index, so a site added before Help lands between Home and Help.
            /// The new element carries only ItemId and TitleKey.
            /// </summary>
            public void RegisterSite(UXSiteSetup setup, int index) =>
                Sites.Insert(index, new UXSiteConfigElement { ItemId = setup.EntryId, TitleKey = setup.UXSiteCaption });
        }

        private static UXSiteConfigElement Site(string id, params string[] entries)
        {
            var site = new UXSiteConfigElement { ItemId = id };
            site.UXSiteEntries.AddRange(entries.Select(e => new UXSiteEntryConfigElement { ItemId = e }));
            return site;
        }

        [Fact]
        public void PatchesAddSitesAndEntriesAtTheNamedPlacesAndRemoveEntries()
        {
            var configuration = new Configuration();
            configuration.Sites.Add(Site("Home", "Open", "Save", "Close"));
            configuration.Sites.Add(Site("Help"));

            new UxConfigurationPatcher(configuration).ApplyPatches(XDocument.Parse(@"<Patches>
  <Patch Action='AddSite' BeforeSiteName='help'>
    <Site ItemId='Olp' TitleKey='OlpTitle'><uxEntries><UxItem ItemId='Teach' Priority='3' /></uxEntries></Site>
  </Patch>
  <Patch Action='AddEntry' Parent='home' PreviousEntryName='SAVE'><UxItem ItemId='Export' RowStart='true' /></Patch>
  <Patch Action='RemoveEntry' Parent='Home' Name='close' />
  <Patch Action='AddEntry' Parent='Home' Condition='FileNotExists:no-such-file.txt'><UxItem ItemId='Extra' /></Patch>
</Patches>"));

            // Olp sits at index 1 because it was registered before help, which matched Help
            // despite the lower case.
            Assert.Equal(new[] { "Home", "Olp", "Help" }, configuration.Sites.Select(s => s.ItemId));
            // Export follows Save as named by SAVE, and Close is removed through close. Extra
            // gives no position and goes to the end; its FileNotExists condition holds because the
            // file is missing.
            Assert.Equal(new[] { "Open", "Save", "Export", "Extra" }, configuration.Sites[0].UXSiteEntries.Select(e => e.ItemId));
            Assert.True(configuration.Sites[0].UXSiteEntries[2].RowStart);
            // Teach, with its priority, reaches the registered site even though RegisterSite
            // created that site with no entries.
            var teach = Assert.Single(configuration.Sites[1].UXSiteEntries);
            Assert.Equal(3, teach.Priority);
        }

        [Fact]
        public void PatchWithoutKnownActionOrExistingParentIsRejected()
        {
            var patcher = new UxConfigurationPatcher(new Configuration());

            Assert.Throws<InvalidOperationException>(() => patcher.ApplyPatches(XDocument.Parse("<P><Patch Action='Rename' /></P>")));
            Assert.Throws<InvalidOperationException>(() => patcher.ApplyPatches(XDocument.Parse("<P><Patch Action='AddEntry' Parent='Nowhere'><UxItem ItemId='X' /></Patch></P>")));
        }
    }
}
