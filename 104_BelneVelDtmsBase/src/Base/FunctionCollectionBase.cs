using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using BelneVel.Dtms.Base.Actions;
using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Base.Description;
using BelneVel.Dtms.Base.HelperClasses;
using BelneVel.Dtms.Base.Interfaces;
using BelneVel.Dtms.Base.Invokation;
using BelneVel.Dtms.Base.Notifiers;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Xml.DTMFunctionsSchema;

namespace BelneVel.Dtms.Base.Base
{
    /// <summary>
    /// Thread-safe list of user functions. It also turns the list, including nested subfunctions,
    /// into the functions XML.
    /// </summary>
    [CLSCompliant(false)]
    public abstract class FunctionCollectionBase : IFunctionCollectionBase
    {
        /// <summary>
        /// Either a fixed empty read-only list or a mutable list, chosen once by the constructor;
        /// writes to the read-only form throw.
        /// </summary>
        private readonly IList<UserFunction> Content;
        private object syncRoot;

        /// <summary>
        /// Starts signalled. It is reset while CreateFunctions walks the list and set again
        /// afterwards, even when that walk throws.
        /// </summary>
        public ManualResetEvent FunctionsCreated { get; private set; }

        protected FunctionCollectionBase(bool isReadOnly)
        {
            FunctionsCreated = new ManualResetEvent(true);
            if (isReadOnly)
            {
                Content = new ReadOnlyCollection<UserFunction>(new UserFunction[] {});
            }
            else
            {
                Content = new List<UserFunction>();
            }
        }

        /// <summary>
        /// Occurs when the monitored collection has been changed.
        /// </summary>
        protected abstract void FireChanged();

        /// <summary>
        /// Create the functions xml with the current state of the collection.
        /// </summary>
        /// <param name="dtm">The dtm which owns the functions.</param>
        /// <param name="menuEntry">The menu entry which holds the current functions.</param>
        /// <param name="phase">The operation phase for which the function will be requested.</param>
        /// <param name="id"></param>
        /// <returns>The xml with the current state of the collection.</returns>
        public Functions CreateFunctions(IDtmBase dtm, UserFunction menuEntry, OperationPhases phase, ref int id)
        {
            // Entries are sorted into three buckets: standard functions, plain leaf functions, and
            // entries with subfunctions, which become nested menus.
            var subFunctions = new List<Functions>();
            var functions = new List<Function>();
            var standardFunctions = new List<StandardFunction>();
            try
            {
                // Notifications are held back while building, so changes made during the walk are
                // not reported half-way through.
                if (dtm != null)
                {
                    dtm.SuspendNotifications();
                }
                lock (SyncRoot)
                {
                    FunctionsCreated.Reset();
                    foreach (var current in Content)
                    {
                        // An id of 0 means not yet numbered. Each such entry gets the next value
                        // of the shared counter and keeps it afterwards, so repeated calls leave
                        // ids stable. For example, starting at 1 with three new entries gives ids
                        // 1, 2 and 3, and the counter ends at 4.
                        if (current.Id == 0)
                        {
                            current.Id = id++;
                        }
                        var parentNode = "Function " + current.Id;
                        Status status;
                        // This dereferences dtm without a null check, so a non-empty list requires
                        // a non-null dtm. The flag masks are bitwise: a function is enabled only
                        // if it shares at least one bit with the user level, the phase and the
                        // state.
                        var enabled = current.Enabled
                                      && (current.AvailableForUsers & dtm.UserLevel) != 0
                                      && (current.AvailableInPhases & phase) != 0
                                      && (current.AvailableInStates & dtm.CurrentState) != 0
                                      && (dtm.PrivateDialogEnabled || (!current.CreatesGui))
                                      && (current.AllowMultipleInvokations || !dtm.Functions.CurrentlyExecutedFunctions.Contains(current.Id));

                        status = new Status
                                 {
                                     checked_1 = current.Checked,
                                     enabled = enabled,
                                     hidden = current.Hidden,
                                     separator = current.Separator,
                                     toggle = current.Toggle
                                 };
                        if (current.IsStandardFunction)
                        {
                            standardFunctions.Add(new StandardFunction
                                                  {
                                                      appId_ApplicationId = new Common.Xml.FDTApplicationIdSchema.ApplicationId
                                                                            {
                                                                                applicationId = current.StandardFunction.ToApplicationId()
                                                                            },
                                                      functionId = current.Id,
                                                      help = string.Empty,
                                                      fdt_name = parentNode,
                                                      Status = status
                                                  });
                        }
                        else if (current.Subfunctions.Count == 0)
                        {
                            functions.Add(new Function
                                          {
                                              functionId = current.Id,
                                              hasGUI = current.HasGui,
                                              hasGUISpecified = true,
                                              help = current.GetHelp(),
                                              label = current.GetLabel(),
                                              fdt_name = parentNode,
                                              Status = status,
                                              fdt_nodeId = current.CommandId
                                          });
                        }
                        else
                        {
                            // Recurses with the same ref counter, so ids stay unique across all
                            // nesting levels. The nested list takes its label and help from this
                            // entry.
                            subFunctions.Add(current.Subfunctions.CreateFunctions(dtm, current, phase, ref id));
                        }
                    }
                }
                // A null menuEntry marks the top level, which gets an empty label and help.
                return new Functions
                       {
                           label = menuEntry == null ? string.Empty : menuEntry.GetLabel(),
                           help = menuEntry == null ? string.Empty : menuEntry.GetHelp(),
                           fdt_name = string.Empty,
                           Function = functions.ToArray(),
                           Functions_1 = subFunctions.ToArray(),
                           StandardFunction = standardFunctions.ToArray()
                       };
            }
            finally
            {
                if (dtm != null)
                {
                    dtm.ResumeNotifications();
                }

                FunctionsCreated.Set();
            }
        }

