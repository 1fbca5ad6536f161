/*
 * Adds shortcuts to IMemoryAccess that take a variable name as a string. Each name is wrapped in a
 * MemoryResolveIdentifier to look up its IMemoryValue, and the read or write then goes to that
 * value with the given requester. The Get-based helpers leave an unknown name to Get. The
 * TryGetValue helpers use TryGet and report an unknown name by returning false.
 */
using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.Memory
{
    public static class MemoryAccessExtensions
    {
        public static MemoryValueState GetState(this IMemoryAccess memoryAccess, string name, IRequester requester)
        {
            return memoryAccess.Get(name).GetState(requester);
        }

        public static object GetValue(this IMemoryAccess memoryAccess, string name, IRequester requester)
        {
            return memoryAccess.Get(name).GetValue(requester);
        }

        public static T GetValue<T>(this IMemoryAccess memoryAccess, string name, IRequester requester)
        {
            return memoryAccess.Get(name).GetValue<T>(requester);
        }

        public static void SetValue(this IMemoryAccess memoryAccess, string name, object value, IRequester requester)
        {
            memoryAccess.Get(name).SetValue(value, requester);
        }

        public static bool TryGetValue(this IMemoryAccess memoryAccess, string name, IRequester requester, out object value)
        {
            // Only the lookup is tried; an exception thrown by GetValue on a value that was found
            // still propagates.
            if (memoryAccess.TryGet(name, out var memoryValue))
            {
                value = memoryValue.GetValue(requester);
                return true;
            }
            value = null;
            return false;
        }

        public static bool TryGetValue<T>(this IMemoryAccess memoryAccess, string name, IRequester requester, out T value)
        {
            if (memoryAccess.TryGet(name, out var memoryValue))
            {
                value = memoryValue.GetValue<T>(requester);
                return true;
            }
            // default is null for reference types and zero or false for value types.
            value = default;
            return false;
        }

        /// <summary>
        /// The form another version offers: the value read for the default requester.
        /// </summary>
        public static bool TryGetValue<T>(this IMemoryAccess memoryAccess, string name, out T value)
        {
            // Reads on behalf of Requesters.Default.
            return memoryAccess.TryGetValue(name, Requesters.Default, out value);
        }

        public static IMemoryValue Get(this IMemoryAccess memoryAccess, string name)
        {
            return memoryAccess.Get(new MemoryResolveIdentifier(name));
        }

        public static bool Contains(this IMemoryAccess memoryAccess, string name)
        {
            return memoryAccess.Contains(new MemoryResolveIdentifier(name));
        }

        public static bool TryGet(this IMemoryAccess memoryAccess, string name, out IMemoryValue memoryValue)
        {
            return memoryAccess.TryGet(new MemoryResolveIdentifier(name), out memoryValue);
        }
    }
}
