/*
 * Chooses the six-axis robot transformation for a machine from its controller's type string.
 * Controllers recognised by CanBeHandeldByLandaliaTrafo get the kernel-system-backed forward and
 * inverse classes, which are built with an object store and a kernel system provider factory taken
 * from Site. All other controllers get the WithoutMadas variants. Site must be assigned before any
 * call that needs those services, because GetService reads from it directly.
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
    internal class FactorySixAxisRobot : IKinTransFactory
    {
        /// <summary>
        /// Looks the service up on the given site and fails with InvalidOperationException instead
        /// of returning null. A null site itself fails at the GetService call.
        /// </summary>
        private static T GetService<T>(ISite site) where T : class
        {
            T service = site.GetService(typeof(T)) as T;
            if (service == null)
                throw new InvalidOperationException("Servcice not found (" + typeof(T) + ") in FactroySixAxisrobot.");
            return service;
        }

        /// <summary>
        /// Spaces are removed before comparing. "KRC2" must match exactly, while "KRC4" only has to
        /// appear somewhere. Example: "KR C4 compact" becomes "KRC4compact", which contains "KRC4",
        /// so the result is true. "KR C2 sr" becomes "KRC2sr", which is not equal to "KRC2", so the
        /// result is false. A null controller returns false and takes the WithoutMadas branch.
        /// </summary>
        private static bool CanBeHandeldByLandaliaTrafo(IDeviceController controller)
        {
            if (controller == null)
                return false;
            return controller.ControllerType.Replace(" ", "") == "KRC2"
                || controller.ControllerType.Replace(" ", "").Contains("KRC4");
        }

        public IKinTransForward GetForward(IKinematicMachine machine)
        {
            // Only the kernel-system branch needs services. The analytic forward branch works
            // without any Site.
            if (CanBeHandeldByLandaliaTrafo(machine.GetController()))
            {
                IObjectStore objectStore = GetService<IObjectStore>(Site);
                IKernelSystemProviderFactory factory = GetService<IKernelSystemProviderFactory>(Site);

                return new KinTransForwardSixAxisRobot(objectStore, factory){ KinematicMachine = machine };
            }
            else
                return new KinTransForwardSixAxisRobotWithoutMadas { KinematicMachine = machine };
        }

        public IKinTransInverse GetBackward(IKinematicMachine machine)
        {
            // Fetched before the branch because both inverse variants take the object store. A
            // missing store therefore throws even for controllers that are not recognised.
            IObjectStore objectStore = GetService<IObjectStore>(Site);
            if (CanBeHandeldByLandaliaTrafo(machine.GetController()))
            {
                IKernelSystemProviderFactory factory = GetService<IKernelSystemProviderFactory>(Site);
                return new KinTransInverseSixAxisRobot(objectStore, factory){KinematicMachine = machine};
            }
            else
                return new KinTransInverseSixAxisRobotWithoutMadas(objectStore) {KinematicMachine = machine};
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
