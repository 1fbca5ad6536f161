/*
 * Turns a feature's channel list into ChannelDetails entries and converts between grouped and
 * per-element forms. Entries come either from every channel of a TraceFeatureData, or from the
 * sorted ids of a Module, which GetChannelDetail resolves one at a time against single channels
 * and channel arrays. Both paths pass each channel's type through IsElementFiltered.
 * GroupChannelDetails merges neighbouring array elements, and entries with equal ranges and
 * instances. UngroupChannelDetails splits them again through the injected cloner. GetChannelIds
 * expands an entry back into absolute ids, which ChannelDetailsContainId caches per entry.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Contracts.Trace.Model.Features;
using BelneVel.CoreUtil.IO;
using BelneVel.Trace.Config.util;
using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Model.Configuration;

namespace BelneVel.WorkVisual.Trace.Config.Logic
{
    public class ChannelManager : IChannelManager
    {
        private readonly ICloner cloner;

        /// <summary>
        /// Maps an entry to its expanded id list and is filled lazily by ChannelDetailsContainId.
        /// Lookup depends on how ChannelDetails compares for equality. Nothing in this class
        /// removes or refreshes a cached entry, so an entry changed after caching keeps its old
        /// ids.
        /// </summary>
        private Dictionary<ChannelDetails, IEnumerable<int>> channelCache = new Dictionary<ChannelDetails, IEnumerable<int>>();

        public ChannelManager(ICloner cloner)
        {
            this.cloner = cloner;
        }

        public IList<ChannelDetails> GetChannelDetails(TraceFeatureData traceFeatureData, List<int> instances)
        {
            // Returns every channel ungrouped, because an empty type filter makes
            // IsElementFiltered report nothing as filtered.
            return GetChannelDetails(traceFeatureData, instances, false, false);
        }

        public IList<ChannelDetails> GetChannelDetails(TraceFeatureData traceFeatureData, List<int> instances, bool group, bool excludeFilterElements, params string[] typeFilter)
        {
            var channels = new List<ChannelDetails>();
            foreach (var channel in traceFeatureData.Channels)
            {
                // Each element may be an array or a single channel, and each cast is checked
                // separately.
                var channelArray = channel as ChannelArray;
                if (channelArray != null)
                {
                    // A filtered array skips the rest of this element, including the
                    // single-channel check below.
                    if (IsElementFiltered(channelArray.Type, excludeFilterElements, typeFilter))
                    {
                        continue;
                    }
                    if (group)
                    {
                        // Grouped mode adds one entry for the whole array, built by the
                        // ChannelDetails constructor.
                        channels.Add(new ChannelDetails(channelArray, instances, traceFeatureData.Name)
                        {
                            SupportedRates = new ReadOnlyCollection<double>(traceFeatureData.Rates)
                        });
                    }
                    else
                    {
                        // Ungrouped mode adds one entry per element, numbered from 1, while ID
                        // keeps the array's first id. For example, StartID 100 with NumChannels 3
                        // gives entries with StartID/EndID 1, 2 and 3, which GetChannelIds maps to
                        // 100, 101 and 102.
                        for (int i = 1; i <= channelArray.NumChannels; i++)
                        {
                            // Every entry built here refers to the caller's instances list and
                            // wraps the same Rates list in a read-only view, so nothing is copied
                            // per entry and a change to one entry's Instances shows in all of
                            // them.
                            var channelDetails = new ChannelDetails
                            {
                                ModuleName = traceFeatureData.Name,
                                Name = channelArray.Name,
                                ID = channelArray.StartID,
                                Instances = instances,
                                Type = channelArray.Type,
                                StartID = i,
                                EndID = i,
                                SupportedRates = new ReadOnlyCollection<double>(traceFeatureData.Rates)
                            };
                            channels.Add(channelDetails);
                        }
                    }
                }

                var ch = channel as Channel;
                if (ch != null && !IsElementFiltered(ch.Type, excludeFilterElements, typeFilter))
                {
                    channels.Add(new ChannelDetails(ch, instances, traceFeatureData.Name)
                    {
                        SupportedRates = new ReadOnlyCollection<double>(traceFeatureData.Rates)
                    });
                }
            }
            return channels;
        }
        
        public IList<ChannelDetails> GetChannelDetailsByIds(TraceFeatureData traceFeatureData, Module module, bool group, bool excludeFilterElements, params string[] typeFilter)
        {
            // The module's ids are copied and sorted ascending, so the ungrouped result follows id
            // order.
            var channelsToAdd = module.Channel.ToList();
            var channelDetailsList = new List<ChannelDetails>();

            channelsToAdd.Sort();
            foreach (int channelId in channelsToAdd)
            {
                var newChannel = GetChannelDetail(traceFeatureData, module.Name, channelId, excludeFilterElements, typeFilter);
                // Ids that no channel holds, or whose channel is filtered out, are dropped without
                // notice.
                if (newChannel == null)
                {
                    continue;
                }
                // The rate is set here and not by GetChannelDetail. All entries from one call
                // carry the same module rate.
                newChannel.Rate = module.Rate;
                channelDetailsList.Add(newChannel);
            }
			
            if (group)
            {
                return GroupChannelDetails(channelDetailsList);
            }

            return channelDetailsList;
        }

        /// <summary>
        /// Entries are changed in place. Merged NumChannels and Instances are written into the
        /// caller's objects even though a new list is returned.
        /// </summary>
        public IList<ChannelDetails> GroupChannelDetails([JetBrains.Annotations.NotNull] IList<ChannelDetails> channelDetails)
        {
            if (channelDetails == null)
            {
                throw new System.ArgumentNullException("channelDetails");
            }

            // Zero or one entry returns the same list instance, unsorted and not copied.
            if (channelDetails.Count <= 1)
            {
                return channelDetails;
            }

            // Sorting by module, name and start places mergeable neighbours next to each other.
            // Below, only Name is compared, not ModuleName.
            var resultingChannelDetails = channelDetails.OrderBy(c => c.ModuleName).ThenBy(c => c.Name).ThenBy(c => c.StartID).ToList();

            // Count is read on every pass because merges shrink the list.
            for (int i = 0; i < resultingChannelDetails.Count - 1; i++)
            {
                var firstChannel = resultingChannelDetails[i];
                var secondChannel = resultingChannelDetails[i + 1];
                if (firstChannel.Name != secondChannel.Name)
                {
                    continue;
                }

                // EndID -1 marks a single channel and a positive EndID marks an array element.
                // Starts 3 and 4 are adjacent, so they merge into the first entry; the NumChannels
                // setter moves its EndID to the second entry's EndID.
                if ((firstChannel.EndID == -1 && firstChannel.StartID + 1 == secondChannel.StartID) || (firstChannel.EndID > 0 && firstChannel.EndID + 1 == secondChannel.StartID))
                {
                    //if first is a channel and second is direct neighbour of first one or
                    //if both are an array and second is direct neighbour of first one
                    firstChannel.NumChannels += secondChannel.NumChannels;
                    resultingChannelDetails.RemoveAt(i + 1);
                    // Stepping back keeps the merged entry at index i for the next pass. A run
                    // with starts 3, 4 and 5 therefore collapses into one entry by checking 5
                    // against the already merged 3–4 entry.
                    i--;
                }
                else if (firstChannel.Instances != null && firstChannel.Instances.Any() && secondChannel.Instances != null && secondChannel.Instances.Any()
                    && firstChannel.StartID == secondChannel.StartID && firstChannel.EndID == secondChannel.EndID)
                {
                    //if first and second are equal in other values and have instances
                    firstChannel.Instances.AddRange(secondChannel.Instances);
                    // AddRange keeps duplicate instance numbers as they are.
                    resultingChannelDetails.RemoveAt(i + 1);
                    i--;
                }
            }

            return resultingChannelDetails;
        }

        /// <summary>
        /// Expands an entry into absolute ids lazily. StartID -1 stands for a single channel and
        /// yields ID unchanged. Otherwise each id is ID + position - 1, so ID 100 with StartID 2
        /// and EndID 4 yields 101, 102 and 103. An EndID below StartID yields nothing.
        /// </summary>
        public IEnumerable<int> GetChannelIds(ChannelDetails channelDetails)
        {
            if (channelDetails.StartID == -1)
            {
                yield return channelDetails.ID;
                yield break;
            }

            if (channelDetails.StartID == channelDetails.EndID)
            {
                // This gives the same value the loop below would give for a one-element range.
                yield return channelDetails.ID + channelDetails.StartID - 1;
                yield break;
            }

            for (int id = channelDetails.StartID; id <= channelDetails.EndID; id++)
            {
                yield return channelDetails.ID + id - 1;
            }
        }

        public bool ChannelDetailsContainId(ChannelDetails channelDetails, int id)
        {
            // The first call for an entry expands and stores its ids; later calls only search the
            // stored list.
            if (channelCache.ContainsKey(channelDetails))
            {
                return channelCache[channelDetails].Contains(id);
            }

            // ToList runs the lazy iterator once, so the cached list does not re-run it.
            var channelIds = GetChannelIds(channelDetails).ToList();
            channelCache.Add(channelDetails, channelIds);

            return channelIds.Contains(id);
        }

        /// <summary>
        /// Runs as an iterator, so the null check throws when enumeration starts, not when the
        /// method is called. Each yielded entry is a clone, and the input entries are not written
        /// to here.
        /// </summary>
        public IEnumerable<ChannelDetails> UngroupChannelDetails([JetBrains.Annotations.NotNull] IList<ChannelDetails> channelDetails)
        {
            if (channelDetails == null)
            {
                throw new System.ArgumentNullException("channelDetails");
            }

            foreach (ChannelDetails originalChannel in channelDetails)
            {
                // Entries with instances are split by instance only. Their StartID/EndID range
                // stays whole in every clone.
                if (originalChannel.Instances != null && originalChannel.Instances.Any())
                {
                    foreach (int instnace in originalChannel.Instances)
                    {
                        ChannelDetails newChannel = cloner.Clone(originalChannel);
                        // Each clone gets its own one-element list, so the clones do not share
                        // instance lists.
                        newChannel.Instances = new List<int> { instnace };
                        yield return newChannel;
                    }
                }
                else
                {
                    // Entries without instances get one clone per position. StartID equal to EndID
                    // gives exactly one clone, and EndID below StartID gives none.
                    for (int channel = originalChannel.StartID; channel <= originalChannel.EndID; channel++)
                    {
                        ChannelDetails newChannel = cloner.Clone(originalChannel);
                        newChannel.StartID = channel;
                        newChannel.EndID = channel;

                        yield return newChannel;
                    }
                }
            }
        }

        /// <summary>
        /// Decides whether a channel type is hidden. With excludeFilterElements the listed types
        /// are hidden; without it, only the listed types are kept. An empty filter hides nothing in
        /// either mode. Example: with filter A, B and type C, C is hidden when not excluding and
        /// kept when excluding.
        /// </summary>
        private static bool IsElementFiltered(string channelType, bool excludeFilterElements, params string[] typeFilter)
        {
            bool isFiltered = false;
            foreach (string type in typeFilter)
            {
                if (excludeFilterElements)
                {
                    if (channelType != type)
                    {
                        continue;
                    }

                    isFiltered = true;
                    break;
                }
                else
                {
                    // showEnabledOnly
                    isFiltered = true;
                    // String equality here is ordinal and case-sensitive.
                    if (channelType == type)
                    {
                        isFiltered = false;
                        break;
                    }
                }
            }

            return isFiltered;
        }

        /// <summary>
        /// Returns the first channel or array, in list order, that holds id and is not filtered, or
        /// null if none matches. A non-negative axis parsed from the module name becomes the
        /// entry's only instance.
        /// </summary>
        private ChannelDetails GetChannelDetail(TraceFeatureData traceFeatureData, string moduleName, int id, bool excludeFilterElements, params string[] typeFilter)
        {
            for (int i = 0; i < traceFeatureData.Channels.Count; i++)
            {
                var channelArray = traceFeatureData.Channels[i] as ChannelArray;
                if (channelArray != null)
                {
                    if (IsElementFiltered(channelArray.Type, excludeFilterElements, typeFilter))
                    {
                        continue;
                    }

                    // The array covers StartID to StartID + NumChannels - 1, and the position is
                    // rebased onto StartCount. With StartID 200, NumChannels 4 and StartCount 1,
                    // id 202 gives StartID and EndID 3.
                    if (id >= channelArray.StartID && id < channelArray.StartID + channelArray.NumChannels)
                    {
                        // channel found!

                        int startId = id - channelArray.StartID + channelArray.StartCount;
                        var channelDetail = new ChannelDetails
                        {
                            ModuleName = traceFeatureData.Name,
                            Name = channelArray.Name,
                            ID = channelArray.StartID,
                            Instances = new List<int>(),
                            Type = channelArray.Type,
                            StartID = startId,
                            EndID = startId,
                            SupportedRates = new ReadOnlyCollection<double>(traceFeatureData.Rates)
                        };

                        int axis;
                        // Only the returned axis value decides whether an instance is added: it
                        // must be non-negative.
                        Utilities.TryGetAxisIDFromModuleName(moduleName, out axis);
                        if (axis >= 0)
                        {
                            channelDetail.Instances.Add(axis);
                        }

                        return channelDetail;
                    }
                }
                
                var channel = traceFeatureData.Channels[i] as Channel;
                if (channel != null)
                {
                    if (IsElementFiltered(channel.Type, excludeFilterElements, typeFilter))
                    {
                        continue;
                    }

                    // A single channel matches only its exact ID.
                    if (id == channel.ID)
                    {
                        // channel found!

                        var instances = new List<int>();
                        int axis;
                        Utilities.TryGetAxisIDFromModuleName(moduleName, out axis);
                        if (axis >= 0)
                        {
                            instances.Add(axis);
                        }

                        return new ChannelDetails(channel, instances, traceFeatureData.Name)
                        {
                            SupportedRates = new ReadOnlyCollection<double>(traceFeatureData.Rates)
                        };
                    }
                }
            }

            return null;
        }
    }
}
