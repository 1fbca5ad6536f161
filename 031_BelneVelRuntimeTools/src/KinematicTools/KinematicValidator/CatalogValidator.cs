/*
 * Validates every kinematic machine found in a catalog. Machines are collected once at
 * construction. IsCatalogValid runs a KinematicValidator on each, counting passes and pooling the
 * failures' messages, and the getters report those results.
 */
using System.Collections.Generic;
using System.Linq;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.RuntimeTools.KinematicTools.Helper;

namespace BelneVel.RuntimeTools.KinematicTools.KinematicValidator
{
    public class CatalogValidator
    {
        private readonly List<IKinematicMachine> kinematicMachines;
        private readonly List<string> diagnose = new List<string>();
        /// <summary>
        /// The count and the messages accumulate across calls to IsCatalogValid, and both stay
        /// empty until it runs.
        /// </summary>
        private int validElements;

        public CatalogValidator(ICatalog catalog)
        {
            kinematicMachines = KinematicHelper.FindAllGuns(catalog);
        }

        public int GetNumberOfValidElements()
        {
            return validElements;
        }

        public string GetValidationErrors()
        {
            // Returns an empty string when there are no errors.
            return string.Join(", \r\n", diagnose.ToArray());
        }

        public bool IsCatalogValid()
        {
            foreach (var kinematicMachine in kinematicMachines)
            {
                var kinValidator = new global::BelneVel.RuntimeTools.KinematicTools.KinematicValidator.KinematicValidator(kinematicMachine);
                if (!kinValidator.IsServoGunValid())
                    diagnose.AddRange(kinValidator.GetDiagnosisList());
                else
                    validElements++;
            }

            // A catalog without machines counts as valid.
            return !diagnose.Any();
        }
    }
}
