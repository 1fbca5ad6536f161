/*
 * Resolves version-specific kernel wrapper types at run time and returns them behind
 * version-neutral interfaces. A provider holds only a firmware version string. Each factory method
 * asks GetWrapperType for a type, and GetWrapperType calls GetVersion, which uses VersionRegex to
 * reduce the firmware string to "major.minor" and builds an assembly-qualified name from it.
 * Activator then constructs that type with the given arguments, and the result is cast with as.
 * Composite methods such as the six-double GetFrame and GetSplineInterpolator build their parts
 * through the same path, so all parts come from one wrapper assembly. Nothing is cached, so the
 * version is parsed again on every call.
 */
namespace BelneVel.KernelSystemProvider
{
    using System;
    using System.Collections.Generic;
    using System.Text.RegularExpressions;
    using BelneVel.Atoms.Device;
    using BelneVel.KernelSystemWrapper.Mada;
    using BelneVel.KernelSystemWrapper.Math;
    using BelneVel.KernelSystemWrapper.Spline;
    using BelneVel.KernelSystemWrapper.Trafo;
    using Load = BelneVel.KernelSystemWrapper.Mada.Load;

    /// <summary>
    /// Construction never checks the version, so an unsupported or missing firmware version only
    /// surfaces when a factory method is called.
    /// </summary>
    public class KernelSystemProvider : IKernelSystemProvider
    {
        private const string VersionIsNotSupportedFormatString = "The Version \"{0}\" is not supported.";

        /// <summary>
        /// Keys are the "major.minor" strings that GetVersion produces. Several versions share one
        /// key, and GetLicenseKey accepts only the versions listed here.
        /// </summary>
        private static readonly IDictionary<string, string> LicenseKeys =
            new Dictionary<string, string>
            {
                { "8.2", "<LICENSE_KEY_1>" },
                { "8.3", "<LICENSE_KEY_1>" },
                { "8.4", "<LICENSE_KEY_1>" },
                { "8.5", "<LICENSE_KEY_2>" },
                { "8.6", "<LICENSE_KEY_2>" },
                { "8.7", "<LICENSE_KEY_2>" }
            };

        private static readonly Regex VersionRegex = new Regex(
          @"^(?<Prefix>[vV]+)? (?<Major>\d+) (\.(?<Minor>\d+)) 
                                                  (\.(?<Build>\d+))? (\.(?<Revision>\d+))? 
                                         			  (\s*)(?<Appendix>.+)?$",
          RegexOptions.Compiled | RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace);

        private readonly string firmwareVersion;

        /// <summary>
        /// Null or empty is accepted here and only rejected later by GetVersion.
        /// </summary>
        public KernelSystemProvider(string firmwareVersion)
        {
            this.firmwareVersion = firmwareVersion;
        }

        /// <summary>
        /// A null controller leaves the version null, so the provider can still be built, but every
        /// version-dependent call throws NotSupportedException.
        /// </summary>
        public KernelSystemProvider(IDeviceController controller)
            : this(controller != null ? controller.FirmwareVersion : null)
        {
            if (controller == null)
            {
                return;
            }

            this.firmwareVersion = controller.FirmwareVersion;
        }

        public IFrame GetFrame()
        {
            Type type = this.GetWrapperType("Math.Frame");
            // The as cast returns null instead of throwing when the resolved type does not
            // implement the interface. Exceptions thrown by the wrapper's constructor still come
            // out of Activator.
            return Activator.CreateInstance(type) as IFrame;
        }

        public IFrame GetFrame(IOrientation orientation, IVector3 vector)
        {
            Type type = this.GetWrapperType("Math.Frame");
            return Activator.CreateInstance(type, new object[] { orientation, vector }) as IFrame;
        }

        public IFrame GetFrame(double x, double y, double z, double a, double b, double c)
        {
            // Both parts are built through the same version lookup, so the frame receives wrapper
            // objects from the matching assembly.
            IOrientation orientation = this.GetOri(a, b, c);
            IVector3 vector = this.GetVector(x, y, z);

            return this.GetFrame(orientation, vector);
        }

