using System;
using System.Runtime.InteropServices;

/**
 * \brief A class for visualizing 3D models within a separate window.
 *
 * This class is a C++ wrapper around OpenSceneGraph/osgViewer which provides
 * a simple way to display 3D models within a separate window.
 *
 * The models are not displayed directly. Instead a scene graph (geometry graph) is constructed which contains the vertices, primitives and animation
 * information of the models. One base node of this graph is passed to a Display object by calling Display::display().
*/
namespace LANDALIA.klib.kdisplay {

/// <summary>
/// Managed proxy for a native viewer object. Each call forwards swigCPtr to the native side, then
/// rethrows any exception the native layer queued, so every wrapper reads the pending flag right
/// after the call.
/// </summary>
public class Display : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this proxy must delete the native object on disposal. Proxies built with false only
  /// borrow the pointer and never free it.
  /// </summary>
  private bool swigCMemOwnBase;

  internal Display(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null proxy maps to a zero handle, so native calls receive a null pointer rather than a
  /// managed exception being thrown.
  /// </summary>
  internal static HandleRef getCPtr(Display obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The finalizer passes false, but the native object is still deleted here when owned, so an
  /// undisposed Display is freed on the finalizer thread.
  /// </summary>
  ~Display() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    // After an explicit dispose the native object is gone, so the finalizer is suppressed to keep
    // it from running the release path again.
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // Locking serialises Dispose against the finalizer and other threads, so delete_Display runs
    // at most once for a given pointer.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwnBase) {
          // The flag is cleared before deleting, so a repeated dispose finds no ownership and
          // cannot free the object twice.
          swigCMemOwnBase = false;
          kdisplayPINVOKE.delete_Display(swigCPtr);
        }
        // The handle is zeroed even for a borrowed pointer, so later calls on this proxy pass a
        // null pointer instead of a stale address.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /**
   * \brief Constructor.
   * \param int x Window upper-left corner X-coordinate.
   * \param int y Window upper-left corner Y-coordinate.
   * \param int width Window width.
   * \param int height Window height.
   * \param Color *backgroundColor Window background color.
   * \param std::string *windowName Window name in the running application.
   */
  public Display(int x, int y, int width, int height, LANDALIA.klib.kgeo.Color backgroundColor, string windowName) : this(kdisplayPINVOKE.new_Display__SWIG_0(x, y, width, height, LANDALIA.klib.kgeo.Color.getCPtr(backgroundColor), windowName), true) {
    // The native constructor may record an exception instead of failing. It is checked after
    // construction, so a failure throws from the constructor.
    if (kdisplayPINVOKE.SWIGPendingException.Pending) throw kdisplayPINVOKE.SWIGPendingException.Retrieve();
  }

  public Display(string windowName) : this(kdisplayPINVOKE.new_Display__SWIG_1(windowName), true) {
    if (kdisplayPINVOKE.SWIGPendingException.Pending) throw kdisplayPINVOKE.SWIGPendingException.Retrieve();
  }

  /**
   * \brief Constructor.
   */
  public Display() : this(kdisplayPINVOKE.new_Display__SWIG_2(), true) {
    if (kdisplayPINVOKE.SWIGPendingException.Pending) throw kdisplayPINVOKE.SWIGPendingException.Retrieve();
  }

/**
 * \brief Create a heap referenced object
 * \param int x Window upper-left corner X-coordinate.
 * \param int y Window upper-left corner Y-coordinate.
 * \param int width Window width.
 * \param int height Window height.
 * \param Color *backgroundColor Window background color.
 * \param std::string *windowName Window name in the running application.
 * Objects allocated in this way are managed by the client code that holds a reference to the object. The user
 * has to free such objects by calling the 'free' function on the reference. The 'free' function calls the destructor
 * and de-allocates the memory.
 */
  public static Display createRef(int x, int y, int width, int height, LANDALIA.klib.kgeo.Color backgroundColor, string windowName) {
    IntPtr cPtr = kdisplayPINVOKE.Display_createRef__SWIG_0(x, y, width, height, LANDALIA.klib.kgeo.Color.getCPtr(backgroundColor), windowName);
    // A zero pointer from the native factory yields null rather than a proxy around a null handle.
    // The returned proxy owns the object.
    Display ret = (cPtr == IntPtr.Zero) ? null : new Display(cPtr, true);
    // The pending exception is checked after ret is built, so an owned proxy may already exist
    // when the call throws. Its finalizer still frees it.
    if (kdisplayPINVOKE.SWIGPendingException.Pending) throw kdisplayPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static Display createRef(string windowName) {
    IntPtr cPtr = kdisplayPINVOKE.Display_createRef__SWIG_1(windowName);
    Display ret = (cPtr == IntPtr.Zero) ? null : new Display(cPtr, true);
    if (kdisplayPINVOKE.SWIGPendingException.Pending) throw kdisplayPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

/**
 * \brief Create a heap referenced object
 *
 * Objects allocated in this way are managed by the client code that holds a reference to the object. The user
 * has to free such objects by calling the 'free' function on the reference. The 'free' function calls the destructor
 * and de-allocates the memory.
 */
  public static Display createRef() {
    IntPtr cPtr = kdisplayPINVOKE.Display_createRef__SWIG_2();
    Display ret = (cPtr == IntPtr.Zero) ? null : new Display(cPtr, true);
    if (kdisplayPINVOKE.SWIGPendingException.Pending) throw kdisplayPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

/**
 * \brief Get default window position.
 */
  public static int getWindowDefaultPosX() {
    int ret = kdisplayPINVOKE.Display_getWindowDefaultPosX();
    if (kdisplayPINVOKE.SWIGPendingException.Pending) throw kdisplayPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

/**
 * \brief Get default window position.
 */
  public static int getWindowDefaultPosY() {
    int ret = kdisplayPINVOKE.Display_getWindowDefaultPosY();
    if (kdisplayPINVOKE.SWIGPendingException.Pending) throw kdisplayPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

/**
 * \brief Get default window width.
 */
  public static int getWindowDefaultWidth() {
    int ret = kdisplayPINVOKE.Display_getWindowDefaultWidth();
    if (kdisplayPINVOKE.SWIGPendingException.Pending) throw kdisplayPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

/**
 * \brief Get default window height.
 */
  public static int getWindowDefaultHeight() {
    int ret = kdisplayPINVOKE.Display_getWindowDefaultHeight();
    if (kdisplayPINVOKE.SWIGPendingException.Pending) throw kdisplayPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

/**
 * \brief Get default window name.
 */
  public static string getWindowDefaultName() {
    string ret = kdisplayPINVOKE.Display_getWindowDefaultName();
    if (kdisplayPINVOKE.SWIGPendingException.Pending) throw kdisplayPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

/**
 * \brief Get default window background color.
 */
  public static LANDALIA.klib.kgeo.Color getWindowDefaultBackgroundColor() {
    IntPtr cPtr = kdisplayPINVOKE.Display_getWindowDefaultBackgroundColor();
    // The returned Color is owned by the proxy, so the native copy is released when that Color is
    // disposed or finalized.
    LANDALIA.klib.kgeo.Color ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kgeo.Color(cPtr, true);
    if (kdisplayPINVOKE.SWIGPendingException.Pending) throw kdisplayPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

/**
 * \brief Print axis description to std out.
 *
 * Axis are red for x-axis, green for y-axis and blue for z-axis.
 */
  public static void printAxisDescription() {
    kdisplayPINVOKE.Display_printAxisDescription();
    if (kdisplayPINVOKE.SWIGPendingException.Pending) throw kdisplayPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Hands the root node of a scene graph to the viewer. The node is passed by pointer, so the
  /// caller's GeometricNode proxy must stay alive while it is used natively.
  /// </summary>
  public void display(LANDALIA.klib.kgeo.GeometricNode root) {
    kdisplayPINVOKE.Display_display(swigCPtr, LANDALIA.klib.kgeo.GeometricNode.getCPtr(root));
    if (kdisplayPINVOKE.SWIGPendingException.Pending) throw kdisplayPINVOKE.SWIGPendingException.Retrieve();
  }

/**
 * \brief Add a label to the scene graph.
 *
 * The first four parameters define the position of the label on the viewport/display window. The lower left corner of the label
 * is placed at the given coordinates. The last parameter is the OSG root node.
 */
  public void addLabel(string label, int x, int y, float size, LANDALIA.klib.kgeo.Color color, LANDALIA.klib.kgeo.GeometricNode root) {
    // x and y are window coordinates of the label's lower-left corner. The label is attached to
    // root, not to the display itself.
    kdisplayPINVOKE.Display_addLabel(swigCPtr, label, x, y, size, LANDALIA.klib.kgeo.Color.getCPtr(color), LANDALIA.klib.kgeo.GeometricNode.getCPtr(root));
    if (kdisplayPINVOKE.SWIGPendingException.Pending) throw kdisplayPINVOKE.SWIGPendingException.Retrieve();
  }

/**
 * \brief Add a 3D Label to the scene graph.
 *
 * The first parameter is the text, the second one is the center of the text, the third is the text size and the last is the color of the text.
 * Note that the text has no orientation. It always faces towards to camera.
 */
  public void add3DLabel(string label, LANDALIA.klib.kcore.Vector3 position, double size, LANDALIA.klib.kgeo.Color color, LANDALIA.klib.kgeo.GeometricNode root) {
    // position is the centre of the text in scene coordinates. The label is billboarded, so it has
    // no orientation of its own.
    kdisplayPINVOKE.Display_add3DLabel(swigCPtr, label, LANDALIA.klib.kcore.Vector3.getCPtr(position), size, LANDALIA.klib.kgeo.Color.getCPtr(color), LANDALIA.klib.kgeo.GeometricNode.getCPtr(root));
    if (kdisplayPINVOKE.SWIGPendingException.Pending) throw kdisplayPINVOKE.SWIGPendingException.Retrieve();
  }

/**
 * \brief Set the viewpoint.
 *
 * The first parameter is the eye point. The visualization of the scene graph is rendered with regard to this point.
 * The eye point is also the camera position.
 * The second point is the position that the camera faces towards.
 * The third parameter is the up vector.
 */
  public void setViewpoint(LANDALIA.klib.kcore.Vector3 eye, LANDALIA.klib.kcore.Vector3 center, LANDALIA.klib.kcore.Vector3 up, bool autoComputeHomePosition) {
    // The autoComputeHomePosition flag is passed straight to the native side. The three-vector
    // overload below leaves that choice to the native default.
    kdisplayPINVOKE.Display_setViewpoint__SWIG_0(swigCPtr, LANDALIA.klib.kcore.Vector3.getCPtr(eye), LANDALIA.klib.kcore.Vector3.getCPtr(center), LANDALIA.klib.kcore.Vector3.getCPtr(up), autoComputeHomePosition);
    if (kdisplayPINVOKE.SWIGPendingException.Pending) throw kdisplayPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setViewpoint(LANDALIA.klib.kcore.Vector3 eye, LANDALIA.klib.kcore.Vector3 center, LANDALIA.klib.kcore.Vector3 up) {
    kdisplayPINVOKE.Display_setViewpoint__SWIG_1(swigCPtr, LANDALIA.klib.kcore.Vector3.getCPtr(eye), LANDALIA.klib.kcore.Vector3.getCPtr(center), LANDALIA.klib.kcore.Vector3.getCPtr(up));
    if (kdisplayPINVOKE.SWIGPendingException.Pending) throw kdisplayPINVOKE.SWIGPendingException.Retrieve();
  }

/**
 * \brief Get the current viewpoint.
 */
  public void getViewpoint(LANDALIA.klib.kcore.Vector3 eye, LANDALIA.klib.kcore.Vector3 center, LANDALIA.klib.kcore.Vector3 up) {
    // The three vectors are outputs. The native side writes into the objects the caller passes in,
    // so they must be non-null, allocated instances.
    kdisplayPINVOKE.Display_getViewpoint(swigCPtr, LANDALIA.klib.kcore.Vector3.getCPtr(eye), LANDALIA.klib.kcore.Vector3.getCPtr(center), LANDALIA.klib.kcore.Vector3.getCPtr(up));
    if (kdisplayPINVOKE.SWIGPendingException.Pending) throw kdisplayPINVOKE.SWIGPendingException.Retrieve();
  }

/**
 * \brief Set the home position for the camera.
 */
  public void home() {
    kdisplayPINVOKE.Display_home(swigCPtr);
    if (kdisplayPINVOKE.SWIGPendingException.Pending) throw kdisplayPINVOKE.SWIGPendingException.Retrieve();
  }

/**
 * \brief Set the background color of the window.
 */
  public void setBackgroundColor(LANDALIA.klib.kgeo.Color color) {
    kdisplayPINVOKE.Display_setBackgroundColor(swigCPtr, LANDALIA.klib.kgeo.Color.getCPtr(color));
    if (kdisplayPINVOKE.SWIGPendingException.Pending) throw kdisplayPINVOKE.SWIGPendingException.Retrieve();
  }

/**
 * \brief Blocks all Qt signals.
 *
 * If the window is reopened the signals are blocked again. To unblock them, unblockAllSignals() has to be called again.
 */
  public void blockAllSignals() {
    // Blocking persists across reopening the window. Only unblockAllSignals lifts it.
    kdisplayPINVOKE.Display_blockAllSignals(swigCPtr);
    if (kdisplayPINVOKE.SWIGPendingException.Pending) throw kdisplayPINVOKE.SWIGPendingException.Retrieve();
  }

/**
 * \brief Unblock all Qt signals.
 */
  public void unblockAllSignals() {
    kdisplayPINVOKE.Display_unblockAllSignals(swigCPtr);
    if (kdisplayPINVOKE.SWIGPendingException.Pending) throw kdisplayPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Passes clonee and parent as native pointers. The managed result is only what the native side
  /// attaches under parent.
  /// </summary>
  public void createDisplayClone(LANDALIA.klib.kgeo.GeometricNode clonee, LANDALIA.klib.kgeo.GeometricNode parent) {
    kdisplayPINVOKE.Display_createDisplayClone(swigCPtr, LANDALIA.klib.kgeo.GeometricNode.getCPtr(clonee), LANDALIA.klib.kgeo.GeometricNode.getCPtr(parent));
    if (kdisplayPINVOKE.SWIGPendingException.Pending) throw kdisplayPINVOKE.SWIGPendingException.Retrieve();
  }

/**
 * \brief Set the display position and size.
 *
 * The first and second parameters are the upper left corner of the window, the third and the fourth set the windows with and
 * height.
 */
  public void setDisplayPositionAndSize(uint posX, uint poxY, uint width, uint height) {
    // Unsigned parameters reject negative positions at compile time. A negative int needs an
    // explicit cast, and an unchecked cast wraps to a large value.
    kdisplayPINVOKE.Display_setDisplayPositionAndSize(swigCPtr, posX, poxY, width, height);
    if (kdisplayPINVOKE.SWIGPendingException.Pending) throw kdisplayPINVOKE.SWIGPendingException.Retrieve();
  }

/**
 * \brief Opens the viewport/display window.
 */
  public void openWindow() {
    kdisplayPINVOKE.Display_openWindow(swigCPtr);
    if (kdisplayPINVOKE.SWIGPendingException.Pending) throw kdisplayPINVOKE.SWIGPendingException.Retrieve();
  }

/**
 * \brief Closes the viewport/display window.
 */
  public void closeWindow() {
    kdisplayPINVOKE.Display_closeWindow(swigCPtr);
    if (kdisplayPINVOKE.SWIGPendingException.Pending) throw kdisplayPINVOKE.SWIGPendingException.Retrieve();
  }

/**
 * \brief Determine whether or not the viewport/display window is visible.
 *
 * \return true if window is visible.
 */
  public bool isWindowOpen() {
    // Reports visibility as the native side sees it, which can change when the user closes the
    // window without calling closeWindow.
    bool ret = kdisplayPINVOKE.Display_isWindowOpen(swigCPtr);
    if (kdisplayPINVOKE.SWIGPendingException.Pending) throw kdisplayPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setWindowName(string windowName) {
    kdisplayPINVOKE.Display_setWindowName(swigCPtr, windowName);
    if (kdisplayPINVOKE.SWIGPendingException.Pending) throw kdisplayPINVOKE.SWIGPendingException.Retrieve();
  }

/**
 * \brief Add a light.
 *
 * The parameter is the position of the light. Lights are realised with points hence
 * not visible but only their influence to the scene graph. The first parameter is the position
 * of the light in the Cartesian coordinate system.
 */
  public void addLight(LANDALIA.klib.kcore.Vector3 position) {
    // The light is a point light given by position. It adds no visible geometry, only
    // illumination.
    kdisplayPINVOKE.Display_addLight__SWIG_0(swigCPtr, LANDALIA.klib.kcore.Vector3.getCPtr(position));
    if (kdisplayPINVOKE.SWIGPendingException.Pending) throw kdisplayPINVOKE.SWIGPendingException.Retrieve();
  }

  public void addLight(LANDALIA.klib.kcore.HMatrix position) {
    // This overload takes the light pose as a homogeneous matrix instead of a bare position.
    kdisplayPINVOKE.Display_addLight__SWIG_1(swigCPtr, LANDALIA.klib.kcore.HMatrix.getCPtr(position));
    if (kdisplayPINVOKE.SWIGPendingException.Pending) throw kdisplayPINVOKE.SWIGPendingException.Retrieve();
  }
}

}
