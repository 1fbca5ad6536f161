/*
 * Maps KRL motion system calls onto the interpreter's motion execution and motion-driver services.
 * Most public methods check the invocation context, then test whether `context.MotionExecution`
 * implements the feature interface they need, and throw `NotSupportedException` when it does not.
 * The frame builders (EK, LK, EB, EB_ABS) copy the six Cartesian components into a new `Frame` and
 * attach a supplement. The supplement carries data read from interpreter memory, such as the $ETn_
 * variables, $COOP_KRC or MACHINE_DEF. Motion-driver calls resolve a trimmed device name through
 * `SystemCallManager`, several calls first wait for queued motion to complete, and :OUT parameters
 * are written back through `IMemoryValue` with the System requester.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.KrlInterpreter.Exceptions;
using BelneVel.KrlInterpreter.MotionExecution;
using BelneVel.KrlInterpreter.MotionExecution.Types;
using BelneVel.KrlInterpreter.Memory;

namespace BelneVel.KrlInterpreter.Processing.SystemCalls
{
    /// <summary>
    /// Defines calls relating to motion.
    /// </summary>
    [SystemCallProvider]
    public static class MotionCalls
    {
        /// <summary>
        /// Represents the method releasing the robot stop.
        /// </summary>
        /// <param name="context">The invocation context.</param>
        /// <exception cref="T:System.ArgumentNullException">Thrown when <paramref name="context" /> is <c>null</c>.</exception>
        /// <exception cref="T:BelneVel.KrlInterpreter.Exceptions.InterpreterException">Thrown when the interpreter cannot process the motion request.</exception>
        [SystemCall("ROB_STOP_RELEASE")]
        public static void ReleaseRobot(IInvocationContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }
            
            // The release is refused when the current interpreter is of the Robot type; the error
            // raised is RobotStopOnlyInSubmit, so only interpreters of other types get past this
            // point.
            if (context.Interpreter.InterpreterType == InterpreterType.Robot)
            {
                throw new InterpreterException(InterpreterError.RobotStopOnlyInSubmit);
            }
            
            // The pattern match both tests for the stop feature and yields the typed reference
            // used below; a motion execution without it yields a .NET `NotSupportedException`
            // rather than an interpreter error.
            if (!(context.MotionExecution is IMotionFeatureStopRobot motionFeatureStopRobot))
            {
                throw new NotSupportedException("Releasing robot stop is not supported by this motion execution.");
            }

            motionFeatureStopRobot.ReleaseRobotStop();
        }

        /// <summary>
        /// Represents the method setting the brake release delay.
        /// </summary>
        /// <param name="context">The invocation context.</param>
        /// <param name="axis">The affected axis.</param>
        /// <param name="delay">The brake release delay in milliseconds.</param>
        /// <returns>Returns the axis.</returns>
        [SystemCall("SET_BRAKE_DELAY")]
        public static int SetBrakeDelay(IInvocationContext context, int axis, int delay)
        {
            // Waits until queued motion has completed, honouring the call's cancellation token,
            // before returning the axis number that was passed in.
            context.MotionQueue.Wait.WaitForCompletedMotion(context.CancellationToken, true);
            return axis;
        }
        
        /// <summary>
        /// Represents the method constructing a new e6 frame for an external kinematic.
        /// </summary>
        /// <param name="context">The invocation context.</param>
        /// <param name="externalKinematicOffset">The external kinematic offset.</param>
        /// <param name="externalKinematicType">The external kinematic type.</param>
        /// <param name="frame">The raw frame.</param>
        /// <returns>Returns the resulting e6 frame.</returns>
        [SystemCall("EK")]
        public static object SetExternalKinematicFrame(IInvocationContext context,
                                                       Frame externalKinematicOffset,
                                                       EnumValue externalKinematicType,
                                                       Frame frame)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            // Only X, Y, Z, A, B and C of the raw frame are copied, so any supplement already
            // attached to the input frame does not carry over; the external-kinematic supplement
            // replaces it below.
            var result = new Frame
            {
                X = frame.X,
                Y = frame.Y,
                Z = frame.Z,
                A = frame.A,
                B = frame.B,
                C = frame.C,
            };
            // The supplement holds a clone of the offset rather than the caller's instance.
            var ekSupplement = new ExternalKinematicFrameSupplement
            {
                KinematicOffset = (Frame)externalKinematicOffset.Clone()
            };
            
            // Resolves which $ETn_ variable group belongs to the kinematic type, then fills the
            // name and the five transformation frames from it; a type matching none of $EX_KIN.ET1
            // to ET6 ends in an `EvaluationException`.
            AssignNameAndTransformation(context.MemoryAccess, ekSupplement, externalKinematicType);

            result.Supplement = ekSupplement;
            return result;
        }

        /// <summary>
        /// Represents the method constructing a new e6 frame for a linked kinematic.
        /// </summary>
        /// <param name="context">The invocation context.</param>
        /// <param name="root">The linked kinematic root.</param>
        /// <param name="ipAdress">The ip address</param>
        /// <param name="offset">The linked kinematic frame offset.</param>
        /// <param name="externalKinematicType">The external kinematic type.</param>
        /// <returns>Returns the resulting e6 frame.</returns>
        [SystemCall("LK")]
        public static object SetLinkedKinematicFrame(IInvocationContext context,
                                                     Frame root,
                                                     IArray ipAdress,
                                                     Frame offset,
                                                     EnumValue externalKinematicType)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            // Unlike root and the IP address, the offset is mandatory, because its coordinates
            // become the returned frame.
            if (offset == null)
            {
                throw new ArgumentNullException(nameof(offset));
            }

            var result = new Frame
            {
                X = offset.X,
                Y = offset.Y,
                Z = offset.Z,
                A = offset.A,
                B = offset.B,
                C = offset.C
            };
            
            // A null root becomes a default `Frame`. A null IP array leaves `IpAddress` null, and
            // trailing padding of the char array is removed.
            var lkSupplement = new LinkedKinematicFrameSupplement
            {
                KinematicOffset = (Frame)root?.Clone() ?? new Frame(),
                IpAddress = ipAdress?.GetStringValue().TrimEnd(),
                Type = externalKinematicType.StringValue,
            };              
            // The index is looked up first by IP address in $COOP_KRC, then by matching root and
            // type in MACHINE_DEF; -1 means neither lookup produced a unique match.
            lkSupplement.CooperationIndex = GetCooperationIndex(context.MemoryAccess, lkSupplement.IpAddress, lkSupplement.KinematicOffset, lkSupplement.Type);
            result.Supplement = lkSupplement;
            return result;
        }

        /// <summary>
        /// EB builds a relative external base: it is the shared implementation with `isAbsolute`
        /// set to false.
        /// </summary>
        [SystemCall("EB")]
        public static object SetExternalBaseFrame(IInvocationContext context,
                                                  Frame root,
                                                  IArray deviceName,
                                                  Frame offset,
                                                  int shiftFrame)
        {
            return SetExternalBaseFrame(context, root, deviceName, offset, shiftFrame, false);
        }

        /// <summary>
        /// Shared by EB, EB_ABS and both EB_TEST variants. It validates the device and feature,
        /// then returns a `Frame` whose supplement carries everything `EbTest` needs later.
        /// </summary>
        public static object SetExternalBaseFrame(IInvocationContext context,
                                                  Frame root,
                                                  IArray deviceName,
                                                  Frame offset,
                                                  int shiftFrame,
                                                  bool isAbsolute)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            if (offset == null)
            {
                throw new ArgumentNullException(nameof(offset));
            }

            // A null device array becomes an empty string, which is still looked up rather than
            // rejected.
            var deviceNameValue = deviceName?.GetStringValue().Trim() ?? string.Empty; 

            // The resolver check precedes the feature check, so an unknown device is reported even
            // when the motion execution has no external-base support.
            var callResolver = context.Interpreter.SystemCallManager.GetMotionDriverCallResolver(deviceNameValue);
            if (callResolver == null)
            {                
                throw new InterpreterException(InterpreterError.UnknownMotionDriverDevice(deviceNameValue));
            }

            // Only the type is tested here; the feature instance itself is used by `EbTest`, which
            // requests application data from it.
            if (!(context.MotionExecution is IMotionFeatureExternalBase))
            {
                throw new NotSupportedException("External bases are not supported by the current motion execution.");
            }

            var result = new Frame
            {
                X = offset.X,
                Y = offset.Y,
                Z = offset.Z,
                A = offset.A,
                B = offset.B,
                C = offset.C
            };

            // Storing the resolved driver in the supplement lets `EbTest` call it without a second
            // lookup; a null root becomes a default `Frame` here.
            var extBaseSupp = new ExternalBaseFrameSupplement
            {
                Root = (Frame)root?.Clone() ?? new Frame(),
                DeviceName = deviceName?.GetStringValue().Trim() ?? string.Empty,
                ShiftFrame = shiftFrame,
                IsAbsolute = isAbsolute,
                MotionDriver = callResolver,
            };
            result.Supplement = extBaseSupp;
            return result;
        }

        /// <summary>
        /// EB_ABS is identical to EB except that the supplement is marked absolute.
        /// </summary>
        [SystemCall("EB_ABS")]
        public static object SetExternalBaseFrameAbs(IInvocationContext context,
                                                     Frame root,
                                                     IArray deviceName,
                                                     Frame offset,
                                                     int shiftFrame)
        {
            return SetExternalBaseFrame(context, root, deviceName, offset, shiftFrame, true);
        }

        /// <summary>
        /// EB_TEST forwards its frame number as the shift frame of a relative external base.
        /// </summary>
        [SystemCall("EB_TEST", "EXTFCTP  FRAME EB_TEST(FRAME ROOT :IN, CHAR DEVICE_NAME[39] :IN, FRAME OFFSET :IN, INT FRAME_NR :IN, BOOL VALID :OUT)")]
        public static object EbTest(IInvocationContext context,
                                    Frame root,
                                    IArray deviceName,
                                    Frame offset,
                                    int frameNumber,
                                    IMemoryValue valid)
        {
            return EbTest(context, root, deviceName, offset, frameNumber, valid, false);
        }

        /// <summary>
        /// Builds the external-base frame, asks the motion driver to test it, and reports the
        /// outcome through the VALID out parameter.
        /// </summary>
        public static object EbTest(IInvocationContext context,
                                    Frame root,
                                    IArray deviceName,
                                    Frame offset,
                                    int shiftFrame,
                                    IMemoryValue valid,
                                    bool isAbsolute)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            // VALID must be a writable memory value because the driver's verdict is always written
            // back to it.
            if (valid == null)
            {
                throw new ArgumentNullException(nameof(valid));
            }

            // Reusing `SetExternalBaseFrame` applies the same context, offset, device and feature
            // checks before any test runs; the supplement is then read back from the built frame.
            var result = (Frame)SetExternalBaseFrame(context, root, deviceName, offset, shiftFrame, isAbsolute);
            var frameSupplement = result.GetExternalBaseFrameDescription();
            
            // The second feature test yields the typed reference needed to request application
            // data in Test mode.
            if (!(context.MotionExecution is IMotionFeatureExternalBase motionFeatureExtBase))
            {
                throw new NotSupportedException("External bases are not supported by the current motion execution.");
            }
            
            // The description gets clones of the caller's root and offset; here a null root stays
            // null, unlike in the supplement. A null application-data result is replaced by an
            // empty dictionary, so the driver always receives one.
            var description = new ExternalBaseDescription
            {
                Root = (IFrame)root?.Clone(),
                DeviceName = frameSupplement.DeviceName,
                Offset = (IFrame)offset?.Clone(),
                ShiftFrame = shiftFrame,
                ApplicationData = motionFeatureExtBase.GetExternalBaseApplicationData(result, ExternalBaseMode.Test) ?? new Dictionary<string, object>(0),               
            };

            // The flag passed to the driver is false when VALID is uninitialized and otherwise its
            // current value. For example, an uninitialized VALID enters as false, and whatever the
            // driver leaves in the ref argument is written back.
            bool validFlag = valid.GetState(Requesters.System) == MemoryValueState.Initialized && valid.GetValue<bool>(Requesters.System);
            var returnedFrame = frameSupplement.MotionDriver.ExternalBaseTest(description, ref validFlag);
            valid.SetValue(validFlag, Requesters.System);

            // The frame returned by the driver is the call's result, not the frame built above.
            return returnedFrame;
        }

        /// <summary>
        /// EB_TEST_ABS is the same test with `isAbsolute` set to true.
        /// </summary>
        [SystemCall("EB_TEST_ABS", "EXTFCTP  FRAME EB_TEST(FRAME ROOT :IN, CHAR DEVICE_NAME[39] :IN, FRAME OFFSET :IN, INT FRAME_NR :IN, BOOL VALID :OUT)")]
        public static object EbTestAbs(IInvocationContext context,
            Frame root,
            IArray deviceName,
            Frame offset,
            int shiftFrame,
            IMemoryValue valid)
        {
            return EbTest(context, root, deviceName, offset, shiftFrame, valid, true);
        }

        [SystemCall("ROB_STOP", "EXTFCTP  BOOL ROB_STOP(ROB_STOP_T TYPE :IN)")]
        public static bool StopRobot(IInvocationContext context, EnumValue stopType)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            // ROB_STOP_RELEASE applies the same interpreter-type gate and feature requirement.
            if (context.Interpreter.InterpreterType == InterpreterType.Robot)
            {
                throw new InterpreterException(InterpreterError.RobotStopOnlyInSubmit);
            }

            if (!(context.MotionExecution is IMotionFeatureStopRobot motionFeatureStopRobot))
            {
                throw new NotSupportedException("Stopping robot is not supported by this motion execution.");
            }

            // The KRL enum text is mapped to `RobotStopType` first, so an unknown stop type fails
            // with `ArgumentException` before the feature is called; the feature's boolean is
            // returned unchanged.
            return motionFeatureStopRobot.StopRobot(GetStopTypeFromEnumValue(stopType.StringValue));
        }

        /// <summary>
        /// Represents the method inverting an angle position frame.
        /// </summary>
        /// <param name="context">The invocation context.</param>
        /// <param name="pos">The frame to invert.</param>
        /// <returns>Returns the inverted frame.</returns>
        [SystemCall("INV_POS", "EXTFCTP  E6POS INV_POS(E6POS POS_VALUES :IN)")]
        public static object InvPos(IInvocationContext context, object pos)
        {
            // The position is treated as a frame, turned into a transformation matrix and
            // inverted. For example, a pure translation of X=100 with all angles 0 inverts to
            // X=-100 with the angles still 0.
            var m = Matrix.FromKrlFrame((IFrame)pos);
            m = m.Inverse();
            var result = m.ToKrlFrame();

            // Cases are tested in the listed order, so a value matching several interfaces takes
            // the first matching branch. Only the Cartesian part is inverted; S, T and any
            // external axes are copied unchanged from the input.
            switch (pos)
            {
                case IE6Pos e6:
                    return new E6Pos
                    {
                        X = result.X,
                        Y = result.Y,
                        Z = result.Z,
                        A = result.A,
                        B = result.B,
                        C = result.C,
                        S = e6.S,
                        T = e6.T,
                        E1 = e6.E1,
                        E2 = e6.E2,
                        E3 = e6.E3,
                        E4 = e6.E4,
                        E5 = e6.E5,
                        E6 = e6.E6,
                    };

                case IE3Pos e3:
                    return new E3Pos
                    {
                        X = result.X,
                        Y = result.Y,
                        Z = result.Z,
                        A = result.A,
                        B = result.B,
                        C = result.C,
                        S = e3.S,
                        T = e3.T,
                        E1 = e3.E1,
                        E2 = e3.E2,
                        E3 = e3.E3,
                    };

                case IPos krlPos:
                    return new Pos
                    {
                        X = result.X,
                        Y = result.Y,
                        Z = result.Z,
                        A = result.A,
                        B = result.B,
                        C = result.C,
                        S = krlPos.S,
                        T = krlPos.T,
                    };

                // Any other `IFrame` comes back as a plain `Frame` with the inverted coordinates.
                default:
                    // Create a frame as a fallback.
                    return new Frame
                    {
                        X = result.X,
                        Y = result.Y,
                        Z = result.Z,
                        A = result.A,
                        B = result.B,
                        C = result.C,
                    };
            }
        }
        
        /// <summary>
        /// Represents the method calculating joint positions from a cartesian position.
        /// </summary>
        /// <param name="context">The invocation context.</param>
        /// <param name="toolPos">The cartesian position of the tool.</param>
        /// <param name="startAxis">The start axis positions.</param>
        /// <param name="memoryValue">The value declaring the state of the inverse transformation.</param>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="context" /> is <c>null</c>.</exception>
        /// <exception cref="NotSupportedException">
        /// Thrown when the inverse transformation is not supported by the mechanical configuration.
        /// </exception>
        /// <exception cref="NotSupportedException">
        /// Thrown when the position type of <paramref name="toolPos" /> is not supported.
        /// </exception>
        /// <returns>Returns the joint positions in the specified frame.</returns>
        [SystemCall("INVERSE", "EXTFCTP  E6AXIS INVERSE(E6POS TOOLPOS :IN,E6AXIS START_AXIS :IN,INT STATUS :OUT)")]
        public static object Inverse(IInvocationContext context, object toolPos, object startAxis, IMemoryValue memoryValue)            
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            if (!(context.MotionExecution is IMotionFeaturePositionCalculation motionFeatureCalcPos))
            {
                throw new NotSupportedException("Inverse transformation is not supported.");
            }
            
            // TOOLPOS is cast to `IE6Pos`, and both its status S and turn T must be set, because
            // the joint solution is requested for that configuration.
            var e6PosToolPos = (IE6Pos)toolPos;
            if (!e6PosToolPos.S.HasValue)
            {
                throw new NotSupportedException("Inverse transformation without status information is not supported.");
            }

            if (!e6PosToolPos.T.HasValue)
            {
                throw new NotSupportedException("Inverse transformation without turn information is not supported.");
            }

            // $TOOL and $BASE are cloned from system memory, so the feature works on copies rather
            // than on the live system variables.
            var tool = (IFrame)context.MemoryAccess.GetValue<IFrame>("$TOOL", Requesters.System).Clone();
            var baseFrame = (IFrame)context.MemoryAccess.GetValue<IFrame>("$BASE", Requesters.System).Clone();
            // $IPO_MODE is converted via `GetInterpolationMode`, so a value other than TCP, TOOL
            // or BASE throws before any calculation.
            var interpolationMode = GetInterpolationMode(context.MemoryAccess.GetValue<EnumValue>("$IPO_MODE", Requesters.System).StringValue);
            var result = motionFeatureCalcPos.GetJointsPosition(e6PosToolPos,
                                                                tool,
                                                                baseFrame,
                                                                interpolationMode);

            // STATUS is set to 0 only after the feature returns a result; if the calculation
            // throws, the out variable is left untouched.
            memoryValue?.SetValue(0, Requesters.System);
            return result;
        }
        
        [SystemCall("FORWARD", "EXTFCTP  E6POS FORWARD(E6AXIS AXVAL :IN,INT STATUS :OUT)")]
        public static object Forward(IInvocationContext context, object axVal, IMemoryValue memoryValue)            
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            if (!(context.MotionExecution is IMotionFeaturePositionCalculation motionFeatureCalcPos))
            {
                throw new NotSupportedException("Forward transformation is not supported.");
            }
            
            // AXVAL is cast to `IE6Axis`; tool, base and interpolation mode are obtained exactly
            // as in INVERSE.
            var axis = (IE6Axis)axVal;

            var tool = (IFrame)context.MemoryAccess.GetValue<IFrame>("$TOOL", Requesters.System).Clone();
            var baseFrame = (IFrame)context.MemoryAccess.GetValue<IFrame>("$BASE", Requesters.System).Clone();
            var interpolationMode = GetInterpolationMode(context.MemoryAccess.GetValue<EnumValue>("$IPO_MODE", Requesters.System).StringValue);
            var result = motionFeatureCalcPos.GetCartesianPosition(axis,
                                                                   tool,
                                                                   baseFrame,
                                                                   interpolationMode);

            // As in INVERSE, STATUS is written as 0 once a position has been obtained.
            memoryValue?.SetValue(0, Requesters.System);
            return result;
        }
        
        /// <summary>
        /// Represents the method to get the state of a motion driver.
        /// </summary>
        /// <param name="context">The invocation context.</param>
        /// <param name="deviceName">The name of the motion driver/device.</param>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="context" /> is <c>null</c>.</exception>
        /// <exception cref="ArgumentOutOfRangeException">Thrown when the state of the driver is unknown.</exception>
        /// <returns>Returns the value of the state of the driver.</returns>        
        [SystemCall("MD_GETSTATE", "EXTFCTP  MD_STATE MD_GETSTATE(CHAR DEVNAME[39] :IN)")]
        public static EnumValue MdGetState(IInvocationContext context, IArray deviceName)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            // Waits for queued motion to complete before querying, so the reported state reflects
            // the device after motion completes.
            context.MotionQueue.Wait.WaitForCompletedMotion(context.CancellationToken, true);

            var deviceNameValue = deviceName?.GetStringValue().Trim() ?? string.Empty; 
            var callResolver = context.Interpreter.SystemCallManager.GetMotionDriverCallResolver(deviceNameValue);
            if (callResolver == null)
            {
                // An unknown device is answered with NOT_EXISTING instead of an error, unlike
                // MD_SETSTATE and MD_CMD, which throw for an unknown device.
                return new EnumValue("NOT_EXISTING");
            }

            // Each driver state maps to the KRL enum text of the same meaning; any other value
            // throws `ArgumentOutOfRangeException`.
            switch (callResolver.GetState(deviceNameValue))
            {
                case MotionDriverState.NotExisting:          
                    return new EnumValue("NOT_EXISTING");
                case MotionDriverState.Initialized:          
                    return new EnumValue("INITIALIZED");
                case MotionDriverState.Active:
                    return new EnumValue("ACTIVE");
                case MotionDriverState.Error:
                    return new EnumValue("ERROR");
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        [SystemCall("MD_SETSTATE", "EXTP  MD_SETSTATE (CHAR DEVNAME[39] :IN,MD_STATE STATE :IN )")]
        public static void MdSetState(IInvocationContext context, IArray deviceName, EnumValue state)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            // Like MD_GETSTATE, waits for queued motion to complete before touching the device.
            context.MotionQueue.Wait.WaitForCompletedMotion(context.CancellationToken, true);
            
            var deviceNameValue = deviceName?.GetStringValue().Trim() ?? string.Empty;                                 
            var resolver = context.Interpreter.SystemCallManager.GetMotionDriverCallResolver(deviceNameValue);
            if (resolver == null)
            {
                throw new InterpreterException(InterpreterError.UnknownMotionDriverDevice(deviceNameValue));
            }

            // The requested state is matched after upper-casing, so "active" and "ACTIVE" both
            // select `MotionDriverState.Active`; any other text throws before `SetState` is
            // called.
            switch (state.StringValue.ToUpperInvariant())
            {
                case "NOT_EXISTING":
                    resolver.SetState(deviceNameValue, MotionDriverState.NotExisting);
                    break;
                    
                case "INITIALIZED":
                    resolver.SetState(deviceNameValue, MotionDriverState.Initialized);
                    break;
                    
                case "ACTIVE":
                    resolver.SetState(deviceNameValue, MotionDriverState.Active);
                    break;
                    
                case "ERROR":
                    resolver.SetState(deviceNameValue, MotionDriverState.Error);
                    break;
                    
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        
        [SystemCall("MD_CMD", "EXTFCTP INT MD_CMD(CHAR DEV_NAME[39] :IN, CHAR CMD_STRING[64] :IN, INT INT_PARAM[16] :OUT, REAL REAL_PARAM[16] :OUT)")]
        public static int MdCmd(IInvocationContext context, IArray deviceName, IArray cmd, IMemoryValue m, IMemoryValue o)        
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            // Queued motion has to complete before the command is sent to the device.
            context.MotionQueue.Wait.WaitForCompletedMotion(context.CancellationToken, true);
            
            var deviceNameValue = deviceName?.GetStringValue().Trim() ?? string.Empty;
            var resolver = context.Interpreter.SystemCallManager.GetMotionDriverCallResolver(deviceNameValue);
            if (resolver == null)
            {
                throw new InterpreterException(InterpreterError.UnknownMotionDriverDevice(deviceNameValue));
            }

            // The command text is trimmed; a null command array passes null to the driver.
            var cmdValue = cmd?.GetStringValue().Trim();
            // INT_PARAM and REAL_PARAM are read as CLR arrays and cast to `int?[]` and `double?[]`
            // for the driver; a null memory value passes null. The driver's integer result becomes
            // the call's return value.
            var mClr = m?.GetValue<IArray>(Requesters.System).GetClrArray();
            var oClr = o?.GetValue<IArray>(Requesters.System).GetClrArray();  
            return resolver.ExecuteCmd(deviceNameValue, cmdValue, (int?[])mClr, (double?[])oClr);
        }

        /// <summary>
        /// Matches the enum text after upper-casing and removing every '#'. For example, "#tcp"
        /// becomes "TCP" and maps to `InterpolationMode.Tool`, as does TOOL; the exception message
        /// quotes the original text.
        /// </summary>
        private static InterpolationMode GetInterpolationMode(string krlInterpolationMode)
        {
            switch (krlInterpolationMode.ToUpperInvariant().Replace("#", string.Empty))
            {
                case "TCP":
                    return InterpolationMode.Tool;
                case "TOOL":
                    return InterpolationMode.Tool;
                case "BASE":
                    return InterpolationMode.Base;
                default:
                    throw new InvalidOperationException($"Cannot match '{krlInterpolationMode}' to any known '{typeof(InterpolationMode).FullName}'.");
            }
        }

        /// <summary>
        /// With a prefix such as "$ET2_", this reads $ET2_NAME, $ET2_TA1KR, $ET2_TA2A1, $ET2_TA3A2,
        /// $ET2_TFLA3 and $ET2_TPINFL. The name is stored without trimming, and each frame goes
        /// through `CreateFrame`.
        /// </summary>
        private static void AssignNameAndTransformation(IMemoryAccess memoryAccess,
                                                        ExternalKinematicFrameSupplement ekSupplement,
                                                        EnumValue externalKinematicType)
        {
            var prefix = GetExternalKinematicNumberPrefix(memoryAccess, externalKinematicType);
            ekSupplement.KinematicName = memoryAccess.GetValue<IArray>($"{prefix}NAME", Requesters.System).GetStringValue();            
            ekSupplement.Type = externalKinematicType.StringValue;
            ekSupplement.TransformationA1Root = CreateFrame(memoryAccess.GetValue<IFrame>($"{prefix}TA1KR", Requesters.System));
            ekSupplement.TransformationA2A1 = CreateFrame(memoryAccess.GetValue<IFrame>($"{prefix}TA2A1", Requesters.System));
            ekSupplement.TransformationA3A2 = CreateFrame(memoryAccess.GetValue<IFrame>($"{prefix}TA3A2", Requesters.System));                        
            ekSupplement.TransformationFlangeA3 = CreateFrame(memoryAccess.GetValue<IFrame>($"{prefix}TFLA3", Requesters.System));            
            ekSupplement.TransformationMeasurementPinFlange = CreateFrame(memoryAccess.GetValue<IFrame>($"{prefix}TPINFL", Requesters.System));
        }

        /// <summary>
        /// Builds a new `Frame` from only the six Cartesian components, so the supplement never
        /// holds the instance returned by memory access and carries no supplement of its own.
        /// </summary>
        private static Frame CreateFrame(IFrame source)
        {            
            return new Frame
            {
                X = source.X,
                Y = source.Y,
                Z = source.Z,
                A = source.A,
                B = source.B,
                C = source.C
            };            
        }
        
        /// <summary>
        /// Compares the requested type with the ET1 to ET6 fields of $EX_KIN in order, and the
        /// first equal field decides. For example, a type equal to $EX_KIN.ET3 (and not to ET1 or
        /// ET2) yields "$ET3_", and if two fields hold the same value the lower number wins.
        /// </summary>
        private static string GetExternalKinematicNumberPrefix(IMemoryAccess contextMemoryAccess, EnumValue externalKinematicType)
        {
            var externalKinematics = contextMemoryAccess.GetValue<IStructure>("$EX_KIN", Requesters.System);

            if (externalKinematicType.Equals(externalKinematics.GetValue<EnumValue>("ET1")))
            {
                return "$ET1_";
            }
            else if (externalKinematicType.Equals(externalKinematics.GetValue<EnumValue>("ET2")))
            {
                return "$ET2_";
            }
            else if (externalKinematicType.Equals(externalKinematics.GetValue<EnumValue>("ET3")))
            {
                return "$ET3_";
            }
            else if (externalKinematicType.Equals(externalKinematics.GetValue<EnumValue>("ET4")))
            {
                return "$ET4_";
            }
            else if (externalKinematicType.Equals(externalKinematics.GetValue<EnumValue>("ET5")))
            {
                return "$ET5_";
            }
            else if (externalKinematicType.Equals(externalKinematics.GetValue<EnumValue>("ET6")))
            {
                return "$ET6_";
            }

            throw new Exceptions.EvaluationException($"External kinematic {externalKinematicType} is not defined.");
        }

        /// <summary>
        /// The IP lookup has priority; the MACHINE_DEF lookup runs only when the IP address is
        /// blank, $COOP_KRC is missing or no entry matches.
        /// </summary>
        private static int GetCooperationIndex(IMemoryAccess memoryAccess, string ipAddress, Frame kinematicOffset, string type)
        {
            int result;
            if (TryGetCooperationIndex(memoryAccess, ipAddress, out result))
            {
                return result;
            }
            else if (TryGetCooperationIndex(memoryAccess, kinematicOffset, type, out result))
            {
                return result;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Returns the 1-based position of the first $COOP_KRC entry whose trimmed IP_ADDR equals
        /// the address, ignoring case. For example, a match in the third entry gives 3, and entries
        /// without IP_ADDR never match.
        /// </summary>
        private static bool TryGetCooperationIndex(IMemoryAccess memoryAccess, string ipAddress, out int index)
        {
            index = -1;
            if (string.IsNullOrWhiteSpace(ipAddress))
            {
                return false;
            }

            if (!memoryAccess.TryGetValue("$COOP_KRC", Requesters.System, out IArray coopKRC))
            {
                return false;
            }

            int indexCount = 1;
            foreach (IStructure coop in coopKRC)
            {
                string coopIpAddress = coop.GetValue<IArray>("IP_ADDR", () => null)?.GetStringValue()?.Trim();
                if (ipAddress.Equals(coopIpAddress, StringComparison.InvariantCultureIgnoreCase))
                {
                    index = indexCount;
                    return true;
                }
                indexCount++;
            }
            return false;
        }

        /// <summary>
        /// Considers only MACHINE_DEF entries whose COOP_KRC_INDEX is at least 2, whose ROOT has
        /// the same `ToString` text as the kinematic offset, and whose MECH_TYPE equals the type
        /// exactly, case-sensitive.
        /// </summary>
        private static bool TryGetCooperationIndex(IMemoryAccess memoryAccess, Frame kinematicOffset, string type, out int index)
        {
            index = -1;
            if (string.IsNullOrWhiteSpace(type) || kinematicOffset == null)
            {
                return false;
            }

            if (!memoryAccess.TryGetValue("MACHINE_DEF", Requesters.System, out IArray machineDefs))
            {
                return false;
            }

            // Distinct matching indices are collected so that the result can be required to be
            // unique.
            var coopKrcIndexFoundIndices = new List<int>(1);
            foreach (IStructure machineDef in machineDefs)
            {
                var coop = machineDef.GetValue("COOP_KRC_INDEX", () => -1);
                if (coop >= 2)
                {
                    var root = machineDef.GetValue<Frame>("ROOT", () => null);
                    if (root != null && root.ToString().Equals(kinematicOffset.ToString()))
                    {
                        var mechType = machineDef.GetValue("MECH_TYPE", () => new EnumValue(string.Empty)).StringValue;
                        if(!string.IsNullOrWhiteSpace(mechType) && mechType.Equals(type) && !coopKrcIndexFoundIndices.Contains(coop))
                        {
                            coopKrcIndexFoundIndices.Add(coop);
                        }
                    }
                }
            }
            // The lookup succeeds only with exactly one distinct index. For example, two matching
            // entries that both hold index 2 give 2, while entries holding 2 and 3 are ambiguous
            // and yield false.
            if (coopKrcIndexFoundIndices.Count == 1)
            {
                index = coopKrcIndexFoundIndices[0];
                return true;
            }            
            return false;
        }

        /// <summary>
        /// Upper-cases the KRL stop type text: RAMP_DOWN maps to `RobotStopType.RampDown` and
        /// PATH_MAINTAINING to `RobotStopType.PathMaintaining`; any other text throws
        /// `ArgumentException` naming the value.
        /// </summary>
        private static RobotStopType GetStopTypeFromEnumValue(string stringValue)
        {
             switch (stringValue.ToUpperInvariant())
             {
                 case "RAMP_DOWN":
                     return RobotStopType.RampDown;
                 
                 case "PATH_MAINTAINING":
                     return RobotStopType.PathMaintaining;
                 
                 default:
                     throw new ArgumentException($"Unknown stop type {stringValue}.", nameof(stringValue));
             }
        }
    }
}
