namespace LANDALIA.klib.kplan {
   using System;
   using System.Runtime.InteropServices;
   
   /// <summary>
   /// <br><b>Description</b><br>The PlannerVisualizer class handles the 3D visualization of the planning process.
   /// The visualization of planning in general is performed in its own visualization thread.
   /// Therefeore it is recommended to utilize the same PlannerVisualizer instance across multiple plannings.
   /// The last planning can be detached from current visualization thread if desired.
   /// The detached visualization will contine independantly in a new visualization thread.
   /// After detaching it is recommended, to use a new PlannerVisualizer instance for further planning visualizations.
   /// </br>
   /// </summary>
   public class PlannerVisualizer : System.IDisposable {
      /// <summary>
      /// Native pointer wrapped in a HandleRef so the GC keeps this wrapper alive for the whole
      /// duration of any P/Invoke call that receives it.
      /// </summary>
      private global::System.Runtime.InteropServices.HandleRef swigCPtr;
      /// <summary>
      /// True only when this wrapper must delete the native visualizer; cleared before deletion so
      /// the native delete runs at most once.
      /// </summary>
      private bool swigCMemOwnBase;

      internal PlannerVisualizer(global::System.IntPtr cPtr, bool cMemoryOwn) {
         swigCMemOwnBase = cMemoryOwn;
         swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
      }

      /// <summary>
      /// A null wrapper maps to a zero handle, so native calls receive a null pointer instead of
      /// the managed side throwing.
      /// </summary>
      internal static global::System.Runtime.InteropServices.HandleRef getCPtr(PlannerVisualizer obj) {
         return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
      }

      /// <summary>
      /// The finalizer passes false and only releases native memory; other managed objects may
      /// already be finalized at this point.
      /// </summary>
      ~PlannerVisualizer() {
         Dispose(false);
      }

      /// <summary>
      /// 
      /// <br><b>Description</b><br>Calling this explicitly is required due to how the memory system works</br>
      /// 
      /// </summary>
      public void Dispose() {
         Dispose(true);
         // After an explicit Dispose the finalizer is suppressed, so the native delete is not
         // attempted a second time from the finalizer thread.
         global::System.GC.SuppressFinalize(this);
      }

      /// <summary>
      /// <br><b>Description</b><br>Typically, this function is not called explicitly as Dispose is doing this</br>
      /// </summary>
      protected virtual void Dispose(bool disposing) {
         // The lock keeps an explicit Dispose and the finalizer, or two Dispose calls, from
         // deleting the same native object twice.
         lock(this) {
            // A zero handle means this wrapper was already disposed or never held an object, so
            // repeated Dispose calls do nothing.
            if(swigCPtr.Handle != global::System.IntPtr.Zero) {
               if (swigCMemOwnBase) {
                 // The flag is cleared before the native delete, so a re-entrant call sees it as
                 // not owned.
                 swigCMemOwnBase = false;
                 kplanPINVOKE.delete_PlannerVisualizer(swigCPtr);
               }
               // The handle is zeroed even when memory is not owned, so this wrapper stops
               // referring to the native object either way.
               swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
            }
         }
      }

