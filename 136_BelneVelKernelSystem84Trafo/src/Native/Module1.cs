/*
 * Memory blocks and the math types are handled in managed code that reads each native block as a
 * run of doubles. A vector is three doubles, Euler angles are three doubles read in storage order,
 * and inside a frame the orientation matrix starts at byte 24. Everything about the robot model,
 * axis positions and messages is passed through DllImport to LibraryName with the pointers
 * unchanged. Blocks from @new are zero-filled HGlobal memory and go back through delete. Robot
 * handles come from Robot_Create and go back through Robot_Destroy.
 */
using System.Runtime.InteropServices;
using BelneVel.KernelSystem84.Math;

/// <summary>
/// The functions the 8.4 wrappers call. Memory and the math library (vectors, orientation
/// matrices, ZYX Euler angles in degrees, frames) are done here in managed code on the native
/// blocks' layouts; the robot model, its axis positions and messages belong to the native kernel
/// of the controller (LibraryName, installed beside this assembly), which is called for them.
/// </summary>
internal static unsafe partial class Module1
{
    /// <summary>
    /// Every DllImport in this class names this constant, so the library file name is set in this
    /// one place. The runtime resolves it the first time any extern here is called.
    /// </summary>
    public const string LibraryName = "BelneVel.KernelSystem8.4.dll";

    /// <summary>
    /// Allocates size bytes of unmanaged memory and zeroes them one byte at a time, so every struct
    /// built in the block starts with all fields zero. For example, a 24-byte block read as a
    /// vector gives (0, 0, 0). The garbage collector does not track the block; it stays valid until
    /// it is passed to delete.
    /// </summary>
    public static void* @new(uint size)
    {
        // AllocHGlobal throws OutOfMemoryException rather than returning null, so the fill loop
        // below never runs on a null pointer.
        byte* p = (byte*)Marshal.AllocHGlobal((int)size).ToPointer();
        for (uint i = 0; i < size; i++)
        {
            p[i] = 0;
        }

        return p;
    }

    public static void delete(void* p)
    {
        if (p != null)
        {
            Marshal.FreeHGlobal(new System.IntPtr(p));
        }
    }

    // Vector.
    public static ml_CVector3* tu(ml_CVector3* p) => NativeMath.Vector(p, 0, 0, 0);

    /// <summary>
    /// Copies all three doubles of source by value, then returns p so the result can be passed
    /// straight into another call.
    /// </summary>
    public static ml_CVector3* tu(ml_CVector3* p, ml_CVector3* source)
    {
        *p = *source;
        return p;
    }

    /// <summary>
    /// These accessors return a pointer into the vector itself, not a copy, so writing through them
    /// changes the vector. For a vector (1, 2, 3), *vg(v) reads 2, and *vg(v) = 5 turns the vector
    /// into (1, 5, 3).
    /// </summary>
    public static double* vf(ml_CVector3* v) => (double*)v;
    public static double* vg(ml_CVector3* v) => (double*)v + 1;
    public static double* vh(ml_CVector3* v) => (double*)v + 2;
    /// <summary>
    /// Steps index doubles past the start of the block and does no range check, so the caller must
    /// keep index inside the block. For example, index 2 is byte offset 16.
    /// </summary>
    public static double* xd(dk* v, int index) => (double*)v + index;

    // Orientation.
    public static ml_COriMatrix* wz(ml_COriMatrix* p) => NativeMath.Rotation(p, 0, 0, 0);

    public static ml_COriMatrix* wz(ml_COriMatrix* p, ml_COriMatrix* source)
    {
        *p = *source;
        return p;
    }

    /// <summary>
    /// Passes the three Euler doubles to NativeMath.Rotation in storage order e[0], e[1], e[2]. The
    /// field order of ml_CEulerZYX therefore decides which angle Rotation receives in each
    /// position, and reordering those fields would swap angles without any error.
    /// </summary>
    public static ml_COriMatrix* wz(ml_COriMatrix* p, ml_CEulerZYX* euler)
    {
        double* e = (double*)euler;
        return NativeMath.Rotation(p, e[0], e[1], e[2]);
    }

