/*
 * Watches one expression, the identifier's Name, in a memory scope and keeps an evaluated
 * Variable, an error message and a MonitorState up to date, raising Changed when they differ.
 * CompleteRefresh parses the text, rejects calls, resolves the referenced memory values,
 * subscribes to their Changed events sampled at 100 ms and evaluates. Each refresh bumps
 * refreshVersion so that callbacks from older subscriptions are dropped. State changes happen
 * under syncRoot; SetValues only marks changedPending, and RaiseChangedIfPending fires the event
 * after the lock is released. SetScope refreshes only when the new scope resolves different memory
 * values, and disposal unsubscribes and reports to the owner through onDispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;
using BelneVel.KrlController.Core.Memory;
using BelneVel.KrlController.Properties;
using BelneVel.KrlInterpreter;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.Processing.Evaluators;

namespace BelneVel.KrlController.Memory
{
    internal class VariableMonitor : IVariableMonitor
    {
        private readonly IEvaluator evaluator;
        private readonly Action<VariableMonitor> onDispose;

        /// <summary>
        /// Memory values referenced by the current expression, in term order. The list is cleared
        /// and refilled on every refresh and compared by reference in IsScopeUpdateRequired.
        /// </summary>
        private readonly List<IMemoryValue> currentMemoryValues;

        private readonly object syncRoot = new object();
        /// <summary>
        /// Incremented by every CompleteRefresh. A sampled callback captures the value current when
        /// it subscribed and skips re-evaluation if the two no longer match.
        /// </summary>
        private int refreshVersion;
        /// <summary>
        /// Set by SetValues while the lock is held and consumed by RaiseChangedIfPending.
        /// </summary>
        private bool changedPending;

        private IKrlExpression expression;
        private Exception expressionParseError;
        private IMemoryScope currentScope;

        private bool disposed;

        private IDisposable memoryValueChangedSubscription;

        public VariableMonitor(VariableIdentifier identifier, IEvaluator evaluator, IMemoryScope scope, Action<VariableMonitor> onDispose)
        {
            this.evaluator = evaluator;
            this.onDispose = onDispose;

            Identifier = identifier;
            currentScope = scope;
            currentMemoryValues = new List<IMemoryValue>();

            // The first evaluation runs synchronously, so State, Variable and ErrorMessage are
            // already set when the constructor returns.
            lock (syncRoot)
            {
                CompleteRefresh();
            }
            RaiseChangedIfPending();
        }

        ~VariableMonitor()
        {
            // Dispose(bool) does not look at the flag, so finalization performs the same
            // unsubscribe and owner callback as Dispose().
            Dispose(false);
        }

        public event EventHandler Changed;

        public VariableIdentifier Identifier { get; }

        public IVariable Variable { get; private set; }

        public string ErrorMessage { get; private set; }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public MonitorState State { get; private set; }

        public Exception ExpressionParseError => expressionParseError;

        public Exception EvaluateError { get; private set; }

        public void SetScope(IMemoryScope newScope)
        {
            lock (syncRoot)
            {
                // The same scope instance means nothing to do, whatever the current state.
                if (ReferenceEquals(currentScope, newScope))
                {
                    return;
                }

                // The scope is replaced even when no refresh follows, so later re-evaluations use
                // the new scope.
                currentScope = newScope;
                if (!IsScopeUpdateRequired())
                {
                    return;
                }

                CompleteRefresh();
            }
            RaiseChangedIfPending();
        }

        protected virtual void Dispose(bool disposing)
        {
            lock (syncRoot)
            {
                if (disposed)
                {
                    return;
                }

                disposed = true;

                UnRegisterChangeEvents();
            }
            onDispose?.Invoke(this);
        }

        /// <summary>
        /// Wraps values recursively. Structures, and the original structures behind pointers,
        /// become StructureWrapper with this method converting their members. Arrays go through
        /// ConvertArray, enum values become EnumValueWrapper holding their text, and any other
        /// value is returned unchanged.
        /// </summary>
        private static object CreateValueWrapper(object value)
        {
            if (value is IStructure structure)
            {
                return new StructureWrapper(structure, CreateValueWrapper);
            }

            if (value is IStructurePointer pointer)
            {
                // Pointer evaluates to IStructurePointer
                return new StructureWrapper(pointer.OriginalStructure, CreateValueWrapper);
            }

            if (value is IArray array)
            {
                return ConvertArray(array);
            }

            if (value is EnumValue enumValue)
            {
                return new EnumValueWrapper(enumValue.ToString());
            }
            return value;
        }

        private static object ConvertArray(IArray array)
        {
            // Char arrays are treated as strings: rank 1 yields one string, and a higher rank
            // yields a string array with one fewer dimension.
            if (array.IsCharArray())
            {
                if (array.Rank != 1)
                {
                    return ConvertStringArray(array);
                }
                return array.GetStringValue();
            }

            // Enum and structure arrays are copied element by element so that each element gets
            // wrapped; any other array is returned as its CLR array.
            if (IsEnumArray(array))
            {
                return ConvertArrayWithConvertedElements<IEnumValue>(array);
            }

            if (IsStructureArray(array))
            {
                return ConvertArrayWithConvertedElements<IStructureValue>(array);
            }

            return array.GetClrArray();
        }

        /// <summary>
        /// TArray only sets the element type of the new array, so the wrapped elements must be
        /// assignable to it. Lengths are read with 1-based dimension numbers; for example, a 3x4
        /// array gives lengths [3,4] and a new 3x4 array.
        /// </summary>
        private static object ConvertArrayWithConvertedElements<TArray>(IArray array)
        {
            var lengths = new List<int>();
            for (int i = 1; i <= array.Rank; i++)
            {
                lengths.Add(array.GetLength(i));
            }
            var clrArray = array.GetClrArray();
            var convertedArray = Array.CreateInstance(typeof(TArray), lengths.ToArray());

            foreach (int[] indices in ArrayIndicesResolver.GetAllIndices(convertedArray))
            {
                convertedArray.SetValue(
                    CreateValueWrapper(
                        clrArray.GetValue(indices)),
                    indices);
            }

            return convertedArray;
        }

        private static Array ConvertStringArray(IArray array)
        {
            var lengths = new List<int>();
            // The last dimension holds the characters and is dropped: CHAR[5,10] becomes
            // string[5].
            for (int i = 1; i <= array.Rank - 1; i++)
            {
                lengths.Add(array.GetLength(i));
            }
            Array convertedArray = Array.CreateInstance(typeof(string), lengths.ToArray());
            // The last entry is never set and stays null, and the others receive the zero-based
            // CLR index plus one. For example, converted index [2] reads with [3, null].
            int?[] strIndices = new int?[array.Rank];

            foreach (int[] indices in ArrayIndicesResolver.GetAllIndices(convertedArray))
            {
                for (int i = 0; i < indices.Length; i++)
                {
                    strIndices[i] = indices[i] + 1;
                }
                convertedArray.SetValue(array.GetValue<string>(strIndices), indices);
            }

            return convertedArray;
        }

        private static bool IsEnumArray(IArray array)
        {
            var declaration = array.Declaration;
            // Without a usable declared type, the runtime type of the first non-null element
            // decides, so an empty or all-null array gives false.
            if (declaration?.Type == null || declaration.Type.IsUnknown())
            {
                return GetValueTypes(array).FirstOrDefault() == typeof(EnumValue);
            }
            else
            {
                var arrayOf = declaration.Type as ArrayOf;
                if (arrayOf == null)
                {
                    return false;
                }
                return arrayOf.ElementType.IsEnum();
            }
        }

        private static bool IsStructureArray(IArray array)
        {
            var declaration = array.Declaration;
            if (declaration?.Type == null || declaration.Type.IsUnknown())
            {
                return GetValueTypes(array).FirstOrDefault() == typeof(Structure);
            }
            else
            {
                var arrayOf = declaration.Type as ArrayOf;
                if (arrayOf == null)
                {
                    return false;
                }
                return arrayOf.ElementType.IsStruc();
            }
        }

        private static IEnumerable<Type> GetValueTypes(System.Collections.IEnumerable array)
        {
            // The typed range variable casts each element to object, and null elements are
            // skipped.
            return from object o in array where o != null select o.GetType();
        }

        /// <summary>
        /// Returns false only when the monitor is already evaluated and the current scope resolves
        /// the very same memory value instances, in the same order, as the last refresh.
        /// </summary>
        private bool IsScopeUpdateRequired()
        {
            if (State != MonitorState.Evaluated)
            {
                return true;
            }

            IList<IKrlIdentifierReference> unresolved;
            var values = expression.ResolveAllValues(currentScope, out unresolved);
            if (unresolved.Any())
            {
                return true;
            }

            if (values.Count != currentMemoryValues.Count)
            {
                return true;
            }

            for (int i = 0; i < currentMemoryValues.Count; i++)
            {
                if (!ReferenceEquals(currentMemoryValues[i], values[i]))
                {
                    return true;
                }
            }

            return false;
        }

        private void UnRegisterChangeEvents()
        {
            memoryValueChangedSubscription?.Dispose();
            // The list is cleared together with the subscription so the next refresh starts from
            // empty.
            currentMemoryValues.Clear();
        }

        private void CompleteRefresh()
        {
            if (disposed)
            {
                return;
            }

            UnRegisterChangeEvents();
            // The bump happens before the new subscription, so callbacks still queued from the old
            // one become stale.
            refreshVersion++;
            // Name is parsed as a full expression, so it may be an indexed element or arithmetic
            // over variables, not only a bare name.
            if (!VariableExtensions.TryParseExpression(Identifier.Name, currentScope, out expression, out expressionParseError))
            {
                State = MonitorState.ExpressionParseError;
                SetValues(Resources.InvalidExpression, null);
                return;
            }

            if (expression.ContainsCalls())
            {
                State = MonitorState.ExpressionContainsCalls;
                SetValues(Resources.ExpressionsWithCallsAreNotSupported, null);

                return;
            }

            IList<IKrlIdentifierReference> unresolved;
            var values = expression.ResolveAllValues(currentScope, out unresolved);

            if (unresolved.Any())
            {
                State = MonitorState.VariableNotExists;
                // An unresolved name yields neither an error message nor a variable.
                SetValues(null, null);
                return;
            }

            IObservable<object> memoryValueChangedObservable = null;

            foreach (var reference in values)
            {
                // Each value's Changed event becomes a payload-free notification, and all of them
                // are merged into one stream.
                var changedObservable = Observable
                    .FromEventPattern(h => reference.Changed += h, h => reference.Changed -= h)
                    .Select(x => (object)null);
                memoryValueChangedObservable = memoryValueChangedObservable == null
                    ? changedObservable
                    : memoryValueChangedObservable.Merge(changedObservable);

                currentMemoryValues.Add(reference);
            }

            var version = refreshVersion;
            // Sample passes on at most one notification per 100 ms window, and only if one
            // occurred; re-evaluation then runs on the thread pool and takes the lock. An
            // expression without identifier references leaves the observable null, so nothing is
            // subscribed.
            memoryValueChangedSubscription = memoryValueChangedObservable?.Sample(TimeSpan.FromMilliseconds(100)).Subscribe(o => Task.Run(() => ReEvaluateIfCurrent(version)));

            ReEvaluate();
        }

        private void ReEvaluateIfCurrent(int version)
        {
            lock (syncRoot)
            {
                // Drops callbacks from a subscription that a later refresh has replaced.
                if (version == refreshVersion)
                {
                    ReEvaluate();
                }
            }
            RaiseChangedIfPending();
        }

        /// <summary>
        /// Changed is raised after syncRoot is released, so a handler that waits for another thread
        /// cannot block that thread's SetScope or Dispose.
        /// </summary>
        private void RaiseChangedIfPending()
        {
            bool raise;
            lock (syncRoot)
            {
                // No event is raised after disposal, and the flag is reset either way.
                raise = changedPending && !disposed;
                changedPending = false;
            }

            if (raise)
            {
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }

        private void ReEvaluate()
        {
            if (disposed)
            {
                return;
            }

            EvaluateError = null;

            // evaluate
            if (currentMemoryValues.Any(r => r.GetState(Requesters.Default) == MemoryValueState.Released))
            {
                State = MonitorState.VariableNotExists;
                SetValues(null, null);
                return;
            }

            if (currentMemoryValues.Any(r => r.GetState(Requesters.Default) == MemoryValueState.Unvalued))
            {
                // An unvalued reference gives a Variable with state Unvalued and a null value, not
                // an error message.
                State = MonitorState.VariableUnitialized;
                SetValues(null, CreateVariable(VariableState.Unvalued, null));
                return;
            }

            try
            {
                IKrlIdentifierReference identifierReference;
                // A plain identifier whose value is an array, used with no indices or only null
                // indices, returns the whole array without running the evaluator. Here
                // currentMemoryValues[0] holds that identifier's value.
                if (expression.TryGetIdentifierReference(out identifierReference))
                {
                    var array = currentMemoryValues[0].GetValue(Requesters.Default) as IArray;
                    if (array != null && 
                        (identifierReference.Indices.Count == 0 || identifierReference.Indices.All(i => i == null)))
                    {
                        // array without indices
                        State = MonitorState.Evaluated;
                        SetValues(null, 
                            CreateVariable(VariableState.Valid, array));
                        return;
                    }
                }
                // evaluate expression (e.g. get value, calc result)
                object value;
                // Evaluates the parsed expression against currentScope using its resulting type,
                // and the result is taken from the out value.
                evaluator.CreateEvaluation(expression, expression.GetResultingType()).TryGetValue(null, currentScope, Requesters.Default, out value);

                State = MonitorState.Evaluated;
                SetValues(null, CreateVariable(VariableState.Valid, value));
            }
            catch (Exception e)
            {
                // Evaluation exceptions become a state plus an error message; GetVariable in
                // Variables rethrows EvaluateError.
                State = MonitorState.UnhandledEvaluateError;
                EvaluateError = e;
                SetValues(e.Message, null);
            }
        }

        private void SetValues(string errorMessage, Variable variable)
        {
            // Values that are arrays always count as changed, without any comparison of their
            // content.
            bool allwaysFireChanged = variable?.Value is IArray ||
                                      variable?.Value is Array;
            bool changed = allwaysFireChanged ||
                           !Equals(errorMessage, ErrorMessage) ||
                           !Equals(Variable, variable);

            ErrorMessage = errorMessage;
            Variable = variable;
            if (changed)
            {
                changedPending = true;
            }
        }

        private Variable CreateVariable(VariableState state, object value)
        {
            // Only when exactly one memory value is referenced does the result carry that value's
            // own name, module path and function; "A+B", for example, falls back to Identifier's
            // fields.
            var reference = currentMemoryValues.Count == 1 ? currentMemoryValues[0] : null;

            var variableName = reference?.Name ?? Identifier.Name;
            // The module is the declaration's path made relative to the model, or Identifier.Path
            // when no such path can be resolved.
            var variableModule = reference?.Scope?.MemoryManager.Model.GetRelativePath(reference.Declaration?.GetPath()) ?? Identifier.Path;
            var variableFunction = reference?.Declaration?.GetParentNode<IKrlFunction>()?.Name ?? Identifier.FunctionName;

            var variable = new Variable(
                new VariableIdentifier(
                    variableName, 
                    variableModule,
                    variableFunction), 
                state, 
                CreateValueWrapper(value));
            return variable;
        }
    }
}
