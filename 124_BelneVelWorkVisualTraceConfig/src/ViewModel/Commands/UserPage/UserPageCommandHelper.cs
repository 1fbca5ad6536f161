/*
 * These helpers keep a view model's grouped list of selected trace channels in step with the
 * per-channel instance checkboxes. The current selection is flattened and ungrouped through the
 * channel manager, then merged with new entries. The result is sorted by module, ID and start ID
 * and rebuilt into group adapters, which can merge consecutive ranges or instance lists.
 * UpdateSelectedChannels carries changes from the checkboxes to the selection, and
 * UpdateCheckBoxesFromSelectedChannels carries them back. Each rebuild clears
 * GroupedSelectedChannels on the view model before filling it again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.CoreUtil.IO;
using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.UserPage
{
   public static class UserPageCommandHelper
   {
      /// <summary>
      /// Wraps the single entry in a list and runs the same merge as the collection overload.
      /// </summary>
      public static void AddChannelDetailToGroupedSelectedChannelDetails( IUserPageViewModel userPageViewModell, ChannelDetails channelDetailsToAdd, IChannelManager channelManager )
      {
         AddChannelDetailToGroupedSelectedChannelDetails( userPageViewModell, new List<ChannelDetails> { channelDetailsToAdd }, channelManager );
      }

      /// <summary>
      /// Merges the given entries into the current selection. An entry that matches a selected one
      /// replaces it, and any other entry is appended. The whole selection is then regrouped from
      /// scratch.
      /// </summary>
      public static void AddChannelDetailToGroupedSelectedChannelDetails( IUserPageViewModel userPageViewModel, IEnumerable<ChannelDetails> channelDetailsToAdd, IChannelManager channelManager )
      {
         // Both the new entries and the existing selection are ungrouped, so matching compares
         // single entries rather than whole groups.
         var ungroup = channelManager.UngroupChannelDetails(channelDetailsToAdd.ToList());
         var ungroupedSelectedChannels = channelManager
            .UngroupChannelDetails(userPageViewModel.GroupedSelectedChannels.SelectMany(c => c.ChannelDetails).ToList())
            .ToList();

         foreach ( var channelDetailToAdd in ungroup )
         {
            ChannelDetails currentSelectedChannel;
            // The match key depends on the kind of entry. Instance-based entries must also agree
            // on InstancesString. Range entries, where StartID is not -1, must agree on IDString.
            // Other entries match on name, module and ID alone. An entry for the same channel with
            // a different instance set or range is therefore appended, not swapped in.
            if ( channelDetailToAdd.Instances != null && channelDetailToAdd.Instances.Any() )
            {
               currentSelectedChannel = ungroupedSelectedChannels.FirstOrDefault( cd => cd.Name == channelDetailToAdd.Name && cd.ModuleName == channelDetailToAdd.ModuleName &&
                                                                                        cd.ID == channelDetailToAdd.ID &&
                                                                                        cd.InstancesString == channelDetailToAdd.InstancesString );
            }
            else if ( channelDetailToAdd.StartID != -1 )
            {
               currentSelectedChannel = ungroupedSelectedChannels.FirstOrDefault( cd => cd.Name == channelDetailToAdd.Name && cd.ModuleName == channelDetailToAdd.ModuleName &&
                                                                                        cd.ID == channelDetailToAdd.ID && cd.IDString == channelDetailToAdd.IDString );
            }
            else
            {
               currentSelectedChannel = ungroupedSelectedChannels.FirstOrDefault( cd => cd.Name == channelDetailToAdd.Name && cd.ModuleName == channelDetailToAdd.ModuleName &&
                                                                                        cd.ID == channelDetailToAdd.ID );
            }

            // The replacement takes the old entry's index. The OrderBy that follows is stable, so
            // ties in the sort keep this position.
            if ( currentSelectedChannel != null )
            {
               var replaceIndex = ungroupedSelectedChannels.IndexOf( currentSelectedChannel );
               ungroupedSelectedChannels.Remove( currentSelectedChannel );
               ungroupedSelectedChannels.Insert( replaceIndex, channelDetailToAdd );
            }
            else
            {
               ungroupedSelectedChannels.Add( channelDetailToAdd );
            }
         }

         // The collection is emptied first, so the group lookups below only see groups built in
         // this loop.
         userPageViewModel.GroupedSelectedChannels.Clear();
         foreach ( var channelDetail in ungroupedSelectedChannels.OrderBy( c => c.ModuleName ).ThenBy( c => c.ID ).ThenBy( c => c.StartID ) )
         {
            GroupedChannelDetailsAdapter groupAdapterToAddChannelDetailTo = null;
            // An instance-based entry joins the first group with the same name, module and ID. A
            // range entry only joins a group whose EndID is its StartID minus 1; for example, a
            // group ending at 4 takes an entry starting at 5. Sorting by StartID makes ranges
            // arrive in ascending order, which lets this adjacency chain build up.
            if ( channelDetail.Instances != null && channelDetail.Instances.Any() )
            {
               groupAdapterToAddChannelDetailTo =
                  userPageViewModel.GroupedSelectedChannels.FirstOrDefault(
                     cd => cd.Name == channelDetail.Name && cd.ModuleName == channelDetail.ModuleName && cd.ID == channelDetail.ID );
            }
            else if ( channelDetail.StartID != -1 )
            {
               var detail = channelDetail;
               groupAdapterToAddChannelDetailTo = userPageViewModel.GroupedSelectedChannels.Where( cd => cd.Name == detail.Name && cd.ModuleName == detail.ModuleName && cd.ID == detail.ID )
                  .FirstOrDefault( g => g.EndID == channelDetail.StartID - 1 );
            }

            // When SelectedChannelsAreGrouped is false, or no matching group is found, the entry
            // gets its own adapter.
            if ( userPageViewModel.SelectedChannelsAreGrouped && groupAdapterToAddChannelDetailTo != null )
            {
               groupAdapterToAddChannelDetailTo.ChannelDetails.Add( channelDetail );
            }
            else
            {
               userPageViewModel.GroupedSelectedChannels.Add( new GroupedChannelDetailsAdapter( new List<ChannelDetails> { channelDetail } ) );
            }
         }
      }

      /// <summary>
      /// Flattens the selection and clears it before the merge. The merge therefore finds nothing
      /// already selected and simply regroups the flattened entries under the current grouping
      /// setting.
      /// </summary>
      public static void RefreshGroupedChannels( IUserPageViewModel userPageViewModel, IChannelManager channelManager )
      {
         var selectedChannels = userPageViewModel.GroupedSelectedChannels.SelectMany( c => c.ChannelDetails ).ToList();
         userPageViewModel.GroupedSelectedChannels.Clear();
         AddChannelDetailToGroupedSelectedChannelDetails( userPageViewModel, selectedChannels, channelManager );
      }

      /// <summary>
      /// Unchecks every instance whose Id is greater than SelectedAmountOfVisibleInstances; with a
      /// value of 3, instances 4 and 5 are turned off. Adapters without ActiveInstances are
      /// skipped.
      /// </summary>
      public static void ResetActiveInstancesGreaterSelectedInstances( IUserPageViewModel userPageViewModel )
      {
         foreach ( var channelDetailsInstanceInfoAdapter in userPageViewModel.AvailableChannelsWithInstanceInfo )
         {
            if ( channelDetailsInstanceInfoAdapter.ActiveInstances != null )
            {
               foreach ( var activeInstanceAdapter in channelDetailsInstanceInfoAdapter.ActiveInstances )
               {
                  if ( activeInstanceAdapter.Id > userPageViewModel.SelectedAmountOfVisibleInstances )
                  {
                     activeInstanceAdapter.IsActive = false;
                  }
               }
            }
         }
      }

      /// <summary>
      /// Rebuilds the selection for one channel from its checkboxes. All stored entries with the
      /// adapter's module, name and ID are removed first. If no instance is active, the channel
      /// drops out of the selection.
      /// </summary>
      public static void UpdateSelectedChannels( IUserPageViewModel userPageViewModel, ChannelDetailsInstanceInfoAdapter instanceInfoAdapter, IChannelManager channelManager,
         ICloner cloner )
      {
         var channelDetailsCurrentlyStored = userPageViewModel.GroupedSelectedChannels.SelectMany( c => c.ChannelDetails ).ToList();
         foreach ( var channelDetailsToDelete in channelDetailsCurrentlyStored.Where( c =>
            c.ModuleName == instanceInfoAdapter.ChannelDetails.ModuleName && c.Name == instanceInfoAdapter.ChannelDetails.Name &&
            c.ID == instanceInfoAdapter.ChannelDetails.ID ).ToList() )
         {
            channelDetailsCurrentlyStored.Remove( channelDetailsToDelete );
         }

         if ( instanceInfoAdapter.ActiveInstances.Any( x => x.IsActive ) )
         {
            // For module "KRCIpo" with ID 43, each active instance becomes its own clone with
            // StartID and EndID set to that instance's Id and an empty instance list. These clones
            // count as range entries, so adjacent instances such as 2 and 3 can later share a
            // group.
            if ( instanceInfoAdapter.ChannelDetails.ModuleName == "KRCIpo" && instanceInfoAdapter.ChannelDetails.ID == 43 )
            {
               foreach ( var instance in instanceInfoAdapter.ActiveInstances.Where( instance => instance.IsActive ) )
               {
                  // Cloning leaves the adapter's own ChannelDetails untouched while Instances and
                  // the range are changed on the copy.
                  var cd = cloner.Clone( instanceInfoAdapter.ChannelDetails );
                  cd.Instances.Clear();
                  cd.StartID = instance.Id;
                  cd.EndID = instance.Id;
                  cd.Rate = GetRates( userPageViewModel, cd );
                  channelDetailsCurrentlyStored.Add( cd );
               }
            }
            else
            {
               // Any other channel gets a single clone listing the Ids of all active instances.
               // When HasNoInstances is set, the list stays empty and the entry matches on name,
               // module and ID only.
               var cd = cloner.Clone( instanceInfoAdapter.ChannelDetails );
               cd.Instances.Clear();
               cd.Rate = GetRates( userPageViewModel, cd );
               if ( !instanceInfoAdapter.HasNoInstances )
               {
                  foreach ( var instance in instanceInfoAdapter.ActiveInstances.Where( instance => instance.IsActive ) )
                  {
                     cd.Instances.Add( instance.Id );
                  }
               }

               channelDetailsCurrentlyStored.Add( cd );
            }
         }

         // Clearing first means the stored list fully replaces the selection instead of being
         // merged with the old groups.
         userPageViewModel.GroupedSelectedChannels.Clear();
         AddChannelDetailToGroupedSelectedChannelDetails( userPageViewModel, channelDetailsCurrentlyStored, channelManager );
      }

      /// <summary>
      /// Works in the opposite direction: for every available channel, all checkboxes are
      /// unchecked, then those covered by matching selected entries are checked.
      /// </summary>
      public static void UpdateCheckBoxesFromSelectedChannels( IUserPageViewModel userPageViewModel )
      {
         var groupedSelectedChannels = userPageViewModel.GroupedSelectedChannels.SelectMany(c => c.ChannelDetails).ToList();
         foreach ( var channelDetailsInstanceInfoAdapter in userPageViewModel.AvailableChannelsWithInstanceInfo )
         {
            ResetActiveInstances( channelDetailsInstanceInfoAdapter );
            var adapter = channelDetailsInstanceInfoAdapter;
            var selectedChannelDetails = groupedSelectedChannels.Where( c => c.ModuleName == adapter.ChannelDetails.ModuleName && c.Name == adapter.ChannelDetails.Name && c.ID == adapter.ChannelDetails.ID );
            SetActiveInstance( channelDetailsInstanceInfoAdapter, selectedChannelDetails );
         }
      }

      /// <summary>
      /// A null sequence leaves the checkboxes unchanged. Listed instances are checked one by one.
      /// A range checks IDs from StartID up to EndID, but not past ActiveInstances.Count; a range
      /// of 2 to 9 with 5 checkboxes checks 2 through 5. An entry with neither checks instance 1.
      /// </summary>
      public static void SetActiveInstance( ChannelDetailsInstanceInfoAdapter channelDetailsInstanceInfoAdapter, IEnumerable<ChannelDetails> channelDetails )
      {
         if ( channelDetails == null )
         {
            return;
         }

         foreach ( var channelDetail in channelDetails )
         {
            if ( channelDetail.Instances != null && channelDetail.Instances.Any() )
            {
               foreach ( var instance in channelDetail.Instances )
               {
                  SetActiveInstance( channelDetailsInstanceInfoAdapter, instance );
               }
            }
            else if ( channelDetail.StartID > -1 && channelDetail.EndID > -1 )
            {
               for ( int i = channelDetail.StartID; i <= channelDetail.EndID && i <= channelDetailsInstanceInfoAdapter.ActiveInstances.Count; i++ )
               {
                  SetActiveInstance( channelDetailsInstanceInfoAdapter, i );
               }
            }
            else
            {
               SetActiveInstance( channelDetailsInstanceInfoAdapter, 1 );
            }
         }
      }

      /// <summary>
      /// An id with no matching checkbox is ignored.
      /// </summary>
      private static void SetActiveInstance( ChannelDetailsInstanceInfoAdapter channelDetailsInstanceInfoAdapter, int id )
      {
         var channelDetailAdapter = channelDetailsInstanceInfoAdapter.ActiveInstances.FirstOrDefault( a => a.Id == id );
         if ( channelDetailAdapter != null )
         {
            channelDetailAdapter.IsActive = true;
         }
      }

      private static void ResetActiveInstances( ChannelDetailsInstanceInfoAdapter channelDetailsInstanceInfoAdapter )
      {
         foreach ( var channelDetailAdapter in channelDetailsInstanceInfoAdapter.ActiveInstances )
         {
            channelDetailAdapter.IsActive = false;
         }
      }

      /// <summary>
      /// Returns the first rate of the feature whose trace feature name equals the entry's module
      /// name, checking the NextGenDrive feature before the KrcIpo one. It returns 0 when neither
      /// feature matches or the matching Rates list is empty.
      /// </summary>
      private static double GetRates( IUserPageViewModel userPageViewModel, ChannelDetails channelDetails )
      {
         if ( userPageViewModel.NextGenDriveFeature != null && userPageViewModel.NextGenDriveFeature.TraceFeature.Name == channelDetails.ModuleName )
         {
            return userPageViewModel.NextGenDriveFeature.TraceFeature.Rates.FirstOrDefault();
         }

         if ( userPageViewModel.KrcIpoFeature != null && userPageViewModel.KrcIpoFeature.TraceFeature.Name == channelDetails.ModuleName )
         {
            return userPageViewModel.KrcIpoFeature.TraceFeature.Rates.FirstOrDefault();
         }

         return 0;
      }
   }
}
