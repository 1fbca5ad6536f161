namespace BelneVel.VisualConfig.Mediator
{
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Drawing;
  using System.Windows.Forms;
  using Syritia.Components;
  using Syritia.Fdt.Mediator;
  using Syritia.SignalConnection;
  using Syritia.SignalConnection.Controls;
  using Syritia.SignalConnection.UI;
  using BelneVel.VisualConfig.Mediator.Properties;

  /// <summary>
  /// Connection tool control.
  /// </summary>
  public partial class ConnectionToolControl : UserControl, IConnectionControl, ISignalViewControlService
  {
    /// <summary>
    /// Gets the connect continuously signals state.
    /// </summary>
    /// <remarks>
    /// True if signal can be connected; otherwise, false.
    /// </remarks>
    public CommandStates ConnectContinuouslySignalsState()
    {
      // Enabled only when one side has exactly one selected signal and the other has several, the
      // single side can be stretched over consecutive signals, and the mediator service accepts
      // the result as combinable; every other selection shape ends as Disabled.
      IList<ConnectableSignal> signalsSource = signalViewControlLeft.SelectedItems;
      IList<ConnectableSignal> signalsDestination = signalViewControlRight.SelectedItems;
      // True means one source on the left against several destinations on the right; false is the
      // mirror case.
      if (sourceSplitAndGroup)
      {
        // The count below treats the right view as the 'from' side and the left view as the 'to'
        // side. The result is how many left signals, starting at the selected one, the selected
        // right signals use up.
        if (signalsSource.Count == 1 && signalsDestination.Count > 1)
        {
          // Get the number of corresponding signals.
          int correspondingSignals = this.GetNumberCorrespondingSignals(signalViewControlRight, signalViewControlLeft);
          // A zero count means the data types could not be lined up, which leaves the command
          // disabled.
          if (correspondingSignals > 0)
          {
            // Create a list with all connectable signal.
            ConnectableSignal nextSignal = signalsSource[0];
            // The source list is stretched to correspondingSignals entries by walking forward
            // through the left view; a count of 3, for example, adds the two signals that follow
            // the selected one. When GetNextSignal hands back the same signal again, it is not
            // added a second time.
            for (int signalCounter = 1; signalCounter < correspondingSignals; signalCounter++)
            {
              ConnectableSignal prevSignal = nextSignal;
              nextSignal = signalViewControlLeft.GetNextSignal(nextSignal);
              if (nextSignal != prevSignal)
              {
                signalsSource.Add(nextSignal);
              }
            }

            // CanCombine makes the final decision on the stretched source list and the destination
            // selection.
            if (signalConnectMediatorService.CanCombine(signalsSource, signalsDestination))
            {
              return CommandStates.Enabled;
            }
          }
        }
      }
      else
      {
        // Check number of selected signal in Right and number of Signal in Left.
        if (signalsDestination.Count == 1 && signalsSource.Count > 1)
        {
          // Get the number of corresponding signals.
          int correspondingSignals = this.GetNumberCorrespondingSignals(signalViewControlLeft, signalViewControlRight);
          // Mirror of the branch above, counted with the left view as 'from', so the result is how
          // many right signals the selected sources use up.
          if (correspondingSignals > 0)
          {
            // Create a list with all connectable signal.
            ConnectableSignal nextSignal = signalsDestination[0];
            // The single destination is stretched along the right view in the same way as the
            // source list above.
            for (int signalCounter = 1; signalCounter < correspondingSignals; signalCounter++)
            {
              ConnectableSignal prevSignal = nextSignal;
              nextSignal = signalViewControlRight.GetNextSignal(nextSignal);
              if (nextSignal != prevSignal)
              {
                signalsDestination.Add(nextSignal);
              }
            }

            if (signalConnectMediatorService.CanCombine(signalsSource, signalsDestination))
            {
              return CommandStates.Enabled;
            }
          }
        }
      }

      return CommandStates.Disabled;
    }

    /// <summary>
    /// Matches the selected signals of controlFrom, in order, against consecutive signals of
    /// controlTo and returns how many controlTo signals were used, or 0 as soon as the types cannot
    /// be lined up. One signal can pair with one of the same data type. Several equal-typed 'from'
    /// signals can pair with one 'to' signal, and one 'from' signal with several equal-typed 'to'
    /// signals, as far as GetSplitCount allows.
    /// </summary>
    private int GetNumberCorrespondingSignals(
      SignalViewControl controlFrom,
      SignalViewControl controlTo)
    {
      int correspondingSignals = 0;
      // Matched entries are removed from the heads of both lists obtained from SelectedItems.
      IList<ConnectableSignal> signalsFrom = controlFrom.SelectedItems;
      IList<ConnectableSignal> signalsTo = controlTo.SelectedItems;
      // controlTo must have at least one selected signal. nextItem tracks the last controlTo
      // signal pulled into signalsTo, so signalsTo acts as a window moving forward through that
      // view.
      ConnectableSignal nextItem = signalsTo[0];

      // Every pass that does not return removes at least one entry from signalsFrom, so the loop
      // ends once the 'from' selection is used up.
      while (true)
      {
        if (signalsFrom.Count == 0)
        {
          // All 'from' signals were matched, so the running count is the result.
          return correspondingSignals;
        }
        else if (signalsTo.Count == 0)
        {
          // The 'to' side ran out while 'from' signals remain, so no full correspondence exists.
          return 0;
        }
        else if (signalsFrom[0].DataType == signalsTo[0].DataType)
        {
          // Equal types pair one to one: one 'to' signal is used and the window moves on by one.
          // Example: three selected A signals against one selected A signal return 3, provided the
          // next two signals in the view are also of type A.
          correspondingSignals++;
          signalsFrom.RemoveAt(0);
          signalsTo.RemoveAt(0);

          nextItem = controlTo.GetNextSignal(nextItem);
          // When GetNextSignal returns null, nothing is appended; if 'from' signals remain, a
          // later pass can find signalsTo empty and return 0.
          if (nextItem != null)
          {
            signalsTo.Add(nextItem);
          }
        }
        else
        {
          // For different types, several 'from' signals are first tried as parts of the one 'to'
          // signal. Example: if GetSplitCount returns 4 and four selected 'from' signals share one
          // type, all four are removed, one 'to' signal is used, and the method returns 1.
          int count = signalConnectionService.GetSplitCount(signalsTo[0].DataType, signalsFrom[0].DataType);
          // Fewer remaining 'from' signals than the split count makes this direction fail, and the
          // reverse direction is tried instead.
          if (count > 0 && signalsFrom.Count >= count)
          {
            // Every part must share the first part's type, otherwise the whole match fails.
            for (int itemCounter = 1; itemCounter < count; itemCounter++)
            {
              if (signalsFrom[itemCounter].DataType != signalsFrom[0].DataType)
              {
                return 0;
              }
            }

            correspondingSignals++;
            for (int itemCounter = 0; itemCounter < count; itemCounter++)
            {
              signalsFrom.RemoveAt(0);
            }

            signalsTo.RemoveAt(0);

            nextItem = controlTo.GetNextSignal(nextItem);
            if (nextItem != null)
            {
              signalsTo.Add(nextItem);
            }
          }
          else
          {
            // Reverse direction: one 'from' signal against count consecutive 'to' signals. The
            // window is widened first by count - 1 further signals from the view.
            count = signalConnectionService.GetSplitCount(signalsFrom[0].DataType, signalsTo[0].DataType);
            if (count > 0)
            {
              for (int itemCounter = 1; itemCounter < count; itemCounter++)
              {
                nextItem = controlTo.GetNextSignal(nextItem);
                if (nextItem != null)
                {
                  signalsTo.Add(nextItem);
                }
                else
                {
                  // The view ended before enough 'to' signals were found.
                  return 0;
                }
              }

              // The 'to' parts must share one type, like the 'from' parts above.
              for (int itemCounter = 1; itemCounter < count; itemCounter++)
              {
                if (signalsTo[itemCounter].DataType != signalsTo[0].DataType)
                {
                  return 0;
                }
              }

              // The count grows by the number of 'to' signals used, so the result always equals
              // the number of controlTo signals consumed. Example: a split count of 2 uses one
              // 'from' signal and two 'to' signals and adds 2.
              correspondingSignals += count;
              for (int itemCounter = 0; itemCounter < count; itemCounter++)
              {
                signalsTo.RemoveAt(0);
              }

              signalsFrom.RemoveAt(0);

              nextItem = controlTo.GetNextSignal(nextItem);
              if (nextItem != null)
              {
                signalsTo.Add(nextItem);
              }
            }
            else
            {
              // No split relation exists in either direction between the two head types.
              return 0;
            }
          }
        }
      }
    }

    /// <summary>
    /// Disconnects the signals.
    /// </summary>
    public void DisconnectSignals()
    {
      // Does nothing unless the detailed connections view is shown and the disconnect command
      // reports Enabled.
      if (signalDetailedConnectionsControl.Visible && ((DisconnectSignalsState() & CommandStates.Enabled) != 0))
      {
        Disconnect();

        // Recheck all connections after the signals were disconnected.
        if (filteredConnections.Count == 0)
        {
          // With no filtered connections left, the flag and the toolbar button are switched off
          // together, and DisconnectSignalsState then reports Disabled.
          toolDisconnectEnabled = false;
          toolDisconnect.Enabled = toolDisconnectEnabled;
        }
      }
    }

    /// <summary>
    /// Gets the disconnect signals state.
    /// </summary>
    /// <remarks>
    /// True if signal can be disconnected; otherwise, false.
    /// </remarks>
    public CommandStates DisconnectSignalsState()
    {
      // Mirrors the toolDisconnectEnabled flag without looking at the current selection.
      if (toolDisconnectEnabled)
      {
        return CommandStates.Enabled;
      }

      return CommandStates.Disabled;
    }

    /// <summary>
    /// Splits the signals.
    /// </summary>
    public void Split()
    {
      // Splitting takes two passes: the first picks one target type, and the second splits every
      // selected signal that offers that type.
      IList<ConnectableSignal> signals = sourceSplitAndGroup ? signalViewControlLeft.SelectedItems : signalViewControlRight.SelectedItems;
      IecType splitTo = default(IecType);
      // The first selected signal that has any split option decides the target; signals without
      // options are skipped.
      foreach (ConnectableSignal signal in signals)
      {
        IList<IecType> splitToValues = CanSplitTo(signal);
        if (splitToValues.Count != 0)
        {
          ReadOnlyCollection<IecType> splitToList = new ReadOnlyCollection<IecType>(splitToValues);
          // A single option is taken without asking the user.
          if (splitToList.Count == 1)
          {
            splitTo = splitToList[0];
            break;
          }

          // Several options open a dialog; cancelling it aborts the whole command before anything
          // is split.
          using (SplitSignalForm form = new SplitSignalForm(signal, splitToList))
          {
            if (form.ShowDialog() == DialogResult.OK)
            {
              splitTo = form.SplitTo;
              break;
            }
            else
            {
              return;
            }
          }
        }
      }

      // Still holding the default value means no selected signal could be split.
      if (splitTo == default(IecType))
      {
        return;
      }

      IList<ConnectableSignal> result = new List<ConnectableSignal>();
      // Signals whose options do not include the chosen type stay unchanged. Example: the first
      // signal offers X and Y and the user picks Y; a later signal offering only X is left alone,
      // while one offering Y is split.
      foreach (ConnectableSignal signal in signals)
      {
        ReadOnlyCollection<IecType> splitToList = new ReadOnlyCollection<IecType>(CanSplitTo(signal));
        if (splitToList.Contains(splitTo))
        {
          // The Split overload that takes the side flag produces the parts, which are gathered so
          // they can be selected afterwards.
          foreach (ConnectableSignal resultPart in Split(signal, splitTo, sourceSplitAndGroup))
          {
            result.Add(resultPart);
          }
        }
      }

      // Listeners are notified before the parts are selected in the view of the side that was
      // split.
      OnItemsChanged();

      // Select splitted signals.
      if (sourceSplitAndGroup)
      {
        signalViewControlLeft.SelectSignals(result, null);
      }
      else
      {
        signalViewControlRight.SelectSignals(result, null);
      }
    }

    /// <summary>
    /// Gets the split signals state.
    /// </summary>
    /// <remarks>
    /// True if signal can be splitted; otherwise, false.
    /// </remarks>
    public CommandStates SplitState()
    {
      // An empty selection returns Disabled without touching the cache.
      IList<ConnectableSignal> signals = sourceSplitAndGroup ? signalViewControlLeft.SelectedItems : signalViewControlRight.SelectedItems;
      if (signals.Count == 0)
      {
        return CommandStates.Disabled;
      }

      // Check the last result.
      if (sourceSplitAndGroup)
      {
        // The result is cached per side. When the selection has the same count and the same
        // display names in the same order as last time, the stored state is returned without
        // calling CanSplitTo again.
        if (signals.Count == cacheSplitSelectedItemsSource.Count)
        {
          bool findDifference = false;
          for (int counter = 0; counter < signals.Count; counter++)
          {
            if (signals[counter].DisplayName != cacheSplitSelectedItemsSource[counter].DisplayName)
            {
              findDifference = true;
              break;
            }
          }

          if (!findDifference)
          {
            return cacheSplitResultSource;
          }
        }

        // A changed selection replaces the cached list before the state is worked out again.
        cacheSplitSelectedItemsSource = signals;
      }
      else
      {
        if (signals.Count == cacheSplitSelectedItemsDestination.Count)
        {
          bool findDifference = false;
          for (int counter = 0; counter < signals.Count; counter++)
          {
            if (signals[counter].DisplayName != cacheSplitSelectedItemsDestination[counter].DisplayName)
            {
              findDifference = true;
              break;
            }
          }

          if (!findDifference)
          {
            return cacheSplitResultDestination;
          }
        }

        cacheSplitSelectedItemsDestination = signals;
      }

      // Returns Enabled as soon as one selected signal offers any split type, and stores that
      // result for the next call.
      foreach (ConnectableSignal signal in signals)
      {
        if (CanSplitTo(signal).Count != 0)
        {
          if (sourceSplitAndGroup)
          {
            cacheSplitResultSource = CommandStates.Enabled;
          }
          else
          {
            cacheSplitResultDestination = CommandStates.Enabled;
          }

          return CommandStates.Enabled;
        }
      }

      // No selected signal can be split; Disabled is cached as well.
      if (sourceSplitAndGroup)
      {
        cacheSplitResultSource = CommandStates.Disabled;
      }
      else
      {
        cacheSplitResultDestination = CommandStates.Disabled;
      }

      return CommandStates.Disabled;
    }

    /// <summary>
    /// Unsplits the signals.
    /// </summary>
    public void Unsplit()
    {
      // Works in three passes: one confirmation, one pass that rejects connected split signals,
      // and one that unsplits the remaining candidates.
      IList<ConnectableSignal> signals = sourceSplitAndGroup ? signalViewControlLeft.SelectedItems : signalViewControlRight.SelectedItems;
      // More than 20 selected signals shows the wait cursor; both exits further down set it back
      // to the default.
      if (signals.Count > 20)
      {
        Cursor.Current = Cursors.WaitCursor;
      }

      // One confirmation covers the whole selection. The first unconnected split signal whose
      // members differ in data type asks the user: Yes ends the check, No restores the cursor and
      // leaves everything unchanged.
      foreach (ConnectableSignal signal in signals)
      {
        if (signal.SignalKind == SignalKind.Split)
        {
          if (!signalConnectionService.Connections.IsSignalConnected(signal))
          {
            if (!IsSameDataType(new List<ConnectableSignal>(signalConnectionService.GetSplitSignalMembers(signal))))
            {
              if (MessageBox.Show(Resources.ConfirmUnsplit, Resources.CaptionUnsplit, MessageBoxButtons.YesNo) ==
              DialogResult.Yes)
              {
                break;
              }
              else
              {
                Cursor.Current = Cursors.Default;
                return;
              }
            }
          }
        }
      }

      bool filterActive = false;
      bool filterItemsChanged = false;

      IList<ConnectableSignal> splitSignals = new List<ConnectableSignal>();
      // Connected split signals are reported in the message log, which is then shown, and are not
      // unsplit; the rest become candidates.
      foreach (ConnectableSignal signal in signals)
      {
        if (signal.SignalKind == SignalKind.Split)
        {
          if (signalConnectionService.Connections.IsSignalConnected(signal))
          {
            signalConnectionService.MessageLog.LocalizableMessage(
              "SignalNotUnsplit@SignalConnectionCommonResources",
              null,
              null,
              new Uri("SyritiaMsgHelp://VisualConfig#0019"),
              MessageSeverity.Error,
              signal.DisplayName);
            signalConnectionService.MessageLogs.Show(signalConnectionService.MessageLogSystemName);
          }
          else
          {
            splitSignals.Add(signal);
          }
        }
      }

      IList<ConnectableSignal> result = new List<ConnectableSignal>();
      // An index loop is used because splitSignals can lose entries inside the loop, which a
      // foreach over it would not allow.
      for (int signalCounter = 0; signalCounter < splitSignals.Count; signalCounter++)
      {
        ConnectableSignal splitSignal = splitSignals[signalCounter];
        IList<ConnectableSignal> splitSignalMembers = new List<ConnectableSignal>(signalConnectionService.GetSplitSignalMembers(splitSignal));
        // A split signal is unsplit only when none of its members is connected.
        ConnectableSignal connectedSignal = null;
        foreach (ConnectableSignal item in splitSignalMembers)
        {
          if (signalConnectionService.Connections.IsSignalConnected(item))
          {
            connectedSignal = item;
            break;
          }
        }

        if (connectedSignal != null)
        {
          // When a member is connected, the other selected members of the same split are reported
          // and removed from the candidates. The inequality check keeps the current signal from
          // being reported, and it is simply not unsplit.
          foreach (ConnectableSignal signal in splitSignalMembers)
          {
            if (splitSignals.Contains(signal))
            {
              if (signal != splitSignal)
              {
                signalConnectionService.MessageLog.LocalizableMessage(
                  "SignalMemberNotUnsplit@SignalConnectionCommonResources",
                  null,
                  null,
                  new Uri("SyritiaMsgHelp://VisualConfig#0020"),
                  MessageSeverity.Error,
                  signal.DisplayName,
                  connectedSignal.DisplayName);
                signalConnectionService.MessageLogs.Show(signalConnectionService.MessageLogSystemName);
                splitSignals.Remove(signal);
              }
            }
          }
        }
        else
        {
          // A null result means nothing was unsplit, and the lists stay as they are.
          ConnectableSignal unsplitted = signalConnectionService.UnsplitSignal(splitSignal);
          if (unsplitted != null)
          {
            result.Add(unsplitted);

            // Adapt signals.
            if (sourceSplitAndGroup)
            {
              // The members are replaced by the unsplit signal in both the main and the filtered
              // item list of this side, keeping the two lists in step.
              foreach (ConnectableSignal signal in splitSignalMembers)
              {
                mainItemsSource.Remove(signal);
                filteredItemsSource.Remove(signal);
              }

              mainItemsSource.Add(unsplitted);
              filteredItemsSource.Add(unsplitted);

              // An active filter on this side means the lists must be filtered again once every
              // signal has been processed.
              if (filterOptionSource.IsFilterActive)
              {
                filterItemsChanged = true;
              }
            }
            else
            {
              foreach (ConnectableSignal signal in splitSignalMembers)
              {
                mainItemsDestination.Remove(signal);
                filteredItemsDestination.Remove(signal);
              }

              mainItemsDestination.Add(unsplitted);
              filteredItemsDestination.Add(unsplitted);

              if (filterOptionDestination.IsFilterActive)
              {
                filterItemsChanged = true;
              }
            }

            // filterActive records that at least one signal was unsplit and gates the notification
            // and selection below.
            filterActive = true;
          }
        }
      }

      // Filtering runs once after the loop rather than once per signal.
      if (filterItemsChanged)
      {
        FilterMainItems();
        FilterConnections();
      }

      if (filterActive)
      {
        // Listeners are notified after filtering, then the unsplit signals are selected on the
        // side that changed.
        OnItemsChanged();

        // Select unsplitted signals.
        if (sourceSplitAndGroup)
        {
          signalViewControlLeft.SelectSignals(result, null);
        }
        else
        {
          signalViewControlRight.SelectSignals(result, null);
        }
      }

      Cursor.Current = Cursors.Default;
    }

    /// <summary>
    /// Gets the unsplit signals state.
    /// </summary>
    /// <remarks>
    /// True if signal can be splitted; otherwise, false.
    /// </remarks>
    public CommandStates UnsplitState()
    {
      // Returns Enabled as soon as one selected split signal is unconnected and none of its
      // members is connected, the same conditions under which Unsplit acts on it.
      IList<ConnectableSignal> signals = sourceSplitAndGroup ? signalViewControlLeft.SelectedItems : signalViewControlRight.SelectedItems;
      foreach (ConnectableSignal signal in signals)
      {
        if (signal.SignalKind == SignalKind.Split)
        {
          if (!signalConnectionService.Connections.IsSignalConnected(signal))
          {
            List<ConnectableSignal> splitSignalMembers = new List<ConnectableSignal>(signalConnectionService.GetSplitSignalMembers(signal));
            bool isMemberOfConnectedSignal = false;
            foreach (ConnectableSignal item in splitSignalMembers)
            {
              if (signalConnectionService.Connections.IsSignalConnected(item))
              {
                isMemberOfConnectedSignal = true;
                break;
              }
            }

            if (!isMemberOfConnectedSignal)
            {
              return CommandStates.Enabled;
            }
          }
        }
      }

      return CommandStates.Disabled;
    }

    /// <summary>
    /// Groups the signals.
    /// </summary>
    public void Group()
    {
      // Acts only on a non-empty selection from the side picked by sourceSplitAndGroup.
      IList<ConnectableSignal> signals = sourceSplitAndGroup ? signalViewControlLeft.SelectedItems : signalViewControlRight.SelectedItems;
      if (signals.Count > 0)
      {
        // The first grouping type is used unless there are several, in which case a dialog opens.
        // groupValues[0] needs at least one type, and GroupState reports Enabled only when
        // CanGroupTo returns one.
        ReadOnlyCollection<IecType> groupValues = new ReadOnlyCollection<IecType>(CanGroupTo(signals));
        IecType groupTo = groupValues[0];
        if (groupValues.Count > 1)
        {
          using (GroupSignalsForm form = new GroupSignalsForm(groupValues))
          {
            if (form.ShowDialog() == DialogResult.OK)
            {
              groupTo = form.GroupTo;
            }
            else
            {
              // Cancelling the dialog leaves the signals ungrouped.
              return;
            }
          }
        }

        // A null result from the service leaves the lists and the selection untouched.
        ConnectableSignal newSignal = signalConnectionService.GroupSignals(signals, groupTo);
        if (newSignal != null)
        {
          // Adapt mainItems and filteredItems
          if (sourceSplitAndGroup)
          {
            // The selected signals are replaced by the new signal in both item lists; with an
            // active filter on this side, items and connections are filtered again at once.
            foreach (ConnectableSignal signal in signals)
            {
              mainItemsSource.Remove(signal);
              filteredItemsSource.Remove(signal);
            }

            mainItemsSource.Add(newSignal);
            filteredItemsSource.Add(newSignal);
            if (filterOptionSource.IsFilterActive)
            {
              this.FilterMainItems();
              this.FilterConnections();
            }
          }
          else
          {
            foreach (ConnectableSignal signal in signals)
            {
              mainItemsDestination.Remove(signal);
              filteredItemsDestination.Remove(signal);
            }

            mainItemsDestination.Add(newSignal);
            filteredItemsDestination.Add(newSignal);
            if (filterOptionDestination.IsFilterActive)
            {
              this.FilterMainItems();
              this.FilterConnections();
            }
          }

          // Listeners are notified before the new signal is selected.
          OnItemsChanged();

          // Select grouped signal.
          IList<ConnectableSignal> resultSignals = new List<ConnectableSignal>(1);
          resultSignals.Add(newSignal);
          if (sourceSplitAndGroup)
          {
            signalViewControlLeft.SelectSignals(resultSignals, null);
          }
          else
          {
            signalViewControlRight.SelectSignals(resultSignals, null);
          }
        }
      }
    }

    /// <summary>
    /// Gets the group signals state.
    /// </summary>
    /// <remarks>
    /// True if signal can be grouped; otherwise, false.
    /// </remarks>
    public CommandStates GroupState()
    {
      // Needs at least two selected signals and at least one grouping type.
      IList<ConnectableSignal> signals = sourceSplitAndGroup ? signalViewControlLeft.SelectedItems : signalViewControlRight.SelectedItems;
      if (signals.Count > 1)
      {
        if (CanGroupTo(signals).Count > 0)
        {
          return CommandStates.Enabled;
        }
      }

      return CommandStates.Disabled;
    }

    /// <summary>
    /// Ungroups the signals.
    /// </summary>
    public void Ungroup()
    {
      // Follows the same structure as Unsplit: one confirmation, then connected grouped signals
      // are reported and kept, and the rest are ungrouped.
      IList<ConnectableSignal> signals = sourceSplitAndGroup ? signalViewControlLeft.SelectedItems : signalViewControlRight.SelectedItems;
      foreach (ConnectableSignal signal in signals)
      {
        if (signal.SignalKind == SignalKind.Grouped)
        {
          if (!signalConnectionService.Connections.IsSignalConnected(signal))
          {
            // Asks once, when the first unconnected grouped signal's original signals fail
            // IsSameIOSignalDataType; No cancels the whole command, Yes ends further checks.
            if (!IsSameIOSignalDataType(signal.OriginalSignals, false))
            {
              if (MessageBox.Show(Resources.ConfirmUngroup, Resources.CaptionUngroup, MessageBoxButtons.YesNo) ==
                DialogResult.Yes)
              {
                break;
              }
              else
              {
                return;
              }
            }
          }
        }
      }

      bool filterItemsChanged = false;
      bool ungrouped = false;

      IList<ConnectableSignal> result = new List<ConnectableSignal>();
      foreach (ConnectableSignal signal in signals)
      {
        if (signal.SignalKind == SignalKind.Grouped)
        {
          // A connected grouped signal is logged as an error and stays grouped.
          if (signalConnectionService.Connections.IsSignalConnected(signal))
          {
            signalConnectionService.MessageLog.LocalizableMessage(
              "SignalNotUngrouped@SignalConnectionCommonResources",
              null,
              null,
              new Uri("SyritiaMsgHelp://VisualConfig#0018"),
              MessageSeverity.Error,
              signal.DisplayName);
            signalConnectionService.MessageLogs.Show(signalConnectionService.MessageLogSystemName);
          }
          else
          {
            // An empty result from UngroupSignal leaves the grouped signal in place.
            IList<ConnectableSignal> resultItems = new List<ConnectableSignal>(signalConnectionService.UngroupSignal(signal));
            if (resultItems.Count > 0)
            {
              ungrouped = true;

              // Adapt signals.
              if (sourceSplitAndGroup)
              {
                // The grouped signal is swapped for its parts in the main and filtered lists, and
                // the parts are collected for selection.
                mainItemsSource.Remove(signal);
                filteredItemsSource.Remove(signal);

                foreach (ConnectableSignal ungroupedSignal in resultItems)
                {
                  mainItemsSource.Add(ungroupedSignal);
                  filteredItemsSource.Add(ungroupedSignal);

                  result.Add(ungroupedSignal);
                }

                if (filterOptionSource.IsFilterActive)
                {
                  filterItemsChanged = true;
                }
              }
              else
              {
                mainItemsDestination.Remove(signal);
                filteredItemsDestination.Remove(signal);

                foreach (ConnectableSignal ungroupedSignal in resultItems)
                {
                  mainItemsDestination.Add(ungroupedSignal);
                  filteredItemsDestination.Add(ungroupedSignal);

                  result.Add(ungroupedSignal);
                }

                if (filterOptionDestination.IsFilterActive)
                {
                  filterItemsChanged = true;
                }
              }
            }
          }
        }
      }

      // Filtering runs once after all signals are handled.
      if (filterItemsChanged)
      {
        this.FilterMainItems();
        this.FilterConnections();
      }

      // ungrouped is set only when at least one signal produced parts; otherwise there is no
      // notification and no selection change.
      if (ungrouped)
      {
        OnItemsChanged();

        // Select ungrouped signals.
        if (sourceSplitAndGroup)
        {
          signalViewControlLeft.SelectSignals(result, null);
        }
        else
        {
          signalViewControlRight.SelectSignals(result, null);
        }
      }
    }

    /// <summary>
    /// Gets the ungroup signals state.
    /// </summary>
    /// <remarks>
    /// True if signal can be ungrouped; otherwise, false.
    /// </remarks>
    public CommandStates UngroupState()
    {
      // Returns Enabled when any selected grouped signal is unconnected; unlike UnsplitState, no
      // member check is made.
      IList<ConnectableSignal> signals = sourceSplitAndGroup ? signalViewControlLeft.SelectedItems : signalViewControlRight.SelectedItems;
      foreach (ConnectableSignal signal in signals)
      {
        if (signal.SignalKind == SignalKind.Grouped)
        {
          if (!signalConnectionService.Connections.IsSignalConnected(signal))
          {
            return CommandStates.Enabled;
          }
        }
      }

      return CommandStates.Disabled;
    }

    /// <summary>
    /// Performs Filter_IsConnected action to show only connected Signals.
    /// </summary>
    public void FilterConnected()
    {
      // Toggles the flag and filters the item lists again; connections are not filtered again
      // here.
      isFilterConnected = !isFilterConnected;
      FilterMainItems();
      OnItemsChanged();
    }

    /// <summary>
    /// Gets the state of Filter_IsConnected command: checked or unchecked.
    /// </summary>
    public CommandStates FilterConnectedState()
    {
      // The tooltip follows the button's Checked value, while the returned state follows
      // isFilterConnected; the command stays Enabled in both cases.
      filterConnected.ToolTipText = filterConnected.Checked
         ? commonResourceService.GetString("ConnectionTool.FilterConnected.ToolTip@SignalConnectionCommandResources")
         : commonResourceService.GetString("ConnectionTool.FilterConnectedUncheck.ToolTip@SignalConnectionCommandResources");

      return isFilterConnected ? (CommandStates.Enabled | CommandStates.Checked) : CommandStates.Enabled;
    }

    /// <summary>
    /// Performs Filter_IsNonConnected actions to show only nonconnected Signals.
    /// </summary>
    public void FilterNonConnected()
    {
      // Same sequence as FilterConnected, applied to the non-connected flag.
      isFilterNonConnected = !isFilterNonConnected;
      FilterMainItems();
      OnItemsChanged();
    }

    /// <summary>
    /// Gets the state of FilterNonConnected command: checked or unchecked.
    /// </summary>
    public CommandStates FilterNonConnectedState()
    {
      filterNonConnected.ToolTipText = filterNonConnected.Checked
        ? commonResourceService.GetString("ConnectionTool.FilterNonConnected.ToolTip@SignalConnectionCommandResources")
        : commonResourceService.GetString("ConnectionTool.FilterNonConnectedUncheck.ToolTip@SignalConnectionCommandResources");

      return isFilterNonConnected ? (CommandStates.Enabled | CommandStates.Checked) : CommandStates.Enabled;
    }

    /// <summary>
    /// Performs FilterSignalSource actions by showing the dialog to filter the signals.
    /// </summary>
    public void FilterSourceDialog()
    {
      // FilterSignals(true) handles the source side; afterwards the button icon shows whether a
      // source filter is active.
      FilterSignals(true);
      filterSignalSource.Image = filterOptionSource.IsFilterActive ? Resources.FilterVariableSet.ToBitmap() : Resources.FilterVariable.ToBitmap();
    }

    /// <summary>
    /// Performs FilterSignalDestination actions by showing the dialog to filter the signals.
    /// </summary>
    public void FilterDestinationDialog()
    {
      // Destination counterpart; the icon reflects filterOptionDestination.
      FilterSignals(false);
      filterSignalDestination.Image = filterOptionDestination.IsFilterActive ? Resources.FilterVariableSet.ToBitmap() : Resources.FilterVariable.ToBitmap();
    }

    /// <summary>
    /// Performs FilterInputSource actions to show only input Signals.
    /// </summary>
    public void FilterInputSource()
    {
      // No flag is toggled here; the matching state method reads the toolbar button's Checked
      // value directly. Items and connections are filtered again, then listeners are notified.
      FilterMainItems();
      FilterConnections();

      OnItemsChanged();
    }

    /// <summary>
    /// Gets the state of FilterInputSource command: checked or unchecked.
    /// </summary>
    public CommandStates FilterInputSourceState()
    {
      filterInputSource.ToolTipText = filterInputSource.Checked
        ? commonResourceService.GetString("ConnectionTool.FilterInput.ToolTip@SignalConnectionCommandResources")
        : commonResourceService.GetString("ConnectionTool.FilterInputUncheck.ToolTip@SignalConnectionCommandResources");

      // When checked, the state carries only Checked; otherwise it is Enabled.
      return filterInputSource.Checked ? CommandStates.Checked : CommandStates.Enabled;
    }

    /// <summary>
    /// Performs FilterOutputSource actions to show only output Signals.
    /// </summary>
    public void FilterOutputSource()
    {
      // Same refresh sequence as FilterInputSource.
      FilterMainItems();
      FilterConnections();

      OnItemsChanged();
    }

    /// <summary>
    /// Gets the state of FilterOutputSource command: checked or unchecked.
    /// </summary>
    public CommandStates FilterOutputSourceState()
    {
      filterOutputSource.ToolTipText = filterOutputSource.Checked
        ? commonResourceService.GetString("ConnectionTool.FilterOutput.ToolTip@SignalConnectionCommandResources")
        : commonResourceService.GetString("ConnectionTool.FilterOutputUncheck.ToolTip@SignalConnectionCommandResources");

      return filterOutputSource.Checked ? CommandStates.Checked : CommandStates.Enabled;
    }

    /// <summary>
    /// Performs FilterInputDestination actions to show only input Signals.
    /// </summary>
    public void FilterInputDestination()
    {
      // Same refresh sequence as FilterInputSource, for the destination side.
      FilterMainItems();
      FilterConnections();

      OnItemsChanged();
    }

    /// <summary>
    /// Gets the state of FilterInputDestination command: checked or unchecked.
    /// </summary>
    public CommandStates FilterInputDestinationState()
    {
      filterInputDestination.ToolTipText = filterInputDestination.Checked
        ? commonResourceService.GetString("ConnectionTool.FilterInput.ToolTip@SignalConnectionCommandResources")
        : commonResourceService.GetString("ConnectionTool.FilterInputUncheck.ToolTip@SignalConnectionCommandResources");

      return filterInputDestination.Checked ? CommandStates.Checked : CommandStates.Enabled;
    }

    /// <summary>
    /// Performs FilterOutputDestination actions to show only output Signals.
    /// </summary>
    public void FilterOutputDestination()
    {
      FilterMainItems();
      FilterConnections();

      OnItemsChanged();
    }

    /// <summary>
    /// Gets the state of FilterOutputDestination command: checked or unchecked.
    /// </summary>
    public CommandStates FilterOutputDestinationState()
    {
      filterOutputDestination.ToolTipText = filterOutputDestination.Checked
        ? commonResourceService.GetString("ConnectionTool.FilterOutput.ToolTip@SignalConnectionCommandResources")
        : commonResourceService.GetString("ConnectionTool.FilterOutputUncheck.ToolTip@SignalConnectionCommandResources");

      return filterOutputDestination.Checked ? CommandStates.Checked : CommandStates.Enabled;
    }

    /// <summary>
    /// Performs CreateSignalSource action.
    /// </summary>
    public void CreateSignalSource()
    {
      // Requires the source browser to allow signal creation in general and for the selected tree
      // item. The null check on the item comes before the item is passed to the browser.
      if (browserSource.Browser.CanCreateSignals && selectedTreeItemSource != null && browserSource.Browser.CanCreateTreeItemSignals(selectedTreeItemSource))
      {
        // Create signals.
        CreateSignals(true);
      }
    }

    /// <summary>
    /// Gets the state of CreateSignalSource command.
    /// </summary>
    public CommandStates CreateSignalSourceState()
    {
      // The state query delegates to CanCreateSignal(true) rather than repeating the browser
      // checks that the action makes.
      if (CanCreateSignal(true))
      {
        return CommandStates.Enabled;
      }

      return CommandStates.Disabled;
    }

    /// <summary>
    /// Performs EditSignalSource action.
    /// </summary>
    public void EditSignalSource()
    {
      // The action repeats the CanEditSignal check of its state method, so a call while that check
      // fails does nothing.
      if (CanEditSignal(true))
      {
        // Edit signals.
        EditSignals(true);
      }
    }

    /// <summary>
    /// Gets the state of EditSignalSource command.
    /// </summary>
    public CommandStates EditSignalSourceState()
    {
      if (CanEditSignal(true))
      {
        return CommandStates.Enabled;
      }

      return CommandStates.Disabled;
    }

    /// <summary>
    /// Performs DeleteSignalSource action.
    /// </summary>
    public void DeleteSignalSource()
    {
      // Guarded by the same CanDeleteSignal check as DeleteSignalSourceState.
      if (CanDeleteSignal(true))
      {
        // Delete signals.
        DeleteSignals(true);
      }
    }

    /// <summary>
    /// Gets the state of DeleteSignalSource command.
    /// </summary>
    public CommandStates DeleteSignalSourceState()
    {
      if (CanDeleteSignal(true))
      {
        return CommandStates.Enabled;
      }

      return CommandStates.Disabled;
    }

    /// <summary>
    /// Performs SearchSignalSource action.
    /// </summary>
    public void SearchSignalSource()
    {
      // Only the first selected source signal is searched in the source browser; an empty
      // selection does nothing.
      if (signalViewControlLeft.SelectedItems.Count > 0)
      {
        SearchSignal(browserSource, signalViewControlLeft.SelectedItems[0], null);
      }
    }

    /// <summary>
    /// Gets the state of SearchSignalSource command.
    /// </summary>
    public CommandStates SearchSignalSourceState()
    {
      if (CanSearchSignal(true))
      {
        return CommandStates.Enabled;
      }

      return CommandStates.Disabled;
    }

    /// <summary>
    /// Performs CreateSignalDestination action.
    /// </summary>
    public void CreateSignalDestination()
    {
      // Destination counterpart of CreateSignalSource, checking the destination browser and its
      // selected tree item.
      if (browserDestination.Browser.CanCreateSignals && selectedTreeItemDestination != null && browserDestination.Browser.CanCreateTreeItemSignals(selectedTreeItemDestination))
      {
        // Create signals.
        CreateSignals(false);
      }
    }

    /// <summary>
    /// Gets the state of CreateSignalDestination command.
    /// </summary>
    public CommandStates CreateSignalDestinationState()
    {
      if (CanCreateSignal(false))
      {
        return CommandStates.Enabled;
      }

      return CommandStates.Disabled;
    }

    /// <summary>
    /// Performs EditSignalDestination action.
    /// </summary>
    public void EditSignalDestination()
    {
      if (CanEditSignal(false))
      {
        // Edit signals.
        EditSignals(false);
      }
    }

    /// <summary>
    /// Gets the state of EditSignalDestination command.
    /// </summary>
    public CommandStates EditSignalDestinationState()
    {
      if (CanEditSignal(false))
      {
        return CommandStates.Enabled;
      }

      return CommandStates.Disabled;
    }

    /// <summary>
    /// Performs DeleteSignalDestination action.
    /// </summary>
    public void DeleteSignalDestination()
    {
      // Guarded by the same CanDeleteSignal check as DeleteSignalDestinationState.
      if (CanDeleteSignal(false))
      {
        // Delete signals.
        DeleteSignals(false);
      }
    }

    /// <summary>
    /// Gets the state of DeleteSignalDestination command.
    /// </summary>
    public CommandStates DeleteSignalDestinationState()
    {
      if (CanDeleteSignal(false))
      {
        return CommandStates.Enabled;
      }

      return CommandStates.Disabled;
    }

    /// <summary>
    /// Performs SearchSignalDestination action.
    /// </summary>
    public void SearchSignalDestination()
    {
      // Only the first selected destination signal is searched in the destination browser.
      if (signalViewControlRight.SelectedItems.Count > 0)
      {
        SearchSignal(browserDestination, signalViewControlRight.SelectedItems[0], null);
      }
    }

    /// <summary>
    /// Gets the state of SearchSignalDestination command.
    /// </summary>
    public CommandStates SearchSignalDestinationState()
    {
      if (CanSearchSignal(false))
      {
        return CommandStates.Enabled;
      }

      return CommandStates.Disabled;
    }

    /// <summary>
    /// Shows the text seach field.
    /// </summary>
    public void SearchText()
    {
      // Toggles the search box; UpdateSearchControlsState applies the flag, and focus moves to the
      // text box only when it is being shown.
      toolSearchTextEnabled = !toolSearchTextEnabled;
      UpdateSearchControlsState();
      if (toolSearchTextEnabled)
      {
        toolStripTextBoxSearch.Focus();
      }
    }
  }
}
