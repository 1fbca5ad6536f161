using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;

using Syritia.Fdt.Container;
using Syritia.UIFramework;

using JetBrains.Annotations;

using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.Dtms.Profinet.Interfaces;
using BelneVel.SignalConnection.ImportExportWizards.ProfinetImport;

namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration.Implementation
{
    /// <summary>
    /// Implementation with access to the fieldbus configuration.
    /// </summary>
    /// <seealso cref="FieldbusConfiguration.FieldbusConfiguration" />
    [ScriptExtension(typeof(Landalia.WorkVisual.Scripting.FieldbusConfiguration.Extensions), ExtensionName = "fieldbus")]
    [EmbeddedDocumentation("Landalia.WorkVisual.Scripting.FieldbusConfiguration.Documentation.*", Priority = 10000)]
    [ScriptExport(typeof(IFieldbusConfiguration))]
    public class FieldbusConfiguration : ScriptingObject, IFieldbusConfiguration
    {
        private readonly IContext activeControllerContext;
        private readonly ISyritiaFdtContainer syritiaFdtContainer;

        /// <summary>
        /// Initializes a new instance of the <see cref="FieldbusConfiguration"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="deviceController">The device controller.</param>
        /// <param name="uiFramework2">The ui framework 2.</param>
        /// <param name="syritiaFdtContainer">The syritia fdt container.</param>
        /// <exception cref="ArgumentNullException">
        /// uiFramework2
        /// or
        /// syritiaFdtContainer
        /// </exception>
        /// <exception cref="System.ArgumentNullException">uiFramework2</exception>
        /// <exception cref="System.ArgumentNullException">syritiaFdtContainer</exception>
        public FieldbusConfiguration(
            [NotNull] IContainer container,
            IDeviceController deviceController,
            [NotNull] IUIFramework2 uiFramework2,
            [NotNull] ISyritiaFdtContainer syritiaFdtContainer)
            : base(container, deviceController)
        {
            if (uiFramework2 == null)
            {
                throw new ArgumentNullException(nameof(uiFramework2));
            }

            if (syritiaFdtContainer == null)
            {
                throw new ArgumentNullException(nameof(syritiaFdtContainer));
            }

            this.syritiaFdtContainer = syritiaFdtContainer;
            // The active controller context is read once here, but its Value is checked on every
            // guarded call, so it follows later changes of the active controller.
            activeControllerContext = uiFramework2.GetContext("BelneVel.ActiveDeviceController");
        }

        /// <summary>
        /// Gets the communication DTMs.
        /// </summary>
        /// <returns>The list.</returns>
        public IList<IScriptingCommunicationDtm> GetCommunicationDtms()
        {
            // Only the active controller may enumerate the DTMs; other controllers get an
            // InvalidOperationException.
            CheckPrerequisites();

            return new List<IScriptingCommunicationDtm>(syritiaFdtContainer.Project.Children.Select(ToScriptingCommunicationDtm));
        }

        /// <summary>
        /// Gets the EtherCat communication DTMs.
        /// </summary>
        /// <returns>The list.</returns>
        public IList<IScriptingEtherCatCommunicationDtm> GetEtherCatCommunicationDtms()
        {
            // The type filter works on the wrapper types made in ToScriptingCommunicationDtm.
            return GetCommunicationDtms().OfType<IScriptingEtherCatCommunicationDtm>().ToList();
        }

        /// <summary>
        /// Gets the Profinet communication DTMs.
        /// </summary>
        /// <returns>The list.</returns>
        public IList<IScriptingProfinetCommunicationDtm> GetProfinetCommunicationDtms()
        {
            return GetCommunicationDtms().OfType<IScriptingProfinetCommunicationDtm>().ToList();
        }

        /// <summary>
        /// Imports the Profinet configuration.
        /// </summary>
        /// <param name="kpnxFilePath">Path of the KPNX file.</param>
        /// <param name="setDisplayName">Set the display name in the IO Connection view.</param>
        /// <exception cref="System.InvalidOperationException">Fieldbus configuration can only be manipulated for the active controller.</exception>
        public void ImportProfinetConfiguration(string kpnxFilePath, bool setDisplayName)
        {
            CheckPrerequisites();

            var filter = new ProfinetImportFilter(activeControllerContext, syritiaFdtContainer, setDisplayName, kpnxFilePath);
            filter.Finish();
        }

        /// <summary>
        /// Saves this instance.
        /// </summary>
        [SuppressMessage("ReSharper", "IdentifierTypo", Justification = "Typo is used in API by Syritia.")]
        public void Save()
        {
            // Save does not check the active controller.
            syritiaFdtContainer.SaveProject();
        }

        private void CheckPrerequisites()
        {
            // Reference equality is used: the context must hold this exact controller instance.
            if (!ReferenceEquals(activeControllerContext.Value, OriginalObject))
            {
                throw new InvalidOperationException("Fieldbus configuration can only be manipulated for the active controller.");
            }
        }

        private IScriptingCommunicationDtm ToScriptingCommunicationDtm(IProjectNode x)
        {
            // Every project node that is not a Profinet communication DTM is treated as EtherCAT.
            // A node that is not an IDtmProxy passes null to the constructor.
            return x.EncapsulatedObject is IProfinetCommunicationDtm dtm
                       ? new ScriptingProfinetCommunicationDtm(dtm)
                       : new ScriptingEtherCatCommunicationDtm(x as IDtmProxy);
        }
    }
}