    /// <summary>
    /// Transposes the matrix in place through its double view. For a pure rotation matrix the
    /// transpose equals the inverse, so this turns a rotation into its reverse.
    /// </summary>
    public static void xa(ml_COriMatrix* m) => NativeMath.Transpose((double*)m);

    // Euler angles.
    public static ml_CEulerZYX* wt(ml_CEulerZYX* p) => p;

    /// <summary>
    /// Hands both blocks to NativeMath.Angles as double arrays, which fills p from the matrix, then
    /// returns p.
    /// </summary>
    public static ml_CEulerZYX* wt(ml_CEulerZYX* p, ml_COriMatrix* ori, bool radians)
    {
        NativeMath.Angles((double*)ori, (double*)p);
        return p;
    }

    /// <summary>
    /// These return the stored angles by value in storage order. Unlike vf, vg and vh, they cannot
    /// be used to write the angles.
    /// </summary>
    public static double wu(ml_CEulerZYX* e) => ((double*)e)[0];
    public static double wv(ml_CEulerZYX* e) => ((double*)e)[1];
    public static double ww(ml_CEulerZYX* e) => ((double*)e)[2];

    // Frame.
    public static ml_CFrame* tq(ml_CFrame* p)
    {
        // A frame holds the position vector in bytes 0 to 23, followed by the orientation matrix
        // from byte 24, which is why the matrix pointer is p plus 24 bytes. Double index 3 of a
        // frame is therefore the matrix's first element. Both halves are written here, so this
        // call also resets a frame that held earlier data.
        NativeMath.Vector((ml_CVector3*)p, 0, 0, 0);
        NativeMath.Rotation((ml_COriMatrix*)((byte*)p + 24), 0, 0, 0);
        return p;
    }

    public static ml_CFrame* tq(ml_CFrame* p, ml_CFrame* source)
    {
        *p = *source;
        return p;
    }

    /// <summary>
    /// Builds a frame from separate parts, using the same layout as tq(p): the position is copied
    /// into bytes 0 to 23 and the matrix into the block starting at byte 24. The arguments put the
    /// orientation first, even though the position is stored first.
    /// </summary>
    public static ml_CFrame* tq(ml_CFrame* p, ml_COriMatrix* ori, ml_CVector3* position)
    {
        *(ml_CVector3*)p = *position;
        *(ml_COriMatrix*)((byte*)p + 24) = *ori;
        return p;
    }

    /// <summary>
    /// Inverts the frame in place and overwrites p. When the original frame is still needed, copy
    /// it first with tq(copy, source).
    /// </summary>
    public static void wy(ml_CFrame* f) => NativeMath.InvertFrame((double*)f);

    /// <summary>
    /// Writes the product of left times right into result and returns result. Frame products do not
    /// commute, so swapping left and right gives a different frame.
    /// </summary>
    public static ml_CFrame* FrameMultiply(ml_CFrame* result, ml_CFrame* left, ml_CFrame* right)
    {
        NativeMath.MultiplyFrames((double*)result, (double*)left, (double*)right);
        return result;
    }

    /// <summary>
    /// Copies the whole CCartesianPosition by value. The source is read before the target is
    /// written, so target and source may be the same block.
    /// </summary>
    public static void pe(CCartesianPosition* target, CCartesianPosition* source) => *target = *source;

    // Native kernel: robot.
    [DllImport(LibraryName)]
    public static extern void ul(CRobotBase* robot, sbyte* licensePath);

    /// <summary>
    /// Only a pointer to the caller's CKrcMessage block crosses the boundary. The caller therefore
    /// allocates that block and keeps it alive for the duration of the call.
    /// </summary>
    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL vd(CRobotBase* robot, uint number, CKrcMessage* message);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL wk(CRobotExpert* robot);

    /// <summary>
    /// The pointer types differ between entry points: CRobot* here, CRobotBase* for un, and
    /// CRobotExpert* for wk. CRobotExpert casts its one pinned address to whichever type is
    /// declared, so the type only changes how the address is typed, not what is passed.
    /// </summary>
    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL ub(CRobot* robot, ml_CFrame* tool);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL ue(CRobot* robot);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL un(CRobotBase* robot, ml_CFrame* tool);

