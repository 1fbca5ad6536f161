/*
 * Holds one string constant and no other members.
 */
using System.Windows.Forms;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using JetBrains.Annotations;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.MadaConfiguration;
using BelneVel.MadaConfiguration.WorkVisual;
using BelneVel.CatalogEditor.Gui;
using BelneVel.AtomsServices.DeviceControllerServices;

namespace BelneVel.CatalogEditor.CadHelper
{
    public static class VcmImport
    {
        /// <summary>
        /// Being const, the value is compiled into each caller, so changing it needs those callers
        /// rebuilt.
        /// </summary>
        public const string EcatPrefix = "ecat:Local Components";
    }
}