      /// <summary>
      /// 
      /// <br><b>Description</b><br>Initializes the predefined PlannerVisualizer singleton.
      /// This should be called once before any calls to this class's functions.
      /// The stored tcpID and point size for all respective visualization types can be changed later.
      /// </br>
      /// <br><b>Category</b><br>Non motion commands</br><p>
      /// <VALUE Name="tcpID">the ID of the current TCP in the current planning. Default is "TCP".</VALUE><p>
      /// <VALUE Name="visuSolution">whether solution pose translations are displayed later</VALUE><p>
      /// <VALUE Name="visuIntermediateSolution">whether intermediate solution pose translations are displayed later</VALUE><p>
      /// <VALUE Name="visuCollision">whether collision pose points are displayed later</VALUE><p>
      /// <VALUE Name="visuNoCollision">whether collisionfree pose points are displayed later</VALUE><p>
      /// <VALUE Name="visuOutsidePlanningSpace">whether not checked pose points (TCP is outside planningSpace) are displayed later</VALUE></p>
      /// 
      /// </summary>
      public static PlannerVisualizer createRef(string tcpID, LANDALIA.klib.kgeo.GeometricNode rootNode, bool visuSolution, bool visuIntermediateSolution, bool visuCollision, bool visuNoCollision, bool visuOutsidePlanningSpace) {
        // The GeometricNode wrapper is passed by pointer only; if it is null, the native side
        // receives a zero pointer.
        global::System.IntPtr cPtr = kplanPINVOKE.PlannerVisualizer_createRef(tcpID, LANDALIA.klib.kgeo.GeometricNode.getCPtr(rootNode), visuSolution, visuIntermediateSolution, visuCollision, visuNoCollision, visuOutsidePlanningSpace);
        // A zero return gives null rather than a wrapper around a null pointer; a non-zero result
        // is owned and later deleted by Dispose.
        PlannerVisualizer ret = (cPtr == global::System.IntPtr.Zero) ? null : new PlannerVisualizer(cPtr, true);
        // Native exceptions are stored during the call and rethrown here, after the wrapper is
        // built, so they surface as managed exceptions.
        if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      }

      /// <summary>
      /// 
      /// <br><b>Description</b><br>Initializes the predefined PlannerVisualizer singleton.
      /// This should be called once before any calls to this class's functions.
      /// The stored tcpID and point size for all respective visualization types can be changed later.
      /// </br>
      /// <br><b>Category</b><br>Non motion commands</br><p>
      /// <VALUE Name="tcpID">the ID of the current TCP in the current planning. Default is "TCP".</VALUE><p>
      /// <VALUE Name="visuSolution">whether solution pose translations are displayed later</VALUE><p>
      /// <VALUE Name="visuIntermediateSolution">whether intermediate solution pose translations are displayed later</VALUE><p>
      /// <VALUE Name="visuCollision">whether collision pose points are displayed later</VALUE><p>
      /// <VALUE Name="visuNoCollision">whether collisionfree pose points are displayed later</VALUE><p>
      /// <VALUE Name="visuOutsidePlanningSpace">whether not checked pose points (TCP is outside planningSpace) are displayed later</VALUE></p>
      /// 
      /// </summary>
      public PlannerVisualizer(string tcpID, LANDALIA.klib.kgeo.GeometricNode rootNode, bool visuSolution, bool visuIntermediateSolution, bool visuCollision, bool visuNoCollision, bool visuOutsidePlanningSpace) : this(kplanPINVOKE.new_PlannerVisualizer(tcpID, LANDALIA.klib.kgeo.GeometricNode.getCPtr(rootNode), visuSolution, visuIntermediateSolution, visuCollision, visuNoCollision, visuOutsidePlanningSpace), true) {
        // The base constructor has already stored the native pointer with ownership, so on a
        // pending exception the finalizer still releases whatever was created.
        if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
      }

      /// <summary>
      /// 
      /// <br><b>Description</b><br>Starts a new thread for visualization. Updates the visualization of an intermediate solution in the visualization thread loop. 
      /// The given points will be added to already existing visualization of other solutions.
      /// </br>
      /// <br><b>Category</b><br>Non motion commands</br><p>
      /// <VALUE Name="points">points of intermediate solution to be visualized</VALUE><p>
      /// <VALUE Name="cost">Cost which determines color appearance</VALUE></p>
      /// 
      /// </summary>
      public void visualizeIntermediateSolution(LANDALIA.klib.kcore.Vector3s points, double cost) {
        // Points are passed by native pointer; cost only affects the color shown for this
        // intermediate solution.
        kplanPINVOKE.PlannerVisualizer_visualizeIntermediateSolution(swigCPtr, LANDALIA.klib.kcore.Vector3s.getCPtr(points), cost);
        if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
      }

