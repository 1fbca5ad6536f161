/*
 * Abstract base for XML-driven importers. It keeps the drive channel list and implements
 * IMadaImporter by forwarding Import to ImportData and DoPreImportActions to PreImportActions,
 * both of which subclasses supply.
 */
using System;
using System.Collections.Generic;
using BelneVel.Atoms.Device;
using BelneVel.MadaConfig.CodeGeneration.ExternalAxisModel;
using BelneVel.MadaConfig.CodeGeneration.FileBuilders;
using BelneVel.MadaConfig.CodeGeneration.Interfaces;
using BelneVel.MadaConfig.MadaImport.Interfaces;

namespace BelneVel.MadaConfig.MadaImport.FileImporter
{
    public abstract class XmlMadaImporter : XmlFileHandler, IMadaImporter
    {
        /// <summary>
        /// The list is stored as passed in, without being copied, so every import enumerates the
        /// caller's sequence again.
        /// </summary>
        private readonly IEnumerable<DriveChannel> axisList;

        protected XmlMadaImporter(IDeviceController deviceController, IServiceProvider serviceProvider, IExternalFileProvider externalFileProvider, IEnumerable<DriveChannel> axisList)
            : base(deviceController, externalFileProvider, serviceProvider)
        {
            this.axisList = axisList;
        }

        public IEnumerable<DriveChannel> AxisList { get { return axisList; } }

        public void Import()
        {
            ImportData();
        }

        public void DoPreImportActions()
        {
            PreImportActions();
        }

        protected abstract void ImportData();

        protected abstract void PreImportActions();
    }
}
