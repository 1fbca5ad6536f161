/*
 * Factory extensions that wrap memory values, scopes and the memory manager in registration
 * objects for value changes, scope closes, allocations and scope creation or disposal. Each
 * registration is returned as a disposable handle. Change registrations also expose IsEnabled,
 * which the overloads without a flag set to true. MemoryScope uses the flagged overloads so that
 * registrations start enabled only when its own event has listeners.
 */
using System;
using BelneVel.KrlInterpreter.Memory.Notifications;

namespace BelneVel.KrlInterpreter.Memory
{
    public static class NotificationRegistrationExtensions
    {
        public static IMemoryValueChangeRegistration RegisterForChanges(this IMemoryValue memoryValue, MemoryValueChanged onChanged)
        {
            return memoryValue.RegisterForChanges(onChanged, true);
        }

        /// <summary>
        /// IsEnabled is set through an object initializer right after construction, so callers get
        /// the registration already in the requested state.
        /// </summary>
        public static IMemoryValueChangeRegistration RegisterForChanges(this IMemoryValue memoryValue, MemoryValueChanged onChanged, bool isEnabled)
        {
            return new MemoryValueChangedRegistration(memoryValue, onChanged) { IsEnabled =  isEnabled };
        }

        public static IDisposable RegisterForCloses(this IMemoryScope memoryScope, MemoryValueClosed onClose)
        {
            return new MemoryValueClosedRegistration(memoryScope, onClose);
        }

        public static IDisposable RegisterForMemoryAllocations(this IMemoryScope memoryScope, MemoryAllocated onMemoryAllocated)
        {
            return new MemoryAllocatedRegistration(memoryScope, onMemoryAllocated);
        }

        public static IMemoryValueChangeRegistration RegisterForMemoryValueChanges(this IMemoryScope memoryScope, ScopeMemoryValueChanged onMemoryValueChanged)
        {
            return memoryScope.RegisterForMemoryValueChanges(onMemoryValueChanged, true);
        }

        /// <summary>
        /// The MemoryScope constructor calls this with false on its parent, so parent changes are
        /// forwarded only after the child gains a subscriber.
        /// </summary>
        public static IMemoryValueChangeRegistration RegisterForMemoryValueChanges(this IMemoryScope memoryScope, ScopeMemoryValueChanged onMemoryValueChanged,
            bool isEnabled)
        {
            return new ScopeMemoryValueChangedRegistration(memoryScope, onMemoryValueChanged) {IsEnabled = isEnabled};
        }

        public static IDisposable RegisterForScopeCreations(this IMemoryManager memoryManager, MemoryScopeChanged onCreated)
        {
            return new MemoryScopeCreatedRegistration(memoryManager, onCreated);
        }

        public static IDisposable RegisterForScopeDisposes(this IMemoryManager memoryManager, MemoryScopeChanged onDispose)
        {
            return new MemoryScopeDisposedRegistration(memoryManager, onDispose);
        }
    }
}
