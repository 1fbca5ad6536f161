/*
 * Migrates a device controller's FDT signal data to version 2.2 through two overrides of
 * SolutionUpdaterBase hooks. UpdateFdtProject mirrors the FDT project's DTM tree as nested signals
 * groups under an "@FDT" storage group, tagging each group with its SystemTag. ProcessSignals
 * renames the KRC adapter in the new connections and turns each FDT split member and group signal
 * of the old XML into a signal declaration inside the group whose tag matches the signal name's
 * prefix. It then rewrites FDT names in the new connections, strips FDT entries from the old and
 * new lists, and empties the old connections.
 */
namespace BelneVel.BrisaLio.SolutionUpdateUtilities
{
  using System;
  using System.Collections.Generic;
  using System.Globalization;
  using System.Linq;
  using System.Xml.Linq;

  using Syritia.Atom;
  using Syritia.Fdt.Container;
  using Syritia.ObjectStore;

  using BelneVel.AtomsServices.Commands;
  using BelneVel.Atoms.Device;
  using BelneVel.AtomsServices.Interfaces;

  public class From2111to22Updater : SolutionUpdaterBase
  {
    /// <summary>
    /// Every comparison against this FDT adapter name ignores case.
    /// </summary>
    private const string FdtSignalAdapterName = "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter";

    protected override void ProcessSignals(
      IDeviceController oldController,
      IDeviceController newController,
      XElement oldConnections,
      XElement newConnections,
      XElement oldGroups,
      XElement newGroups,
      XElement oldSplits,
      XElement newSplits)
    {
      // The adapter rename runs first, then splits, then groups. Each of the last two passes
      // builds its own old-to-new name map and rewrites the new connections with it.
      UpdateGroupSignals(newConnections);
      UpdateSplitSignals(newController, newConnections, oldSplits, newSplits);
      UpdateGroupSignals(newController, newConnections, oldGroups, newGroups);

      // remove connections from old solution
      oldConnections.RemoveNodes();
    }

    protected override void UpdateFdtProject(IProject fdtProject, IDeviceController newController)
    {
      var transaction = this.HelperStore.CurrentTransactionDomain.StartTransactionIf("From2111to22Updater.UpdateFdtProject");
      try
      {
        var storage = GetSignalsGroupStorage(newController, this.HelperStore, "@FDT");
        if (storage.SignalGroups.Count == 0)
        {
          foreach (IDtmProxy topLevelNode in fdtProject.Children)
          {
            CreateSignalGroups(topLevelNode, storage, newController);
          }
        }

        this.HelperStore.CurrentTransactionDomain.CommitTransaction(transaction);
      }
      catch (Exception)
      {
        this.HelperStore.CurrentTransactionDomain.RollbackTransaction(transaction);
        throw;
      }
    }

    /// <summary>
    /// Only an attribute whose value is exactly KrcSignalAdapter, compared case-sensitively,
    /// becomes KrcIoAdapter. A signal without the attribute is left alone.
    /// </summary>
    private static void ReplaceKrcSignalAdapter(XElement signal)
    {
      var adapterAttribute = signal.Attribute((XName)"SignalProviderSystemName");
      if (null != adapterAttribute && adapterAttribute.Value == "KrcSignalAdapter")
      {
        adapterAttribute.SetValue("KrcIoAdapter");
      }
    }

    private static void UpdateGroupSignals(XContainer newConnections)
    {
      foreach (var connection in newConnections.Elements("Connection"))
      {
        ReplaceKrcSignalAdapter(connection.Element("Signal1"));
        ReplaceKrcSignalAdapter(connection.Element("Signal2"));
      }
    }

