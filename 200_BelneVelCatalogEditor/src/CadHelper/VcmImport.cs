using System.Windows.Forms;
using Syritia.Atom.VcmBridge;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using JetBrains.Annotations;
using BelneVel.Atoms.Controllers;
using BelneVel.Atoms.Devices;
using BelneVel.Atoms.ExternalKinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.Overall;
using BelneVel.AtomsServices.Controller;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Utilities;
using BelneVel.AtomsServices.Validation;
using BelneVel.Common.CatalogEditor;
using BelneVel.Common.ExternalKinematic;
using BelneVel.Common.Machine;
using Syritia.Core;
using BelneVel.AtomsErrorHandling;
using BelneVel.MadaConfiguration;
using BelneVel.MadaConfiguration.WorkVisual;
using BelneVel.CatalogEditor.Gui;
using BelneVel.AtomsServices.DeviceControllerServices;

namespace BelneVel.CatalogEditor.CadHelper
{
    public static class VcmImport
    {
        /// <summary>
        /// Prefix that marks local-component entries coming from the VCM bridge. Compare against it
        /// as an exact string, because the text contains a space and a colon.
        /// </summary>
        public const string EcatPrefix = "ecat:Local Components";
    }
}
