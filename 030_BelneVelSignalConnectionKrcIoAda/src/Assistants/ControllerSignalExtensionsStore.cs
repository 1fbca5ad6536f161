/*
 * Persists per-provider signal metadata in the object store, under the signal group of the active
 * device controller. This metadata is the input/output direction of each signal, named sets of
 * flagged signals, and the provider version. All data sits in a properties tree:
 * SignalGroups[provider] holds PropertiesRoot, which holds a "SignalsStore" node, which holds a
 * "Directions" node. Save methods create any missing part of the tree inside a transaction and
 * roll back and rethrow on failure. Load methods never create nodes and return empty results or
 * null when a level is missing. Every public method does nothing, or returns an empty or null
 * result, when no device controller is active.
 */
namespace BelneVel.SignalConnection.KrcIoAdapter.Assistants
{
   using System;
   using System.Collections.Generic;
   using System.Linq;

   using global::Syritia.ObjectStore;
   using global::Syritia.SignalConnection;
   using global::BelneVel.Atoms;
   using global::BelneVel.Atoms.Device;
   using global::BelneVel.AtomsServices;
   using global::BelneVel.SignalConnection.Common;

   public class ControllerSignalExtensionsStore : ISignalExtensionsStore
   {
      private const string propertiesRootNodeName = "PropertiesRoot";
      private const string signalsStoreNodeName = "SignalsStore";
      private const string directionsNodeName = "Directions";

      private readonly IDeviceControllerContext deviceControllerContext;

      private readonly IObjectStore objectStore;

      public ControllerSignalExtensionsStore(IDeviceControllerContext deviceControllerContext, IObjectStore objectStore)
      {
         if (deviceControllerContext == null)
         {
            throw new ArgumentNullException(nameof(deviceControllerContext));
         }

         if (objectStore == null)
         {
            throw new ArgumentNullException(nameof(objectStore));
         }

         this.deviceControllerContext = deviceControllerContext;
         this.objectStore = objectStore;
      }

      public void SaveDirections(string providerName, IDictionary<string, IOType> signalDirections)
      {
         if (this.deviceControllerContext.ActiveDeviceController == null)
         {
            return;
         }

         // The flag returned here is handed to the matching commit or rollback call, so both act
         // on the transaction decision made at this point.
         bool commitTransaction = this.objectStore.CurrentTransactionDomain.StartTransactionIf("SaveSignalDirections");
         try
         {
            IPropertiesNode directions = this.GetOrCreateNode(true, providerName, signalsStoreNodeName, directionsNodeName);
            // Old entries are dropped first, so the stored directions are replaced by the given
            // map rather than merged with it.
            directions.Properties.Clear();

            // Signals are grouped by direction and one property is written per IOType value, named
            // by its ToString text and holding the signal names as an array. For example, three
            // signals where two share one IOType and the third has another give two properties,
            // holding arrays of length 2 and 1.
            IEnumerable<IGrouping<IOType, KeyValuePair<string, IOType>>> directionsGroupedByIOType =
               from p in signalDirections group p by p.Value;
            foreach (IGrouping<IOType, KeyValuePair<string, IOType>> directionGroup in directionsGroupedByIOType)
            {
               IPropertyDescription propertyDescription = this.objectStore.CreateDomainObject<IPropertyDescription>(
                  directionGroup.Key.ToString());
               propertyDescription.Value = (from p in directionGroup select p.Key).ToArray();
               directions.Properties.Add(propertyDescription);
            }

            this.objectStore.CurrentTransactionDomain.CommitTransaction(commitTransaction);
         }
         catch (Exception)
         {
            this.objectStore.CurrentTransactionDomain.RollbackTransaction(commitTransaction);
            throw;
         }
      }

      public IDictionary<string, IOType> LoadDirections(string providerName)
      {
         var result = new Dictionary<string, IOType>();
         if (this.deviceControllerContext.ActiveDeviceController == null)
         {
            return result;
         }

         IPropertiesNode directions = this.GetOrCreateNode(false, providerName, signalsStoreNodeName, directionsNodeName);
         if (directions != null)
         {
            foreach (IPropertyDescription propertyDescription in directions.Properties)
            {
               // The property name is parsed back into the enum, mirroring the ToString naming
               // used when saving; a name that is not an IOType member makes Enum.Parse throw.
               var ioType = (IOType)Enum.Parse(typeof(IOType), propertyDescription.DefaultName());

               foreach (string signalName in (IEnumerable<string>)propertyDescription.Value)
               {
                  // Indexer assignment means that a signal name listed under two direction
                  // properties ends up with the direction of the later property.
                  result[signalName] = ioType;
               }
            }
         }

         return result;
      }

