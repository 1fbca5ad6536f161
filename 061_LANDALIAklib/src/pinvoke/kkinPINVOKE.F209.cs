/*
 * Declares entry points of the native kkin library for joints, kinematics structures, joint
 * values, expressions, contexts and their vectors. It is one part of the partial class kkinPINVOKE
 * and holds no state or error handling of its own. Objects cross the boundary as HandleRef
 * arguments, which keep the managed wrapper alive for the length of a call, and as IntPtr results,
 * which are raw native pointers. The vector entries share one pattern of new, size, getitem, Add,
 * Clear and RemoveAt, using int indices.
 */
namespace LANDALIA.klib.kkin {

using System;
using System.Runtime.InteropServices;

/// <summary>Entry points of the native kkin library that the kLib modules (209) call.</summary>
internal partial class kkinPINVOKE {

  /// <summary>
  /// Each call crosses into native code, so reading or writing many joints this way costs one call
  /// per joint.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_Joint_getValue")]
  public static extern double Joint_getValue(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_Joint_setValue")]
  public static extern void Joint_setValue(HandleRef jarg1, double jarg2);

  /// <summary>
  /// Returns a raw pointer into native data rather than a managed copy of the limits.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_Joint_getPosLimits")]
  public static extern IntPtr Joint_getPosLimits(HandleRef jarg1);

  /// <summary>
  /// The unit comes back as a plain int; its meaning is fixed by the native side.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_Joint_getUnit")]
  public static extern int Joint_getUnit(HandleRef jarg1);

  /// <summary>
  /// Returns a raw pointer to a native node; the caller must wrap it before it can be passed as a
  /// HandleRef.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_Joint_getGeometricNode")]
  public static extern IntPtr Joint_getGeometricNode(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_Joint_setAcceleration")]
  public static extern void Joint_setAcceleration(HandleRef jarg1, double jarg2);

  [DllImport("kkin", EntryPoint="CSharp_kkin_Joint_getAcceleration")]
  public static extern double Joint_getAcceleration(HandleRef jarg1);

  /// <summary>
  /// Size and index are C# int, which is marshalled as a 32-bit signed value, so indices above
  /// int.MaxValue cannot be expressed.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_new_JointRefVector__SWIG_0")]
  public static extern IntPtr new_JointRefVector__SWIG_0();

  [DllImport("kkin", EntryPoint="CSharp_kkin_JointRefVector_size")]
  public static extern int JointRefVector_size(HandleRef jarg1);

  /// <summary>
  /// Returns a raw pointer for the element at the given int index.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_JointRefVector_getitem")]
  public static extern IntPtr JointRefVector_getitem(HandleRef jarg1, int jarg2);

  [DllImport("kkin", EntryPoint="CSharp_kkin_JointRefVector_Add")]
  public static extern void JointRefVector_Add(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kkin", EntryPoint="CSharp_kkin_JointRefVector_Clear")]
  public static extern void JointRefVector_Clear(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_JointRefVector_RemoveAt")]
  public static extern void JointRefVector_RemoveAt(HandleRef jarg1, int jarg2);

  /// <summary>
  /// The parameters here start at jarg2 with no jarg1, and both are native handles; the call
  /// returns a raw pointer.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_KinematicsStructure_createRef__SWIG_F209")]
  public static extern IntPtr KinematicsStructure_createRef__SWIG_F209(HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_KinematicsStructure_getBase")]
  public static extern IntPtr KinematicsStructure_getBase(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_KinematicsStructure_getJoints")]
  public static extern IntPtr KinematicsStructure_getJoints(HandleRef jarg1);

  /// <summary>
  /// Takes two native handles, so no managed array of values is marshalled in this call.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_KinematicsStructure_setJointValues")]
  public static extern void KinematicsStructure_setJointValues(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_KinematicsStructureRefVector__SWIG_0")]
  public static extern IntPtr new_KinematicsStructureRefVector__SWIG_0();

  [DllImport("kkin", EntryPoint="CSharp_kkin_KinematicsStructureRefVector_size")]
  public static extern int KinematicsStructureRefVector_size(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_KinematicsStructureRefVector_getitem")]
  public static extern IntPtr KinematicsStructureRefVector_getitem(HandleRef jarg1, int jarg2);

  [DllImport("kkin", EntryPoint="CSharp_kkin_KinematicsStructureRefVector_Add")]
  public static extern void KinematicsStructureRefVector_Add(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kkin", EntryPoint="CSharp_kkin_KinematicsStructureRefVector_Clear")]
  public static extern void KinematicsStructureRefVector_Clear(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_KinematicsStructureRefVector_RemoveAt")]
  public static extern void KinematicsStructureRefVector_RemoveAt(HandleRef jarg1, int jarg2);

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_JointPath__SWIG_0")]
  public static extern IntPtr new_JointPath__SWIG_0();

  [DllImport("kkin", EntryPoint="CSharp_kkin_JointPath_size")]
  public static extern int JointPath_size(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_JointPath_getitem")]
  public static extern IntPtr JointPath_getitem(HandleRef jarg1, int jarg2);

  [DllImport("kkin", EntryPoint="CSharp_kkin_JointPath_Add")]
  public static extern void JointPath_Add(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kkin", EntryPoint="CSharp_kkin_JointPath_Clear")]
  public static extern void JointPath_Clear(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_JointPath_RemoveAt")]
  public static extern void JointPath_RemoveAt(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Takes an int and returns a raw pointer; JointValues_set then writes one double at an int
  /// position per call.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_new_JointValues__SWIG_F209")]
  public static extern IntPtr new_JointValues__SWIG_F209(int jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_JointValues_set")]
  public static extern void JointValues_set(HandleRef jarg1, int jarg2, double jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_Context_createRef__SWIG_F209")]
  public static extern IntPtr Context_createRef__SWIG_F209();

  /// <summary>
  /// Takes two native handles and returns the double computed natively.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_Expression_evaluate")]
  public static extern double Expression_evaluate(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Each joint type has a createRef that returns a raw pointer, plus a matching SWIGSmartPtrUpcast
  /// and delete_ entry.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_ExpressionJoint_createRef")]
  public static extern IntPtr ExpressionJoint_createRef(HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5);

  /// <summary>
  /// Upcast takes and returns IntPtr, so it can run on a pointer before any HandleRef for it
  /// exists.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_ExpressionJoint_SWIGSmartPtrUpcast")]
  public static extern IntPtr ExpressionJoint_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_ExpressionJoint")]
  public static extern void delete_ExpressionJoint(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_RevoluteJoint_createRef")]
  public static extern IntPtr RevoluteJoint_createRef(HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("kkin", EntryPoint="CSharp_kkin_RevoluteJoint_SWIGSmartPtrUpcast")]
  public static extern IntPtr RevoluteJoint_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_RevoluteJoint")]
  public static extern void delete_RevoluteJoint(HandleRef jarg1);

  /// <summary>
  /// The string parameter uses the default DllImport marshalling, which in C# is ANSI, so the
  /// native side receives a narrow character string.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_KSimJoint_createRef")]
  public static extern IntPtr KSimJoint_createRef(string jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5, int jarg6);

  [DllImport("kkin", EntryPoint="CSharp_kkin_KSimJoint_SWIGSmartPtrUpcast")]
  public static extern IntPtr KSimJoint_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_KSimJoint")]
  public static extern void delete_KSimJoint(HandleRef jarg1);

  /// <summary>
  /// The ExpressionJointVector entries follow the same vector pattern and also have a delete_ entry
  /// that frees the vector itself.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_new_ExpressionJointVector__SWIG_0")]
  public static extern IntPtr new_ExpressionJointVector__SWIG_0();

  [DllImport("kkin", EntryPoint="CSharp_kkin_ExpressionJointVector_size")]
  public static extern int ExpressionJointVector_size(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_ExpressionJointVector_getitem")]
  public static extern IntPtr ExpressionJointVector_getitem(HandleRef jarg1, int jarg2);

  [DllImport("kkin", EntryPoint="CSharp_kkin_ExpressionJointVector_Add")]
  public static extern void ExpressionJointVector_Add(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kkin", EntryPoint="CSharp_kkin_ExpressionJointVector_Clear")]
  public static extern void ExpressionJointVector_Clear(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_ExpressionJointVector_RemoveAt")]
  public static extern void ExpressionJointVector_RemoveAt(HandleRef jarg1, int jarg2);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_ExpressionJointVector")]
  public static extern void delete_ExpressionJointVector(HandleRef jarg1);

  /// <summary>
  /// Takes no arguments and returns a raw pointer; delete_ContextDefaultFactory releases such an
  /// object through a HandleRef.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_ContextDefaultFactory_createDefaultRef")]
  public static extern IntPtr ContextDefaultFactory_createDefaultRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_ContextDefaultFactory")]
  public static extern void delete_ContextDefaultFactory(HandleRef jarg1);
}

}
