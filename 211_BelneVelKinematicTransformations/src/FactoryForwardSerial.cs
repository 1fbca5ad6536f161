/*
 * Creates serial forward transformations: each GetForward call returns a new KinTransForwardSerial
 * bound to the given machine. There is no inverse, so GetBackward always throws
 * NotSupportedException. Dispose does nothing except raise Disposed.
 */
using System;
using System.ComponentModel;
using Syritia.ObjectStore;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces.KinematicMachineServices;
using BelneVel.KernelSystemProvider;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.KinematicTransformations
{
    internal class FactoryForwardSerial : IKinTransFactory
    {

        public IKinTransForward GetForward(IKinematicMachine machine)
        {
            // A fresh instance is built on every call. Reuse per machine is handled by callers
            // such as TransformationComponent's forward cache.
            return new KinTransForwardSerial
            {
                KinematicMachine = machine
            };
        }

        public IKinTransInverse GetBackward(IKinematicMachine machine)
        {
            throw new NotSupportedException();
        }

        public event EventHandler Disposed;

        public ISite Site { get; set; }

        public void Dispose()
        {
            if (Disposed != null)
                Disposed(this, EventArgs.Empty);
        }
    }
}
