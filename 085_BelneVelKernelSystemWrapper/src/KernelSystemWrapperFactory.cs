using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;

namespace BelneVel.KernelSystemWrapper
{
    /// <summary>
    /// Abstract only so that it is never instantiated; all members are static, and the shared
    /// caches are process-wide with no locking, so callers on several threads must serialise
    /// access.
    /// </summary>
    public abstract class KernelSystemWrapperFactory
    {
        #region  fields   

        /// <summary>
        /// Prefix of the per-version namespace, e.g. "KernelSystem" + "8" + "2" gives
        /// "KernelSystem82".
        /// </summary>
        private const string nameKernelSystem = "KernelSystem";
        /// <summary>
        /// Root namespace prefix; together with the version name it forms e.g.
        /// "BelneVel.KernelSystem82.Math.Frame".
        /// </summary>
        private const string nameBelneVel = "BelneVel.";
        /// <summary>
        /// Version strings are split on dots; only the first two parts are used for type names.
        /// </summary>
        private static readonly char[] versionSplitChar = new char[] { '.' };

        /// <summary>
        /// Cache of loaded assemblies keyed by the exact version string, so "8.2" and "8.2.0" are
        /// loaded and cached separately.
        /// </summary>
        private static readonly Dictionary<string, Assembly> kernelSystemWrapperAssemblyDic = new Dictionary<string, Assembly>();
        /// <summary>
        /// Registered file paths keyed by version string; filled only by
        /// SetKernelSystemWrapperAssemblyPath.
        /// </summary>
        private static readonly Dictionary<string, string> kernelSystemWrapperPathDic = new Dictionary<string, string>();

        /// <summary>
        /// The type fields keep the type resolved by the latest call, whatever its version; every
        /// factory method resolves its type again before using it.
        /// </summary>
        private static Type robotType;
        private static Type hfp_CExternalInterfaceType;
        private static Type eulerZYXType;
        private static Type frameType;
        private static Type orientationType;
        private static Type vector3Type;

        #endregion

        #region methods

        #region kernel wrapper path, assembly