    /// <summary>
    /// Works depth-first: each DTM node becomes a group under its parent, with its SystemTag as
    /// system name and its Name as display name. The SystemTag property stored here is what
    /// FindSignalsGroupBySystemTag later matches on.
    /// </summary>
    private void CreateSignalGroups(IDtmProxy node, ISignalsGroup rootSignalGroup, IDeviceController deviceController)
    {
      var command = new AddSignalsGroupCommand(this.HelperStore)
                      {
                        DeviceController = deviceController,
                        SystemName = node.SystemTag,
                        ParentSignalsGroup = rootSignalGroup,
                        DisplayName = node.Name
                      };
      command.Execute();

      var createdGroup = command.CreatedSignalsGroup;

      this.AtomsServices.CreateProperty(createdGroup, "DisplayName", node.Name);
      this.AtomsServices.CreateProperty(createdGroup, "IconName", node.IconName);
      this.AtomsServices.CreateProperty(createdGroup, "SignalTypes", IOType.Safety);
      this.AtomsServices.CreateProperty(createdGroup, "SystemTag", node.SystemTag);

      foreach (IDtmProxy child in node.DtmChildren)
      {
        CreateSignalGroups(child, createdGroup, deviceController);
      }
    }

    /// <summary>
    /// Searches in pre-order, checking each group before its children, and returns the first group
    /// whose SystemTag property equals the tag, ignoring case. Returns null when no group matches.
    /// </summary>
    private ISignalsGroup FindSignalsGroupBySystemTag(ISignalsGroup signalsGroup, string systemTag)
    {
      foreach (var sg in signalsGroup.SignalGroups)
      {
        var tag = this.AtomsServices.GetPropertyValue<string>(sg, "SystemTag");
        if (systemTag.Equals(tag, StringComparison.OrdinalIgnoreCase))
        {
          return sg;
        }

        var childSg = FindSignalsGroupBySystemTag(sg, systemTag);
        if (childSg != null)
        {
          return childSg;
        }
      }

      return null;
    }

    /// <summary>
    /// Maps IEC 61131-3 integer and bit-string type names, in any case, to their bit widths, so
    /// "dint" gives 32. Any other name, such as REAL, gives 0.
    /// </summary>
    private int GetBitLength(string iecType)
    {
      switch (iecType.ToUpperInvariant())
      {
        case "BOOL": return 1;
        case "BYTE": return 8;
        case "DINT": return 32;
        case "DWORD": return 32;
        case "INT": return 16;
        case "LINT": return 64;
        case "LWORD": return 64;
        case "SINT": return 8;
        case "UDINT": return 32;
        case "UINT": return 16;
        case "ULINT": return 64;
        case "USINT": return 8;
        case "WORD": return 16;
        default: return 0;
      }
    }

    /// <summary>
    /// Returns the controller's group of this name. If the controller has none, the group is
    /// created in its own transaction through AddSignalsGroupCommand.
    /// </summary>
    private ISignalsGroup GetSignalsGroupStorage(IDeviceController deviceController, IObjectStore objectStore, string name)
    {
      ISignalsGroup storage = null;

      if (deviceController.SignalGroups.Contains(name))
      {
        storage = deviceController.SignalGroups[name];
      }

      if (null == storage)
      {
        var transaction = objectStore.CurrentTransactionDomain.StartTransactionIf("Create Storage");
        var command = new AddSignalsGroupCommand(objectStore) { DeviceController = deviceController, SystemName = name };
        command.Execute();
        storage = command.CreatedSignalsGroup;
        objectStore.CurrentTransactionDomain.CommitTransaction(transaction);
      }

      return storage;
    }

    /// <summary>
    /// The current name is lowercased before the lookup because the map keys were lowercased when
    /// stored, so "Dev/Out" finds the key "dev/out". Names not in the map keep their value.
    /// </summary>
    private void ReplaceSignal(Dictionary<string, string> newSystemNamesDict, XElement signal)
    {
      var adapterName = signal.Attribute((XName)"SignalProviderSystemName").Value;
      if (string.Compare(FdtSignalAdapterName, adapterName, StringComparison.OrdinalIgnoreCase) != 0)
      {
        // we are only interested in fdt signals
        return;
      }

      var signalSystemName = signal.Attribute((XName)"SignalSystemName");
      var name = signalSystemName.Value.ToLowerInvariant();
      if (newSystemNamesDict.ContainsKey(name))
      {
        signalSystemName.Value = newSystemNamesDict[name];
      }
    }

