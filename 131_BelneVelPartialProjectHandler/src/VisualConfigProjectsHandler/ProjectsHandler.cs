/*
 * Loads three XML collections (connections, groups and splits) from an archive folder when
 * constructed, keeps them as in-memory lists, and writes them back to the same files in WriteAll.
 * Group signals are expanded into their atomic signals by matching SystemName against the loaded
 * groups, so lookups, filters and the first/last index scan all depend on groupsList being filled
 * first. Callers narrow the connections with the FilterConnections overloads, find overlapping KRC
 * signals with another handler through GetConflictingSignals, and combine two handlers through
 * MergeConfiguration. Merging rewrites group ids and group references on both handlers, so the
 * other handler should not be reused afterwards as if it were untouched.
 */
using Syritia.Archive;
using BelneVel.Atoms.Device;
using BelneVel.PartialProjectHandler.IoOffset.KrcGroup;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace BelneVel.PartialProjectHandler.VisualConfigProjectsHandler
{
  /// <summary>
  /// The FilterConnections overloads and RemoveUnconnectedGroups replace their list with a new
  /// instance, while RemoveConnectionsFromSignals and CleanDoubleConnections remove items from the
  /// existing one, so a list reference a caller took earlier may or may not see later changes.
  /// </summary>
  public class ProjectsHandler : IProjectsHandler
  {
    private const string CnlPrjFileName = "vc.cnl";
    private const string ConnectionXElementName = "ArrayOfConnection";
    private const string GroupsXElementName = "ArrayOfGroupSignal";
    private const string GrpPrjFileName = "vc.grp";
    private const string SplitXElementName = "ArrayOfSplitSignal";
    private const string SplPrjFileName = "vc.spl";
    private readonly IArchiveFolder repository;
    /// <summary>
    /// Serves as the lookup table for expanding a group signal into its member signals, matched on
    /// SystemName.
    /// </summary>
    private IList<IGroup> groupsList;
    private IList<ISplit> splitsList;

    public ProjectsHandler(IArchiveFolder repository)
    {
      this.repository = repository;

      // InitializeFirstIndices must run after all three loads, because it expands group signals
      // through groupsList.
      InitializeConnections(InitializeCollection(ConnectionXElementName, CnlPrjFileName));
      InitializeGroups(InitializeCollection(GroupsXElementName, GrpPrjFileName));
      InitializeSplits(InitializeCollection(SplitXElementName, SplPrjFileName));

      InitializeFirstIndices();
    }

    public IList<IConnection<ISignal>> ConnectionsList { get; private set; }

    public IEnumerable<IGroup> GroupsList => groupsList;

    /// <summary>
    /// Only groups whose new start index differs from the current one are asked to replace it; this
    /// handler's own lists are not touched.
    /// </summary>
    public void AdaptNewKrcOffsets(IList<IKrcGroup> krcGroups)
    {
      foreach (var g in krcGroups.Where(x => x.KrcStartIndex != x.KrcStartIndexNew))
      {
        g.ReplaceKrcIndex();
      }
    }

    public static string FdtToolName => "Fdt";

    public static string FdtToolProjectName => $"{FdtToolName}.fdt";

    public static string MpToolName => "MP";

    public static string VcToolName => "VC";

    public int FirstAiIndex { get; private set; }

    public int FirstAoIndex { get; private set; }

    public int FirstDiIndex { get; private set; }

    public int FirstDoIndex { get; private set; }

    public int LastAiIndex { get; private set; }

    public int LastAoIndex { get; private set; }

    public int LastDiIndex { get; private set; }

    public int LastDoIndex { get; private set; }

    internal IEnumerable<ISplit> SplitsList => splitsList;

    /// <summary>
    /// Each FDT-flagged side of every connection is matched against the DTM node tree
    /// independently.
    /// </summary>
    public void AdjustFdtConnections(IList<IDtmTreeNode> nodes)
    {
      foreach (var connection in ConnectionsList)
      {
        if (connection.Signal1.IsFdtSignal)
        {
          AdjustFdtSignal(connection.Signal1, nodes);
        }

        if (connection.Signal2.IsFdtSignal)
        {
          AdjustFdtSignal(connection.Signal2, nodes);
        }
      }
    }

    public void FilterConnections(string sourceAdapter, string partnerAdapter, Func<ISignal, bool> validateFunc)
    {
      FilterConnections(sourceAdapter, partnerAdapter, validateFunc, false, false);
    }

    public void FilterConnections(string sourceAdapter, string partnerAdapter, Func<ISignal, bool> validateFunc, bool checkBothSignal)
    {
      FilterConnections(sourceAdapter, partnerAdapter, validateFunc, false, checkBothSignal);
    }

    /// <summary>
    /// Decides per connection whether it stays, with validateFunc always applied to the source-side
    /// signal first. Source then partner: it stays only if validation passes (both sides when
    /// checkBothSignal). Source then another adapter, or neither side from source or partner: it is
    /// dropped unless ignoreOtherAdapters. Partner first: it stays whenever the second side is not
    /// from the source adapter, even if ignoreOtherAdapters is false. Example with source "A" and
    /// partner "B": (B, C) always stays, and (A, C) is removed by default.
    /// </summary>
    public void FilterConnections(
      string sourceAdapter,
      string partnerAdapter,
      Func<ISignal, bool> validateFunc,
      bool ignoreOtherAdapters,
      bool checkBothSignal)
    {
      var validableList = new List<IConnection<ISignal>>();
      foreach (var connection in ConnectionsList)
      {
        if (IsSignalFromAdapter(connection.Signal1, sourceAdapter))
        {
          if (IsSignalFromAdapter(connection.Signal2, partnerAdapter))
          {
            if (validateFunc(connection.Signal1) && (!checkBothSignal || validateFunc(connection.Signal2)))
            {
              continue;
            }

            validableList.Add(connection);
          }
          else if (!ignoreOtherAdapters)
          {
            validableList.Add(connection);
          }
        }
        else if (IsSignalFromAdapter(connection.Signal1, partnerAdapter))
        {
          if (!IsSignalFromAdapter(connection.Signal2, sourceAdapter) ||
              (validateFunc(connection.Signal2) && (!checkBothSignal || validateFunc(connection.Signal1))))
          {
            continue;
          }

          validableList.Add(connection);
        }
        else if (!ignoreOtherAdapters)
        {
          validableList.Add(connection);
        }
      }

      // Enumerable.Except returns only distinct elements, so besides dropping the collected
      // connections it also collapses any connections that compare equal.
      ConnectionsList = new List<IConnection<ISignal>>(ConnectionsList.Except(validableList));
    }

    public void FilterConnections(
      string sourceAdapter,
      string partnerAdapter,
      Func<ISignal, ISignal, bool> validateFunc)
    {
      FilterConnections(sourceAdapter, partnerAdapter, validateFunc, false);
    }

    /// <summary>
    /// Unlike the single-signal variant, a partner-first connection counts as a pair only when its
    /// second side is from the source adapter. A partner-first connection to any other adapter
    /// falls through to the last branch and is dropped unless ignoreOtherAdapters.
    /// </summary>
    public void FilterConnections(
      string sourceAdapter,
      string partnerAdapter,
      Func<ISignal, ISignal, bool> validateFunc,
      bool ignoreOtherAdapters)
    {
      var validableList = new List<IConnection<ISignal>>();
      foreach (var connection in ConnectionsList)
      {
        if (IsSignalFromAdapter(connection.Signal1, sourceAdapter))
        {
          if (IsSignalFromAdapter(connection.Signal2, partnerAdapter))
          {
            if (validateFunc(connection.Signal1, connection.Signal2))
            {
              continue;
            }

            validableList.Add(connection);
          }
          else if (!ignoreOtherAdapters)
          {
            validableList.Add(connection);
          }
        }
        else if (IsSignalFromAdapter(connection.Signal1, partnerAdapter) && IsSignalFromAdapter(connection.Signal2, sourceAdapter))
        {
          if (validateFunc(connection.Signal2, connection.Signal1))
          {
            continue;
          }

          validableList.Add(connection);
        }
        else if (!ignoreOtherAdapters)
        {
          validableList.Add(connection);
        }
      }

      ConnectionsList = new List<IConnection<ISignal>>(ConnectionsList.Except(validableList));
    }

    /// <summary>
    /// Takes at most one side per connection, preferring Signal1 when both sides come from the
    /// adapter. Signals shared by several connections appear once for each connection.
    /// </summary>
    public IEnumerable<ISignal> GetAllAtomicSignals(string adapterName)
    {
      var allAtomicSignals = new List<ISignal>();
      foreach (var connection in ConnectionsList)
      {
        if (IsSignalFromAdapter(connection.Signal1, adapterName))
        {
          AddSignal(connection.Signal1, allAtomicSignals);
        }
        else if (IsSignalFromAdapter(connection.Signal2, adapterName))
        {
          AddSignal(connection.Signal2, allAtomicSignals);
        }
      }

      return allAtomicSignals;
    }

    /// <summary>
    /// A group signal whose SystemName matches no loaded group expands to an empty list instead of
    /// failing.
    /// </summary>
    public IEnumerable<ISignal> GetAllAtomicSignals(ISignal signal)
    {
      return signal.IsGroup ? GetAllSignalsFromGroup(signal) : new List<ISignal> { signal };
    }

    public IEnumerable<ISignal> GetAllAtomicSignals()
    {
      var allAtomicSignals = new List<ISignal>();
      foreach (var connection in ConnectionsList)
      {
        AddSignal(connection.Signal1, allAtomicSignals);
        AddSignal(connection.Signal2, allAtomicSignals);
      }

      return allAtomicSignals;
    }

    /// <summary>
    /// For every connection in the other handler that touches a KRC signal, it collects the system
    /// names of the atomic signals on both sides, expanded through the other handler's groups. It
    /// then reports each KRC side of this handler's connections whose atomic names overlap those
    /// names. Predefined KRC signals are never reported, and each signal is reported at most once.
    /// </summary>
    public IEnumerable<ISignal> GetConflictingSignals(ProjectsHandler otherConfig)
    {
      var signals = new List<ISignal>();
      foreach (var connection in otherConfig.ConnectionsList)
      {
        if (connection.Signal1.IsKrcSignal || connection.Signal2.IsKrcSignal)
        {
          var signalsNames = otherConfig.GetSignalsToCompare(connection).Select(x => x.SystemName).ToList();
          foreach (var c in ConnectionsList)
          {
            if (c.Signal1.IsKrcSignal
                && GetAllAtomicSignals(c.Signal1).Select(x => x.SystemName).Intersect(signalsNames).Any())
            {
              if (signals.Contains(c.Signal1) || c.Signal1.IsPredefinedKrcSignal)
              {
                continue;
              }

              signals.Add(c.Signal1);
              // Once Signal1 overlaps, Signal2 of the same connection is not examined, even when
              // Signal1 was skipped as a duplicate or predefined.
              continue;
            }

            if (c.Signal2.IsKrcSignal
                && GetAllAtomicSignals(c.Signal2).Select(x => x.SystemName).Intersect(signalsNames).Any())
            {
              if (!signals.Contains(c.Signal2) && !c.Signal2.IsPredefinedKrcSignal)
              {
                signals.Add(c.Signal2);
              }
            }
          }
        }
      }

      return signals;
    }

    /// <summary>
    /// Works like the parameterless overload, except that the other handler's signal names are
    /// moved to new start offsets before they are compared. Example: the other handler's
    /// FirstDiIndex is 10, digitalInputsStart is 100 and a digital input has Index 12, so newIndex
    /// is 102 and "Items#Digital_Input12" becomes "Items#Digital_Input102" in its SystemName.
    /// </summary>
    public IList<ISignal> GetConflictingSignals(
      ProjectsHandler otherConfig,
      int digitalInputsStart,
      int digitalOutputsStart,
      int analogueInputsStart,
      int analogueOutputsStart)
    {
      var signals = new List<ISignal>();
      foreach (var connection in otherConfig.ConnectionsList)
      {
        if (connection.Signal1.IsKrcSignal || connection.Signal2.IsKrcSignal)
        {
          var connectedSignals = otherConfig.GetSignalsToCompare(connection).ToList();
          var signalsNames = new List<string>();
          foreach (var sig in connectedSignals)
          {
            var temp = sig.SystemName;

            int newIndex;
            if (sig.ResourceListName == PredefinedResourceList.Digital_Input.ToString())
            {
              newIndex = sig.Index + digitalInputsStart - otherConfig.FirstDiIndex;
            }
            else if (sig.ResourceListName == PredefinedResourceList.Digital_Output.ToString())
            {
              newIndex = sig.Index + digitalOutputsStart - otherConfig.FirstDoIndex;
            }
            else if (sig.ResourceListName == PredefinedResourceList.Analog_Input.ToString())
            {
              newIndex = sig.Index + analogueInputsStart - otherConfig.FirstAiIndex;
            }
            else if (sig.ResourceListName == PredefinedResourceList.Analog_Output.ToString())
            {
              newIndex = sig.Index + analogueOutputsStart - otherConfig.FirstAoIndex;
            }
            else
            {
              // Signals outside the four predefined resource lists contribute no name, so they can
              // never cause a conflict here.
              continue;
            }

            // A computed index of -1 leaves the signal out of the comparison entirely.
            if (newIndex != -1)
            {
              temp = temp.Replace($"Items#{sig.ResourceListName}{sig.Index}", $"Items#{sig.ResourceListName}{newIndex}");
              signalsNames.Add(temp);
            }
          }

          foreach (var c in ConnectionsList)
          {
            if (c.Signal1.IsKrcSignal
                && GetAllAtomicSignals(c.Signal1).Select(x => x.SystemName).Intersect(signalsNames).Any())
            {
              if (signals.Contains(c.Signal1) || c.Signal1.IsPredefinedKrcSignal)
              {
                continue;
              }

              signals.Add(c.Signal1);
              continue;
            }

            if (c.Signal2.IsKrcSignal
                && GetAllAtomicSignals(c.Signal2).Select(x => x.SystemName).Intersect(signalsNames).Any()
                && !signals.Contains(c.Signal2) && !c.Signal2.IsPredefinedKrcSignal)
            {
              signals.Add(c.Signal2);
            }
          }
        }
      }

      return signals;
    }

    public bool GetResourceListAndIndex(string signalName, out string resList, out int index)
    {
      return Signal.GetResourceListAndIndex(signalName, out resList, out index);
    }

    /// <summary>
    /// The order matters. This handler's adapter groups that overlap the other handler's indexes
    /// are dropped first. The other handler's groups then get fresh ids so they cannot clash with
    /// ours. Connections are unioned, and KRC groups matched by IsSameKrcGroup are redirected
    /// through ReplaceKrcGroups. Only after that rewrite can duplicate connections be detected and
    /// removed. Finally the other handler's groups that the replacer did not match are added.
    /// </summary>
    public void MergeConfiguration(ProjectsHandler otherConfig)
    {
      RemoveConflictingGroups("KrcIoAdapter", otherConfig);
      otherConfig.EnusreUniqueIds();

      ConnectionsList = ConnectionsList.Union(otherConfig.ConnectionsList).ToList();
      var groupsReplacer = new InformationReplacer<IGroup>(IsValidGroup, IsSameKrcGroup);
      groupsReplacer.Init(groupsList, otherConfig.GroupsList);
      groupsReplacer.Replace(ConnectionsList, ReplaceKrcGroups);
      CleanDoubleConnections();
      AddNewGroups(groupsList, otherConfig.GroupsList, groupsReplacer);
      splitsList = splitsList.Union(otherConfig.SplitsList).ToList();
    }

    /// <summary>
    /// Only conflicts whose connection is still present are handled; the matching group is removed
    /// before its connection, and the list is changed in place.
    /// </summary>
    public void RemoveConnectionsFromSignals(IEnumerable<ISignal> conflicts)
    {
      foreach (var conflict in conflicts.Where(conflict => conflict.Connection != null &&
                                                           ConnectionsList.Contains(conflict.Connection)))
      {
        RemoveGroup(conflict);
        ConnectionsList.Remove(conflict.Connection);
      }
    }

    /// <summary>
    /// Removes every group whose SystemName equals a group-type signal on either side of any of the
    /// given connections.
    /// </summary>
    public void RemoveGroupsForSignals(IList<IConnection<ISignal>> connectionList)
    {
      var indexGroupToRemove = new List<IGroup>();
      foreach (var signalsGroup in groupsList)
      {
        if (connectionList.Any(connection => connection.Signal1.IsGroup
                                                   && connection.Signal1.SystemName.Equals(signalsGroup.SystemName)
                                                   || connection.Signal2.IsGroup
                                                   && connection.Signal2.SystemName.Equals(signalsGroup.SystemName)))
        {
          indexGroupToRemove.Add(signalsGroup);
        }
      }
      indexGroupToRemove.ForEach(item => groupsList.Remove(item));
    }

    /// <summary>
    /// Keeps a group if either side of any connection has the group's SystemName, whether or not
    /// that side is flagged as a group.
    /// </summary>
    public void RemoveUnconnectedGroups()
    {
      var removeList = new List<IGroup>();
      foreach (var signalsGroup in groupsList)
      {
        if (!ConnectionsList.Any(connection => connection.Signal1.SystemName == signalsGroup.SystemName ||
                                               connection.Signal2.SystemName == signalsGroup.SystemName))
        {
          removeList.Add(signalsGroup);
        }
      }
      groupsList = new List<IGroup>(groupsList.Except(removeList));
    }

    /// <summary>
    /// Builds new root elements from the current lists and writes them to the connection, group and
    /// split files, in that order, overwriting what the archive holds.
    /// </summary>
    public void WriteAll()
    {
      var allGroups = GetParentXElement(GroupsXElementName);
      foreach (var sigGroup in GroupsList)
      {
        allGroups.Add(sigGroup.ToXElement());
      }

      var allConnections = GetParentXElement(ConnectionXElementName);
      foreach (var conn in ConnectionsList)
      {
        allConnections.Add(conn.ToXElement());
      }

      var allSplits = GetParentXElement(SplitXElementName);
      foreach (var spl in splitsList)
      {
        allSplits.Add(spl.ToXElement());
      }

      WriteWorkingCollection(allConnections, repository.GetFile(CnlPrjFileName));
      WriteWorkingCollection(allGroups, repository.GetFile(GrpPrjFileName));
      WriteWorkingCollection(allSplits, repository.GetFile(SplPrjFileName));
    }

    /// <summary>
    /// Searches the tree depth first. A successful replacement ends the search only within the
    /// current sibling list, so a match found deeper does not stop the parent level from trying its
    /// remaining siblings.
    /// </summary>
    private static void AdjustFdtSignal(ISignal signal, IEnumerable<IDtmTreeNode> nodes)
    {
      foreach (var node in nodes)
      {
        if (signal.ReplaceFdtAdapterData(node.DtmProxy, node.DtmClone))
        {
          break;
        }

        AdjustFdtSignal(signal, node.Nodes);
      }
    }

    private static XElement GetParentXElement(string elementName)
    {
      return new XElement(elementName);
    }

    private void AddNewGroups(
      IList<IGroup> target,
      IEnumerable<IGroup> sourceGroups,
      IInformationReplacer<IGroup> replacer)
    {
      foreach (var g in sourceGroups)
      {
        if (!replacer.HasKey(g))
        {
          target.Add(g);
        }
      }
    }

    private void AddSignal(ISignal signal, List<ISignal> allAtomicSignals)
    {
      if (signal.IsGroup)
      {
        allAtomicSignals.AddRange(GetAllSignalsFromGroup(signal));
      }
      else
      {
        allAtomicSignals.Add(signal);
      }
    }

    /// <summary>
    /// GetDoubleConnections can report the same index several times, so duplicates are removed and
    /// the indexes sorted ascending. They are then removed from the highest down so earlier
    /// removals do not shift later indexes. Example: with connections [X, Y, X', X''], where both
    /// X' and X'' match X, the pairs yield 2, 3 and 3, giving [2, 3], and index 3 is removed before
    /// index 2.
    /// </summary>
    private void CleanDoubleConnections()
    {
      var delList = GetDoubleConnections(ConnectionsList).Distinct().ToList();
      delList.Sort((x, y) => x - y);
      if (delList.Any())
      {
        for (int i = delList.Count - 1; i >= 0; i--)
        {
          ConnectionsList.RemoveAt(delList[i]);
        }
      }
    }

    /// <summary>
    /// Gives the matching group a new 32-hex-digit GUID, then points the signal at the group's
    /// SystemName as read after SetNewId. Non-group signals and unknown groups are left alone.
    /// </summary>
    private void EnsureUniqueGroupId(ISignal signal)
    {
      if (!signal.IsGroup)
      {
        return;
      }

      var signalGroup = groupsList.FirstOrDefault(g => g.SystemName.Equals(signal.SystemName));

      if (signalGroup == null)
      {
        return;
      }

      var newId = Guid.NewGuid().ToString("N");
      signalGroup.SetNewId(newId);
      signal.ReplaceGroupSignalId(signalGroup.SystemName);
    }

    /// <summary>
    /// Called on the other handler during a merge, so it changes that handler's groups and
    /// connection signals.
    /// </summary>
    private void EnusreUniqueIds()
    {
      foreach (var conn in ConnectionsList)
      {
        if (conn.Signal1.IsGroup)
        {
          EnsureUniqueGroupId(conn.Signal1);
        }

        if (conn.Signal2.IsGroup)
        {
          EnsureUniqueGroupId(conn.Signal2);
        }
      }
    }

    /// <summary>
    /// Returns the group's own Signals collection when it is found, so callers that change the
    /// result change the group.
    /// </summary>
    private IEnumerable<ISignal> GetAllSignalsFromGroup(ISignal signal)
    {
      IGroup group = null;
      if (signal.IsGroup)
      {
        group = groupsList.FirstOrDefault(g => g.SystemName.Equals(signal.SystemName));
      }

      return group != null ? group.Signals : new List<ISignal>();
    }

    /// <summary>
    /// Compares every pair lazily, O(n²) in time, and yields only the later index j, so the first
    /// occurrence of each duplicate set is always kept.
    /// </summary>
    private IEnumerable<int> GetDoubleConnections(IList<IConnection<ISignal>> connections)
    {
      for (var i = 0; i < connections.Count; i++)
      {
        for (var j = i + 1; j < connections.Count; j++)
        {
          if (IsSameConnection(connections[i], connections[j]))
          {
            yield return j;
          }
        }
      }
    }

    private IEnumerable<ISignal> GetSignalsToCompare(IConnection<ISignal> connection)
    {
      // Union uses the signals' default equality, so a signal appearing on both sides is listed
      // once.
      return GetAllAtomicSignals(connection.Signal1).Union(GetAllAtomicSignals(connection.Signal2));
    }

    /// <summary>
    /// A missing file yields an empty root element, which leaves the matching list empty instead of
    /// failing.
    /// </summary>
    private XElement InitializeCollection(string elementName, string projectFileName)
    {
      var collectionElement = GetParentXElement(elementName);

      var archiveFile = repository.GetFile(projectFileName);
      if (!archiveFile.Exists)
      {
        return collectionElement;
      }

      using (var projectStream = archiveFile.OpenRead())
      {
        using (var projectReader = XmlReader.Create(projectStream))
        {
          // Advances the reader until it reaches the first element node, or any node carrying the
          // collection name, so XElement.Load starts on that element.
          while ((projectReader.NodeType != XmlNodeType.Element) && (projectReader.Name != elementName))
          {
            projectReader.Read();
          }

          collectionElement = XElement.Load(projectReader);
        }
      }

      return collectionElement;
    }

    private void InitializeConnections(XContainer connections)
    {
      ConnectionsList = new List<IConnection<ISignal>>();
      foreach (var connection in connections.Elements())
      {
        ConnectionsList.Add(new Connection(connection));
      }
    }

    /// <summary>
    /// Each range starts at int.MaxValue and 0, so a resource list with no qualifying KRC signal
    /// keeps those values. Index 0 and predefined KRC signals are ignored. Example: digital inputs
    /// with indexes 5, 3 and 9 give FirstDiIndex 3 and LastDiIndex 9.
    /// </summary>
    private void InitializeFirstIndices()
    {
      FirstDiIndex = int.MaxValue;
      FirstDoIndex = int.MaxValue;
      FirstAiIndex = int.MaxValue;
      FirstAoIndex = int.MaxValue;
      LastAiIndex = 0;
      LastAoIndex = 0;
      LastDiIndex = 0;
      LastDoIndex = 0;
      foreach (var signal in GetAllAtomicSignals("KrcIoAdapter"))
      {
        if (signal.Index != 0 && !signal.IsPredefinedKrcSignal)
        {
          if (signal.ResourceListName == PredefinedResourceList.Digital_Input.ToString())
          {
            FirstDiIndex = Math.Min(FirstDiIndex, signal.Index);
            LastDiIndex = Math.Max(LastDiIndex, signal.Index);
          }
          else if (signal.ResourceListName == PredefinedResourceList.Digital_Output.ToString())
          {
            FirstDoIndex = Math.Min(FirstDoIndex, signal.Index);
            LastDoIndex = Math.Max(LastDoIndex, signal.Index);
          }
          else if (signal.ResourceListName == PredefinedResourceList.Analog_Input.ToString())
          {
            FirstAiIndex = Math.Min(FirstAiIndex, signal.Index);
            LastAiIndex = Math.Max(LastAiIndex, signal.Index);
          }
          else if (signal.ResourceListName == PredefinedResourceList.Analog_Output.ToString())
          {
            FirstAoIndex = Math.Min(FirstAoIndex, signal.Index);
            LastAoIndex = Math.Max(LastAoIndex, signal.Index);
          }
        }
      }
    }

    private void InitializeGroups(XContainer groups)
    {
      groupsList = new List<IGroup>();
      foreach (var group in groups.Elements())
      {
        groupsList.Add(new Group(group));
      }
    }

    private void InitializeSplits(XContainer splits)
    {
      splitsList = new List<ISplit>();
      foreach (var split in splits.Elements())
      {
        splitsList.Add(new Split(split));
      }
    }

    /// <summary>
    /// The group's type is taken from its first signal; an empty group yields null and matches only
    /// a signal whose ResourceListName is also null.
    /// </summary>
    private bool ISameSignalGroupType(ISignal signal, IGroup signalsGroup)
    {
      string groupElementType = signalsGroup.Signals.FirstOrDefault()?.ResourceListName;

      return string.Equals(signal.ResourceListName, groupElementType);
    }

    /// <summary>
    /// A signal belongs to a group here when it is a KRC group signal with the same DisplayName,
    /// whatever its SystemName.
    /// </summary>
    private bool IsOnGroup(ISignal signal, IGroup group)
    {
      return signal.IsGroup &&
             signal.IsKrcSignal &&
             string.Equals(signal.DisplayName, group.DisplayName);
    }

    private bool IsSameConnection(IConnection<ISignal> a, IConnection<ISignal> b)
    {
      return (SameSignal(a.Signal1, b.Signal1) && SameSignal(a.Signal2, b.Signal2)) ||
             (SameSignal(a.Signal2, b.Signal1) && SameSignal(a.Signal1, b.Signal2));
    }

    /// <summary>
    /// Two groups count as the same KRC group when both are KRC groups, both have the same number
    /// of signals, and their first signals share a DisplayName. Empty groups never match.
    /// </summary>
    private bool IsSameKrcGroup(IGroup g1, IGroup g2)
    {
      var firstSignal1 = g1.Signals.FirstOrDefault();
      var firstSignal2 = g2.Signals.FirstOrDefault();

      if (firstSignal1 == null || firstSignal2 == null)
      {
        return false;
      }

      bool sameSignalName = string.Equals(firstSignal1.DisplayName, firstSignal2.DisplayName);

      return g1.IsKrcGroup && g2.IsKrcGroup && g1.Signals.Count == g2.Signals.Count && sameSignalName;
    }

    private bool IsSignalFromAdapter(ISignal signal, string sourceAdapter)
    {
      // The comparison ignores case, so "krcioadapter" and "KrcIoAdapter" both match.
      return signal.SignalProviderSystemName.Equals(sourceAdapter, StringComparison.OrdinalIgnoreCase);
    }

    private bool IsValidGroup(IGroup obj)
    {
      return obj.IsKrcGroup;
    }

    /// <summary>
    /// Drops this handler's groups whose provider name starts with adapterName and whose signal
    /// indexes overlap the atomic indexes of a same-type, same-adapter side in any connection of
    /// the other handler. Only the first qualifying side of each other connection is checked, and
    /// one overlap is enough to remove the group.
    /// </summary>
    private void RemoveConflictingGroups(string adapterName, ProjectsHandler otherConfig)
    {
      var grpList = new List<IGroup>();
      foreach (var group in groupsList)
      {
        if (group.SignalProviderSystemName.StartsWith(adapterName)
            && !grpList.Contains(group))
        {
          var indexList = group.Signals.Select(x => x.Index).ToList();
          foreach (var otherConn in otherConfig.ConnectionsList)
          {
            IEnumerable<int> indexListOtherConfig = null;
            if (IsSignalFromAdapter(otherConn.Signal1, adapterName)
                && ISameSignalGroupType(otherConn.Signal1, group))
            {
              indexListOtherConfig = otherConfig.GetAllAtomicSignals(otherConn.Signal1).Select(x => x.Index);
            }
            else if (IsSignalFromAdapter(otherConn.Signal2, adapterName)
                     && ISameSignalGroupType(otherConn.Signal2, group))
            {
              indexListOtherConfig = otherConfig.GetAllAtomicSignals(otherConn.Signal2).Select(x => x.Index);
            }

            if (indexListOtherConfig != null
                && indexList.Intersect(indexListOtherConfig).Any())
            {
              grpList.Add(group);
              break;
            }
          }
        }
      }

      groupsList = new List<IGroup>(groupsList.Except(grpList));
    }

    /// <summary>
    /// Walks backwards so removing an entry does not skip the next one, and removes every group
    /// with the conflict's SystemName.
    /// </summary>
    private void RemoveGroup(ISignal conflict)
    {
      if (!conflict.IsGroup)
      {
        return;
      }

      for (int i = groupsList.Count - 1; i >= 0; i--)
      {
        var g = groupsList[i];
        if (g.SystemName == conflict.SystemName)
        {
          groupsList.Remove(g);
        }
      }
    }

    private void ReplaceGroup(ISignal signal, IGroup group)
    {
      if (signal.IsGroup && signal.IsKrcSignal)
      {
        signal.ReplaceGroupSignalId(group.SystemName);
      }
    }

    /// <summary>
    /// Redirects only the sides that are KRC group signals whose DisplayName equals the old
    /// group's, pointing them at the new group's SystemName.
    /// </summary>
    private void ReplaceKrcGroups(IConnection<ISignal> connection, IGroup oldGroup, IGroup newGroup)
    {
      if (IsOnGroup(connection.Signal1, oldGroup))
      {
        ReplaceGroup(connection.Signal1, newGroup);
      }

      if (IsOnGroup(connection.Signal2, oldGroup))
      {
        ReplaceGroup(connection.Signal2, newGroup);
      }
    }

    /// <summary>
    /// Two signals are the same when both their DisplayPath and their provider match exactly;
    /// CleanDoubleConnections treats connections made of such signals as duplicates in either
    /// direction.
    /// </summary>
    private bool SameSignal(ISignal a, ISignal b)
    {
      return (a.DisplayPath == b.DisplayPath) && (a.SignalProviderSystemName == b.SignalProviderSystemName);
    }

    private void WriteWorkingCollection(XNode collection, IArchiveFile archiveFile)
    {
      // The using blocks dispose the writer before the stream, so buffered XML is flushed before
      // the file is closed.
      using (var stream = archiveFile.OpenWrite())
      {
        using (var writer = XmlWriter.Create(stream))
        {
          collection.WriteTo(writer);
        }
      }
    }
  }
}
