/*
 * Lists the user texts of the offline controller as a merge subtree, with one ResourceListNode per
 * offline resource list. Each child finds the matching online list by stripping the "Resources#"
 * prefix from the offline list name and using the rest as the key into the online controller's
 * Resources. ComputeOnlineOfflineValues compares the two lists item by item and records the first
 * differing item index. MergeOnlineValue later starts copying from that index.
 */
namespace BelneVel.ProjectMerge.MergeHelpers.TreeNodes
{
    using System;
    using System.Collections.Generic;

    using Syritia.ObjectStore.DomainObjects;

    using BelneVel.Atoms;
    using BelneVel.Atoms.Device;
    using BelneVel.Controls.TreeList;
    using BelneVel.ProjectMerge.Properties;

    /// <summary>
    /// Provides a merge node for the user text section of a controller (offline and online).
    /// </summary>
    internal class ControllerUserTextsNode : MergeTreeBaseNode
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ControllerUserTextsNode"/> class.
        /// </summary>
        /// <param name="parentNode">
        /// The parent merge tree node
        /// </param>
        /// <param name="mergeManager">The project merge manager instance.</param>
        public ControllerUserTextsNode(MergeTreeBaseNode parentNode, ProjectMergeManager mergeManager)
            : base(parentNode, Resources.MergeNodeUserTextsName, mergeManager)
        {
            // Each ResourceListNode created in FillChildren copies this icon, so the icon must be
            // set before the children are filled.
            this.Image = Resources.MergeNodeUserTextsIcon;
        }

        /// <inheritdoc/>
        protected override void FillChildren()
        {
            // Only offline lists get a node, so a list that exists only online has no node.
            foreach (var resourceList in this.MergeManager.OfflineController.Resources)
            {
                var node = new ResourceListNode(this, resourceList, this.MergeManager)
                {
                    Image = this.Image
                };

                this.Children.Add(node);
            }
        }

        /// <summary>
        /// Provides a merge node for a single resource list instance.
        /// </summary>
        internal class ResourceListNode : MergeTreeBaseNode
        {
            /// <summary>
            /// A cache of the length of the resource list prefix.
            /// </summary>
            private static readonly int ResourcesLength = "Resources#".Length;

            /// <summary>
            /// A cache of the length of the descriptions prefix.
            /// </summary>
            private static readonly int DescriptionsLength = "Descriptions#".Length;

            /// <summary>
            /// The lock object for getting the children counts.
            /// </summary>
            private static readonly object LockObject = new object();

            /// <summary>
            /// The offline list instance.
            /// </summary>
            private readonly IResourceListDescription offlineList;

            /// <summary>
            /// Stores the index of the first difference.
            /// </summary>
            private int indexOfFirstChange;

            /// <summary>
            /// Initializes a new instance of the <see cref="ResourceListNode"/> class.
            /// </summary>
            /// <param name="parentNode">
            /// The parent merge tree node
            /// </param>
            /// <param name="offlineList">
            /// The offline list instance.
            /// </param>
            /// <param name="mergeManager">The project merge manager instance.</param>
            public ResourceListNode(MergeTreeBaseNode parentNode, IResourceListDescription offlineList, ProjectMergeManager mergeManager)
                : base(parentNode, Resources.ResourceManager.GetString(offlineList.Name.Substring(ResourcesLength)), mergeManager)
            {
                this.offlineList = offlineList;
            }

            /// <inheritdoc/>
            public override void SetDefaultSelection()
            {
                // For controllers whose type starts with "V", the online side is preselected
                // whenever an online list exists. Otherwise the base class picks the default.
                if (this.DeviceController.ControllerType.StartsWith("V") && this.OnlineValueAvailable)
                {
                    this.OnlineValueSelected = true;
                }
                else
                {
                    base.SetDefaultSelection();
                }
            }