        public IEulerZYX GetEuler()
        {
            Type type = this.GetWrapperType("Math.EulerZYX");
            return Activator.CreateInstance(type) as IEulerZYX;
        }

        public IEulerZYX GetEuler(double x, double y, double z)
        {
            Type type = this.GetWrapperType("Math.EulerZYX");
            return Activator.CreateInstance(type, new object[] { x, y, z }) as IEulerZYX;
        }

        public IEulerZYX GetEuler(IOrientation orientation)
        {
            Type type = this.GetWrapperType("Math.EulerZYX");
            return Activator.CreateInstance(type, new object[] { orientation }) as IEulerZYX;
        }

        public IOrientation GetOri()
        {
            Type type = this.GetWrapperType("Math.Orientation");
            return Activator.CreateInstance(type) as IOrientation;
        }

        public IOrientation GetOri(IEulerZYX euler)
        {
            Type type = this.GetWrapperType("Math.Orientation");
            return Activator.CreateInstance(type, new object[] { euler }) as IOrientation;
        }

        public IOrientation GetOri(double a, double b, double c)
        {
            Type type = this.GetWrapperType("Math.Orientation");
            return Activator.CreateInstance(type, new object[] { a, b, c }) as IOrientation;
        }

        public IVector3 GetVector()
        {
            Type type = this.GetWrapperType("Math.Vector3");
            return Activator.CreateInstance(type) as IVector3;
        }

        public IVector3 GetVector(double x, double y, double z)
        {
            Type type = this.GetWrapperType("Math.Vector3");
            return Activator.CreateInstance(type, new object[] { x, y, z }) as IVector3;
        }

        public IRobot GetRobot()
        {
            Type type = this.GetWrapperType("Mada.Robot");
            return Activator.CreateInstance(type) as IRobot;
        }

        public IRobotExtended2 GetRobotExtended2()
        {
            Type type = this.GetWrapperType("Mada.Robot");
            // Uses the same robot type as GetRobot; the result is null if that version's robot
            // does not implement IRobotExtended2.
            return Activator.CreateInstance(type) as IRobotExtended2;
        }

        public IRobot GetRobot(string madaDir, string configDir, string motorDir)
        {
            IRobot robot = Activator.CreateInstance(
              this.GetWrapperType("Mada.Robot")) as IRobot;

            if (robot == null)
            {
                return null;
            }

            // Any load result other than NONE is turned into an InvalidOperationException carrying
            // the enum name, so callers never get a half-loaded robot.
            ROBOT_RETURN_TYPE type = robot.LoadMada(madaDir, configDir, motorDir);
            if (type != ROBOT_RETURN_TYPE.NONE)
            {
                throw new InvalidOperationException(type.ToString());
            }

            return robot;
        }

        public string GetLicenseKey()
        {
            // A version missing from the table, such as "8.1", makes the dictionary indexer throw
            // KeyNotFoundException.
            return LicenseKeys[this.GetKernelSystemVersion()];
        }

        public Load GetLoad(double mass, IFrame centerOfMass, IVector3 inertia)
        {
            // Built directly rather than through a wrapper type, so this works even when the
            // firmware version is null or unsupported.
            return new Load(mass, centerOfMass, inertia);
        }

        public ITransformations GetTransformations(IRobot robot)
        {
            Type type = this.GetWrapperType("Trafo.Transformations");
            return Activator.CreateInstance(type, new object[] { robot }) as ITransformations;
        }

