/*
 * Looks up catalog controller components by vendor id and product code through a lazily built
 * index that maps each VendorProductKey to the components sharing it. Each lookup first calls
 * CheckCacheRefresh, which rebuilds the index only when the catalogs key changes; closing the
 * solution empties the index. When several components share a key, vendor-specific rules choose
 * one by display name or name, and otherwise the first one wins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.CatalogServices;

namespace BelneVel.SignalConnection.Common.Synchronization
{
    internal partial class CatalogControllerComponents : ICatalogControllerComponents
    {
        /// <summary>
        /// Subscribes to SolutionClosed so the cache is emptied along with the solution. The index
        /// starts empty and is built on the first lookup.
        /// </summary>
        public CatalogControllerComponents([NotNull] Syritia.ObjectStore.IObjectStore objectStore)
        {
            if (objectStore == null)
            {
                throw new ArgumentNullException("objectStore");
            }

            this.objectStore = objectStore;

            catalogControllerComponents = new List<IControllerComponent>();
            componentsByVendorProductKey = new Dictionary<VendorProductKey, IList<IControllerComponent>>();

            objectStore.Solution.SolutionClosed += this.OnSolutionClosed;
        }


        public IControllerComponent GetControllerComponent(uint vendorId, uint productCode, string displayName)
        {
            return this.GetControllerComponent(vendorId, productCode, displayName, displayName);
        }

        public IControllerComponent GetControllerComponent(uint vendorId, uint productCode, string displayName, string name)
        {
            // Runs before the dictionary is read, so a lookup sees components matching the current
            // catalogs key.
            this.CheckCacheRefresh();

            VendorProductKey key = new VendorProductKey(productCode, vendorId);
            IList<IControllerComponent> list;
            // If no component exists for the pair, null is returned before any vendor-specific
            // rule is tried.
            if (!componentsByVendorProductKey.TryGetValue(key, out list))
            {
                return null;
            }

            // KSP specific.
            IControllerComponent kspComponent = this.getSpecificKspControllerComponent(vendorId, productCode, displayName, list);
            // The KSP rule covers vendor 0x60C8 with product 0x53, which is not in
            // KppProductCodes, so the KSP and KPP rules never both apply.
            if (kspComponent != null)
            {
                return kspComponent;
            }

            IControllerComponent res = this.getSpecificKppControllerComponent(vendorId, productCode, displayName, list);
            if (res != null)
            {
                return res;
            }

            // For this vendor and product pair the result depends on name alone: null when name
            // lacks "SDC", with no fallback to the first component.
            if (vendorId == 0x00000002 && productCode == 0x0C5A4052)
            {
                return this.getSpecificSdcControllerComponent(name, list);
            }

            // Otherwise the earliest component added for the key during RefreshCache is returned.
            return list.FirstOrDefault();
        }

        /// <summary>
        /// lastCacheKey is stored only after RefreshCache returns, so if the rebuild throws, the
        /// next lookup tries again.
        /// </summary>
        private void CheckCacheRefresh()
        {
            var key = CatalogService.GetCatalogsKey(this.objectStore);
            if (key == this.lastCacheKey)
            {
                return;
            }

            this.RefreshCache();
            this.lastCacheKey = key;
        }

        private IControllerComponent getSpecificKppControllerComponent(uint vendorId, uint productCode, string displayName, IList<IControllerComponent> list)
        {
            if (vendorId == 0x000060C8 && KppProductCodes.Contains(productCode))
            {
                // The pattern .\d[A] matches any character, a digit, then A; for example, "Unit
                // 12A 3K" yields "12A". If nothing matches, Value is empty, every DisplayName
                // contains it, and the first component passes.
                var configName = Regex.Match(displayName, ".\\d[A]").Value;
                // [KPP] is a character class that matches a single K or P, not the text KPP; for
                // "Unit 12A 3K" it yields " 3K".
                var type = Regex.Match(displayName, ".\\d[KPP]").Value;
                foreach (var component in list)
                {
                    if (component.DisplayName.Contains(configName) && component.DisplayName.Contains(type))
                    {
                        return component;
                    }
                }
            }

            return null;
        }

        private IControllerComponent getSpecificSdcControllerComponent(string name, IList<IControllerComponent> list)
        {
            var res = name.Contains("SDC") ? list.FirstOrDefault() : null;
            return res;
        }

        private IControllerComponent getSpecificKspControllerComponent(uint vendorId, uint productCode, string displayName, IList<IControllerComponent> list)
        {
            if (vendorId == 0x000060C8 && productCode == 0x53)
            {
                // Uses the same configName match as the KPP rule but has no type check.
                var configName = Regex.Match(displayName, ".\\d[A]").Value;
                foreach (var component in list)
                {
                    if (component.DisplayName.Contains(configName))
                    {
                        return component;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// lastCacheKey is reset here, so a reopened solution with the same catalogs key rebuilds
        /// the cache.
        /// </summary>
        private void OnSolutionClosed(object sender, EventArgs e)
        {
            // clear cache
            this.catalogControllerComponents.Clear();
            this.componentsByVendorProductKey.Clear();
            this.lastCacheKey = null;
        }


        /// <summary>
        /// Rebuilds the index from scratch. Both collections are emptied first, so a closed
        /// solution or null catalogs leave an index where every lookup returns null.
        /// </summary>
        private void RefreshCache()
        {
            this.catalogControllerComponents.Clear();
            this.componentsByVendorProductKey.Clear();

            if (this.objectStore.Solution.IsOpen)
            {
                var catalogs = this.objectStore.Solution.Catalogs;
                if (catalogs != null)
                {
                    foreach (var catalog in this.objectStore.Solution.Catalogs.Values)
                    {
                        this.AddComponents(catalog.Children);
                    }
                }
            }

            // Only each component's first field bus description gives its key. A component with no
            // descriptions stays in the flat list but cannot be found by a lookup.
            foreach (var component in this.catalogControllerComponents)
            {
                IFieldBusDescription fieldBusDesc = component.FieldBusDescriptions?.FirstOrDefault();
                if (fieldBusDesc != null)
                {
                    var key = new VendorProductKey(fieldBusDesc);

                    IList<IControllerComponent> componentList;
                    if (this.componentsByVendorProductKey.TryGetValue(key, out componentList))
                    {
                        componentList.Add(component);
                    }
                    else
                    {
                        // Components that share a key are grouped in one list in the order they
                        // were collected, and that order decides FirstOrDefault.
                        this.componentsByVendorProductKey.Add(key, new List<IControllerComponent>(3) {
                            component
                            });
                    }
                }
            }
        }
        private readonly IList<IControllerComponent> catalogControllerComponents;
        private readonly IDictionary<VendorProductKey, IList<IControllerComponent>> componentsByVendorProductKey;
        private readonly IObjectStore objectStore;
        private string lastCacheKey;
        /// <summary>
        /// Product codes for vendor 0x60C8 that go through the KPP display-name rule.
        /// </summary>
        private static readonly IList<uint> KppProductCodes = new List<uint>(){
            0x50,
            0x51,
            0x52,
            0x54
        };
    }
}
