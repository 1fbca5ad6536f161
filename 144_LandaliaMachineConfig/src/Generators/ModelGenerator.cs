/*
 * Produces a model snapshot of the controller. Each machine variant is written as its own binary
 * ".machine" file. "Controller.json" holds a copy of the controller in which each machine's
 * variant carries only the name of that file. Generation applies to Sunrise controllers, or to
 * contexts whose robot variant display name starts with "PINKY " (the trailing space is part of
 * the test).
 */
using System;
using Google.Protobuf;
using Landalia.MachineConfig.Model;

namespace Landalia.MachineConfig.Generators
{
    /// <summary>
    /// Class for generation of the controller model files.
    /// </summary>
    public class ModelGenerator : IMachineConfigFilesGenerator
    {
        /// <summary>
        /// Determines whether the model generation is required.
        /// </summary>
        /// <param name="generationContext">The context information for the generation.</param>
        /// <returns><c>true</c> if the model generation is required; otherwise <c>false</c>.</returns>
        public bool IsGenerationRequired(IControllerGenerationContext generationContext)
        {
            if (generationContext.Controller.IsSunrise())
            {
                return true;
            }

            // The null-conditional handles a context without a robot, which then falls through to
            // `false`.
            var variantDisplayName = generationContext.Robot?.VariantDisplayName;
            if (variantDisplayName != null && variantDisplayName.StartsWith("PINKY "))
            {
                return true;
            }

            return false;
        }

        /// <inheritdoc />
        public DirectoryData Generate(IControllerGenerationContext generationContext)
        {
            DirectoryData rootDir = new DirectoryData();
            Save(generationContext.Controller, rootDir);
            return rootDir;
        }

        private static void Save(Controller controller, DirectoryData rootDir)
        {
            // A new controller is filled field by field instead of reusing the input, so the JSON
            // carries no embedded variant data.
            Controller referenceController = new Controller();
            referenceController.Name = controller.Name;
            referenceController.ControllerType = controller.ControllerType;
            referenceController.FirmwareType = controller.FirmwareType;
            referenceController.FirmwareVersion = controller.FirmwareVersion;
            referenceController.SupplyVoltage = controller.SupplyVoltage;

            foreach (MachineVariantReference machine in controller.Machines)
            {
                // The file name is the machine id plus ".machine"; machine id "m1" gives
                // "m1.machine" in the root directory.
                FileData fileData = rootDir.CreateFile(machine.Id + ".machine");
                // The full variant is stored in protobuf binary form, and this file is the only
                // place its data is kept.
                fileData.Content = machine.Variant.ToByteString();
                fileData.CalculateId();

                MachineVariantReference refMachine = new MachineVariantReference();
                refMachine.Id = machine.Id;
                // The reference variant keeps only the created file's name, which links the JSON
                // entry to its ".machine" file.
                refMachine.Variant = new MachineVariant() { Name = fileData.Name };
                referenceController.Machines.Add(refMachine);
            }

            referenceController.Relations.AddRange(controller.Relations);
            referenceController.ControllerBus = controller.ControllerBus;
            referenceController.ControllerBusConnections.AddRange(controller.ControllerBusConnections);

            // Written after the loop, so every machine reference is already in
            // `referenceController` when it is serialized.
            FileData controllerJsonFile = rootDir.CreateFile("Controller.json");
            // The JSON text is stored as UTF-8 bytes, and the id is calculated from them
            // afterwards.
            controllerJsonFile.Content = ByteString.CopyFromUtf8(referenceController.ToFormattedJson());
            controllerJsonFile.CalculateId();
        }
    }
}
