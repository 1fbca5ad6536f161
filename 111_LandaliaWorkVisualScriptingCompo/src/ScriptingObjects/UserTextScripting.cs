/*
 * Gives scripts access to a device controller's user texts and resource lists. Export and Import
 * run a UserTextExporter or UserTextImporter against the wrapped controller. Their string
 * overloads turn culture names into CultureInfo through CultureInfo.GetCultureInfo. Per-entry
 * trace logging is attached only when trace output is enabled. Each resource list property maps to
 * a predefined list name and returns a new ScriptingResourceList wrapper on every access.
 */
using System.Globalization;
using Landalia.Logging;
using Landalia.WorkVisual.Scripting;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.UserTexts;
using BelneVel.CoreUtil.DependencyInjection;

namespace Landalia.WorkVisual.ScriptingComponent.ScriptingObjects
{
   public class UserTextScripting : ScriptingObject, IUserTextScripting
   {
      private readonly ILogger logger = LoggerFactory.GetLogger<UserTextScripting>();

      public UserTextScripting(IContainer container, IDeviceController deviceController) : base(container, deviceController)
      {
      }

      public void Export(string filePath, string cultureInfo)
      {
         // A culture name such as "de-DE" is resolved here; an unknown name makes GetCultureInfo
         // throw CultureNotFoundException before any export work starts.
         Export(filePath, CultureInfo.GetCultureInfo(cultureInfo));
      }

      public void Export(string filePath, CultureInfo cultureInfo)
      {
         logger.Debug("Started user texts export for language " + cultureInfo.EnglishName + " into file " + filePath + ".");
         var exporter = new UserTextExporter((IDeviceController) OriginalObject);
         if (logger.IsTraceEnabled)
         {
            // The handler is attached only when tracing is on, so no per-entry messages are built
            // otherwise.
            exporter.EntryExported += (s, e) => logger.Trace("Exported " + e.Key + " = " + e.Value + ".");
         }
         exporter.Export(filePath, cultureInfo);
         logger.Debug("User texts export finished successful.");
      }

      public void Import(string filePath, CultureInfo cultureInfo)
      {
         // By default, existing entries are not deleted before importing.
         Import(filePath, cultureInfo, false);
      }

      public void Import(string filePath, CultureInfo cultureInfo, bool deleteExisting)
      {
         logger.Debug("Started user text import for language " + cultureInfo.EnglishName + " from file " + filePath + ".");
         // The using block disposes the importer after the import, also when Import throws.
         using (var importer = new UserTextImporter((IDeviceController) OriginalObject))
         {
            // Set before Import so the flag applies to this run.
            importer.DeleteExistingEntries = deleteExisting;
            if (logger.IsTraceEnabled)
            {
               importer.EntryImported += (s, e) => logger.Trace("Imported " + e.Key + " = " + e.Value + ".");
            }
            // Duplicate keys are always warned about, whatever the trace setting.
            importer.DuplicateEntry += (s, e) => logger.Warn("The import file contains a duplicate entry: " + e.Key);
            importer.Import(filePath, cultureInfo);
         }
         logger.Debug("User texts import finished successful.");
      }

      public void Import(string filePath, string cultureInfo)
      {
         Import(filePath, CultureInfo.GetCultureInfo(cultureInfo));
      }

      public void Import(string filePath, string cultureInfo, bool deleteExisting)
      {
         Import(filePath, CultureInfo.GetCultureInfo(cultureInfo), deleteExisting);
      }

      public IScriptingResourceList AnalogInputs
      {
         get { return GetResourceList(PredefinedResourceList.AnalogInputs); }
      }

      public IScriptingResourceList AnalogOutputs
      {
         get { return GetResourceList(PredefinedResourceList.AnalogOutputs); }
      }

      public IScriptingResourceList Inputs
      {
         get { return GetResourceList(PredefinedResourceList.DigitalInputs); }
      }

      public IScriptingResourceList Outputs
      {
         get { return GetResourceList(PredefinedResourceList.DigitalOutputs); }
      }

      public IScriptingResourceList Timers
      {
         get { return GetResourceList(PredefinedResourceList.Timers); }
      }

      public IScriptingResourceList Counters
      {
         get { return GetResourceList(PredefinedResourceList.Counters); }
      }

      public IScriptingResourceList CycFlags
      {
         // The property name differs from the list it reads: CycFlags returns the CyclicFlags
         // list.
         get { return GetResourceList(PredefinedResourceList.CyclicFlags); }
      }

      public IScriptingResourceList Flags
      {
         get { return GetResourceList(PredefinedResourceList.Flags); }
      }

      protected IDeviceController DeviceController
      {
         get { return (IDeviceController) OriginalObject; }
      }

      public IScriptingResourceList GetResourceList(string name)
      {
         // Any resource list name is accepted and passed straight to the controller's Resources
         // indexer.
         var resourceListDescription = DeviceController.Resources[name];
         return new ScriptingResourceList(Container, resourceListDescription);
      }

      protected IScriptingResourceList GetResourceList(PredefinedResourceList resourceList)
      {
         // The enum member's name is the lookup key, so the Inputs property asks for the list
         // "DigitalInputs".
         return new ScriptingResourceList(Container, DeviceController.Resources[resourceList.ToString()]);
      }
   }
}