    /// <summary>
    /// This declaration and the ry overload below bind the same native entry point under two
    /// managed names. That ry can share its name with the message function further down because
    /// their parameter types differ.
    /// </summary>
    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_ConfigureTrafo(CRobot* robot);

    /// <summary>
    /// Configures the robot's transformation (the name the 8.4 transformations call).
    /// </summary>
    [DllImport(LibraryName, EntryPoint = "Robot_ConfigureTrafo")]
    public static extern ROBOT_RETVAL ry(CRobot* robot);

    [DllImport(LibraryName)]
    public static extern CRobotExpert* Robot_Create();

    [DllImport(LibraryName)]
    public static extern void Robot_Destroy(CRobotExpert* robot);

    // Native kernel: axis positions.
    [DllImport(LibraryName)]
    public static extern void wo(CAxisPosition* position, int index, double value);

    /// <summary>
    /// The int and double arguments cross by value. The CAxisPosition pointer is passed unchanged,
    /// so the block it points to stays owned by the caller.
    /// </summary>
    [DllImport(LibraryName)]
    public static extern void wp(CAxisPosition* position, int index, double value);

    [DllImport(LibraryName)]
    public static extern int wq(CAxisPosition* position);

    [DllImport(LibraryName)]
    public static extern void wr(CAxisPosition* position, int validity);

    // Native kernel: messages.
    [DllImport(LibraryName)]
    public static extern CKrcMessage* sa(CKrcMessage* message);

    [DllImport(LibraryName)]
    public static extern int rx(CKrcMessage* message);

    [DllImport(LibraryName)]
    public static extern ushort sb(CKrcMessage* message);

    /// <summary>
    /// The sbyte* return is not marshalled into a string, so no copy is made and nothing on this
    /// side frees it. Read it with new string(ptr) or Marshal.PtrToStringAnsi.
    /// </summary>
    [DllImport(LibraryName)]
    public static extern sbyte* ry(CKrcMessage* message);

    /// <summary>
    /// The four directory strings use the DllImport default of CharSet.Ansi. Each is marshalled as
    /// a temporary null-terminated ANSI copy that exists only for the call, and characters outside
    /// the system code page may be altered in that copy.
    /// </summary>
    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_LoadMada_4(CRobotExpert* robot, string madaDir, string configDir, string robotInfoDir, string motorDir);

    /// <summary>
    /// The double[] and int[] parameters are blittable, so the marshaller pins each array and
    /// passes a pointer to its first element. The native side reads or writes that storage
    /// directly. Arrays are neither resized nor length-checked here, so each must be at least as
    /// long as the kernel uses.
    /// </summary>
    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_GetDefaultLoad(CRobotExpert* robot, double[] resultMass, ml_CFrame* resultCenterOfMass, ml_CVector3* resultInertia);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_GetDefaultLoadA3(CRobotExpert* robot, double[] resultMass, ml_CFrame* resultCenterOfMass, ml_CVector3* resultInertia);

    /// <summary>
    /// Scalar getters return their value directly. axIdx is passed as a plain int with no check on
    /// this side.
    /// </summary>
    [DllImport(LibraryName)]
    public static extern double Robot_GetGearRatio(CRobotExpert* robot, int axIdx);

    [DllImport(LibraryName)]
    public static extern double Robot_GetMaxAxisVel(CRobotExpert* robot, int axIdx);

    [DllImport(LibraryName)]
    public static extern int Robot_GetRobAxNum(CRobotExpert* robot);

    [DllImport(LibraryName)]
    public static extern double Robot_GetMaxAxisAcc(CRobotExpert* robot, int axIdx);

    [DllImport(LibraryName)]
    public static extern int Robot_GetAxisType(CRobotExpert* robot, int axIdx);

    [DllImport(LibraryName)]
    public static extern sbyte* Robot_GetTrafoName(CRobotExpert* robot);

