/*
 * Keeps a two-level table, module name to key to domain object, built from the local device
 * controller's resource lists, and reads and writes each object's default description as a user
 * text. The table is rebuilt when the solution opens or closes and when an object store change
 * includes a resource list element, and every rebuild raises ConfigChanged. With no local device
 * controller the table is null: reads return a "not supported" resource string, and writes log a
 * critical message and return false. A changed text marks the solution dirty, and RefreshConfDB
 * rebuilds the table and then saves if the solution is dirty.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using JetBrains.Annotations;
using BelneVel.KRCModel.Language;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServicesInterfaces;

namespace BelneVel.Technology
{
   public class WorkVisualUserText : IUserText
   {
      /// <summary>
      /// Null while no local device controller exists. All keys built here are lower case, which is
      /// why lookups lower-case the caller's module and key first.
      /// </summary>
      private Dictionary<string, Dictionary<string, INamedDomainObject>> symbolTableEntries;

      private readonly IAtomsServices atomsServices;

      private readonly IMessageLogs2 messageLogs;

      public WorkVisualUserText([NotNull] IAtomsServices atomsServices, [NotNull] IMessageLogs2 messageLogs)
      {
         this.atomsServices = atomsServices ?? throw new ArgumentNullException(nameof(atomsServices));
         this.messageLogs = messageLogs ?? throw new ArgumentNullException(nameof(messageLogs));
         // Opening and closing share one handler, because both cases simply rebuild from whatever
         // controller is current.
         atomsServices.ObjectStore.Solution.SolutionOpened += OnProjectStateChanged;
         atomsServices.ObjectStore.Solution.SolutionClosed += OnProjectStateChanged;
         this.atomsServices.ObjectStore.ObjectStoreChanged += OnObjectStoreChanged;
         // Any ConfigChanged raised by this first build has no subscribers yet, since none can
         // attach before the constructor returns.
         UpdateSymbolTableEntries();
      }

      /// <summary>
      /// Returns a composite format whose {0} takes an element's TargetIndex, so "Digital inputs"
      /// with index 5 gives key "in_5". The exception is not reached from the rebuild, because it
      /// only calls this after GetModule accepted the same display name.
      /// </summary>
      private string GetKeyPattern(string displayName)
      {
         switch (displayName)
         {
            case "Timers":
               return "timertext{0}";
            case "Counters":
               return "countertext{0}";
            case "Analog inputs":
               return "anin_{0}";
            case "Analog outputs":
               return "anout_{0}";
            case "Digital inputs":
               return "in_{0}";
            case "Digital outputs":
               return "out_{0}";
            case "Flags":
               return "flagtext{0}";
            case "Cyclic flags":
               return "noticetext{0}";
            case "Binary inputs":
               return "binin_{0}";
            case "Binary outputs":
               return "binout_{0}";
            case "Process parameters":
               return "vkrcprocparam_{0}";
            default:
               throw new ArgumentException(nameof(displayName));
         }
      }

      /// <summary>
      /// The six analog, binary and digital lists all share module "io" and are told apart only by
      /// their key prefix. An empty result makes the rebuild skip that resource list.
      /// </summary>
      private string GetModule(string displayName)
      {
         switch (displayName)
         {
            case "Timers":
               return "timer";
            case "Counters":
               return "counter";
            case "Analog inputs":
            case "Binary inputs":
            case "Analog outputs":
            case "Digital inputs":
            case "Binary outputs":
            case "Digital outputs":
               return "io";
            case "Flags":
               return "flag";
            case "Cyclic flags":
               return "notice";
            case "Process parameters":
               return "vkrcprocparam";
            default:
               return string.Empty;
         }
      }

      private void OnObjectStoreChanged(object sender, ObjectStoreChangeEventArgs e)
      {
         // Rebuilds only when the change touches the device resource lists; other object store
         // edits leave the table as it is.
         if (this.Update(e.ChangedDomainObjects))
         {
            UpdateSymbolTableEntries();
         }
      }

      private void OnProjectStateChanged(object sender, EventArgs e)
      {
         UpdateSymbolTableEntries();
      }

      /// <summary>
      /// Update only in case of device changes
      /// </summary>
      /// <param name="objects">Objects from an object store update event</param>
      /// <returns>If the config was changed</returns>
      private bool Update(ICollection<IDomainObject> objects)
      {
         // Stops at the first resource list element found, since one is enough to require a
         // rebuild.
         foreach (IDomainObject o in objects)
         {
            if (o is IResourceListElement)
            {
               // device list changed
               return true;
            }
         }

         return false;
      }

      private void UpdateSymbolTableEntries()
      {
         IDeviceController deviceController = this.atomsServices.LocalDeviceController;
         if (deviceController == null)
         {
            this.symbolTableEntries?.Clear();
            this.symbolTableEntries = null;
            this.FireConfigChanged();
            return;
         }

         Dictionary<string, Dictionary<string, INamedDomainObject>> table = new Dictionary<string, Dictionary<string, INamedDomainObject>>();

         foreach (IResourceListDescription rld in deviceController.Resources)
         {
            string module = this.GetModule(rld.DisplayName);
            if (string.IsNullOrEmpty(module))
            {
               continue;
            }

            // Several resource lists can map to "io", so the inner dictionary is created once and
            // then shared by all of them.
            if (!table.ContainsKey(module))
            {
               table.Add(module, new Dictionary<string, INamedDomainObject>());
            }

            string keyPattern = this.GetKeyPattern(rld.DisplayName);

            foreach (IResourceListElement rle in rld.Items)
            {
               // Dictionary.Add throws on a duplicate key, which happens if one module gets two
               // elements that format to the same key.
               table[module].Add(
                  string.Format(
                     keyPattern,
                     rle.TargetIndex),
                  rle);
            }
         }

         // The new table is swapped in only after it is complete, so lookups never see a
         // half-built table.
         this.symbolTableEntries = table;
         this.FireConfigChanged();
      }

      public event ConfigChangedEventHandler ConfigChanged;

      public string GetConfigString(string module, string key)
      {
         return this.GetConfigString(false, module, key);
      }

      /// <summary>
      /// When ignorUnkownKey is true, an unknown module or key yields an empty string instead of an
      /// ArgumentException.
      /// </summary>
      public string GetConfigString(bool ignorUnkownKey, string module, string key)
      {
         if (this.symbolTableEntries == null)
         {
            return Properties.Resources.UserTextsNotSupported;
         }

         module = module.ToLowerInvariant();
         key = key.ToLowerInvariant();

         if (this.symbolTableEntries.ContainsKey(module)
         && this.symbolTableEntries[module].ContainsKey(key))
         {
            // Returns an empty string when the object has no description for the current UI
            // culture.
            return DefaultDescriptionAttribute.GetValue(this.symbolTableEntries[module][key], CultureInfo.CurrentUICulture) ?? string.Empty;
         }

         if (!ignorUnkownKey)
         {
            throw new ArgumentException("UserText \"" + key + "\" not found in module \"" + module + "\"!");
         }

         return string.Empty;
      }

      public bool SetConfigString(string text, string module, string key)
      {
         if (this.symbolTableEntries == null)
         {
            this.messageLogs.GetMessageLog("AllMessages").LocalizableMessage("UserTextsNotSupportedMessage@BelneVel.Technology", MessageSeverity.Critical);
            return false;
         }

         module = module.ToLowerInvariant();
         key = key.ToLowerInvariant();

         if (this.symbolTableEntries.ContainsKey(module)
         && this.symbolTableEntries[module].ContainsKey(key))
         {
            INamedDomainObject d = this.symbolTableEntries[module][key];
            // Writes only when the text differs, so setting the same text neither dirties the
            // solution nor raises ConfigChanged.
            if (DefaultDescriptionAttribute.GetValue(d, CultureInfo.CurrentUICulture) != text)
            {
               DefaultDescriptionAttribute.SetValue(d, text, CultureInfo.CurrentUICulture);
               this.atomsServices.ObjectStore.Solution.IsDirty = true;
               this.FireConfigChanged();
            }
         }
         else
         {
            // An unknown module or key is reported only through the false result; unlike the
            // null-table case, nothing is logged.
            return false;
         }

         // Also returns true when the key exists but the text was already equal.
         return true;
      }

      private void FireConfigChanged()
      {
         this.ConfigChanged?.Invoke(this, EventArgs.Empty);
      }

      private void SaveObjectStoreIfChanged()
      {
         if (this.atomsServices.ObjectStore.Solution.IsDirty)
         {
            this.atomsServices.ObjectStore.Solution.Save();
         }
      }

      public bool RefreshConfDB()
      {
         this.UpdateSymbolTableEntries();
         this.SaveObjectStoreIfChanged();
         // Returns true whether or not a save took place.
         return true;
      }
   }
}
