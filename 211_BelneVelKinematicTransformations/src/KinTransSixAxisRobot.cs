using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using Syritia.ObjectStore;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.KernelSystemProvider;
using BelneVel.KernelSystemWrapper.Mada;
using BelneVel.KernelSystemWrapper.Trafo;

namespace BelneVel.KinematicTransformations
{
    /// <summary>
    /// Base of the six-axis transformations that the kernel library computes: setting the machine
    /// extracts its machine data for its controller, loads the robot of the controller's firmware
    /// version and takes its transformations. When any step fails (no controller version, no
    /// machine data, a kernel library that cannot be loaded) the kernel transformation stays null
    /// and the derived transformations report that they have no result.
    /// </summary>
    internal abstract class KinTransSixAxisRobot
    {
        protected readonly IObjectStore objectStore;
        protected readonly IKernelSystemProviderFactory factory;
        protected IKernelSystemProvider provider;
        protected ITransformations kernelSystemTrafo;

        private IKinematicMachine kinematicMachine;
        private IRobot robot;
        private DirectoryInfo madaDirectory;

        protected KinTransSixAxisRobot(IObjectStore objectStore, IKernelSystemProviderFactory factory)
        {
            if (factory == null)
                throw new ArgumentNullException(nameof(factory));
            this.objectStore = objectStore;
            this.factory = factory;
        }

        /// <summary>
        /// The machine; setting it (re)loads the kernel transformation.
        /// </summary>
        public IKinematicMachine KinematicMachine
        {
            get { return kinematicMachine; }
            set
            {
                Release();
                kinematicMachine = value;
                if (value != null)
                    Load(value);
            }
        }

        /// <summary>
        /// The reason the kernel transformation could not be loaded, null when it was.
        /// </summary>
        public string LoadError { get; private set; }

        private void Load(IKinematicMachine machine)
        {
            IDeviceController controller = machine.GetController();
            provider = factory.GetProvider(controller);
            try
            {
                madaDirectory = machine.ExtractMadaFromController(controller);
                if (madaDirectory == null)
                {
                    LoadError = "The machine holds no machine data for its controller.";
                    return;
                }

                // The machine data of a machine are stored in one folder: machine, configuration
                // and motor files are read from it.
                string dir = madaDirectory.FullName;
                robot = provider.GetRobot(dir, dir, dir);
                if (robot == null)
                {
                    LoadError = "The kernel library of version " + provider.GetKernelSystemVersion() + " has no robot.";
                    return;
                }
                kernelSystemTrafo = provider.GetTransformations(robot);
            }
            catch (Exception e)
            {
                // The kernel library is native: a missing library or unreadable machine data leave
                // the transformation without a result, which its status reports.
                LoadError = (e.InnerException ?? e).Message;
                Trace.TraceWarning("Kinematic transformation of {0} not available: {1}", machine.Name, LoadError);
                kernelSystemTrafo = null;
            }
        }

        private void Release()
        {
            kernelSystemTrafo = null;
            (robot as IDisposable)?.Dispose();
            robot = null;
            LoadError = null;
            if (madaDirectory != null)
            {
                try
                {
                    if (madaDirectory.Exists)
                        madaDirectory.Delete(true);
                }
                catch (IOException)
                {
                }
                madaDirectory = null;
            }
        }

        public event EventHandler Disposed;

        public ISite Site { get; set; }

        public void Dispose()
        {
            Release();
            if (Disposed != null)
                Disposed(this, EventArgs.Empty);
        }
    }
}