        public ISplineInterpolator GetSplineInterpolator(
          IRobot robot, double[] tcp, double[] baseFrame)
        {
            Type ifWrapperType = this.GetWrapperType("Spline.SplineInterpolator");
            string version = this.GetVersion();

            // Versions starting with "5" or "8.1" take the long constructor. Here robot must be
            // non-null because its axis types are read, and tcp and baseFrame must be non-null
            // because the List constructor throws on null.
            if (version.StartsWith("5") || version.StartsWith("8.1"))
            {
                // Activator chooses the constructor by these argument types, so their count and
                // order must match that version's wrapper constructor. Axis types 0 to 5 and 6 to
                // 11 go into two separate lists, and the three frames come from this provider so
                // they use the same version.
                return Activator.CreateInstance(
                  ifWrapperType,
                  new object[]
                    {
                      new List<double>(tcp),
                      new List<double>(baseFrame),
                      new List<AxisTypes>
                      {
                          (AxisTypes) robot.GetAxisType(0),
                          (AxisTypes) robot.GetAxisType(1),
                          (AxisTypes) robot.GetAxisType(2),
                          (AxisTypes) robot.GetAxisType(3),
                          (AxisTypes) robot.GetAxisType(4),
                          (AxisTypes) robot.GetAxisType(5)
                      },
                      new List<AxisTypes>
                      {
                          (AxisTypes) robot.GetAxisType(6),
                          (AxisTypes) robot.GetAxisType(7),
                          (AxisTypes) robot.GetAxisType(8),
                          (AxisTypes) robot.GetAxisType(9),
                          (AxisTypes) robot.GetAxisType(10),
                          (AxisTypes) robot.GetAxisType(11)
                      },
                      int.MaxValue,
                      int.MaxValue,
                      int.MaxValue,
                      0,
                      1,
                      this.GetFrame(0, 0, -815, 0, 0, 0),
                      this.GetFrame(0, 0, 0, 0, 0, 0),
                      this.GetFrame(0, 0, 170, 0, 0, 0),
                      BelneVel.KernelSystemWrapper.Mada.ToolDirection.SPLINE_TOOL_DIRECTION_SPECIFY_A3
                      })
                  as ISplineInterpolator;
            }

            // All other versions build the interpolator from the robot alone.
            return Activator.CreateInstance(ifWrapperType, new object[] { robot })
            as ISplineInterpolator;
        }

        public string GetKernelSystemVersion()
        {
            return this.GetVersion();
        }

        private string ExtractVersionNumberFromFirmwareVersion(string version)
        {
            // VersionRegex.Match is never given null here, because GetVersion rejects null and
            // empty strings first.
            var match = VersionRegex.Match(version);
            var major = string.Empty;
            var minor = string.Empty;
            if (match.Success)
            {
                if (match.Groups["Major"].Success)
                {
                    major = match.Groups["Major"].Value;
                }

                if (match.Groups["Minor"].Success)
                {
                    minor = match.Groups["Minor"].Value;
                }
            }
            else
            {
                // A string that does not match, such as "beta", becomes NotSupportedException
                // rather than an empty version.
                throw new NotSupportedException(string.Format(VersionIsNotSupportedFormatString, version));
            }

            // Major and minor are required by the pattern, so after a successful match both are
            // set; "8.5.2 SP1" yields "8.5".
            return $"{major}.{minor}";
        }

        private string GetVersion()
        {
            // The message uses "unknown" because there is no version text to report.
            if (string.IsNullOrEmpty(this.firmwareVersion))
            {
                throw new NotSupportedException(
                string.Format(VersionIsNotSupportedFormatString, "unknown"));
            }

            return this.ExtractVersionNumberFromFirmwareVersion(
              this.firmwareVersion);
        }

        private Type GetWrapperType(string nameSpaceSuffix)
        {
            string version = this.GetVersion();
            // For version "8.5" this yields "BelneVel.KernelSystem85.Math.Frame,
            // BelneVel.KernelSystemWrapper8.5"; the namespace drops the dot but the assembly name
            // keeps it.
            string wrapperType = "BelneVel.KernelSystem"
              + version.Replace(".", string.Empty)
              + "." + nameSpaceSuffix
              + ", BelneVel.KernelSystemWrapper" + version;

            Type foundWrapperType;
            try
            {
                // With throwOnError set, a missing wrapper assembly raises FileNotFoundException,
                // which is reported as an unsupported version below. Other load errors, such as a
                // missing type inside a present assembly, propagate unchanged.
                foundWrapperType = Type.GetType(wrapperType, true);
            }
            catch (System.IO.FileNotFoundException e)
            {
                throw new NotSupportedException(
                  string.Format(VersionIsNotSupportedFormatString, version), e);
            }

            if (foundWrapperType == null)
            {
                throw new InvalidOperationException("Type not found: " + wrapperType);
            }

            return foundWrapperType;
        }
    }
}