    private void ReplaceSignalConnections(Dictionary<string, string> newSystemNamesDict, XElement connections)
    {
      foreach (var connection in connections.Elements((XName)"Connection"))
      {
        ReplaceSignal(newSystemNamesDict, connection.Element("Signal1"));
        ReplaceSignal(newSystemNamesDict, connection.Element("Signal2"));
      }
    }

    /// <summary>
    /// Keeps only the children with this name whose SignalProviderSystemName element is not the FDT
    /// adapter. RemoveNodes clears every child, so children with other names are dropped too, and
    /// the kept ones are re-added in their original order.
    /// </summary>
    private void Update(XElement old, string name)
    {
      var fdtElements = new List<XElement>();
      foreach (var element in old.Elements((XName)name))
      {
        if (!element.Element("SignalProviderSystemName").Value.Equals(FdtSignalAdapterName, StringComparison.OrdinalIgnoreCase))
        {
          fdtElements.Add(element);
        }
      }

      old.RemoveNodes();
      foreach (var fdtElement in fdtElements)
      {
        old.Add(fdtElement);
      }
    }

    /// <summary>
    /// Each FDT group signal goes into the subgroup tagged by the text before the first '/' of its
    /// first member name. For example, a member "Node1/In.3" with display name "Start" gives the
    /// tag "Node1" and the new name "Node1\Start".
    /// </summary>
    private void UpdateGroupSignals(IDeviceController newController, XElement newConnections, XElement oldGroups, XElement newGroups)
    {
      // iterate old groups, add group signals to the new solution and save the fdt system names
      var systemNames = new Dictionary<string, string>();
      var transaction = this.HelperStore.CurrentTransactionDomain.StartTransactionIf("UpdateGroupSignals");

      try
      {
        var storage = GetSignalsGroupStorage(newController, this.HelperStore, "@FDT");

        foreach (XElement signal in oldGroups.Elements("GroupSignal"))
        {
          if (!signal.Element("SignalProviderSystemName").Value.Equals(FdtSignalAdapterName, StringComparison.OrdinalIgnoreCase))
          {
            // we are only interested in fdt signals
            continue;
          }

          var memberSystemName = signal.Element("GroupMemberSystemNames").Element("string").Value;
          var tag = memberSystemName.Split('/')[0];
          var sg = FindSignalsGroupBySystemTag(storage, tag);

          var oldSystemName = signal.Element("SystemName").Value.ToLowerInvariant();
          var displayName = signal.Element("DisplayName").Value;
          var dataType = signal.Element("DataType").Value;

          // Old names are compared in lower case, so a repeat, even in a different case, is
          // skipped and the first mapping is kept.
          if (systemNames.ContainsKey(oldSystemName))
          {
            continue;
          }

          var newSystemName = tag + "\\" + displayName;
          var bitLength = this.GetBitLength(dataType);

          // Enum.Parse ignores case but throws on a DataType with no IecType member, which rolls
          // back the whole transaction. Offset is 0 and UsedBitWidth comes from GetBitLength, so
          // an unmapped type gets width 0.
          var cmd = new AddSignalDeclarationCommand(this.HelperStore)
          {
            Address = string.Empty,
            DisplayName = displayName,
            IecType = (IecType)Enum.Parse(typeof(IecType), dataType, true),
            IOType = IOType.Safety,
            SignalsGroup = sg
          };
          cmd.Execute();
          var createdSignal = cmd.CreatedSignalDeclaration;

          this.AtomsServices.CreateProperty(createdSignal, "Offset", 0L);
          this.AtomsServices.CreateProperty(createdSignal, "OriginalSignal", memberSystemName);
          this.AtomsServices.CreateProperty(createdSignal, "SwappedBytes", 0);
          this.AtomsServices.CreateProperty(createdSignal, "FullName", newSystemName);
          this.AtomsServices.CreateProperty(createdSignal, "UsedBitWidth", bitLength);
          this.AtomsServices.CreateProperty(createdSignal, "IsSafeSignal", false);

          systemNames.Add(oldSystemName, newSystemName);
        }

        // Names are rewritten and FDT entries removed only after the commit; after a rollback the
        // exception is rethrown and the XML stays untouched.
        this.HelperStore.CurrentTransactionDomain.CommitTransaction(transaction);
      }
      catch (Exception)
      {
        this.HelperStore.CurrentTransactionDomain.RollbackTransaction(transaction);
        throw;
      }

      // replace all fdt system names in connections
      this.ReplaceSignalConnections(systemNames, newConnections);

      // remove fdt group siganls in the solutions
      this.Update(oldGroups, "GroupSignal");
      this.Update(newGroups, "GroupSignal");
    }

