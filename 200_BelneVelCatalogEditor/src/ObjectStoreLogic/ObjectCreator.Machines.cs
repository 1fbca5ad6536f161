using System;
using System.Drawing;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.CatalogEditor.Properties;
using BelneVel.BrisaLio;
using BelneVel.CoreUtil.Logging;
using BelneVel.MadaConfiguration.Atomizers;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Model;
using BelneVel.MadaConfiguration.Parameters;
using BelneVel.MadaConfiguration.Parsing;
using BelneVel.MadaConfiguration.Tracing;

namespace BelneVel.CatalogEditor.ObjectStoreLogic
{
    /// <summary>
    /// Creation of physical objects and of kinematic machines from machine data (MADA) templates.
    /// </summary>
    public partial class ObjectCreator
    {
        /// <summary>
        /// Controller version the machine data templates of the editor are written for (KRC4, V8.2).
        /// </summary>
        private static readonly Version TemplateKrcVersion = new Version(8, 2, 0);

        public void CreatePhysicalObject(IDomainObject root)
        {
            if (root is IDomainCatalog)
            {
                CreateObjectInCatalog<IPhysicalObject>(Resources.TxtNewPhysicalObject);
                return;
            }

            if (root is IDomainCatalogFolder)
            {
                CreateObjectInFolder<IPhysicalObject>(root, Resources.TxtNewPhysicalObject);
            }
        }

        /// <summary>
        /// Creates a kinematic machine named <paramref name="machineName"/> in the catalog or folder
        /// <paramref name="root"/> and imports the machine data of the template folder
        /// <paramref name="madaPath"/> into it; the context tells the import the machine's kinematic
        /// type (and number). The whole creation is one transaction: a template that cannot be read
        /// leaves nothing behind.
        /// </summary>
        private void CreateKinematicMachine(IDomainObject root, string madaPath, ContextInfo context, string machineName, Image image)
        {
            var inTransaction = objectStore.CurrentTransactionDomain.StartTransactionIf("Create KinematicMachine");

            try
            {
                var kinematicMachine = (IKinematicMachine)manager.CreateDomainObject(typeof(IKinematicMachine), machineName);
                kinematicMachine.DisplayName = machineName;
                DefaultImageAttribute.SetValue(kinematicMachine, (object)image ?? Resources.TreeKinematicMachine);

                var environmentContext = new ParsingEnvironmentContext("KRC", TemplateKrcVersion, EnvironmentInfo.KRC2011, "ExternalKinematic");
                var loader = ExternalKinematicFileLoader.Load(madaPath, environmentContext, MadaLogger.GetInstance());
                var parametersFactory = new ParametersFactory(PropertiesAccessorFactory.GetInstance(objectStore), AccessRightsManager);
                var atomizer = new MadaAtomizerFactory(
                    environmentContext,
                    loader,
                    parametersFactory,
                    new ObjectStoreConnector(objectStore),
                    null,
                    ServiceProvider,
                    null).GetAtomizer(kinematicMachine);

                atomizer.ImportMada(context);

                // As for machines of the catalog generator: a machine of the catalog carries no
                // requirement on the controller's intermediate circuit or ballast resistor.
                RemoveIntermediateCircuitVoltage(kinematicMachine);
                RemoveRequiredBallastResistorPack(kinematicMachine);

                AddObjectToCatalogOrFolder(root, kinematicMachine);

                objectStore.CurrentTransactionDomain.CommitTransaction(inTransaction);
            }
            catch (Exception ex)
            {
                MessageLogger.WriteError("General", "TxtErrorCreatingObject", "BelneVel.CatalogEditorElementEditor.CommonResources", new object[] { });
                DebugLogger.WriteError(ex);
                objectStore.CurrentTransactionDomain.RollbackTransaction(inTransaction);
            }
        }
    }
}
