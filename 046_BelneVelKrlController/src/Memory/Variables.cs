/*
 * Front end for reading, writing and monitoring variables by identifier. Every request first picks
 * a memory scope through GetBestScope: the call stack's current function scope if it passes the
 * path and function filter, else the module scope for the path, else the global scope. GetVariable
 * evaluates once through a short-lived VariableMonitor, while RegisterMonitor keeps monitors in a
 * locked list. Changes of the current function, sampled at 75 ms, and SetCallStack both point
 * every registered monitor at its best scope again. Monitors leave the list through
 * OnMonitorDispose, and Dispose disposes whichever ones remain.
 */
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.Processing.Evaluators;
using BelneVel.KrlInterpreter.Stacks;
using BelneVel.KrlController.Core.Memory;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;

namespace BelneVel.KrlController.Memory
{
    internal class Variables : IVariables
    {
        private readonly IMemoryManager memoryManager;
        private readonly IEvaluator evaluator;
        /// <summary>
        /// Path-to-module cache with case-insensitive keys; null results are cached too, so an
        /// unknown path is not resolved again.
        /// </summary>
        private readonly IDictionary<string, IKrlModule> modulePathCache;
        private readonly List<VariableMonitor> monitoredVariables;
        private readonly object monitoredVariablesSync;

        private bool disposed;
        private ICallStack callStack;
        private IDisposable callStackFunctionChangedSubscription;

        public Variables(IMemoryManager memoryManager)
        {
            this.memoryManager = memoryManager;
            // A single evaluator is shared by every monitor this instance creates.
            evaluator = new Evaluator();
            modulePathCache = new Dictionary<string, IKrlModule>(StringComparer.InvariantCultureIgnoreCase);
            monitoredVariables = new List<VariableMonitor>();
            monitoredVariablesSync = new object();
            // callStack is still null here, so nothing is subscribed until SetCallStack is called.
            RegisterCallStackEvents();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public IVariable GetVariable(VariableIdentifier variableIdentifier)
        {
            var bestScope = GetBestScope(variableIdentifier);

            // The monitor is never added to the list, so its OnMonitorDispose callback finds
            // nothing to remove.
            using (var variableMonitor = new VariableMonitor(variableIdentifier, evaluator, bestScope, OnMonitorDispose))
            {
                switch (variableMonitor.State)
                {
                    case MonitorState.ExpressionParseError:
                        throw variableMonitor.ExpressionParseError;
                    case MonitorState.ExpressionContainsCalls:
                        throw new NotSupportedException(BelneVel.KrlController.Properties.Resources.ExpressionsWithCallsAreNotSupported);
                    case MonitorState.VariableNotExists:
                        return null;
                    // An uninitialized variable returns null, just like a missing one.
                    case MonitorState.VariableUnitialized:
                        return null;
                    case MonitorState.UnhandledEvaluateError:
                        throw variableMonitor.EvaluateError;
                    case MonitorState.Evaluated:
                        return variableMonitor.Variable;
                    default:
                        throw new NotSupportedException($"Unknown monitor state {variableMonitor.State}.");
                }
            }
        }

        public IVariableMonitor RegisterMonitor(VariableIdentifier variableIdentifier)
        {
            var bestScope = GetBestScope(variableIdentifier);

            // The monitor is built, and its first evaluation run, before the list lock is taken.
            var monitor = new VariableMonitor(variableIdentifier, evaluator, bestScope, OnMonitorDispose);
            lock (monitoredVariablesSync)
            {
                monitoredVariables.Add(monitor);
            }

            return monitor;
        }

        public void UpdateVariable(VariableIdentifier variableIdentifier, string newValue)
        {
            var bestScope = GetBestScope(variableIdentifier);
            // The write goes to whichever scope GetBestScope picks, with newValue passed on as
            // text.
            bestScope.UpdateValue(variableIdentifier.Name, newValue);
        }

        public void SetCallStack(ICallStack newCallStack)
        {
            // The old stack is unsubscribed first so its events stop refreshing monitors, and the
            // explicit refresh applies the new stack without waiting for an event.
            UnregisterCallStackEvents();

            callStack = newCallStack;

            RegisterCallStackEvents();
            RefreshMonitoredVariables();
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only explicit disposal does any work, and only once.
            if (disposed || !disposing)
            {
                return;
            }

            disposed = true;
            UnregisterCallStackEvents();

            VariableMonitor[] variablesToDispose;
            lock (monitoredVariablesSync)
            {
                // The list is copied and cleared under the lock and the monitors are disposed
                // outside it; their OnMonitorDispose callbacks return early because disposed is
                // already set.
                variablesToDispose = this.monitoredVariables.ToArray();
                monitoredVariables.Clear();
            }

            foreach (var variableToDispose in variablesToDispose)
            {
                variableToDispose.Dispose();
            }
        }

        private static bool MatchFunctionFilter(IMemoryScope memoryScope, string path, string functionName)
        {
            var function = memoryScope.Function;

            // An empty function name matches any scope; a non-empty one requires a function whose
            // name is equal ignoring case.
            if (!string.IsNullOrEmpty(functionName))
            {
                if (function == null)
                {
                    return false;
                }
                if (!functionName.Equals(function.Name, StringComparison.InvariantCultureIgnoreCase))
                {
                    return false;
                }
            }

            if (!string.IsNullOrEmpty(path))
            {
                // resolve function module
                var module = function?.Module;
                if (module == null)
                {
                    return false;
                }
                if (!module.MatchesPath(path))
                {
                    return false;
                }
            }

            return true;
        }

        private IMemoryScope GetBestScope(VariableIdentifier variableIdentifier)
        {
            // current function?
            var currentFunctionMemory = callStack?.CurrentFunction.MemoryScope;
            if (currentFunctionMemory != null && MatchFunctionFilter(currentFunctionMemory, variableIdentifier.Path, variableIdentifier.FunctionName))
            {
                return currentFunctionMemory;
            }

            // current module or global?
            IMemoryScope moduleMemory;
            if (TryGetModuleScopeForPath(variableIdentifier.Path, out moduleMemory))
            {
                return moduleMemory;
            }

            return memoryManager.GetGlobalScope();
        }

        private bool TryGetModuleScopeForPath(string path, out IMemoryScope memoryScope)
        {
            memoryScope = null;
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }
            var module = GetModuleForPath(path);

            if (module == null)
            {
                return false;
            }

            memoryScope = memoryManager.GetModuleScope(module);
            return true;
        }