    /// <summary>
    /// This call differs from Robot_ConfigureDynamicModel_0 only by the errorNr array. Because that
    /// array is pinned, anything the kernel writes into it is visible to the caller after the call.
    /// </summary>
    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_ConfigureDynamicModel_1(CRobotExpert* robot, int[] errorNr);

    /// <summary>
    /// errorNr is an array rather than a ref int. Since blittable arrays are pinned rather than
    /// copied, values written into it come back in the same array.
    /// </summary>
    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_SetLoad(CRobotExpert* robot, double[] loadMass, ml_CFrame* loadCenterOfMass, ml_CVector3* loadInertia, int[] errorNr);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_SetSupplementaryLoad(CRobotExpert* robot, int axisNr, double[] loadMass, ml_CFrame* loadCenterOfMass, ml_CVector3* loadInertia, int[] errorNr);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_SetMaxKineticEnergy(CRobotExpert* robot, double[] cMax, int[] errorNr);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_InverseDynamics(CRobotExpert* robot, double[] q, double[] qd, double[] qdd, double[] gearTorque, double[] motorTorque, int calcMode);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_CBS(CRobotExpert* robot, double[] q, double[] cbsTorque);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_KineticEnergy(CRobotExpert* robot, double[] q, double[] qd, double[] energy);

    /// <summary>
    /// The vector and Euler pointers refer to caller-owned blocks. After the call they can be read
    /// with vf, vg and vh, and with wu, wv and ww.
    /// </summary>
    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_GetDenavitHartenbergParameters(CRobotExpert* robot, double[] a, double[] alpha, double[] d, double[] theta, double[] elDH, ml_CVector3* PDH1Ro, ml_CEulerZYX* RDH1Ro, ml_CVector3* PWpDHn, ml_CEulerZYX* RWpDHn, ml_CVector3* PFlWp, ml_CEulerZYX* RFlWp);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_GetEfficiencyFactor(CRobotExpert* robot, double[] rz);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_GetMotorInertia(CRobotExpert* robot, double[] JA);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_GetLoadDataHand(CRobotExpert* robot, double[] loadHandMass, ml_CFrame* loadHandCenterOfMass, ml_CVector3* loadHandInertia);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_GetMaxKineticEnergy(CRobotExpert* robot, double[] cMax);

    /// <summary>
    /// This is the entry point that CRobotExpert.setBase calls. The frame can be built beforehand
    /// with tq from a matrix and a position.
    /// </summary>
    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_SetBase(CRobotExpert* robot, ml_CFrame* frame);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_SetToolDirection(CRobotExpert* robot, int direction);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_Forward(CRobotExpert* robot, double[] axis, CCartesianPosition* result);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_Backward(CRobotExpert* robot, CCartesianPosition* cartesianPosition, double[] result);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_ConfigureDynamicModel_0(CRobotExpert* robot);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_ClearAllMessages(CRobotExpert* robot);

    [DllImport(LibraryName)]
    public static extern double Robot_GetJointLimitMin(CRobotExpert* robot, int axIdx);

    [DllImport(LibraryName)]
    public static extern double Robot_GetJointLimitMax(CRobotExpert* robot, int axIdx);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_GetStaticFriction_1(CRobotExpert* robot, double[] rh);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_GetStaticFriction_2(CRobotExpert* robot, double[] qd, double[] rh);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_GetViscoseFriction(CRobotExpert* robot, double[] rv);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_GetLoadDataA1(CRobotExpert* robot, double[] loadA1Mass, ml_CFrame* loadA1CenterOfMass, ml_CVector3* loadA1Inertia);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_GetLoadDataA2(CRobotExpert* robot, double[] loadA2Mass, ml_CFrame* loadA2CenterOfMass, ml_CVector3* loadA2Inertia);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_GetLoadDataA3(CRobotExpert* robot, double[] loadA3Mass, ml_CFrame* loadA3CenterOfMass, ml_CVector3* loadA3Inertia);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_GetAko(CRobotExpert* robot, double[] ako);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_GetCBSModel(CRobotExpert* robot, double[] r, double[] l, double[] A, double[] V0, double[] P0, double[] P1, double[] SIGN, double[] K0, double[] kappa, double[] C, double[] F1);