      /// <summary>
      /// 
      /// <br><b>Description</b><br>Starts a new thread for visualization if not already started. Updates the visualization of the final solution in the visualization thread loop.
      /// The given points will be added to already existing visualization of other solutions.</br>
      /// <br><b>Category</b><br>Non motion commands</br><p>
      /// <VALUE Name="points">points of the solution to be visualized</VALUE></p>
      /// 
      /// </summary>
      public void visualizeSolution(LANDALIA.klib.kcore.Vector3s points) {
        // Solution points are added to the existing visualization; they do not replace earlier
        // solutions.
        kplanPINVOKE.PlannerVisualizer_visualizeSolution(swigCPtr, LANDALIA.klib.kcore.Vector3s.getCPtr(points));
        if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
      }

      /// <summary>
      /// 
      /// <br><b>Description</b><br>Starts a new thread for visualization if not already started. Updates the visualization of the final solution in the visualization thread loop.
      /// The given point should be a physical possible tcp position in a collision</br>
      /// <br><b>Category</b><br>Non motion commands</br><p>
      /// <VALUE Name="point">position of the TCP to be visualized</VALUE></p>
      /// 
      /// </summary>
      public void visualizeCollision(LANDALIA.klib.kcore.Vector3 point) {
        // Intended for a physically possible TCP position that is in collision; it is drawn only
        // if collision display was enabled at construction.
        kplanPINVOKE.PlannerVisualizer_visualizeCollision(swigCPtr, LANDALIA.klib.kcore.Vector3.getCPtr(point));
        if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
      }

      /// <summary>
      /// 
      /// <br><b>Description</b><br>Starts a new thread for visualization if not already started. Updates the visualization of the final solution in the visualization thread loop.
      /// The current position of the Motion Planner Visualization TCP is updated.</br>
      /// <br><b>Category</b><br>Non motion commands</br></p>
      /// 
      /// </summary>
      public void visualizeNoCollision() {
        kplanPINVOKE.PlannerVisualizer_visualizeNoCollision(swigCPtr);
        if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
      }

      /// <summary>
      /// 
      /// <br><b>Description</b><br>Starts a new thread for visualization if not already started. Updates the visualization of the final solution in the visualization thread loop.
      /// The current position of the Motion Planner Visualization TCP is updated.</br>
      /// <br><b>Category</b><br>Non motion commands</br></p>
      /// 
      /// </summary>
      public void visualizeOutsidePlanningSpace() {
        kplanPINVOKE.PlannerVisualizer_visualizeOutsidePlanningSpace(swigCPtr);
        if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
      }

      /// <summary>
      /// 
      /// <br><b>Description</b><br>Gets the current tcp position</br>
      /// <br><b>Category</b><br>Non motion commands</br></p>
      /// 
      /// </summary>
      public LANDALIA.klib.kcore.Vector3 getPosition() {
        // The returned Vector3 owns a new native copy of the position and must be disposed on its
        // own.
        LANDALIA.klib.kcore.Vector3 ret = new LANDALIA.klib.kcore.Vector3(kplanPINVOKE.PlannerVisualizer_getPosition(swigCPtr), true);
        if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      }

      /// <summary>
      /// 
      /// <br><b>Description</b><br>Resets the represented search tree by recreating its ROOT node</br>
      /// <br><b>Category</b><br>Non motion commands</br></p>
      /// 
      /// </summary>
      public void resetSearchTree() {
        // The ROOT node is recreated, so nodes from earlier plannings disappear from this
        // visualizer.
        kplanPINVOKE.PlannerVisualizer_resetSearchTree(swigCPtr);
        if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
      }

      /// <summary>
      /// 
      /// <br><b>Description</b><br>Detaches the current visualization thread from the singleton.
      /// The detached thread will continue independantly from now.
      /// It is recommended to create a new PlannerVisualizer instance afterwards for another planning visualization.</br>
      /// <br><b>Category</b><br>Non motion commands</br></p>
      /// 
      /// </summary>
      public void detachSearchTree() {
        // After detaching, the old thread keeps running on its own; a new PlannerVisualizer is
        // recommended for the next planning.
        kplanPINVOKE.PlannerVisualizer_detachSearchTree(swigCPtr);
        if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
      }

  }

}