        internal UserFunction GetFunctionById(int id)
        {
            return GetFunctionById(Content, id);
        }

        /// <summary>
        /// Searches depth-first and checks subfunctions before their parent, so on a duplicate id
        /// the nested entry wins. Returns null when nothing matches.
        /// </summary>
        private static UserFunction GetFunctionById(IEnumerable<UserFunction> functions, int id)
        {
            foreach (var current in functions)
            {
                var subFunction = GetFunctionById(current.Subfunctions, id);
                if (subFunction != null)
                {
                    return subFunction;
                }
                if (current.Id == id)
                {
                    return current;
                }
            }
            return null;
        }
        #region System.Collection.IList

        /// <summary>
        /// Determines the index of a specific item in the <see cref="System.Collections.Generic.IList`1" />.
        /// </summary>
        /// <param name="item">The object to locate in the <see cref="System.Collections.Generic.IList`1" />.</param>
        /// <returns>
        /// The index of <paramref name="item" /> if found in the list; otherwise, -1.
        /// </returns>
        public int IndexOf(UserFunction item)
        {
            lock (SyncRoot)
            {
                return Content.IndexOf(item);
            }
        }

        /// <summary>
        /// Inserts an item to the <see cref="System.Collections.Generic.IList`1" /> at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which <paramref name="item" /> should be inserted.</param>
        /// <param name="item">The object to insert into the <see cref="System.Collections.Generic.IList`1" />.</param>
        public void Insert(int index, UserFunction item)
        {
            lock (SyncRoot)
            {
                Content.Insert(index, item);
            }
            // The change is fired outside the lock, so handlers that touch the list cannot
            // deadlock on SyncRoot.
            FireChanged();
        }

        /// <summary>
        /// Removes the <see cref="System.Collections.Generic.IList`1" /> item at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the item to remove.</param>
        public void RemoveAt(int index)
        {
            lock (SyncRoot)
            {
                Content.RemoveAt(index);
            }
            FireChanged();
        }

        /// <summary>
        /// Gets or sets the element at the specified index.
        /// </summary>
        /// <returns>
        /// The element at the specified index.
        /// </returns>
        public UserFunction this[int index]
        {
            // Reads and writes through the indexer skip the lock, unlike the other members.
            get { return Content[index]; }
            set
            {
                Content[index] = value;
                FireChanged();
            }
        }

        #endregion

        #region System.Collections.Generic.ICollection<T>

        /// <summary>
        /// Adds an item to the <see cref="System.Collections.Generic.ICollection`1" />.
        /// </summary>
        /// <param name="item">The object to add to the <see cref="System.Collections.Generic.ICollection`1" />.</param>
        public void Add(UserFunction item)
        {
            lock (SyncRoot)
            {
                Content.Add(item);
            }
            FireChanged();
        }

