/*
 * Declares a contract for storing and reading a visibility flag per controller id, with an event
 * for state changes.
 */
namespace LanviTix.SafetySignals {
    using System;
    
    
    public interface ISignal3DVisibilityManager {
        
        event EventHandler<Signal3DVisibilityStateEventArgs> VisibilityStateChanged;
        
        bool GetVisibilityState(string controllerId);
        
        void MemorizeVisibilityState(bool isVisible, string controllerId);
    }
}
