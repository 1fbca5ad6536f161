/*
 * Carries the object store and the controllers that each code generation rule inspects.
 */
using System.Collections.Generic;
using Syritia.ObjectStore;
using BelneVel.Atoms.Device;
using BelneVel.CodeGeneration.Contracts;

namespace BelneVel.CodeGeneration.CodeGeneration.Rules
{
    public class CodeGenerationRuleParameter : IRuleParameter
    {
        public CodeGenerationRuleParameter(IObjectStore objectStore, IEnumerable<IDeviceController> deviceControllers)
        {
            ObjectStore = objectStore;
            // The sequence reference is kept as passed, so every rule enumerates the same
            // controller collection.
            DeviceControllers = deviceControllers;
        }

        public IEnumerable<IDeviceController> DeviceControllers { get; private set; }

        public IObjectStore ObjectStore { get; private set; }
    }
}