        /// <summary>
        /// Removes all items from the <see cref="System.Collections.Generic.ICollection`1" />.
        /// </summary>
        public void Clear()
        {
            lock (SyncRoot)
            {
                Content.Clear();
            }
            FireChanged();
        }

        /// <summary>
        /// Determines whether the <see cref="System.Collections.Generic.ICollection`1" /> contains a specific value.
        /// </summary>
        /// <param name="item">The object to locate in the <see cref="System.Collections.Generic.ICollection`1" />.</param>
        /// <returns>
        /// true if <paramref name="item" /> is found in the <see cref="System.Collections.Generic.ICollection`1" />; otherwise, false.
        /// </returns>
        public bool Contains(UserFunction item)
        {
            lock (SyncRoot)
            {
                return Content.Contains(item);
            }
        }

        /// <summary>
        /// Copies to.
        /// </summary>
        /// <param name="array">The array.</param>
        /// <param name="arrayIndex">Index of the array.</param>
        public void CopyTo(UserFunction[] array, int arrayIndex)
        {
            lock (SyncRoot)
            {
                Content.CopyTo(array, arrayIndex);
            }
        }

        /// <summary>
        /// Counts this instance.
        /// </summary>
        public int Count
        {
            get
            {
                lock (SyncRoot)
                {
                    return Content.Count;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is read only.
        /// </summary>
        /// <value><c>true</c> if this instance is read only; otherwise, <c>false</c>.</value>
        public bool IsReadOnly
        {
            get { return Content.IsReadOnly; }
        }

        /// <summary>
        /// Gets the sync root.
        /// </summary>
        /// <value>The sync root.</value>
        public object SyncRoot
        {
            get
            {
                if (syncRoot == null)
                {
                    // Only the first thread's object is stored. Losing threads read the winner, so
                    // all callers lock on one instance.
                    Interlocked.CompareExchange(ref syncRoot, new object(), null);
                }
                return syncRoot;
            }
        }

        /// <summary>
        /// Removes the first occurrence of a specific object from the <see cref="System.Collections.Generic.ICollection`1" />.
        /// </summary>
        /// <param name="item">The object to remove from the <see cref="System.Collections.Generic.ICollection`1" />.</param>
        /// <returns>
        /// true if <paramref name="item" /> was successfully removed from the <see cref="System.Collections.Generic.ICollection`1" />; otherwise, false. This method also returns false if <paramref name="item" /> is not found in the original <see cref="System.Collections.Generic.ICollection`1" />.
        /// </returns>
        public bool Remove(UserFunction item)
        {
            // The change is only fired when an item was actually removed.
            bool result;
            lock (SyncRoot)
            {
                result = Content.Remove(item);
            }
            if (result)
            {
                FireChanged();
            }
            return result;
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// A System.Collections.Generic.IEnumerator`1 that can be used to iterate through the collection.
        /// </returns>
        public IEnumerator<UserFunction> GetEnumerator()
        {
            // The enumerator is not locked, so concurrent changes during enumeration can make the
            // list enumerator throw.
            return Content.GetEnumerator();
        }

        #endregion

        #region System.Collections.IEnumerable

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        /// An System.Collections.IEnumerator object that can be used to iterate through the collection.
        /// </returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return Content.GetEnumerator();
        }

        #endregion
    }

    [CLSCompliant(false)]
    public class FunctionCollection : FunctionCollectionBase, IFunctionCollection
    {
        #region Fields

        /// <summary>
        /// Reports the end of invoked functions to the owner through the FDT events interface,
        /// together with a success flag.
        /// </summary>
        private readonly ParametrizedActionNotifierBase<Jigfdt.Fdt100.IDtmEvents, bool> InvokedFunctionFinished;

        private OpenActiveXControlNotifier OpenActiveXControl;
        public EventHandler OnChanged;

        #endregion

        #region Constructors

        internal FunctionCollection(IDtmBase owner)
            : base(false)
        {
            CurrentlyExecutedFunctions = new List<int>();
            Owner = owner;
            Changed = new FunctionChangedNotifier(owner);

            InvokedFunctionFinished = new InvokedFunctionFinishedNotifier(owner);

            owner.StateChanged += owner_OnStateChanged;
            owner.PrivateDialogEnabledChanged += owner_PrivateDialogEnabledChanged;

            // Builds the list from the owner's methods and attributes, so the owner's type must be
            // complete when the constructor runs.
            Reset();
        }

        #endregion

        #region IFunctionCollection Members

        /// <summary>
        /// Gets the owner of the <see cref="IFunctionCollection"/>.
        /// </summary>
        /// <value>The owner.</value>
        public IDtmBase Owner { get; private set; }

        /// <summary>
        /// Gets the collection of functions which are currently runned.
        /// </summary>
        /// <value>The collection of currently runned functions.</value>
        public IList<int> CurrentlyExecutedFunctions { get; private set; }

        /// <summary>
        /// Gets changed notifier.
        /// </summary>
        /// <value>Notifier.</value>
        public INotifier Changed { get; private set; }

        /// <summary>
        /// Called when the channel container of the object has been changed.
        /// </summary>
        public void ContainerChanged()
        {
            OpenActiveXControl = OpenActiveXControlNotifier.Create(Owner);
        }

        #endregion

        /// <summary>
        /// Only functions that create a GUI depend on PrivateDialogEnabled, so the change is fired
        /// once, and only when such a function exists.
        /// </summary>
        private void owner_PrivateDialogEnabledChanged(object sender, System.EventArgs e)
        {
            foreach (var current in this)
            {
                if (current.CreatesGui)
                {
                    FireChanged();
                    return;
                }
            }
        }

        #region IFunctionCollectionBase Members

        public Type GetGuiForFunction(string functionCall)
        {
            // Throws if the id in the call is unknown, because GetFunctionById then returns null.
            return GetFunction(functionCall).GuiType;
        }

        private UserFunction GetFunction(string functionCall)
        {
            var parameterCall = Common.Xml.DTMFunctionCallSchema.DTMFunctionCallRoot.Parse(functionCall);
            return this.GetFunctionById(parameterCall.FDTFunctionCall.func_functionId);
        }

        /// <summary>
        /// Gets the functions which available for the given operation state.
        /// </summary>
        /// <param name="operationState">The current state of the device.</param>
        /// <returns>The functions of the DTM which are available in the given operation state.</returns>
        public string GetFunctions(string operationState)
        {
            var phase = Common.Xml.FDTOperationPhaseSchema.FDTOperationPhaseRoot.Parse(operationState).operationPhase.ToOperationPhases();
            // The id counter is a field, so numbering continues across calls instead of restarting
            // at 1.
            return new DTMFunctionsRoot {Functions = CreateFunctions(Owner, null, phase, ref id)}.ToString();
        }

        private int id = 1;

        #endregion

        #region IFunctionCollection Members


        /// <summary>
        /// Handles functions which are started.
        /// </summary>
        /// <param name="id">The id of the function which is started.</param>
        public void Started(int id)
        {
            Owner.SuspendNotifications();

            lock (SyncRoot)
            {
                CurrentlyExecutedFunctions.Add(id);
                // Functions that allow multiple invocations stay enabled while running, so
                // starting one needs no refresh. Throws if the id is unknown.
                if (!this.GetFunctionById(id).AllowMultipleInvokations)
                {
                    FireChanged();
                }
            }

            Owner.ResumeNotifications();
        }

        /// <summary>
        /// Invokes the specified function.
        /// </summary>
        /// <param name="invokeId">The id which has to be used for notification of the finish event.</param>
        /// <param name="functionCall">The requested function call.</param>
        /// <returns>success => true : false</returns>
        public bool Invoke(Guid invokeId, string functionCall)
        {
            var result = false;
            if (!Guid.Empty.Equals(invokeId) && !(string.IsNullOrEmpty(functionCall)))
            {
                var function = GetFunction(functionCall);
                var action = new InvokeFunctionAction(Owner, invokeId, function);
                result = Owner.StartAction(action);
                
            }
            // Runs on every path, including rejected input, to undo any suspension left open.
            Owner.ForceToResumeNotifications();
            return result;
        }

        /// <summary>
        /// Handles functions which are finished.
        /// </summary>
        /// <param name="id">The id of the function which is finished.</param>
        public void Finished(int id)
        {
            Owner.SuspendNotifications();

            lock (SyncRoot)
            {
                // Removes a single entry, so each start of a function that runs several times
                // needs its own finish.
                CurrentlyExecutedFunctions.Remove(id);
                if (!this.GetFunctionById(id).AllowMultipleInvokations)
                {
                    FireChanged();
                }
            }

            Owner.ResumeNotifications();
        }

        /// <summary>
        /// Called when a function is completely finished.
        /// </summary>
        /// <param name="action"></param>
        /// <param name="result">True if success, false otherwise.</param>
        public void Finished(InvokeFunctionAction action, bool result)
        {
            // The finish event is sent before the running list is updated.
            InvokedFunctionFinished.Notify(action, result);
            Finished(action.Function.Id);
        }

        #endregion

        private DtmStates LastState = DtmStates.None;

        private void owner_OnStateChanged(object sender, System.EventArgs e)
        {
            var currentState = Owner.CurrentState;
            // Offline states are ignored and also leave LastState unchanged, so the next online
            // state is compared with the last online one.
            if ((currentState & DtmStates.Online) == DtmStates.None)
            {
                return;
            }
            foreach (var current in this)
            {
                // A refresh is needed only if some function visible to the current user changes
                // availability between the previous state and the new one.
                if ((current.AvailableForUsers & Owner.UserLevel) != 0 && ((current.AvailableInStates & LastState) != (current.AvailableInStates & currentState)))
                {
                    FireChanged();
                    break;
                }
            }
            LastState = currentState;
        }

        #region Reset

        public void Reset()
        {
            // Clear and each Add fire a change, and a final one follows after the list is rebuilt.
            Clear();
            var owner = (object) Owner;
            var ownerType = owner.GetType();
            foreach (var method in ownerType.GetMethods(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
            {
                var functionAttribute = method.GetOptionalAttribute<FunctionAttribute>();
                // Methods marked DeveloperUseOnly are included only when Extensions.IsUseable is
                // set.
                if ((functionAttribute != null) &&
                    ((method.GetOptionalAttribute<DeveloperUseOnlyAttribute>() == null) || (HelperClasses.Extensions.IsUseable)))
                    {
                    // A function method must return bool and take no parameters; anything else
                    // stops the whole reset with a DtmException.
                    if (method.ReturnType != typeof (bool))
                        {
                        throw new Exceptions.DtmException("Method " + method.DeclaringType.FullName + "." + method.Name + " is not of return type 'bool'");
                    } 
                    if (method.GetParameters().Length > 0)
                        {
                        throw new Exceptions.DtmException("Method " + method.DeclaringType.FullName + "." + method.Name + " has parameters");
                    }
                    Add(new UserFunction(Owner, functionAttribute, method));
                    }
            }

            foreach (var functionReferenceAttribute in ownerType.GetAttributes<FunctionReferenceAttribute>())
            {
                if ((functionReferenceAttribute.UserInterface.GetOptionalAttribute<DeveloperUseOnlyAttribute>() == null) ||
                    (HelperClasses.Extensions.IsUseable))
                {
                    Add(new UserFunction(Owner, functionReferenceAttribute));
                }
            }
            FireChanged();
        }

        #endregion

        #region OpenGui
        
        public bool OpenGui(Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }
            // No dialog can open until ContainerChanged has created the notifier.
            if (OpenActiveXControl == null)
            {
                return false;
            }
            foreach (var current in this)
            {
                if (current.GuiType == type)
                {
                    // A running function that allows only one invocation is skipped, and the
                    // search moves on to the next function with the same GUI type.
                    if (CurrentlyExecutedFunctions.Contains(current.Id) && !current.AllowMultipleInvokations)
                    {
                        continue;
                    }
                    Common.Xml.FDTApplicationIdSchema.ApplicationId appId = null;
                    if (current.IsStandardFunction)
                    {
                        appId = new Common.Xml.FDTApplicationIdSchema.ApplicationId {applicationId = current.StandardFunction.ToApplicationId()};
                    }
                    var functionCall = new Common.Xml.DTMFunctionCallSchema.DTMFunctionCallRoot
                                       {
                                           FDTFunctionCall = new Common.Xml.DTMFunctionCallSchema.FDTFunctionCall
                                                             {
                                                                 appId_ApplicationId = appId,
                                                                 func_functionId = current.Id
                                                             }
                                       };
                    OpenActiveXControl.Notify(functionCall.ToString());
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region DtmCollectionBase Members

        /// <summary>
        /// Occurs when the monitored collection has been changed.
        /// </summary>
        protected override void FireChanged()
        {
            // The local handler fires first, then the owner's notifier.
            this.Fire(OnChanged);
            Changed.Notify();
        }

        #endregion
    }
}
