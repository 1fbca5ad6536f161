/*
 * Extension methods copy driver, correction and control data from a kinematic machine onto
 * RobotProperties, registering each file in a catalog builder under a fixed name. Text content
 * comes from the machine parameters and is encoded as Windows-1252 bytes. Binary tables come from
 * the machine's external file repository and are added as deferred stream openers. A file property
 * is set only when its content exists, so absent items leave the property unchanged.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using Syritia.ObjectStore;
using Landalia.MachineConfig.Catalogs;
using Landalia.MachineConfig.Model;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.MadaConfiguration.FileGenerators;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Parameters;
using ControlParameter = Landalia.MachineConfig.Model.ControlParameter;

namespace BelneVel.MadaConfiguration.MachinesCatalog.Convert.KinematicMachineToMachine
{
    internal static class RobotPropertiesExtension
    {
        public static void SetMotionDriverData(this RobotProperties robotProperties, IKinematicMachine wovMachine, IFilesCatalogBuilder filesCatalogBuilder)
        {
            var wovMachineDef = KinematicMachineConverter.GetMachineParameters(wovMachine);

            string motionDriver = KinematicMachineConverter.ToNullableValue(wovMachineDef.MotionDrvContent);
            if (motionDriver != null)
            {
                // ToNullableValue yields null when there is no content, and only then is the file
                // skipped.
                robotProperties.MotionDriver = filesCatalogBuilder.Add(@"motiondrv.ini", Encoding.GetEncoding(1252).GetBytes(motionDriver));
            }

            string mdlCtlDataDriver = KinematicMachineConverter.ToNullableValue(wovMachineDef.MdlCtlDataDrvIni);
            if (mdlCtlDataDriver != null)
            {
                robotProperties.MdlCtlDataDriver = filesCatalogBuilder.Add(@"MdlCtlDataDrv.ini", Encoding.GetEncoding(1252).GetBytes(mdlCtlDataDriver));
            }
        }

        public static void SetRobCorData(this RobotProperties robotProperties, IKinematicMachine wovMachine, IFilesCatalogBuilder filesCatalogBuilder)
        {
            var wovMachineDef = KinematicMachineConverter.GetMachineParameters(wovMachine);
            // ControlParameter is always assigned, even when no robcor content is present.
            robotProperties.ControlParameter = wovMachineDef.ControlParameter.ToControlParameter();
            var robCorContent = KinematicMachineConverter.ToNullableValue(wovMachineDef.RobCorContent);

            if (robCorContent != null)
            {
                robotProperties.RobCor = filesCatalogBuilder.Add("$robcor.dat", Encoding.GetEncoding(1252).GetBytes(robCorContent));
            }

            // Existence is checked first, so the deferred OpenFile call is made only for a file
            // the repository reported as present.
            if (wovMachine.ContainsFile(ConfigFiles.CtrlGainTabBin))
            {
                // The lambda delays opening the stream until the builder invokes it.
                robotProperties.CtrlGainTab = filesCatalogBuilder.Add("CtrlGainTab.bin", 
                    () => wovMachine.OpenFile(ConfigFiles.CtrlGainTabBin));
            }
        }

        public static void SetControlData(this RobotProperties robotProperties, IKinematicMachine wovMachine, IFilesCatalogBuilder filesCatalogBuilder)
        {
            if (wovMachine.ContainsFile(ConfigFiles.StiffTabBin))
            {
                robotProperties.StiffTab = filesCatalogBuilder.Add("StiffTab.bin", 
                    () => wovMachine.OpenFile(ConfigFiles.StiffTabBin));
            }

            if (wovMachine.ContainsFile(ConfigFiles.DampTabBin))
            {
                robotProperties.DampTab = filesCatalogBuilder.Add("DampTab.bin",
                    () => wovMachine.OpenFile(ConfigFiles.DampTabBin));
            }
        }

        private static bool ContainsFile(this IKinematicMachine wovMachine, ConfigFiles configFiles)
        {
            // Every "Config:" in the provided path becomes "Config". OpenFile applies the same
            // rewrite, so both methods address the same repository name.
            string fileName = Regex.Replace(new FilePathProvider().GetPath(configFiles), "Config:", "Config");
            return ExternalFilesUtilities.GetExternalFilesRepository(wovMachine.GetService<IObjectStore>(), wovMachine).FileExists(fileName);
        }

        private static System.IO.Stream OpenFile(this IKinematicMachine wovMachine, ConfigFiles configFile)
        {
            string fileName = Regex.Replace(new FilePathProvider().GetPath(configFile), "Config:", "Config");
            return ExternalFilesUtilities.GetExternalFilesRepository(wovMachine.GetService<IObjectStore>(), wovMachine).GetFile(fileName).OpenRead();
        }

        /// <summary>
        /// Maps a missing value to None and Undefined to Undefined. TwinCat and Krc4 both map to
        /// SafetyData, and any other value throws.
        /// </summary>
        private static ControlParameter ToControlParameter(this IProperty<ControlParameterEnumKrc> prop)
        {
            if (prop.Exists == false)
            {
                return ControlParameter.None;
            }

            switch (prop.Value)
            {
                case ControlParameterEnumKrc.Undefined:
                    return ControlParameter.Undefined;
                case ControlParameterEnumKrc.TwinCat:
                case ControlParameterEnumKrc.Krc4:
                    return ControlParameter.SafetyData;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        
    }
}