    /// <summary>
    /// Each SplitSignalMember of an FDT split becomes its own declaration. All members go into the
    /// group tagged by the split's source name and record that source as OriginalSignal.
    /// </summary>
    private void UpdateSplitSignals(IDeviceController newController, XElement newConnections, XElement oldSplits, XElement newSplits)
    {
      // iterate old splits, add split signal members to the new solution and save the fdt system names
      var systemNames = new Dictionary<string, string>();
      var transaction = this.HelperStore.CurrentTransactionDomain.StartTransactionIf("UpdateSplitSignals");

      try
      {
        var storage = GetSignalsGroupStorage(newController, this.HelperStore, "@FDT");

        foreach (XElement signal in oldSplits.Elements("SplitSignal"))
        {
          if (!signal.Element("SignalProviderSystemName").Value.Equals(FdtSignalAdapterName, StringComparison.OrdinalIgnoreCase))
          {
            // we are only interested in fdt signals
            continue;
          }

          var sourceSystemName = signal.Element("SplitSourceSystemName").Value;
          var tag = sourceSystemName.Split('/')[0];
          var sg = FindSignalsGroupBySystemTag(storage, tag);

          var splitMembers = signal.Element("SplitMembers");
          foreach (XElement sm in splitMembers.Elements("SplitSignalMember"))
          {
            var oldSystemName = sm.Element("SystemName").Value.ToLowerInvariant();
            var displayName = sm.Element("DisplayName").Value;
            var dataType = sm.Element("DataType").Value;
            var bitOffset = sm.Element("SplitStartBit").Value;
            // SplitStartBit becomes the Offset property. Both numbers are parsed with the
            // invariant culture, so the result doesn't depend on the machine's culture settings.
            var bitLength = int.Parse(sm.Element("SplitUsedBitWidth").Value, CultureInfo.InvariantCulture);

            if (systemNames.ContainsKey(oldSystemName))
            {
              continue;
            }

            var newSystemName = tag + "\\" + displayName;
            // A positive SplitUsedBitWidth is used as it is; zero or less falls back to the data
            // type's width, so a WORD member with width 0 gets 16.
            bitLength = bitLength > 0 ? bitLength : this.GetBitLength(dataType);

            var cmd = new AddSignalDeclarationCommand(this.HelperStore)
            {
              Address = string.Empty,
              DisplayName = displayName,
              IecType = (IecType)Enum.Parse(typeof(IecType), dataType, true),
              IOType = IOType.Safety,
              SignalsGroup = sg
            };
            cmd.Execute();
            var createdSignal = cmd.CreatedSignalDeclaration;

            this.AtomsServices.CreateProperty(createdSignal, "Offset", long.Parse(bitOffset, CultureInfo.InvariantCulture));
            this.AtomsServices.CreateProperty(createdSignal, "OriginalSignal", sourceSystemName);
            this.AtomsServices.CreateProperty(createdSignal, "SwappedBytes", 0);
            this.AtomsServices.CreateProperty(createdSignal, "FullName", newSystemName);
            this.AtomsServices.CreateProperty(createdSignal, "UsedBitWidth", bitLength);
            this.AtomsServices.CreateProperty(createdSignal, "IsSafeSignal", false);

            systemNames.Add(oldSystemName, newSystemName);
          }
        }

        this.HelperStore.CurrentTransactionDomain.CommitTransaction(transaction);
      }
      catch (Exception)
      {
        this.HelperStore.CurrentTransactionDomain.RollbackTransaction(transaction);
        throw;
      }

      // replace all fdt system names in connections
      this.ReplaceSignalConnections(systemNames, newConnections);

      // remove fdt split signals in the solutions
      this.Update(oldSplits, "SplitSignal");
      this.Update(newSplits, "SplitSignal");
    }
  }
}
