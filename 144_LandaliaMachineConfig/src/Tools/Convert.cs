/*
 * Converts between the Files element types (axis data, chain data, CF core) and the Model types,
 * in both directions, and reads a file's contents as a stream, bytes or text. Each method is an
 * independent extension or helper, so the methods share no state. Most mappings turn a null input
 * into a null output, but ToDriveFilter and ToXInertia throw instead. String-to-enum helpers come
 * in two styles: Enum.Parse wrappers that throw on unknown text, and explicit comparisons that
 * fall back to an Undefined member. Optional element values are copied only when present on
 * reading, and replaced by type defaults when character lines are written.
 */
namespace Landalia.MachineConfig.Tools
{
    using System;
    using System.IO;
    using System.Linq;
    using Io;
    using Model;

    public static class Convert
    {
        /// <summary>
        /// Dispatches on T: Stream gets an open stream, byte[] and string get the whole contents
        /// read through fileInfo, and any other T ends in NotSupportedException.
        /// </summary>
        public static T File<T>(string path, IFileInfo fileInfo)
        {
            if (typeof(T) == typeof(Stream))
            {
                // The stream is returned outside the using block so it stays open, and the caller
                // owns it and must dispose it.
                return (T) (object) fileInfo.OpenRead();
            }

            // For byte[] and string the stream is read to its end and disposed here. For an
            // unsupported T it is still opened and closed before the exception is thrown.
            using (var readStream = fileInfo.OpenRead())
            {
                if (typeof(T) == typeof(byte[]))
                {
                    // ChangeType receives a value that is already of the requested type, so it
                    // only satisfies the cast from a concrete type to the generic T.
                    return (T) System.Convert.ChangeType(ToByteArray(readStream), typeof(T));
                }

                if (typeof(T) == typeof(string))
                {
                    return (T) System.Convert.ChangeType(ToText(readStream), typeof(T));
                }
            }

            throw new NotSupportedException("The requested type is not supported as conversation target.");
        }

        /// <summary>
        /// Copies the six components one to one, so frame must not be null.
        /// </summary>
        public static AxisTransformation ToAxisTransformation(this Files.ChainData.XFrame frame)
            => new AxisTransformation
               {
                   X = frame.X,
                   Y = frame.Y,
                   Z = frame.Z,
                   A = frame.A,
                   B = frame.B,
                   C = frame.C
               };