            /// <inheritdoc/>
            public override void MergeOnlineValue()
            {
                // "Resources#Foo" becomes the key "Foo". The display-name lookup in the
                // constructor uses the same stripped name.
                var onlineList = this.MergeManager.OnlineController.Resources[this.offlineList.Name.Remove(0, ResourcesLength)];

                if (onlineList == null)
                {
                    return;
                }

                var offlineItems = this.offlineList.Items;
                var onlineItems = onlineList.Items;

                // Only the overlapping item range is merged. For example, with 5 offline items, 3
                // online items and a first change at 1, items 1 and 2 are replaced and items 3 and
                // 4 stay as they are.
                for (int i = this.indexOfFirstChange; i < Math.Min(onlineItems.Count, offlineItems.Count); i++)
                {
                    var offlineDescriptions = offlineItems[i].Descriptions;
                    var onlineDescriptions = onlineItems[i].Descriptions;

                    // The offline descriptions are replaced as a whole, not patched. A failed
                    // Clear or Add is swallowed, so one bad entry does not stop the rest of the
                    // merge.
                    try
                    {
                        offlineDescriptions.Clear();
                    }
                    catch (Exception)
                    {
                        // currently no options.
                    }

                    foreach (var description in onlineDescriptions)
                    {
                        try
                        {
                            offlineDescriptions.Add(description);
                        }
                        catch (Exception)
                        {
                            // currently no options.
                        }
                    }
                }
            }

            /// <inheritdoc/>
            protected override void ComputeOnlineOfflineValues()
            {
                // just dummy not null but empty value
                this.OfflineValue = this.OnlineValue = this.DisplayName;

                var onlineList = this.MergeManager.OnlineController.Resources[this.offlineList.Name.Remove(0, ResourcesLength)];

                // A missing online list sets OnlineValue to null, so the online side is reported
                // as unavailable below.
                if (onlineList == null)
                {
                    this.OnlineValue = null;
                }
                else
                {
                    IDomainObjectList<IResourceListElement> offlineItems, onlineItems;
                    // The static lock is shared by every ResourceListNode and serialises only the
                    // reads of Items and Descriptions, not the comparison that follows.
                    lock (LockObject)
                    {
                        offlineItems = this.offlineList.Items;
                        onlineItems = onlineList.Items;
                    }

                    // When the item counts differ, indexOfFirstChange keeps its current value,
                    // which is 0 unless an earlier run set it, so the merge then starts from that
                    // index.
                    if (offlineItems.Count != onlineItems.Count)
                    {
                        this.OnlineValue = "some difference";
                    }
                    else
                    {
                        bool foundChange = false;

                        for (int i = 0; i < offlineItems.Count && !foundChange; i++)
                        {
                            IDomainObjectList<ILanguageText> offlineDescriptions;
                            IDomainObjectList<ILanguageText> onlineDescriptions;
                            lock (LockObject)
                            {
                                offlineDescriptions = offlineItems[i].Descriptions;
                                onlineDescriptions = onlineItems[i].Descriptions;
                            }

                            if (offlineDescriptions.Count != onlineDescriptions.Count)
                            {
                                this.OnlineValue = "some difference";
                                this.indexOfFirstChange = i;
                                // This break leaves the outer for loop directly. The break in the
                                // inner foreach only leaves that loop, and foundChange then stops
                                // the outer loop.
                                break;
                            }

                            foreach (var description in offlineDescriptions)
                            {
                                // The description key drops the "Descriptions#" prefix and is
                                // looked up by that key in the online list. A missing key or a
                                // different text counts as a change.
                                string id = description.Name.Remove(0, DescriptionsLength);
                                if (!onlineDescriptions.Contains(id) || onlineDescriptions[id].Text != description.Text)
                                {
                                    foundChange = true;
                                    this.OnlineValue = "some difference";
                                    this.indexOfFirstChange = i;
                                    break;
                                }
                            }
                        }
                    }
                }

                // Availability follows whether each value is a non-empty string, so a null
                // OnlineValue from a missing online list shows the no-value text.
                this.OnlineValueAvailable = !string.IsNullOrEmpty(this.OnlineValue as string);
                this.OfflineValueAvailable = !string.IsNullOrEmpty(this.OfflineValue as string);

                this.OnlineValueDisplayText = !string.IsNullOrEmpty(this.OnlineValue as string) ? this.DisplayName : Properties.Resources.MergeNoValueAvailable;
                this.OfflineValueDisplayText = !string.IsNullOrEmpty(this.OfflineValue as string) ? this.DisplayName : Properties.Resources.MergeNoValueAvailable;
            }
        }
    }
}