      public void SaveFlaggedSignals(string providerName, string flagName, IEnumerable<string> signalFullNames)
      {
         if (signalFullNames == null)
         {
            throw new ArgumentNullException(nameof(signalFullNames));
         }

         if (this.deviceControllerContext.ActiveDeviceController == null)
         {
            return;
         }

         bool commitTransaction = this.objectStore.CurrentTransactionDomain.StartTransactionIf("SaveFlaggedSignals");
         try
         {
            // Flag properties sit directly on the SignalsStore node, next to its Directions child
            // node, not inside it.
            IPropertiesNode propertyStore = this.GetOrCreateNode(true, providerName, signalsStoreNodeName);

            if (propertyStore.Properties.Contains(flagName))
            {
               // The whole stored set is replaced with a snapshot array of the given names;
               // nothing is appended.
               propertyStore.Properties[flagName].Value = signalFullNames.ToArray();
            }
            else
            {
               IPropertyDescription propertyDescription = this.objectStore.CreateDomainObject<IPropertyDescription>(flagName);
               propertyDescription.Value = signalFullNames.ToArray();
               propertyStore.Properties.Add(propertyDescription);
            }

            this.objectStore.CurrentTransactionDomain.CommitTransaction(commitTransaction);
         }
         catch (Exception)
         {
            this.objectStore.CurrentTransactionDomain.RollbackTransaction(commitTransaction);
            throw;
         }
      }

      public ICollection<string> LoadFlaggedSignals(string providerName, string flagName)
      {
         // A HashSet is used so that duplicate names in the stored array come back once.
         var result = new HashSet<string>();
         if (this.deviceControllerContext.ActiveDeviceController == null)
         {
            return result;
         }

         IPropertiesNode signalsGroupNode = this.GetOrCreateNode(false, providerName, signalsStoreNodeName);

         if (signalsGroupNode != null && signalsGroupNode.Properties.Contains(flagName))
         {
            foreach (string fullName in (IEnumerable<string>)signalsGroupNode.Properties[flagName].Value)
            {
               result.Add(fullName);
            }
         }

         return result;
      }

      public void SaveProviderVersion(string providerName, Version version)
      {
         if (version == null)
         {
            throw new ArgumentNullException(nameof(version));
         }

         if (this.deviceControllerContext.ActiveDeviceController == null)
         {
            return;
         }

         bool commitTransaction = this.objectStore.CurrentTransactionDomain.StartTransactionIf("SaveVersion");
         try
         {
            // Calling with no path segments returns the PropertiesRoot node itself, so the version
            // sits at the top of the provider's tree.
            IPropertiesNode propertyStore = this.GetOrCreateNode(true, providerName);

            if (propertyStore.Properties.Contains("Version"))
            {
               // The version is stored as text; GetProviderVersion rebuilds it with the
               // Version(string) constructor, so "1.2.3" round-trips to Version 1.2.3.
               propertyStore.Properties["Version"].Value = version.ToString();
            }
            else
            {
               IPropertyDescription propertyDescription = this.objectStore.CreateDomainObject<IPropertyDescription>("Version");
               propertyDescription.Value = version.ToString();
               propertyStore.Properties.Add(propertyDescription);
            }

            this.objectStore.CurrentTransactionDomain.CommitTransaction(commitTransaction);
         }
         catch (Exception)
         {
            this.objectStore.CurrentTransactionDomain.RollbackTransaction(commitTransaction);
            throw;
         }
      }

      public Version GetProviderVersion(string providerName)
      {
         if (this.deviceControllerContext.ActiveDeviceController == null)
         {
            return null;
         }

         IPropertiesNode propertyStore = this.GetOrCreateNode(false, providerName);
         if (propertyStore != null && propertyStore.Properties.Contains("Version"))
         {
            return new Version((string)propertyStore.Properties["Version"].Value);
         }

         return null;
      }

      /// <summary>
      /// Walks or builds the path group → PropertiesRoot → each segment of name in order. With
      /// create false it returns null at the first missing level. With create true it adds each
      /// missing level, so (true, "P", "SignalsStore", "Directions") on an empty controller creates
      /// all four nodes. ActiveDeviceController must be non-null; every caller checks this first.
      /// </summary>
      private IPropertiesNode GetOrCreateNode(bool create, string providerName, params string[] name)
      {
         ISignalsGroup signalsGroup;
         if (this.deviceControllerContext.ActiveDeviceController.SignalGroups.Contains(providerName))
         {
            signalsGroup = this.deviceControllerContext.ActiveDeviceController.SignalGroups[providerName];
         }
         else
         {
            if (!create)
            {
               return null;
            }

            signalsGroup = this.objectStore.CreateDomainObject<ISignalsGroup>(providerName);
            this.deviceControllerContext.ActiveDeviceController.SignalGroups.Add(signalsGroup);
         }

         IPropertiesNode result;
         if (signalsGroup.PropertiesRoot != null)
         {
            result = signalsGroup.PropertiesRoot;
         }
         else
         {
            if (!create)
            {
               return null;
            }

            result = this.objectStore.CreateDomainObject<IPropertiesNode>(propertiesRootNodeName);
            signalsGroup.Add(result);
         }

         foreach (string singlePartName in name)
         {
            if (result.Nodes.Contains(singlePartName))
            {
               result = result.Nodes[singlePartName];
            }
            else if (create)
            {
               // Nodes.Add returns the node it added, which becomes the parent for the next path
               // segment.
               result = result.Nodes.Add(this.objectStore.CreateDomainObject<IPropertiesNode>(singlePartName));
            }
            else
            {
               return null;
            }
         }

         return result;
      }
   }
}
