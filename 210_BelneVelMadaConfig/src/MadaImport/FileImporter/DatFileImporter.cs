/*
 * Abstract base for importers that take mada values from a KRL dat file. It keeps the drive
 * channel list for derived classes. DoPreImportActions loads TargetFile as a KrlModuleModelWrapper
 * and then calls GetVariables. Derived Import implementations can then write values with
 * SetMadaParameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Krl.CodeGeneration;
using BelneVel.MadaConfig.CodeGeneration.ExternalAxisModel;
using BelneVel.MadaConfig.CodeGeneration.FileBuilders;
using BelneVel.MadaConfig.MadaImport.Interfaces;

namespace BelneVel.MadaConfig.MadaImport.FileImporter
{
    public abstract class DatFileImporter : DatFileHandler, IMadaImporter
    {
        private readonly IEnumerable<DriveChannel> axisList;

        protected DatFileImporter(IDeviceController deviceController, IServiceProvider serviceProvider,IEnumerable<DriveChannel> axisList) : base(deviceController, serviceProvider)
        {
            this.axisList = axisList;
        }

        protected IEnumerable<DriveChannel> AxisList
        {
            get { return axisList; }
        }

        public abstract void Import();

        public void DoPreImportActions()
        {
            // If the returned model is not a KrlModuleModelWrapper, the `as` cast leaves DatFile
            // null.
            DatFile = FileModelWrapperProvider.GetFileModel<KrlModuleModelWrapper>(DeviceController, TargetFile, true, true) as KrlModuleModelWrapper;
            GetVariables();
        }

        protected void SetMadaParameter( IEnumerable<IMadaParameter> madaParameterList, string parameterName, object parameterValue)
        {
            // Only the first parameter whose name matches exactly is updated; with no match,
            // nothing changes.
            var toUpdateParameter = madaParameterList.FirstOrDefault(p => p.ParameterName == parameterName);
            if (toUpdateParameter != null)
                toUpdateParameter.ParameterValue = parameterValue;
        }
    }
}