        /// <summary>
        /// Copies from the stream's current position to its end and leaves the source stream open.
        /// Example: a 10-byte stream positioned at 4 yields 6 bytes.
        /// </summary>
        public static byte[] ToByteArray(this Stream stream)
        {
            using (var ms = new MemoryStream())
            {
                stream.CopyTo(ms);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// A null frame gives a null element. Otherwise all six components are written, so the
        /// element gets every value even when it is zero.
        /// </summary>
        public static Files.AxisData.FrameTypeElement ToFrameElement(this Frame frame)
        {
            if (frame == null)
                return null;
            return new Files.AxisData.FrameTypeElement
                   {
                       X = frame.X,
                       Y = frame.Y,
                       Z = frame.Z,
                       A = frame.A,
                       B = frame.B,
                       C = frame.C
                   };
        }

        /// <summary>
        /// Case-insensitive Enum.Parse also accepts numeric strings. Null throws
        /// ArgumentNullException, and an unknown name throws ArgumentException.
        /// </summary>
        public static ControlParameter ToControlParameter(string value)
        {
            return (ControlParameter) Enum.Parse(typeof(ControlParameter), value, true);
        }

        /// <summary>
        /// Unlike the Enum.Parse helpers this never throws. Null, empty or unknown text yields
        /// Undefined. Example: "spindle" gives Spindle, while "Spindles" gives Undefined.
        /// </summary>
        public static DriveAxisTypeExecution ToDriveAxisTypeExecution(string execution)
        {
            if (string.Equals(execution, "Rotator", StringComparison.InvariantCultureIgnoreCase))
            {
                return DriveAxisTypeExecution.Rotator;
            }
            if (string.Equals(execution, "Spindle", StringComparison.InvariantCultureIgnoreCase))
            {
                return DriveAxisTypeExecution.Spindle;
            }
            if (string.Equals(execution, "Translator", StringComparison.InvariantCultureIgnoreCase))
            {
                return DriveAxisTypeExecution.Translator;
            }
            return DriveAxisTypeExecution.Undefined;
        }

        /// <summary>
        /// Throws on null where most mappings here return null. Only Id and ConfigFileName are
        /// carried over.
        /// </summary>
        public static DriveFilter ToDriveFilter(this Files.CFCore.CfCoreFilterElement filterElement)
        {
            if (filterElement == null) throw new ArgumentNullException(nameof(filterElement));

            return new DriveFilter
                   {
                       Id = filterElement.Id,
                       ConfigFileName = filterElement.ConfigFileName
                   };
        }

        /// <summary>
        /// Only "Off" and "On" are recognised, in any casing. Anything else, null included, maps to
        /// Undefined, so "1" or "true" are not read as On.
        /// </summary>
        public static DriveSimulationMode ToDriveSimulationMode(string mode)
        {
            if (string.Equals(mode, "Off", StringComparison.InvariantCultureIgnoreCase))
            {
                return DriveSimulationMode.Off;
            }
            if (string.Equals(mode, "On", StringComparison.InvariantCultureIgnoreCase))
            {
                return DriveSimulationMode.On;
            }
            return DriveSimulationMode.Undefined;
        }

        /// <summary>
        /// Only components present in the element are written, and absent ones keep whatever a new
        /// Frame holds. Example: an element with only Z set gives a Frame with that Z and the other
        /// five components untouched.
        /// </summary>
        public static Frame ToFrame(this Files.AxisData.FrameTypeElement frame)
        {
            if (frame == null)
                return null;

            var result = new Frame();
            if (frame.X.HasValue)
                result.X = frame.X.Value;
            if (frame.Y.HasValue)
                result.Y = frame.Y.Value;
            if (frame.Z.HasValue)
                result.Z = frame.Z.Value;
            if (frame.A.HasValue)
                result.A = frame.A.Value;
            if (frame.B.HasValue)
                result.B = frame.B.Value;
            if (frame.C.HasValue)
                result.C = frame.C.Value;

            return result;
        }

        /// <summary>
        /// Copies all six components, so transformation must not be null.
        /// </summary>
        public static Frame ToFrame(this AxisTransformation transformation)
            => new Frame
               {
                   X = transformation.X,
                   Y = transformation.Y,
                   Z = transformation.Z,
                   A = transformation.A,
                   B = transformation.B,
                   C = transformation.C
               };

        /// <summary>
        /// Same partial copy as ToFrame: absent diagonal terms keep the new Inertia's initial
        /// values, and a null input gives a null output.
        /// </summary>
        public static Inertia ToInertia(this Files.AxisData.InertiaTypeElement inertiaElement)
        {
            if (inertiaElement == null)
                return null;

            var result = new Inertia();
            if (inertiaElement.Xx.HasValue)
                result.Xx = inertiaElement.Xx.Value;
            if (inertiaElement.Yy.HasValue)
                result.Yy = inertiaElement.Yy.Value;
            if (inertiaElement.Zz.HasValue)
                result.Zz = inertiaElement.Zz.Value;

            return result;
        }

        /// <summary>
        /// Reads only the angles A, B and C, ignoring X, Y and Z. Three exact rotations are
        /// recognised, and any other combination is Undefined.
        /// </summary>
        public static MachineMountingOrientation ToMachineMontageOrientation(Frame frame)
        {
            // AreClose allows only rounding-level error: near 180 the tolerance is
            // (180+180+10)×2.22e-16 ≈ 8.2e-14. So C=179.9 with A=B=0 matches no case and ends as
            // Undefined.
            if (DoubleUtil.AreClose(frame.C, 180) && DoubleUtil.AreClose(frame.B, 0) && DoubleUtil.AreClose(frame.A, 0))
            {
                return MachineMountingOrientation.CeilingOverTool;
            }
            if (DoubleUtil.AreClose(frame.B, 90) && DoubleUtil.AreClose(frame.C, 0) && DoubleUtil.AreClose(frame.A, 0))
            {
                return MachineMountingOrientation.WallOverTool;
            }
            // Example: A=0, B=0, C=1e-15 still counts as zero, because the tolerance there is
            // about 2.2e-15, and gives FloorOverTool.
            if (DoubleUtil.AreClose(frame.A, 0) && DoubleUtil.AreClose(frame.B, 0) && DoubleUtil.AreClose(frame.C, 0))
            {
                return MachineMountingOrientation.FloorOverTool;
            }
            return MachineMountingOrientation.Undefined;
        }

        /// <summary>
        /// Same Enum.Parse rules as ToControlParameter: case-insensitive, and it throws on null or
        /// unknown text.
        /// </summary>
        public static MainAxisModelType ToMainAxisModelType(string type)
        {
            return (MainAxisModelType) Enum.Parse(typeof(MainAxisModelType), type, true);
        }

        /// <summary>
        /// Undefined maps to null rather than to a file value. A value outside the named members,
        /// such as an integer cast to the enum, throws ArgumentOutOfRangeException.
        /// </summary>
        public static Files.AxisData.MountingType? ToMounting(this DynamicDataMountingType mountingType)
        {
            switch (mountingType)
            {
                case DynamicDataMountingType.Undefined:
                    return null;
                case DynamicDataMountingType.Floor:
                    return Files.AxisData.MountingType.Floor;
                case DynamicDataMountingType.Ceiling:
                    return Files.AxisData.MountingType.Ceiling;
                case DynamicDataMountingType.Wall:
                    return Files.AxisData.MountingType.Wall;
                default:
                    throw new ArgumentOutOfRangeException(nameof(mountingType), mountingType, null);
            }
        }

        /// <summary>
        /// StreamReader honours a byte order mark and otherwise decodes UTF-8. Disposing the reader
        /// also closes the passed stream, so the stream cannot be read again afterwards.
        /// </summary>
        public static string ToText(this Stream stream)
        {
            using (var reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Same case-insensitive Enum.Parse behaviour as ToMainAxisModelType, including exceptions
        /// on unknown text.
        /// </summary>
        public static WristAxisModelType ToWristAxisModelType(string type)
        {
            return (WristAxisModelType) Enum.Parse(typeof(WristAxisModelType), type, true);
        }

        /// <summary>
        /// Missing points X1 to X7 are written as their type's default, so the element always
        /// carries all seven values. A null input gives a null output.
        /// </summary>
        public static Files.AxisData.XAxisTorqueCharLineElement ToXCharLine(this XTorqueCharLine torqueCharLine)
        {
            if (torqueCharLine == null)
                return null;

            return new Files.AxisData.XAxisTorqueCharLineElement
                   {
                       X1 = torqueCharLine.X1.GetValueOrDefault(),
                       X2 = torqueCharLine.X2.GetValueOrDefault(),
                       X3 = torqueCharLine.X3.GetValueOrDefault(),
                       X4 = torqueCharLine.X4.GetValueOrDefault(),
                       X5 = torqueCharLine.X5.GetValueOrDefault(),
                       X6 = torqueCharLine.X6.GetValueOrDefault(),
                       X7 = torqueCharLine.X7.GetValueOrDefault()
                   };
        }

        /// <summary>
        /// A null frame gives a null XFrame. Otherwise the six components are copied unchanged.
        /// </summary>
        public static Files.ChainData.XFrame ToXFrame(this Frame frame)
            => (frame == null) ? null : new Files.ChainData.XFrame
                                        {
                                            X = frame.X,
                                            Y = frame.Y,
                                            Z = frame.Z,
                                            A = frame.A,
                                            B = frame.B,
                                            C = frame.C
                                        };

        /// <summary>
        /// Reverses ToAxisTransformation component by component and tolerates a null transformation
        /// by returning null.
        /// </summary>
        public static Files.ChainData.XFrame ToXFrame(this AxisTransformation transformation)
            => (transformation == null) ? null : new Files.ChainData.XFrame
                                                 {
                                                     X = transformation.X,
                                                     Y = transformation.Y,
                                                     Z = transformation.Z,
                                                     A = transformation.A,
                                                     B = transformation.B,
                                                     C = transformation.C
                                                 };

        /// <summary>
        /// Throws on null, while the reverse ToInertia returns null. All three diagonal terms are
        /// copied.
        /// </summary>
        public static Files.AxisData.InertiaTypeElement ToXInertia(this Inertia inertia)
        {
            if (inertia == null) throw new ArgumentNullException(nameof(inertia));

            return new Files.AxisData.InertiaTypeElement
                   {
                       Xx = inertia.Xx,
                       Yy = inertia.Yy,
                       Zz = inertia.Zz
                   };
        }

        /// <summary>
        /// Reverses ToXCharLine field by field, but a point that was missing before writing comes
        /// back as its default value rather than as missing.
        /// </summary>
        public static XTorqueCharLine ToXTorqueCharLine(this Files.AxisData.XAxisTorqueCharLineElement candidate)
        {
            if (candidate == null)
                return null;

            return new XTorqueCharLine
                   {
                       X1 = candidate.X1,
                       X2 = candidate.X2,
                       X3 = candidate.X3,
                       X4 = candidate.X4,
                       X5 = candidate.X5,
                       X6 = candidate.X6,
                       X7 = candidate.X7
                   };
        }

        /// <summary>
        /// Y counterpart of ToXCharLine: missing Y1 to Y7 become their type defaults, and a null
        /// input gives a null output.
        /// </summary>
        public static Files.AxisData.YAxisTorqueCharLineElement ToYCharLine(this YTorqueCharLine candidate)
        {
            if (candidate == null)
                return null;

            return new Files.AxisData.YAxisTorqueCharLineElement
                   {
                       Y1 = candidate.Y1.GetValueOrDefault(),
                       Y2 = candidate.Y2.GetValueOrDefault(),
                       Y3 = candidate.Y3.GetValueOrDefault(),
                       Y4 = candidate.Y4.GetValueOrDefault(),
                       Y5 = candidate.Y5.GetValueOrDefault(),
                       Y6 = candidate.Y6.GetValueOrDefault(),
                       Y7 = candidate.Y7.GetValueOrDefault()
                   };
        }

        /// <summary>
        /// This is a lazy projection, so nothing is converted until the result is enumerated. A
        /// null collection throws ArgumentNullException from Select instead of yielding null.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<Files.AxisData.SpeedTorqueElement> ToSpeedTorque(this System.Collections.Generic.ICollection<SpeedTorque> speedTorque)
            => speedTorque.Select(speedTorqueValue => new Files.AxisData.SpeedTorqueElement { Speed = speedTorqueValue.Speed, Torque = speedTorqueValue.Torque });

        /// <summary>
        /// Unlike ToSpeedTorque this returns null for a null input and builds the list at once, so
        /// later changes to the source are not reflected.
        /// </summary>
        public static System.Collections.Generic.ICollection<SpeedTorque> ToSpeed(this System.Collections.Generic.IEnumerable<Files.AxisData.SpeedTorqueElement> speedTorque)
            => speedTorque?.Select(torque => new SpeedTorque { Speed = torque.Speed, Torque = torque.Torque }).ToList();

        /// <summary>
        /// Reverses ToYCharLine, with the same loss: points defaulted on writing come back as
        /// values, not as missing.
        /// </summary>
        public static YTorqueCharLine ToYTorqueCharLine(this Files.AxisData.YAxisTorqueCharLineElement yCharLine)
        {
            if (yCharLine == null)
                return null;

            return new YTorqueCharLine
                   {
                       Y1 = yCharLine.Y1,
                       Y2 = yCharLine.Y2,
                       Y3 = yCharLine.Y3,
                       Y4 = yCharLine.Y4,
                       Y5 = yCharLine.Y5,
                       Y6 = yCharLine.Y6,
                       Y7 = yCharLine.Y7
                   };
        }
    }
}
