/*
 * Builds and updates the byte-area model that the segment view draws for the inputs and outputs of
 * an MP project. Refresh reads the connections once, resets the connection overlays, then rebuilds
 * one bundle per IO configuration in either segmented or fixed-variable mode. Last, it adds the
 * KRC and FDT connection overlays and provider captions. Bundles and areas from the previous
 * refresh are reused by position, and any left over are trimmed from the end. The same ByteAreas
 * instance is kept for the object's lifetime.
 */
namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.Controls
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Windows.Media;

  using BelneVel.Controls.ByteArea;
  using BelneVel.SignalConnection.Common;
  using BelneVel.SignalConnection.Common.KrcSpecific;
  using BelneVel.SignalConnection.KrcIoAdapter.AAdapter;

  using ConnectableSignal = Syritia.SignalConnection.ConnectableSignal;
  using SignalClass = BelneVel.Controls.ByteArea.SignalClass;

  /// <summary>
  ///   Provides the data for the SegmentEdit view control
  /// </summary>
  internal class SegmentViewData
  {
    /// <summary>
    /// Applied in SetByteAreaAppearance: Normal gives black text at full opacity, Light gives half
    /// opacity, and Connected gives dark gray text.
    /// </summary>
    private enum AreaStyle
    {
      Normal,
      Light,
      Connected
    }

    private static readonly Brush MainBrush = new SolidColorBrush(Color.FromArgb(255, 113, 167, 117));
    private static readonly Brush KrcBrush = new SolidColorBrush(Colors.PaleVioletRed);
    private static readonly Brush FdtBrush = new SolidColorBrush(Colors.Orange);

    /// <summary>
    /// Never replaced; Refresh and Clear change its Inputs and Outputs lists in place.
    /// </summary>
    private readonly ByteAreas areas;

    public SegmentViewData()
    {
      this.areas = new ByteAreas();
    }

    /// <summary>
    ///   Gets the data of the view
    /// </summary>
    public ByteAreas Areas
    {
      get
      {
        return this.areas;
      }
    }

    /// <summary>
    ///   Clears all data
    /// </summary>
    public void Clear()
    {
      this.ResetConnections();
      this.areas.Inputs.Clear();
      this.areas.Outputs.Clear();
    }

    /// <summary>
    ///   Reloads all data
    /// </summary>
    public void Refresh(MpConnectionMode connectionMode, IMpProjectData project, ISignalConnection signalService, ConnectionsViewMode viewConnections)
    {
      // Absolute mode with no fixed variable has nothing to draw, so the view is emptied. Any mode
      // other than Segmented takes the fixed-variable branch below.
      if (project == null || (connectionMode == MpConnectionMode.Absolute && !project.Variables.AllVariables.Values.Any(v => v.IsFixed)))
      {
        this.Clear();
        return;
      }

      // Connections are read once and used twice: the set of names marks connected variables while
      // the areas are built, and the grouping adds the overlays afterwards.
      var groupedConnections = GetGroupedConnections(signalService);
      var connectedVariables = GetConnectedVariables(groupedConnections);
      // The old connections are cleared before the areas are rebuilt: in fixed mode the
      // overlapping variables share the right overlay list with them.
      this.ResetConnections();
      if (connectionMode == MpConnectionMode.Segmented)
      {
        RefreshSegments(
          this.areas.Inputs,
          project.IOConfiguration.InputConfigurations,
          project.Segments.AllVariables.Values,
          project.Variables.AllVariables.Values,
          connectedVariables);
        RefreshSegments(
          this.areas.Outputs,
          project.IOConfiguration.OutputConfigurations,
          project.Segments.AllVariables.Values,
          project.Variables.AllVariables.Values,
          connectedVariables);
      }
      else
      {
        RefreshFixedVariables(
          this.areas.Inputs,
          project.IOConfiguration.InputConfigurations,
          project.Variables.AllVariables.Values,
          connectedVariables);
        RefreshFixedVariables(
          this.areas.Outputs,
          project.IOConfiguration.OutputConfigurations,
          project.Variables.AllVariables.Values,
          connectedVariables);
      }

      // Must run after the rebuild, because it finds bundles by group name in the fresh Inputs and
      // Outputs lists and appends to their right overlays.
      this.RefreshConnections(groupedConnections, viewConnections);
    }

    private static SignalClass GetSignalClass(IMpVariable variable)
    {
      // A single-bit variable counts as Bool whatever its data type. Otherwise the adapter's class
      // is translated by member name, so Enum.Parse throws ArgumentException if SignalClass has no
      // member of that name.
      if (variable.UsedBitWidth == 1)
      {
        return SignalClass.Bool;
      }

      var adapterSignalClass = variable.DataType.GetSignalClass();
      return (SignalClass)Enum.Parse(typeof(SignalClass), adapterSignalClass.ToString());
    }

    /// <summary>
    /// Extracts all IO configurations with connections from the connection service
    /// </summary>
    private static IDictionary<IMpIOConfiguration, List<MpConnectionPair>> GetGroupedConnections(ISignalConnection signalService)
    {
      // A connection whose MP variable has no segment is skipped, so it is neither overlaid nor
      // counted as connected.
      var connections = MpConnectionPair.GetAllMpConnections(signalService);
      var groupedConnections = new Dictionary<IMpIOConfiguration, List<MpConnectionPair>>();

      foreach (var connection in connections)
      {
        var ioGroup = connection.MpVariable.GetSegment();
        if (ioGroup == null)
        {
          continue;
        }

        List<MpConnectionPair> connectionsInGroup;
        if (!groupedConnections.TryGetValue(ioGroup, out connectionsInGroup))
        {
          connectionsInGroup = new List<MpConnectionPair>(5) { connection };
          groupedConnections.Add(ioGroup, connectionsInGroup);
        }
        else
        {
          connectionsInGroup.Add(connection);
        }
      }

      return groupedConnections;
    }

    /// <summary>
    /// Extracts the distinct set of MP variables that have connections
    /// </summary>
    private static HashSet<string> GetConnectedVariables(IEnumerable<KeyValuePair<IMpIOConfiguration, List<MpConnectionPair>>> groupedConnections)
    {
      // Keyed by FullName, which RefreshVariables matches against each variable's FullName.
      var connectedVariables = new HashSet<string>();
      foreach (var pair in groupedConnections)
      {
        foreach (var connection in pair.Value)
        {
          var fullName = connection.MpVariable.FullName;
          if (!connectedVariables.Contains(fullName))
          {
            connectedVariables.Add(fullName);
          }
        }
      }

      return connectedVariables;
    }

    /// <summary>
    /// Arrenges all variables grouped in the related process data area
    /// </summary>
    private static IDictionary<IMpIOConfiguration, IList<IMpVariable>> GetGroupedVariables(ICollection<IMpIOConfiguration> mpIOConfigurations, IEnumerable<IMpVariable> allVariables)
    {
      // Variables are matched to configurations by GroupName, not by reference. Two configurations
      // with the same group name make Add throw ArgumentException, and a variable with no segment
      // or with an unknown group name is dropped.
      var localVariables = new Dictionary<string, IList<IMpVariable>>(mpIOConfigurations.Count);
      foreach (var ioConfig in mpIOConfigurations.OrderBy(g => g.StartByte))
      {
        localVariables.Add(ioConfig.GroupName, new List<IMpVariable>());
      }

      foreach (var variable in allVariables)
      {
        var ioConfig = variable.GetSegment();
        IList<IMpVariable> segmentVariables;
        if (ioConfig != null && localVariables.TryGetValue(ioConfig.GroupName, out segmentVariables))
        {
          segmentVariables.Add(variable);
        }
      }

      foreach (List<IMpVariable> variableList in localVariables.Values)
      {
        // Sorting of variables by their BitOffset. This is required for all following calculations.
        variableList.Sort((v1, v2) =>
          {
            var retValue = v1.BitOffset.CompareTo(v2.BitOffset);
            if (retValue != 0)
            {
              return retValue;
            }

            // Ties on offset put the narrower variable first and then sort by name, so bit 8 width
            // 1 comes before bit 8 width 8.
            retValue = v1.UsedBitWidth.CompareTo(v2.UsedBitWidth);
            if (retValue != 0)
            {
              return retValue;
            }

            return string.Compare(v1.Name, v2.Name, System.StringComparison.CurrentCulture);
          });
      }

      // Maps each configuration back to the same sorted list instance, adding them in StartByte
      // order.
      var groupedVariables = new Dictionary<IMpIOConfiguration, IList<IMpVariable>>(mpIOConfigurations.Count);
      foreach (var ioConfig in mpIOConfigurations.OrderBy(g => g.StartByte))
      {
        groupedVariables.Add(ioConfig, localVariables[ioConfig.GroupName]);
      }

      return groupedVariables;
    }

    private static void RemoveUnusedFromList<T>(int usedCount, IList<T> list)
    {
      // Removes from the end down to usedCount and does nothing when the list is already that
      // short.
      for (var index = list.Count; index > usedCount; index--)
      {
        list.RemoveAt(index - 1);
      }
    }

    private static T CreateListItem<T>(ICollection<T> list)
      where T : class, new()
    {
      var newItem = new T();
      list.Add(newItem);
      return newItem;
    }

    /// <summary>
    /// Returns existing list item at position for reuse (fast) or creates a new one (slow)
    /// </summary>
    private static T GetOrCreateListItem<T>(int index, IList<T> list)
      where T : class, new()
    {
      // Callers count up from -1 by one step, so index never exceeds Count and an appended item
      // lands exactly at index.
      if (list.Count > index)
      {
        return list[index];
      }
      else
      {
        var newItem = new T();
        list.Add(newItem);
        return newItem;
      }
    }

    private static T PopItem<T>(IList<T> list) where T : class
    {
      // Returns null on an empty list, which ends the loop in RefreshVariables. Taking from the
      // front consumes the caller's list, which is empty afterwards.
      if (list.Count == 0)
      {
        return null;
      }

      var item = list[0];
      list.RemoveAt(0);
      return item;
    }

    private static ByteArea GetExistingArea(IEnumerable<ByteArea> areas, int offset, int length)
    {
      // Needs an exact match of both offset and length; areas that only partly overlap are not
      // found.
      return areas.FirstOrDefault(a => a.Offset == offset && a.Length == length);
    }

    private static void SetSignal(ByteArea item, string name, SignalClass signalClass)
    {
      // A reused area keeps its first Signal object, renamed and reclassed. Extra signals added by
      // earlier overlap merges are removed, so the area shows just one.
      if (item.Signals.Count == 0)
      {
        item.Signals.Add(new Signal(name, signalClass, false, item));
      }
      else
      {
        var signal = item.Signals[0];
        signal.Name = name;
        signal.SignalClass = signalClass;
        for (var index = item.Signals.Count - 1; index > 0; index--)
        {
          item.Signals.RemoveAt(index);
        }
      }
    }  

    private static void SetByteAreaAppearance(ByteArea item, long offset, long length, AreaStyle areaStyle, ByteAreaType type)
    {
      item.Offset = offset;
      item.Length = length;
      // Areas are never selectable, and the background is always MainBrush here; the KRC and FDT
      // variants replace it afterwards.
      item.Selectable = false;
      item.Type = type;
      item.Background = MainBrush;
      item.Foreground = areaStyle == AreaStyle.Connected ? Brushes.DarkGray : Brushes.Black;
      item.Opacity = areaStyle == AreaStyle.Light ? 0.5 : 1;
    }

    private static void SetSegmentByteAreaAppearance(ByteArea item, IMpIOConfiguration mpIOConfiguration, AreaStyle areaStyle)
    {
      // Converts bytes to bits: StartByte 4 and Length 2 give Offset 32 and Length 16, labelled
      // with the group name as a single Number signal.
      SetByteAreaAppearance(item, mpIOConfiguration.StartByte * 8, mpIOConfiguration.Length * 8, areaStyle, ByteAreaType.Range);
      SetSignal(item, mpIOConfiguration.GroupName, SignalClass.Number);
    }

    private static void SetVariableByteAreaAppearance(ByteArea item, IMpVariable variable, AreaStyle areaStyle, ByteAreaType type)
    {
      SetByteAreaAppearance(item, variable.BitOffset, variable.UsedBitWidth, areaStyle, type);
      SetSignal(item, variable.Name, GetSignalClass(variable));
    }

    private static void SetKrcByteAreaAppearance(ByteArea item, long offset, ConnectableSignal krcSignal)
    {
      // Placed at the MP variable's bit offset, with the width of the connected KRC signal.
      // CustomAddress holds the index only when the original signal is an IIndexedKrcSignal, and
      // null otherwise.
      SetByteAreaAppearance(item, offset, krcSignal.GetBitWidth(), AreaStyle.Connected, ByteAreaType.Variable);
      item.Background = KrcBrush;
      SetSignal(item, krcSignal.DisplayName, SignalClass.Bool);
      item.CustomAddress = krcSignal.GetOriginalSignal<IIndexedKrcSignal>()?.Index.ToString();
    }

    private static void SetFdtByteAreaAppearance(ByteArea item, long offset, IFdtSignal fdtSignal)
    {
      // Like the KRC variant, but the address always comes from the FDT signal's Address.
      SetByteAreaAppearance(item, offset, fdtSignal.GetBitWidth(), AreaStyle.Connected, ByteAreaType.Variable);
      item.Background = FdtBrush;
      SetSignal(item, fdtSignal.Name, SignalClass.Bool);
      item.CustomAddress = fdtSignal.Address.ToString();
    }

    private void RefreshSegments(IList<ByteAreaBundle> list, ICollection<IMpIOConfiguration> mpIOConfigurations, IEnumerable<IMpVariable> segmentVariables, IEnumerable<IMpVariable> realVariables, ICollection<string> connected)
    {
      // In segmented mode the right side shows segment variables in Normal style, and the left
      // side shows the real variables in Light style.
      var groupedVariables = GetGroupedVariables(mpIOConfigurations, segmentVariables);
      var groupedLightVariables = GetGroupedVariables(mpIOConfigurations, realVariables);

      var index = -1;

      foreach (var pair in groupedVariables)
      {
        index++;
        var bundle = GetOrCreateListItem(index, list);
        bundle.Caption = pair.Key.GroupName;
        bundle.Tag = pair.Key;

        // With no overlay list, segment variables that overlap an earlier one are dropped, and
        // only this side receives the connected set.
        RefreshVariables(bundle.RightItems, null, pair.Key, pair.Value, AreaStyle.Normal, connected);

        if (groupedLightVariables.ContainsKey(pair.Key))
        {
          RefreshVariables(
            bundle.LeftItems,
            bundle.OverlaidLeftItems,
            pair.Key,
            groupedLightVariables[pair.Key],
            AreaStyle.Light,
            null);
        }
      }

      // Trims bundles left over from an earlier refresh that had more configurations.
      RemoveUnusedFromList(index + 1, list);
    }

    private void RefreshFixedVariables(IList<ByteAreaBundle> list, ICollection<IMpIOConfiguration> mpIOConfigurations, IEnumerable<IMpVariable> allVariables, ICollection<string> connected)
    {
      var groupedVariables = GetGroupedVariables(mpIOConfigurations, allVariables);

      var index = -1;

      foreach (var pair in groupedVariables)
      {
        index++;
        var bundle = GetOrCreateListItem(index, list);
        bundle.Caption = pair.Key.GroupName;
        bundle.Tag = pair.Key;

        // In fixed mode the left side is one Light area spanning the whole configuration; any
        // further left items from an earlier segmented refresh are removed.
        SetSegmentByteAreaAppearance(GetOrCreateListItem(0, bundle.LeftItems), pair.Key, AreaStyle.Light);
        RemoveUnusedFromList(1, bundle.LeftItems);

        RefreshVariables(
          bundle.RightItems,
          bundle.OverlaidRightItems,
          pair.Key,
          pair.Value,
          AreaStyle.Normal,
          connected);
      }

      RemoveUnusedFromList(index + 1, list);
    }

    private void RefreshVariables(
      IList<ByteArea> list,
      IList<ByteArea> overlaidList,
      IMpIOConfiguration mpIOConfiguration,
      IList<IMpVariable> variables,
      AreaStyle areaStyle,
      ICollection<string> connected)
    {
      // Bounds are in bits. Example: StartByte 2 and Length 2 give the range 16 to 32. Variables
      // at 16/w8, 20/w1 and 28/w4 yield area [16,8), then 20 is set aside as overlapping because
      // it is below 24, then hole [24,4) and area [28,4). The offset ends at 32, so no tail is
      // added, and the list is trimmed to 3.
      var index = -1;
      var firstOffset = mpIOConfiguration.StartByte * 8;
      var offset = firstOffset;
      var areaEnd = firstOffset + mpIOConfiguration.Length * 8;

      var overlappingVariables = new List<IMpVariable>(variables.Count);

      for (var variable = PopItem(variables); variable != null; variable = PopItem(variables))
      {
        // skip all variables that do not fit into area bounds
        if (variable.BitOffset < firstOffset || variable.BitOffset + variable.UsedBitWidth > areaEnd)
        {
          continue;
        }

        if (variable.BitOffset < offset)
        {
          // current variable overlaps last variable: add to list and skip for now
          overlappingVariables.Add(variable);
          continue;
        }

        // fill hole
        if (offset < variable.BitOffset)
        {
          ++index;
          var unusedItem = GetOrCreateListItem(index, list);
          SetByteAreaAppearance(unusedItem, offset, variable.BitOffset - offset, areaStyle, ByteAreaType.Unused);
        }

        // add variable byte area here
        ++index;
        var newItem = GetOrCreateListItem(index, list);
        // Only the right side gets a connected set, and only a variable whose FullName has a
        // connection is drawn in Connected style.
        if (connected != null && connected.Contains(variable.FullName))
        {
          SetVariableByteAreaAppearance(newItem, variable, AreaStyle.Connected, ByteAreaType.Range);
        }
        else
        {
          SetVariableByteAreaAppearance(newItem, variable, areaStyle, ByteAreaType.Range);
        }

        // update offset to end of area
        offset = variable.BitOffset + variable.UsedBitWidth;
      }

      // Any gap between the last variable and the end of the configuration becomes one Unused
      // area.
      if (offset < areaEnd)
      {
        ++index;
        var remainingItem = GetOrCreateListItem(index, list);
        SetByteAreaAppearance(remainingItem, offset, areaEnd - offset, areaStyle, ByteAreaType.Unused);
      }

      RemoveUnusedFromList(index + 1, list);

      if (overlaidList == null)
      {
        return;
      }

      // Unlike the main list, the overlay list is rebuilt from scratch. In fixed mode this also
      // drops the previous connection overlays, and RefreshConnections adds them back afterwards.
      overlaidList.Clear();
      foreach (var variable in overlappingVariables)
      {
        // An overlapping variable with exactly the offset and width of a main area, or of an
        // overlay already made, is shown as an extra signal on that area. Otherwise it gets its
        // own Overlaid area, as 20/w1 does in the example above.
        var area = GetExistingArea(list, variable.BitOffset, variable.UsedBitWidth);
        if (area == null)
        {
          area = GetExistingArea(overlaidList, variable.BitOffset, variable.UsedBitWidth);
        }

        if (area != null)
        {
          area.Signals.Add(new Signal(variable.Name, GetSignalClass(variable), false, area));
        }
        else
        {       
          var overlaidItem = CreateListItem(overlaidList);
          SetVariableByteAreaAppearance(overlaidItem, variable, areaStyle, ByteAreaType.Overlaid);
        }
      }
    }

    private void RefreshConnections(IEnumerable<KeyValuePair<IMpIOConfiguration, List<MpConnectionPair>>> groupedConnections, ConnectionsViewMode viewConnections)
    {
      // With no connections shown, every bundle keeps the null caption and empty right overlays
      // left by ResetConnections.
      if (viewConnections == ConnectionsViewMode.NoConnections)
      {
        return;
      }

      foreach (var pair in groupedConnections)
      {
        // Tag is cast to IMpIOConfiguration, which both rebuild methods store on each bundle.
        // Inputs are searched first, and a group with no bundle is skipped.
        var bundle = this.areas.Inputs.FirstOrDefault(a => ((IMpIOConfiguration)a.Tag).GroupName == pair.Key.GroupName)
                  ?? this.areas.Outputs.FirstOrDefault(a => ((IMpIOConfiguration)a.Tag).GroupName == pair.Key.GroupName);
        if (bundle == null)
        {
          continue;
        }

        var signalProviders = new HashSet<string>();

        // Ordered by bit offset, so overlays are appended in address order.
        foreach (var connection in pair.Value.OrderBy(p => p.MpVariable.BitOffset))
        {
          string signalProvider;

          // Dispatches on the provider's system name. An FDT connection without its original
          // signal, or any other provider, is skipped with continue and does not add to the
          // caption.
          switch (connection.OtherSignal.SignalProviderSystemName)
          {
            case "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter":
              var fdtSignal = connection.OtherSignal.GetOriginalSignal<IFdtSignal>();
              if (fdtSignal == null)
              {
                continue;
              }

              signalProvider = fdtSignal.DeviceName;
              this.AddFdtConnection(bundle, connection.MpVariable, fdtSignal);
              break;

            case "KrcIoAdapter":
              signalProvider = "KR C";
              this.AddKrcConnection(bundle, connection.MpVariable, connection.OtherSignal);
              break;

            default:
              continue;
          }

          if (signalProvider != null && !signalProviders.Contains(signalProvider))
          {
            signalProviders.Add(signalProvider);
          }
        }

        // Joins the distinct provider names with ", ", for example "KR C" alone or with FDT device
        // names.
        var signalProviderString = new System.Text.StringBuilder();
        foreach (var signalProvider in signalProviders)
        {
          if (signalProviderString.Length > 0)
          {
            signalProviderString.Append(", ");
          }

          signalProviderString.Append(signalProvider);
        }

        bundle.RightCaption = signalProviderString.ToString();
      }
    }

    /// <summary>
    /// Clears the captions and right overlays of the connections, leaving the variable areas in
    /// place for reuse.
    /// </summary>
    private void ResetConnections()
    {
      foreach (var bundle in this.areas.Inputs)
      {
        bundle.RightCaption = null;
        bundle.OverlaidRightItems.Clear();
      }

      foreach (var bundle in this.areas.Outputs)
      {
        bundle.RightCaption = null;
        bundle.OverlaidRightItems.Clear();
      }
    }

    private void AddKrcConnection(ByteAreaBundle bundle, IMpVariable mpVariable, ConnectableSignal krcSignal)
    {
      // Always appends a new overlay; reuse is not needed because overlays are cleared on every
      // refresh.
      var item = CreateListItem(bundle.OverlaidRightItems);
      SetKrcByteAreaAppearance(item, mpVariable.BitOffset, krcSignal);
    }

    private void AddFdtConnection(ByteAreaBundle bundle, IMpVariable mpVariable, IFdtSignal fdtSignal)
    {
      var item = CreateListItem(bundle.OverlaidRightItems);
      SetFdtByteAreaAppearance(item, mpVariable.BitOffset, fdtSignal);
    }
  }
}