        private IKrlModule GetModuleForPath(string path)
        {
            IKrlModule module;
            lock (modulePathCache)
            {
                if (this.modulePathCache.TryGetValue(path, out module))
                {
                    return module;
                }

                // The lookup runs inside the lock, so concurrent requests for one path resolve it
                // only once.
                module = PathResolver.GetModuleForPath(memoryManager.Model, path);
                modulePathCache[path] = module;
                return module;
            }
        }

        private void RegisterCallStackEvents()
        {
            if (callStack != null)
            {
                // Bursts of current-function changes cause at most one refresh per 75 ms window,
                // and the refresh runs on the sampling timer's thread, not on the thread that
                // raised the event.
                callStackFunctionChangedSubscription = Observable
                    .FromEventPattern(h => callStack.CurrentFunctionChanged += h, h => callStack.CurrentFunctionChanged -= h)
                    .Select(x => (object)null)
                    .Sample(TimeSpan.FromMilliseconds(75))
                    .Subscribe(o => RefreshMonitoredVariables());
            }
        }

        private void UnregisterCallStackEvents()
        {
            if (callStackFunctionChangedSubscription != null)
            {
                callStackFunctionChangedSubscription.Dispose();
                callStackFunctionChangedSubscription = null;
            }
        }

        private void OnMonitorDispose(VariableMonitor variableMonitor)
        {
            // During Dispose the list has already been emptied, so there is nothing to remove.
            if (disposed)
            {
                return;
            }

            lock (monitoredVariablesSync)
            {
                monitoredVariables.Remove(variableMonitor);
            }
        }

        private void RefreshMonitoredVariables()
        {
            VariableMonitor[] monitorsToRefresh;
            lock (monitoredVariablesSync)
            {
                // The snapshot lets monitors be added or removed while they are being refreshed,
                // and SetScope skips the refresh when the scope and its resolved values are
                // unchanged.
                monitorsToRefresh = monitoredVariables.ToArray();
            }

            foreach (var monitorToRefresh in monitorsToRefresh)
            {
                monitorToRefresh.SetScope(GetBestScope(monitorToRefresh.Identifier));
            }
        }
    }
}
