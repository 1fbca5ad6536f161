/*
 * Extension helpers over a catalog's kinematic machines. FindAllGuns walks the catalog tree
 * depth-first and gathers every IKinematicMachine it meets, descending only into catalog folders.
 * GetDisplayNamesExceedingRange picks out names that are too long.
 */
using System.Collections.Generic;
using Syritia.Internal.ObjectStore.Model;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using BelneVel.Atoms.KinematicMachine;
using CatalogFolder = Syritia.ObjectStore.DomainObjects.IDomainCatalogFolder;

namespace BelneVel.RuntimeTools.KinematicTools.Helper
{
    public static class KinematicHelper
    {
        public static List<IKinematicMachine> FindAllGuns(this ICatalog catalog)
        {
            // A catalog that is not an IDomainObject yields an empty list rather than null.
            var catalogObject = catalog as IDomainObject;
            var unassignedServoGuns = new List<IKinematicMachine>();
            if (catalogObject != null)
            {
                FindAllKinematicsRecursiveInternal(catalogObject, unassignedServoGuns);
            }

            return unassignedServoGuns;
        }

        public static List<string> GetDisplayNamesExceedingRange(this List<IKinematicMachine> kinematicMachines)
        {
            var displayNames = new List<string>();
            foreach (IKinematicMachine kin in kinematicMachines)
            {
                // The test is strictly longer than 18: a 19-character name is reported, an
                // 18-character one is not.
                if (kin.DisplayName.Length > 18)
                    displayNames.Add(kin.DisplayName);
            }

            return displayNames;
        }

        private static void FindAllKinematicsRecursiveInternal(IDomainObject objectToAdd,
            List<IKinematicMachine> sgList)
        {
            foreach (var child in objectToAdd.Children())
            {
                var gun = child as IKinematicMachine;
                if (gun != null) sgList.Add(gun);
                // Only folders are descended into, so machines beneath any other kind of child are
                // not collected; a folder that is also a machine is both added and searched.
                if (child is CatalogFolder)
                    FindAllKinematicsRecursiveInternal(child, sgList);
            }
        }
    }
}
