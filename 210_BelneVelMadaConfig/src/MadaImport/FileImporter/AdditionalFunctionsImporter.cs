/*
 * Reads additional function files for every kinematic node of every drive channel and copies their
 * values into the node's mada parameters. For each entry in the node's "AddFctFiles" group, the
 * entry's value and the node's axis index give a file path. That file is loaded as a CtrlParam
 * model. Global parameters then update the entry's direct sub-parameters by name. Parameter blocks
 * update one level deeper, first matching the block and then its Set items. Only parameters that
 * already exist are changed.
 */
using System;
using System.Collections.Generic;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Device;
using Syritia.ObjectStore.Model;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfig.CodeGeneration.Factories;
using BelneVel.MadaConfig.CodeGeneration.FileBuilders;
using BelneVel.MadaConfig.CodeGeneration.ExternalAxisModel;
using BelneVel.MadaConfig.CodeGeneration.Interfaces;
using BelneVel.MadaConfig.FileModel.NGCtrlUser;
using BelneVel.MadaConfig.MadaImport.PhysicalObjectCreators;

namespace BelneVel.MadaConfig.MadaImport.FileImporter
{
    public class AdditionalFunctionsImporter:XmlMadaImporter
    {
        public AdditionalFunctionsImporter(IDeviceController deviceController, IServiceProvider serviceProvider, IExternalFileProvider externalFileProvider, IEnumerable<DriveChannel> axisList) : base(deviceController, serviceProvider, externalFileProvider, axisList)
        {
            FilePathProvider = FilePathProviderFactory.GetFilePathProvider(FilePathProviderTypes.Default);
        }

        protected override void ImportData()
        {
            // Nodes are processed channel by channel, in list order, and each node reads its own
            // group independently.
            foreach (var channel in AxisList)
            {
                foreach (IKinematicNodeWrapper node in channel)
                {
                    ReadData(node);
                }
            }
        }

        /// <summary>
        /// No preparation step is needed here; all loading happens per file inside ReadData.
        /// </summary>
        protected override void PreImportActions()
        {
        }

        private void ReadData(IKinematicNodeWrapper kinematicNodeWrapper)
        {
            foreach (IMadaParameter madaParameter in kinematicNodeWrapper.MadaParameterProvider.GetMadaParameterGroup(kinematicNodeWrapper.KinematicNode.Joint.MachineData, "AddFctFiles"))
            {
                // TargetFile is assigned before each GetFileModel call, once per "AddFctFiles"
                // entry, so the two calls stay paired.
                TargetFile = FilePathProvider.GetAdditionalFunctionFilePath(kinematicNodeWrapper.AxisIndex, (string)madaParameter.ParameterValue);
                CtrlParam file = GetFileModel<CtrlParam>();
                if (file == null)
                {
                    // This leaves ReadData altogether, so any later "AddFctFiles" entries of the
                    // same node are not read either.
                    return;
                }               
                // Global parameters are applied before the nested ones, so a name matched by both
                // ends with the nested value.
                ReadGlobalParameters(kinematicNodeWrapper, file, madaParameter);
                ReadParameters(kinematicNodeWrapper, file, madaParameter);
            }
        }

        private void ReadParameters(IKinematicNodeWrapper kinematicNodeWrapper, FileModel.NGCtrlUser.CtrlParam file, IMadaParameter madaParameter)
        {
            if (file.Parameter == null)
            {
                return;
            }
            foreach (var parameter in file.Parameter)
            {
                // A block whose name has no matching sub-parameter is skipped together with all of
                // its Set items.
                var parentMadaParameter = kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(madaParameter.SubParameters, parameter.Name);
                if (parentMadaParameter != null)
                {
                    foreach (var setParameter in parameter.Set)
                    {
                        // Set items are matched only inside the matched sub-parameter's own
                        // SubParameters, so the same item name under different blocks stays
                        // separate.
                        var subMadaParameter = kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(parentMadaParameter.SubParameters, setParameter.Name.ToString());
                        if (subMadaParameter != null)
                            subMadaParameter.ParameterValue = setParameter.Value;
                    }
                }
            }
        }

        private void ReadGlobalParameters(IKinematicNodeWrapper kinematicNodeWrapper, FileModel.NGCtrlUser.CtrlParam file, IMadaParameter madaParameter)
        {
            if (file.GlobalParameter == null)
            {
                return;
            }
            foreach (var parameter in file.GlobalParameter)
            {
                var toUpdateParameter = kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(madaParameter.SubParameters, parameter.Name);
                if (toUpdateParameter != null)
                    toUpdateParameter.ParameterValue = parameter.Value;
            }
        }

        
    }
}