        /// <summary>
        /// to set the KernelSystemWrapper assembly depending on the kernel system version.
        /// </summary>
        /// <param name="kernelSystemVersion">e.g. "8.2"</param>
        /// <param name="assemblyPath">path to search assembly in</param>
        /// <returns>true if assembly can be added</returns>
        public static bool SetKernelSystemWrapperAssemblyPath(string kernelSystemVersion, string assemblyPath)
        {
            // A missing directory and a missing file both yield false and leave any earlier
            // registration for that version in place.
            if (Directory.Exists(assemblyPath))
            {
                // The file name is built from the full version string, e.g. "8.2" gives
                // "BelneVel.KernelSystemWrapper8.2.dll".
                string actImplementationFile = Path.Combine(assemblyPath, GetKernelSystemWrapperFileName(kernelSystemVersion));

                if (File.Exists(actImplementationFile))
                {
                    // A repeated registration replaces the stored path; an assembly already loaded
                    // for that version stays cached and is not reloaded from the new path.
                    if (!kernelSystemWrapperPathDic.ContainsKey(kernelSystemVersion))
                    {
                        kernelSystemWrapperPathDic.Add(kernelSystemVersion, actImplementationFile);
                    }
                    else
                    {
                        kernelSystemWrapperPathDic[kernelSystemVersion] = actImplementationFile;
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Throws instead of returning null when the version was never registered, so loading fails
        /// early with a hint to register first.
        /// </summary>
        public static string GetKernelSystemWrapperAssemblyPath(string kernelSystemVersion)
        {
            if (kernelSystemWrapperPathDic.ContainsKey(kernelSystemVersion))
            {
                return kernelSystemWrapperPathDic[kernelSystemVersion];
            }
            throw new NullReferenceException("wrapper path of KernelSystem" + kernelSystemVersion + " doesn't exist. Call SetKernelSystemWrapperAssemblyPath(..) correctly!");
        }

        /// <summary>
        /// Names the kernel library next to the wrapper, e.g. "BelneVel.KernelSystem8.2.dll"; used
        /// only to report which dependency is missing.
        /// </summary>
        private static string GetKernelSystemFileName(string kernelSystemVersion)
        {
            return "BelneVel.KernelSystem" + kernelSystemVersion + ".dll";
        }

        private static string GetKernelSystemWrapperFileName(string kernelSystemVersion)
        {
            return "BelneVel.KernelSystemWrapper" + kernelSystemVersion + ".dll";
        }

        #endregion

        /// <summary>
        /// Loads each version at most once and returns the cached assembly afterwards. The path
        /// must already be registered, otherwise the lookup throws.
        /// </summary>
        private static Assembly loadKernelSystemWrapperAssembly(string kernelSystemVersion)
        {
            // Placeholder so the error text has a value if the path lookup itself fails.
            string actAssemblyPath = "[empty]";
            try
            {
                // A null entry is treated as not loaded, but Add would then throw on the existing
                // key; a null entry is never stored here.
                if (!kernelSystemWrapperAssemblyDic.ContainsKey(kernelSystemVersion) || kernelSystemWrapperAssemblyDic[kernelSystemVersion] == null)
                {
                    actAssemblyPath = GetKernelSystemWrapperAssemblyPath(kernelSystemVersion);
                    // LoadFile loads from the exact path; dependencies of the wrapper are resolved
                    // separately, which is why a missing kernel library surfaces as
                    // FileNotFoundException below.
                    kernelSystemWrapperAssemblyDic.Add(kernelSystemVersion, Assembly.LoadFile(actAssemblyPath));
                }
                return kernelSystemWrapperAssemblyDic[kernelSystemVersion];
            }
            catch (System.IO.FileLoadException ex)
            {
                // Message uses the short version name, e.g. "KernelSystem82".
                throw new NullReferenceException("assembly (path: " + actAssemblyPath + ") of " + GetKernelSystemVersion(kernelSystemVersion) + " cannot be loaded\n\n" + ex);
            }
            catch (System.IO.FileNotFoundException ex)
            {
                // A missing dependency is reported under the expected kernel library name, with a
                // path in the wrapper's folder. This assumes actAssemblyPath was already set; if
                // the error came before that, GetParent gets the placeholder.
                throw new System.IO.FileNotFoundException(GetKernelSystemFileName(kernelSystemVersion) + " not found (" + actAssemblyPath + " cannot be loaded)\n" + ex, Path.Combine(System.IO.Directory.GetParent(actAssemblyPath).FullName, GetKernelSystemFileName(kernelSystemVersion)));
            }
        }

        /// <summary>
        /// Needs at least two dot-separated parts: "8.2" gives "KernelSystem82", while "8" throws
        /// IndexOutOfRangeException. Any parts after the second are dropped, e.g. "8.2.1" also
        /// gives "KernelSystem82".
        /// </summary>
        private static string GetKernelSystemVersion(string version)
        {
            string actKernelSystemName = nameKernelSystem;
            string[] split = version.Split(versionSplitChar);
            actKernelSystemName += split[0] + split[1];

            return actKernelSystemName;
        }

        /// <summary>
        /// Turns a missing type into an exception naming the class, instead of letting a null reach
        /// Activator.
        /// </summary>
        private static Type GetTypeOfAssembly(Assembly assembly, string fullClassName)
        {
            Type type = assembly.GetType(fullClassName);
            if (type == null)
            {
                throw new NullReferenceException("Type of class <<" + fullClassName + ">> cannot be found");
            }
            return type;
        }

        #region get instance

        /// <summary>
        /// Creates a new Robot instance from a kernelSystemVersion.
        /// </summary>
        /// <param name="kernelSystemVersion">e.g. "8.2"</param>
        /// <returns>BelneVel.KernelSystemWrapper.Mada.IRobot</returns>
        public static BelneVel.KernelSystemWrapper.Mada.IRobot GetRobotInstance(string kernelSystemVersion)
        {
            // Each call may load the assembly on first use; later calls take it from the cache.
            Assembly kernelSystemWrapperAssembly = loadKernelSystemWrapperAssembly(kernelSystemVersion);
            // Type name pattern: "BelneVel.KernelSystem82.Mada.Robot" for version "8.2". The loaded
            // class must have a public parameterless constructor.
            robotType = GetTypeOfAssembly(kernelSystemWrapperAssembly, nameBelneVel + GetKernelSystemVersion(kernelSystemVersion) + ".Mada.Robot");
            BelneVel.KernelSystemWrapper.Mada.IRobot robot = (BelneVel.KernelSystemWrapper.Mada.IRobot)Activator.CreateInstance(robotType);

            return robot;
        }

        /// <summary>
        /// Creates a new hfp_CExternalInterface instance from a kernelSystemVersion and an existing robot instance.
        /// </summary>
        /// <param name="kernelSystemVersion">e.g. "8.2"</param>
        /// <param name="actRobot">existing robot instance</param>
        /// <returns>BelneVel.KernelSystemWrapper.Hfp.IExternalInterface</returns>
        public static BelneVel.KernelSystemWrapper.HFP.IExternalInterface Gethfp_CExternalInterfaceInstance(string kernelSystemVersion, BelneVel.KernelSystemWrapper.Mada.IRobot actRobot)
        {
            Assembly kernelSystemWrapperAssembly = loadKernelSystemWrapperAssembly(kernelSystemVersion);
            // The wrapper class must have a constructor that takes the robot instance as its only
            // argument.
            hfp_CExternalInterfaceType = GetTypeOfAssembly(kernelSystemWrapperAssembly, nameBelneVel + GetKernelSystemVersion(kernelSystemVersion) + ".HFP.hfp_CExternalInterface");
            BelneVel.KernelSystemWrapper.HFP.IExternalInterface hfp_CExternalInterface = (BelneVel.KernelSystemWrapper.HFP.IExternalInterface)Activator.CreateInstance(hfp_CExternalInterfaceType, new object[] { actRobot });

            return hfp_CExternalInterface;
        }

        /// <summary>
        /// Creates a new Frame instance from a kernelSystemVersion with a default ZYX orientation and 000 vector3.
        /// </summary>
        /// <param name="kernelSystemVersion">e.g. "8.2"</param>
        /// <returns>BelneVel.KernelSystemWrapper.Math.IFrame</returns>
        public static BelneVel.KernelSystemWrapper.Math.IFrame GetFrameInstance(string kernelSystemVersion)
        {
            Assembly kernelSystemWrapperAssembly = loadKernelSystemWrapperAssembly(kernelSystemVersion);
            frameType = GetTypeOfAssembly(kernelSystemWrapperAssembly, nameBelneVel + GetKernelSystemVersion(kernelSystemVersion) + ".Math.Frame");
            // Loads the orientation and vector through the same version, so all three come from
            // one assembly and the Frame constructor receives matching implementation types.
            BelneVel.KernelSystemWrapper.Math.IFrame frame = (BelneVel.KernelSystemWrapper.Math.IFrame)Activator.CreateInstance(frameType, new object[] { GetOrientationInstance(kernelSystemVersion), GetVector3Instance(kernelSystemVersion) });

            return frame;
        }

        /// <summary>
        /// Creates a new Frame instance from a kernelSystemVersion with a given orientation and vector3.
        /// </summary>
        /// <param name="kernelSystemVersion">e.g. "8.2"</param>
        /// <param name="orientation">an orientation</param>
        /// <param name="vector3">a vector3</param>
        /// <returns>BelneVel.KernelSystemWrapper.Math.IFrame</returns>
        public static BelneVel.KernelSystemWrapper.Math.IFrame GetFrameInstance(string kernelSystemVersion, BelneVel.KernelSystemWrapper.Math.IOrientation orientation, BelneVel.KernelSystemWrapper.Math.IVector3 vector3)
        {
            Assembly kernelSystemWrapperAssembly = loadKernelSystemWrapperAssembly(kernelSystemVersion);
            frameType = GetTypeOfAssembly(kernelSystemWrapperAssembly, nameBelneVel + GetKernelSystemVersion(kernelSystemVersion) + ".Math.Frame");
            // The orientation and vector passed in should come from the same version's assembly,
            // because Frame's constructor is matched by their runtime types.
            BelneVel.KernelSystemWrapper.Math.IFrame frame = (BelneVel.KernelSystemWrapper.Math.IFrame)Activator.CreateInstance(frameType, new object[] { orientation, vector3 });

            return frame;
        }

        /// <summary>
        /// Creates a new Orientation instance from a kernelSystemVersion with default orientation.
        /// </summary>
        /// <param name="kernelSystemVersion">e.g. "8.2"</param>
        /// <returns>BelneVel.KernelSystemWrapper.Math.IOrientation</returns>
        public static BelneVel.KernelSystemWrapper.Math.IOrientation GetOrientationInstance(string kernelSystemVersion)
        {
            Assembly kernelSystemWrapperAssembly = loadKernelSystemWrapperAssembly(kernelSystemVersion);
            orientationType = GetTypeOfAssembly(kernelSystemWrapperAssembly, nameBelneVel + GetKernelSystemVersion(kernelSystemVersion) + ".Math.Orientation");
            BelneVel.KernelSystemWrapper.Math.IOrientation orientation = (BelneVel.KernelSystemWrapper.Math.IOrientation)Activator.CreateInstance(orientationType);

            return orientation;
        }

        /// <summary>
        /// Creates a new Orientation instance from a kernelSystemVersion with an euler angles.
        /// </summary>
        /// <param name="kernelSystemVersion">e.g. "8.2"</param>
        /// <param name="a">angle A</param>
        /// <param name="b">angle B</param>
        /// <param name="c">angle C</param>
        /// <returns>BelneVel.KernelSystemWrapper.Math.IOrientation</returns>
        public static BelneVel.KernelSystemWrapper.Math.IOrientation GetOrientationInstance(string kernelSystemVersion, double a, double b, double c)
        {
            Assembly kernelSystemWrapperAssembly = loadKernelSystemWrapperAssembly(kernelSystemVersion);
            orientationType = GetTypeOfAssembly(kernelSystemWrapperAssembly, nameBelneVel + GetKernelSystemVersion(kernelSystemVersion) + ".Math.Orientation");
            // The constructor is matched to three doubles (a, b, c); their unit and rotation order
            // are defined by the loaded Orientation class.
            BelneVel.KernelSystemWrapper.Math.IOrientation orientation = (BelneVel.KernelSystemWrapper.Math.IOrientation)Activator.CreateInstance(orientationType, new object[] { a, b, c });

            return orientation;
        }

        /// <summary>
        /// Creates a new Vector3 instance from a kernelSystemVersion (0,0,0).
        /// </summary>
        /// <param name="kernelSystemVersion">e.g. "8.2"</param>
        /// <returns>BelneVel.KernelSystemWrapper.Math.IVector3</returns>
        public static BelneVel.KernelSystemWrapper.Math.IVector3 GetVector3Instance(string kernelSystemVersion)
        {
            Assembly kernelSystemWrapperAssembly = loadKernelSystemWrapperAssembly(kernelSystemVersion);
            vector3Type = GetTypeOfAssembly(kernelSystemWrapperAssembly, nameBelneVel + GetKernelSystemVersion(kernelSystemVersion) + ".Math.Vector3");
            BelneVel.KernelSystemWrapper.Math.IVector3 vector3 = (BelneVel.KernelSystemWrapper.Math.IVector3)Activator.CreateInstance(vector3Type);

            return vector3;
        }

        /// <summary>
        /// Creates a new Vector3 instance from a kernelSystemVersion.
        /// </summary>
        /// <param name="kernelSystemVersion">e.g. "8.2"</param>
        /// <param name="x">value of x koordinate</param>
        /// <param name="y">value of y koordinate</param>
        /// <param name="z">value of z koordinate</param>
        /// <returns>BelneVel.KernelSystemWrapper.Math.IVector3</returns>
        public static BelneVel.KernelSystemWrapper.Math.IVector3 GetVector3Instance(string kernelSystemVersion, double x, double y, double z)
        {
            Assembly kernelSystemWrapperAssembly = loadKernelSystemWrapperAssembly(kernelSystemVersion);
            vector3Type = GetTypeOfAssembly(kernelSystemWrapperAssembly, nameBelneVel + GetKernelSystemVersion(kernelSystemVersion) + ".Math.Vector3");
            // Boxed doubles select the (double, double, double) constructor; integer arguments
            // would be converted at the call site first.
            BelneVel.KernelSystemWrapper.Math.IVector3 vector3 = (BelneVel.KernelSystemWrapper.Math.IVector3)Activator.CreateInstance(vector3Type, new object[] { x, y, z });

            return vector3;
        }
        /// <summary>
        /// Creates a new EulerZYX instance from a kernelSystemVersion.
        /// </summary>
        /// <param name="kernelSystemVersion">e.g. "8.2"</param>
        /// <returns>BelneVel.KernelSystemWrapper.Math.IEulerZYX</returns>
        public static BelneVel.KernelSystemWrapper.Math.IEulerZYX GetEulerZYXInstance(string kernelSystemVersion)
        {
            Assembly kernelSystemWrapperAssembly = loadKernelSystemWrapperAssembly(kernelSystemVersion);
            eulerZYXType = GetTypeOfAssembly(kernelSystemWrapperAssembly, nameBelneVel + GetKernelSystemVersion(kernelSystemVersion) + ".Math.EulerZYX");
            // Only a parameterless constructor is used; the angles are read-only through the
            // interface.
            BelneVel.KernelSystemWrapper.Math.IEulerZYX eulerZYX = (BelneVel.KernelSystemWrapper.Math.IEulerZYX)Activator.CreateInstance(eulerZYXType);

            return eulerZYX;
        }

        #endregion

        #endregion
    }
}
