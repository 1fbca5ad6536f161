/*
 * Helper extensions for the solution update code. They build a log label for domain objects and
 * find the DTM under a channel by manufacturer and device-type id. They also pick out DTMs whose
 * only channel has a given original name, and rewrite a DTM's original name and ProgId through
 * reflection. The lookups only read the project tree, while the two rewrite helpers change DTM
 * state in place.
 */
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.CoreUtil.Logging;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace BelneVel.BrisaLio.SolutionUpdateUtilities
{
  internal static class Extensions
  {
    public static string GetObjectLogName(this IDomainObject domainObject)
    {
      // A null object gives the fixed text "null : null"; otherwise the default-name attribute
      // value and the object's name are joined, e.g. "Robot - R1".
      return domainObject == null
        ? "null : null"
        : string.Format("{0} - {1}", DefaultNameAttribute.GetValue(domainObject), domainObject.Name);
    }

    internal static IDtmProxy GetDtm(
      this IFdtChannelProxy communicationChannel,
      uint vendorId,
      uint deviceTypeId,
      DebugLogger logger,
      ISyritiaFdtContainer fdtContainer)
    {
      if (fdtContainer == null)
      {
        throw new ArgumentNullException("fdtContainer");
      }

      if (logger == null)
      {
        throw new ArgumentNullException("logger");
      }

      // A missing container or logger throws, but a missing channel is only logged and yields
      // null, so callers must handle a null result.
      if (communicationChannel == null)
      {
        logger.WriteError("No Communication Channel Passed To Extensions.GetDtm(IFdtChannelProxy, uint, uint, DebugLogger, ISyritiaFdtContainer)");
        return null;
      }

      // Returns the first child that initializes, has parameters and matches both ids. Children
      // failing either of the first two steps are logged and skipped, and a missing manufacturer
      // or device-type id counts as a mismatch.
      foreach (IDtmProxy child in communicationChannel.Children)
      {
        if (!fdtContainer.EnsureIsInitialized(child))
        {
          logger.WriteError(
            string.Format(
              CultureInfo.InvariantCulture,
              "Failed to initialize DTM '{0}' (progId='{1}', classId='{2}')",
              child.Name,
              child.ProgId,
              child.ClassId));
          continue;
        }

        IDtmParameters parameters = child.GetParameters();
        if (parameters == null)
        {
          logger.WriteError(
            string.Format(
              CultureInfo.InvariantCulture,
              "Failed to get parameters from DTM '{0}' (progId='{1}', classId='{2}')",
              child.Name,
              child.ProgId,
              child.ClassId));
          continue;
        }

        var dtmDeviceType = parameters.DtmDeviceType;
        if (!dtmDeviceType.ManufacturerId.HasValue || dtmDeviceType.ManufacturerId.Value != vendorId)
        {
          continue;
        }

        if (!dtmDeviceType.DeviceTypeId.HasValue || dtmDeviceType.DeviceTypeId.Value != deviceTypeId)
        {
          continue;
        }

        return child;
      }

      return null;
    }

    internal static IEnumerable<IDtmProxy> GetDtmsWithSingleCommunicationChannel(
      this IProjectNode parent,
      string commChannelName,
      bool ignoreCase)
    {
      var retVal = new List<IDtmProxy>();
      // Only direct children are checked. A DTM qualifies only with exactly one child whose
      // original name equals commChannelName under invariant-culture comparison, with case ignored
      // when ignoreCase is set.
      foreach (IProjectNode node in parent.Children)
      {
        IDtmProxy dtm = node as IDtmProxy;
        if (dtm == null)
        {
          continue;
        }

        if (dtm.Children.Count != 1)
        {
          continue;
        }

        if (string.Compare(dtm.Children[0].OriginalName, commChannelName, ignoreCase, CultureInfo.InvariantCulture) != 0)
        {
          continue;
        }

        retVal.Add(dtm);
      }

      return retVal;
    }

    internal static void UpdateOriginalName(this Syritia.Fdt.Container.IProject project, string oldOriginalName, string newOriginalName)
    {
      // Only the first direct child whose original name matches exactly (ordinal, case-sensitive)
      // is changed, and nothing happens if that child is not a DTM.
      var dtm = project.Children.FirstOrDefault(c => c.OriginalName.Equals(oldOriginalName)) as IDtmProxy;
      if (dtm == null)
      {
        return;
      }

      // The new name is written straight into the private field named originalName on the runtime
      // type, so no setter logic runs.
      dtm.GetType().GetField(
        "originalName",
        BindingFlags.Instance | BindingFlags.SetField | BindingFlags.NonPublic).SetValue(dtm, newOriginalName);
    }

    internal static void UpdateProgIdOfDtm(this IProjectNode node, string oldProgId, string newProgId)
    {
      // Walks the tree depth first, checking the node itself before its children; nodes of any
      // type are descended into.
      if (node.GetNodeType() == NodeType.DeviceTypeManager)
      {
        UpgradeDtm(node, oldProgId, newProgId);
      }

      if (node.Children == null)
      {
        return;
      }

      foreach (IProjectNode child in node.Children)
      {
        UpdateProgIdOfDtm(child, oldProgId, newProgId);
      }
    }

    private static void UpgradeDtm(IProjectNode dtm, string oldProgId, string newProgId)
    {
      // Only DTMs whose ProgId equals oldProgId exactly are changed. The property is set through
      // reflection, and any failure is logged and swallowed so the walk continues.
      if (dtm.ProgId != oldProgId)
      {
        return;
      }

      try
      {
        dtm.GetType().GetProperty("ProgId").SetValue(dtm, newProgId, null);
      }
      catch (Exception e)
      {
        DebugLogger.WriteError(e);
      }
    }
  }
}
