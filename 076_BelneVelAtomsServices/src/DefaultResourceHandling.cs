/*
 * Runs an AddResourceListCommand for one kind of predefined resource list on a controller. When a
 * list comes back, it pads that list with numbered elements up to its maximum count. Controllers
 * whose type starts with "V" get display name patterns, larger digital IO lists and three list
 * kinds that other controllers skip: binary inputs, binary outputs and process parameters. Each
 * Fix method sets a target name pattern, an optional display pattern, a maximum count, a last
 * predefined index and a display name. AddResourceList passes these to the command, and
 * FillResourceList names the padding elements after the list kind.
 */
using System;

using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;

using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;

namespace BelneVel.AtomsServices
{
  internal static class DefaultResourceHandling
  {
    internal static void FixResourceList(IObjectStore objectStore, IDeviceController deviceController, IDomainObjectList<IResourceListDescription> controllerResources, PredefinedResourceList predefinedResourceList)
    {
      // A null ControllerType counts as not starting with "V"; the check is case-sensitive and
      // uses the current culture.
      var isVW = (deviceController.ControllerType ?? string.Empty).StartsWith("V");
      IResourceListDescription addedResourceListDescription;
      switch (predefinedResourceList)
      {
        case PredefinedResourceList.TimerResourceList:
          addedResourceListDescription = FixTimers(objectStore, controllerResources, isVW);
          break;
        case PredefinedResourceList.CounterResourceList:
          addedResourceListDescription = FixCounters(objectStore, controllerResources, isVW);
          break;
        case PredefinedResourceList.FlagResourceList:
          addedResourceListDescription = FixFlags(objectStore, controllerResources, isVW);
          break;
        case PredefinedResourceList.CycFlagResourceList:
          addedResourceListDescription = FixCycFlags(objectStore, controllerResources, isVW);
          break;
        case PredefinedResourceList.AnInResourceList:
          addedResourceListDescription = FixAnIn(objectStore, controllerResources, isVW);
          break;
        case PredefinedResourceList.AnOutResourceList:
          addedResourceListDescription = FixAnOut(objectStore, controllerResources, isVW);
          break;
        case PredefinedResourceList.DigitalInputResourceList:
          addedResourceListDescription = FixDigitalInputs(objectStore, controllerResources, isVW);
          break;
        case PredefinedResourceList.DigitalOutputResourceList:
          addedResourceListDescription = FixDigitalOutputs(objectStore, controllerResources, isVW);
          break;
        case PredefinedResourceList.BinaryInputResourceList:
          addedResourceListDescription = FixBinaryInputs(objectStore, controllerResources, isVW);
          break;
        case PredefinedResourceList.BinaryOutputResourceList:
          addedResourceListDescription = FixBinaryOutputs(objectStore, controllerResources, isVW);
          break;
        case PredefinedResourceList.ProcessParameterResourceList:
          addedResourceListDescription = FixProcessParameters(objectStore, controllerResources, isVW);
          break;
        default:
          // An enum value with no case here, such as an integer cast to the enum, throws instead
          // of being ignored.
          throw new ArgumentOutOfRangeException(nameof(predefinedResourceList), predefinedResourceList, null);
      }

      // A null result, as for the kinds skipped on non-"V" controllers, means nothing is filled.
      if (addedResourceListDescription != null)
      {
        FillResourceList(objectStore, addedResourceListDescription, predefinedResourceList.ToString());
      }
    }

    private static IResourceListDescription AddResourceList(IObjectStore objectStore,
      IDomainObjectList<IResourceListDescription> resourceListDescriptions, PredefinedResourceList resourceList,
      string targetNamePattern, string displayNamePattern, int maxCount, int lastIndexOfPredefined, string displayName)
    {
      // The command gets the enum name of the list kind as its name and the other settings through
      // its properties; its ResourceList after Execute becomes the return value.
      var commandExecutor = new AddResourceListCommand(objectStore, resourceListDescriptions, resourceList.ToString())
      {
        DisplayNamePattern = displayNamePattern,
        TargetNamePattern = targetNamePattern,
        DisplayName = displayName,
        MaxCount = maxCount,
        LastIndexOfPredefined = lastIndexOfPredefined
      };
      commandExecutor.Execute();
      return commandExecutor.ResourceList;
    }

    private static void FillResourceList(IObjectStore objectStore,
      IResourceListDescription resourceListDescription, string resourceList)
    {
      // Numbering continues after the existing items. With 2 items and MaxCount 5, elements named
      // TimerResourceList3 to TimerResourceList5 are added with TargetIndex 3, 4 and 5. A list
      // already at or above MaxCount gets nothing.
      var resourceListItems = resourceListDescription.Items;
      var currentIndex = resourceListItems.Count;
      while (currentIndex < resourceListDescription.MaxCount)
      {
        // The index is incremented inside the name, so the name suffix and TargetIndex share the
        // same 1-based value.
        var element = objectStore.CreateDomainObject<IResourceListElement>(string.Format("{0}{1}", resourceList, ++currentIndex));
        // Padding elements cannot be moved but can be deleted.
        element.Movable = false;
        element.Deletable = true;
        element.TargetIndex = currentIndex;
        resourceListItems.Add(element);
      }
    }