    [DllImport(LibraryName)]
    public static extern double Robot_GetInterpolationCycle(CRobotExpert* robot);

    [DllImport(LibraryName)]
    public static extern int Robot_GetActiveAxis(CRobotExpert* robot);

    [DllImport(LibraryName)]
    public static extern int Robot_GetToolDirection(CRobotExpert* robot);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_GetBase(CRobotExpert* robot, ml_CFrame* result);

    [DllImport(LibraryName)]
    public static extern int Robot_GetIpoMode(CRobotExpert* robot);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_GetMaxVelCP(CRobotExpert* robot, double[] pVel);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_GetMaxVelOri1(CRobotExpert* robot, double[] pVel);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_GetMaxVelOri2(CRobotExpert* robot, double[] pVel);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_GetMaxAccCP(CRobotExpert* robot, double[] pAcc);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_GetMaxAccOri1(CRobotExpert* robot, double[] pAcc);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_GetMaxAccOri2(CRobotExpert* robot, double[] pAcc);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_GetMaxJerkCP(CRobotExpert* robot, double[] pJerk);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_GetMaxJerkOri(CRobotExpert* robot, double[] pJerk);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_GetMaxMotVelPostRatMotAx(CRobotExpert* robot, int axIdx, double[] maxVel);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_GetVelActMa(CRobotExpert* robot, double[] pVelActMa);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_GetMaxMotAccPostRatMotAx(CRobotExpert* robot, int axIdx, double[] maxAcc);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_GetAccActMa(CRobotExpert* robot, double[] pAccActMa);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_GetMaxAxisJerk(CRobotExpert* robot, int axIdx, double[] maxJerk);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_GetMaxGearJerk(CRobotExpert* robot, int axIdx, double[] maxJerk);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_GetRoreFactor(CRobotExpert* robot, int axIdx, double[] factor);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_GetMaxApproxDis(CRobotExpert* robot, int axIdx, double[] maxDis);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_GetRedAccDyn(CRobotExpert* robot, double[] factor);

    [DllImport(LibraryName)]
    public static extern int Robot_GetExAxNum(CRobotExpert* robot);

    [DllImport(LibraryName)]
    public static extern double Robot_GetDefFltPtp(CRobotExpert* robot);

    /// <summary>
    /// These getters write the frame into a caller-owned block. The result can then be combined
    /// with FrameMultiply or inverted in place with wy.
    /// </summary>
    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_GetTIroRo(CRobotExpert* robot, ml_CFrame* result);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_GetTFlWp(CRobotExpert* robot, ml_CFrame* result);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_GetTRoWo(CRobotExpert* robot, ml_CFrame* result);

    [DllImport(LibraryName)]
    public static extern int Robot_GetAdapAcc(CRobotExpert* robot);

    [DllImport(LibraryName)]
    public static extern int Robot_GetAsyncExAxDecouple(CRobotExpert* robot);

    [DllImport(LibraryName)]
    public static extern int Robot_GetAsyncAxis(CRobotExpert* robot);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_SetDenavitHartenbergParameters(CRobotExpert* robot, double[] a, double[] alpha, double[] d, double[] theta, double[] elDH);

