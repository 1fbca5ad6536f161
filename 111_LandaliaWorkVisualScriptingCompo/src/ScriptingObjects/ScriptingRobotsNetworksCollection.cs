/*
 * Exposes the cell's robots networks to scripts as an enumerable, indexable collection. The
 * underlying network list is fetched from the domain object service's cell on first use and
 * cached. Enumeration and both indexers wrap each network in a new ScriptingRobotsNetwork on every
 * access, so two reads of the same network give distinct wrapper objects. Create asks the domain
 * object service to build a network from the original device controllers behind the scripting
 * controllers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Syritia.ObjectStore.DomainObjects;
using JetBrains.Annotations;
using Landalia.WorkVisual.Scripting;
using Landalia.WorkVisual.Scripting.Extensions;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.DependencyInjection;

namespace Landalia.WorkVisual.ScriptingComponent.ScriptingObjects
{
   public class ScriptingRobotsNetworksCollection : IScriptingRobotsNetworksCollection
   {
      private readonly IContainer container;
      private readonly IDomainObjectService domainObjectService;
      /// <summary>
      /// Filled lazily by RobotsNetworks and not refreshed afterwards.
      /// </summary>
      private IDomainObjectList<IRobotsNetwork> robotNetworks;

      public ScriptingRobotsNetworksCollection([NotNull] IContainer container, IDomainObjectService domainObjectService)
      {
         if (container == null)
         {
            throw new ArgumentNullException("container");
         }
         this.container = container;
         this.domainObjectService = domainObjectService;
      }

      public IEnumerator<IScriptingRobotsNetwork> GetEnumerator()
      {
         foreach (var robotNetwork in RobotsNetworks)
         {
            yield return new ScriptingRobotsNetwork(container, domainObjectService, robotNetwork);
         }
      }

      IEnumerator IEnumerable.GetEnumerator()
      {
         return GetEnumerator();
      }

      public IScriptingRobotsNetwork this[int index]
      {
         get
         {
            // Only the upper bound is checked here: with three networks, index 3 or higher gives a
            // ScriptException rather than a list error.
            if (RobotsNetworks.Count <= index)
            {
               throw new ScriptException(string.Format("A robots network with index {0} does not exist", index));
            }
            return new ScriptingRobotsNetwork(container, domainObjectService, RobotsNetworks[index]);
         }
      }

      public IScriptingRobotsNetwork this[string name]
      {
         get
         {
            // Existence is tested against either the display name or the name before the list's
            // own string indexer is used to fetch the network.
            if (RobotsNetworks.FirstOrDefault(rn => rn.DisplayName == name || rn.Name == name) == null)
            {
               throw new ScriptException("A robots network with name " + name + " does not exist");
            }
            return new ScriptingRobotsNetwork(container, domainObjectService, RobotsNetworks[name]);
         }
      }

      public IScriptingRobotsNetwork Create()
      {
         // Binds to the params overload with a null name and an empty controller array.
         return Create(null);
      }

      public IScriptingRobotsNetwork Create(string name, params IScriptingController[] controllers)
      {
         // Each scripting controller is unwrapped to its original object and cast to
         // IDeviceController; a different object type fails with an InvalidCastException.
         var body = domainObjectService.CreateRobotsNetwork(name, controllers.Select(c => (IDeviceController) c.GetOriginalObject()).ToArray());
         return new ScriptingRobotsNetwork(container, domainObjectService, body);
      }

      internal IDomainObjectList<IRobotsNetwork> RobotsNetworks
      {
         get { return robotNetworks ?? (robotNetworks = domainObjectService.GetCell().RobotNetworks); }
      }
   }
}