    private static IResourceListDescription FixAnIn(IObjectStore objectStore,
      IDomainObjectList<IResourceListDescription> resourceListDescriptions, bool isVw)
    {
      // Only "V" controllers get a display pattern and the others pass null; both allow 32 analog
      // inputs, with a last predefined index of 0.
      return AddResourceList(objectStore, resourceListDescriptions, PredefinedResourceList.AnInResourceList, "$ANIN[%n%]",
        isVw ? "ANAIN%n%" : null, 32, 0, "Analog inputs");
    }

    private static IResourceListDescription FixAnOut(IObjectStore objectStore,
      IDomainObjectList<IResourceListDescription> resourceListDescriptions, bool isVw)
    {
      // The same shape as analog inputs: 32 entries, a display pattern only for "V" controllers,
      // and a last predefined index of 0.
      return AddResourceList(objectStore, resourceListDescriptions, PredefinedResourceList.AnOutResourceList, "$ANOUT[%n%]",
        isVw ? "ANA%n%" : null, 32, 0, "Analog outputs");
    }

    private static IResourceListDescription FixBinaryInputs(IObjectStore objectStore,
      IDomainObjectList<IResourceListDescription> resourceListDescriptions, bool isVw)
    {
      // Non-"V" controllers get no binary input list, and returning null makes FixResourceList
      // skip filling.
      if (!isVw)
      {
        return null;
      }
      // "V" controllers get 64 binary inputs with a last predefined index of 0.
      return AddResourceList(objectStore, resourceListDescriptions, PredefinedResourceList.BinaryInputResourceList, "$BIN_IN[%n%]",
        "BININ%n%", 64, 0, "Binary inputs");
    }

    private static IResourceListDescription FixBinaryOutputs(IObjectStore objectStore,
      IDomainObjectList<IResourceListDescription> resourceListDescriptions, bool isVw)
    {
      // As with binary inputs, only "V" controllers get this list, with 64 entries.
      if (!isVw)
      {
        return null;
      }
      return AddResourceList(objectStore, resourceListDescriptions, PredefinedResourceList.BinaryOutputResourceList, "$BIN_OUT[%n%]",
        "BIN%n%", 64, 0, "Binary outputs");
    }

    private static IResourceListDescription FixCounters(IObjectStore objectStore,
      IDomainObjectList<IResourceListDescription> resourceListDescriptions, bool isVw)
    {
      // 160 counters for every controller type, with a display pattern only for "V".
      return AddResourceList(objectStore, resourceListDescriptions, PredefinedResourceList.CounterResourceList, "$COUNT_I[%n%]",
        isVw ? "I%n%" : null, 160, 0, "Counters");
    }

    private static IResourceListDescription FixCycFlags(IObjectStore objectStore,
      IDomainObjectList<IResourceListDescription> resourceListDescriptions, bool isVw)
    {
      // 256 cyclic flags for every controller type.
      return AddResourceList(objectStore, resourceListDescriptions, PredefinedResourceList.CycFlagResourceList, "$CYC_FLAG[%n%]",
        isVw ? "M%n%" : null, 256, 0, "Cyclic flags");
    }

    private static IResourceListDescription FixDigitalInputs(IObjectStore objectStore,
      IDomainObjectList<IResourceListDescription> resourceListDescriptions, bool isVw)
    {
      // Digital inputs are sized by controller type, 8192 for "V" and 4096 otherwise, and they are
      // the one list that passes 2 as the last predefined index.
      return AddResourceList(objectStore, resourceListDescriptions, PredefinedResourceList.DigitalInputResourceList, "$IN[%n%]",
        isVw ? "E%n%" : null, isVw ? 8192 : 4096, 2, "Digital inputs");
    }

    private static IResourceListDescription FixDigitalOutputs(IObjectStore objectStore,
      IDomainObjectList<IResourceListDescription> resourceListDescriptions, bool isVw)
    {
      // Digital outputs use the same sizes as inputs but pass 0 as the last predefined index.
      return AddResourceList(objectStore, resourceListDescriptions, PredefinedResourceList.DigitalOutputResourceList, "$OUT[%n%]",
        isVw ? "A%n%" : null, isVw ? 8192 : 4096, 0, "Digital outputs");
    }

    private static IResourceListDescription FixFlags(IObjectStore objectStore,
      IDomainObjectList<IResourceListDescription> resourceListDescriptions, bool isVw)
    {
      // 999 flags for every controller type.
      return AddResourceList(objectStore, resourceListDescriptions, PredefinedResourceList.FlagResourceList, "$FLAG[%n%]",
        isVw ? "F%n%" : null, 999, 0, "Flags");
    }

    private static IResourceListDescription FixProcessParameters(IObjectStore objectStore,
      IDomainObjectList<IResourceListDescription> resourceListDescriptions, bool isVw)
    {
      // Process parameters exist only on "V" controllers; their target pattern, unlike the others,
      // has no leading '$'.
      if (!isVw)
      {
        return null;
      }
      return AddResourceList(objectStore, resourceListDescriptions, PredefinedResourceList.ProcessParameterResourceList,
        "PROCPAR[%n%]", "P%n%", 256, 0, "Process parameters");
    }

    private static IResourceListDescription FixTimers(IObjectStore objectStore,
      IDomainObjectList<IResourceListDescription> resourceListDescriptions, bool isVw)
    {
      // Timers allow 60 entries and pass 3 as the last predefined index.
      return AddResourceList(objectStore, resourceListDescriptions, PredefinedResourceList.TimerResourceList, "$TIMER[%n%]",
        isVw ? "T%n%" : null, 60, 3, "Timers");
    }
  }
}