    [DllImport(LibraryName)]
    public static extern double Robot_GetL56(CRobotExpert* robot);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_SetL56(CRobotExpert* robot, double l56, int[] errorNr);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_SetLoadDataHand(CRobotExpert* robot, double[] loadHandMass, ml_CFrame* loadHandCenterOfMass, ml_CVector3* loadHandInertia, int[] errorNr);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_ForwardHA(CRobotExpert* robot, double[] axis, CCartesianPosition* result);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_BackwardHA(CRobotExpert* robot, CCartesianPosition* cartInput, double[] axisInput, double[] result);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_ShortestPath(CRobotExpert* robot, double[] currAxisPos, double[] lastAxisPos, double[] result);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_CheckAxisLimits(CRobotExpert* robot, double[] axisPos);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_TransferMotorToJointAngles(CRobotExpert* robot, double[] motorPos, double[] result);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_TransferJointToMotorAngles(CRobotExpert* robot, double[] axisPos, double[] result);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_SingulDist(CRobotExpert* robot, ml_CVector3* singDist, double[] axisPos);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_CalcDirectDynamics(CRobotExpert* robot, double[] q, double[] qd, double[] massMatrix, int calcMode, double[] coriolis, double[] gravitiy);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_SetStaticFriction(CRobotExpert* robot, double[] rh, int[] errorNr);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_SetViscoseFriction(CRobotExpert* robot, double[] rv, int[] errorNr);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_SetMotorInertia(CRobotExpert* robot, double[] JA, int[] errorNr);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_SetEfficiencyFactor(CRobotExpert* robot, double[] rz, int[] errorNr);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_JoinBodies(CRobotExpert* robot, double[] body1m, double[] body1cm, double[] body1I, double[] body2m, double[] body2cm, double[] body2I, double[] body3m, double[] body3cm, double[] body3I);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_GetLoadDataLink(CRobotExpert* robot, int linkIdx, double[] mass, double[] centerOfMass, double[] inertia);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_SetRigidBodyLoadDataLink(CRobotExpert* robot, int linkIdx, double[] loadMass, ml_CFrame* loadCenterOfMass, ml_CVector3* loadInertia);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_GetRigidBodyLoadDataLink(CRobotExpert* robot, int linkIdx, double[] loadMass, ml_CFrame* loadCenterOfMass, ml_CVector3* loadInertia);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_SetDefaultLoadDataLink(CRobotExpert* robot, int linkIdx, double[] loadMass, ml_CFrame* loadCenterOfMass, ml_CVector3* loadInertia);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_GetDefaultLoadDataLink(CRobotExpert* robot, int linkIdx, double[] loadMass, ml_CFrame* loadCenterOfMass, ml_CVector3* loadInertia);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_GetDenavitHartenbergParametersExtended(CRobotExpert* robot, double[] a, double[] alpha, double[] d, double[] theta, double[] elDH, ml_CVector3* PDH1Ro, ml_CEulerZYX* RDH1Ro, ml_CVector3* PWpDHn, ml_CEulerZYX* RWpDHn, ml_CVector3* PFlWp, ml_CEulerZYX* RFlWp);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_SetRobroot(CRobotExpert* robot, ml_CFrame* frame);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_GetRobroot(CRobotExpert* robot, ml_CFrame* result);

    /// <summary>
    /// dt and filterLength cross by value. Every array is pinned for the length of the call, so
    /// output written into tPlan, ptpAxisPos and errorNr appears in the caller's arrays.
    /// </summary>
    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Robot_PlanAndInterpHfpList(CRobotExpert* robot, double[] position, int[] uberFlag, double[] ueberRadius, double[] prozVel, double[] prozAcc, double dt, int filterLength, int[] tPlan, double[] ptpAxisPos, int[] errorNr);

    /// <summary>
    /// Like the message ry, this returns a raw sbyte* with no string copy and nothing here that
    /// frees it.
    /// </summary>
    [DllImport(LibraryName)]
    public static extern sbyte* KrcMessage_GetParameter(CKrcMessage* message, int index);

    /// <summary>
    /// status is a raw int*, which the marshaller does not pin the way it pins the arrays. It must
    /// therefore point to a local or to fixed storage, for example &amp;status on a local int that
    /// is read after the call.
    /// </summary>
    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Trafo_Forward(CRobot* robot, double[] axes, ml_CFrame* baseFrame, ml_CFrame* tool, ml_CFrame* result, int* status);

    /// <summary>
    /// Here status is taken by value, whereas Trafo_Forward writes it through a pointer.
    /// </summary>
    [DllImport(LibraryName)]
    public static extern ROBOT_RETVAL Trafo_Backward(CRobot* robot, ml_CFrame* position, double[] extAxes, int status, ml_CFrame* baseFrame, ml_CFrame* tool, double[] result);
}
