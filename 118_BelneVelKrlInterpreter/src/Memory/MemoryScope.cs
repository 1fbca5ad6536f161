/*
 * Holds the named variables and type descriptors of one level of a KRL program and links to a
 * parent scope for lookups. Allocation checks the name against the whole scope chain, applies the
 * hiding rules, creates the value through ValueFactory, registers a change listener and raises
 * MemoryAllocated. Value and type lookups fall back to Parent when a name is not found locally.
 * Changes from this scope's values and from the parent are re-raised on MemoryValueChanged, and
 * the underlying registrations are switched on only while that event has subscribers. Close
 * disposes the registrations and values, then raises Closed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using BelneVel.KrlInterpreter.Exceptions;
using BelneVel.KrlInterpreter.Memory.Notifications;
using BelneVel.KrlInterpreter.Memory.Values;
using BelneVel.Krl2.Contracts;
using Landalia.Logging;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.KrlInterpreter.Memory
{
    [DebuggerDisplay("{Description}")]
    public class MemoryScope : IInternalMemoryScope
    {
        /// <summary>
        /// Holds the registration on the parent plus one registration per value defined here. The
        /// event accessors enable or disable them all together, and Close disposes them.
        /// </summary>
        private readonly List<IMemoryValueChangeRegistration> changeRegistrations;
        private readonly Dictionary<string, ITypeDescriptor> types;
        private readonly Dictionary<string, IMemoryValue> values;
        /// <summary>
        /// Caches DetermineIsArray per value, including null results, so a value whose array-ness
        /// cannot be determined is not re-scanned on every lookup.
        /// </summary>
        private readonly Dictionary<IMemoryValue, bool?> isArrayCache;
        /// <summary>
        /// Set only while one of the explicit-interface Allocate overloads runs, and read by
        /// HidingVariableIsAllowed.
        /// </summary>
        private bool forceOverrideNextAllocation;

        private readonly object memoryValueChangedLock;
        private EventHandler<ScopeMemoryValueChangedEventArgs> memoryValueChanged;
        /// <summary>
        /// Mirrors whether memoryValueChanged has any handler. New registrations start enabled or
        /// disabled according to this flag.
        /// </summary>
        private bool anyoneInterestedInValueChanges;

        public MemoryScope(IMemoryManager memoryManager, IMemoryScope parent, string description)
            : this(memoryManager, parent, description, null)
        {

        }

        public MemoryScope(IMemoryManager memoryManager, IMemoryScope parent, string description, IKrlModel model)
            : this(memoryManager, parent, description, model, null, null)
        {
        }
        
        private readonly ILogger logger = LoggerFactory.GetLogger(typeof(MemoryScope));

        public MemoryScope(IMemoryManager memoryManager, IMemoryScope parent, string description, IKrlModel model, IKrlModule module, IKrlFunction function)
        {
            this.memoryValueChangedLock = new object();
            // Names are case-insensitive, so "Foo" and "FOO" are the same variable here and in
            // types.
            this.values = new Dictionary<string, IMemoryValue>(StringComparer.InvariantCultureIgnoreCase);
            this.isArrayCache = new Dictionary<IMemoryValue, bool?>();
            this.types = new Dictionary<string, ITypeDescriptor>(StringComparer.InvariantCultureIgnoreCase);
            this.changeRegistrations = new List<IMemoryValueChangeRegistration>();

            this.MemoryManager = memoryManager;
            this.Parent = parent;

            if (this.Parent != null)
            {
                // The parent registration starts disabled. It is enabled only once someone
                // subscribes to this scope's MemoryValueChanged.
                this.changeRegistrations.Add(this.Parent.RegisterForMemoryValueChanges(this.OnParentMemoryValueChanged, false));
            }

            this.Description = description;
            this.Model = model;
            this.Module = module;
            this.Function = function;
            this.IsClosed = false;
            // The factory is bound to this scope. The public setter allows it to be replaced
            // before allocations.
            this.ValueFactory = new DefaultMemoryValueFactory(this);
            this.Type = ScopeType.None;
        }

        public event EventHandler Closed;

        public event EventHandler<MemoryAllocatedEventArgs> MemoryAllocated;

        /// <summary>
        /// Each add or remove recomputes whether any handler remains and sets IsEnabled on every
        /// registration accordingly, so values and the parent stop forwarding changes when nobody
        /// listens. The lock keeps the delegate, the flag and the toggling consistent between
        /// concurrent subscribers.
        /// </summary>
        public event EventHandler<ScopeMemoryValueChangedEventArgs> MemoryValueChanged
        {
            add
            {
                lock (this.memoryValueChangedLock)
                {
                    this.memoryValueChanged += value;
                    this.anyoneInterestedInValueChanges = this.memoryValueChanged != null;

                    foreach (var changeRegistration in this.changeRegistrations)
                    {
                        changeRegistration.IsEnabled = anyoneInterestedInValueChanges;
                    }
                }
            }
            remove
            {
                lock (this.memoryValueChangedLock)
                {
                    this.memoryValueChanged -= value;
                    this.anyoneInterestedInValueChanges = this.memoryValueChanged != null;

                    foreach (var changeRegistration in this.changeRegistrations)
                    {
                        changeRegistration.IsEnabled = anyoneInterestedInValueChanges;
                    }
                }
            }
        }

        /// <summary>
        /// The flag lets the public Allocate bypass HidingVariableIsAllowed. The finally block
        /// resets it even when validation throws, so later allocations never inherit the override.
        /// </summary>
        IMemoryValue IInternalMemoryScope.Allocate(string name, IVariableDeclaration variableDeclaration, bool forceOverrideLocal)
        {
            try
            {
                this.forceOverrideNextAllocation = forceOverrideLocal;
                return this.Allocate(name, variableDeclaration);
            }
            finally
            {
                this.forceOverrideNextAllocation = false;
            }
        }
        
        IMemoryValue IInternalMemoryScope.Allocate(string name, IVariableDeclaration variableDeclaration, object value, bool isReadOnly, bool forceOverrideLocal)
        {
            try
            {
                this.forceOverrideNextAllocation = forceOverrideLocal;
                return this.Allocate(name, variableDeclaration, value, isReadOnly);
            }
            finally
            {
                this.forceOverrideNextAllocation = false;
            }
        }

        /// <summary>
        /// Looks only in this scope, not in the parent chain. It carries the current value over
        /// into a fresh value built from the same declaration, which is not read-only. The forced
        /// override lets the name hide a same-named variable in an ancestor that the hiding rules
        /// would otherwise reject.
        /// </summary>
        public IMemoryValue ReAllocate(string name)
        {
            IMemoryValue memoryValue;

            if (!this.values.TryGetValue(name, out memoryValue))
            {
                throw new MemoryException("A memory value with name '" + name + "' was not defined.");
            }

            var variableDeclaration = memoryValue.Declaration as IVariableDeclaration;
            if (variableDeclaration == null)
            {
                throw new InvalidOperationException(
                    $"Could not reallocate variable {name} with type {memoryValue.Declaration?.GetType()}.");
            }

            // The value is read before the old instance is removed and disposed, so it can be
            // passed into the new allocation.
            var value = memoryValue.GetValue(Requesters.System);
            this.values.Remove(name);
            memoryValue.Dispose();

            return ((IInternalMemoryScope)this).Allocate(name, variableDeclaration, value, false, true);
        }

        public string Description { get; }

        public bool IsClosed { get; private set; }

        public IMemoryManager MemoryManager { get; }

        public IKrlModel Model { get; }

        public IKrlModule Module { get; }
        public IKrlFunction Function { get; }

        public IMemoryScope Parent { get; }

        public IReadOnlyDictionary<string, IMemoryValue> Values => this.values;

        public IReadOnlyDictionary<string, ITypeDescriptor> Types => this.types;

        public ScopeType Type { get; set; }


        /// <summary>
        /// Stores the value under the name the factory gives it, not the name argument.
        /// Dictionary.Add throws ArgumentException if that key already exists. The registration is
        /// enabled only if MemoryValueChanged currently has subscribers.
        /// </summary>
        public IMemoryValue Allocate(string name, IVariableDeclaration variableDeclaration)
        {
            this.EnsureAllocationIsValid(name, variableDeclaration);

            var memoryValue = this.ValueFactory.CreateMemoryValue(name, variableDeclaration);

            this.values.Add(memoryValue.Name, memoryValue);

            this.changeRegistrations.Add(memoryValue.RegisterForChanges(this.OnMemoryValueChanged, this.anyoneInterestedInValueChanges));
            this.MemoryAllocated?.Invoke(this, new MemoryAllocatedEventArgs(memoryValue));

            return memoryValue;
        }

        public IMemoryValue Allocate(string name, IVariableDeclaration variableDeclaration, object value)
        {
            return Allocate(name, variableDeclaration, value, false);
        }

        /// <summary>
        /// Same sequence as the overload above, but the initial value and read-only flag go to the
        /// factory, and the value is keyed by the supplied name.
        /// </summary>
        public IMemoryValue Allocate(string name, IVariableDeclaration variableDeclaration, object value, bool isReadOnly)
        {
            this.EnsureAllocationIsValid(name, variableDeclaration);

            var memoryValue = this.ValueFactory.CreateMemoryValue(name, variableDeclaration, value,isReadOnly);

            this.changeRegistrations.Add(memoryValue.RegisterForChanges(this.OnMemoryValueChanged, this.anyoneInterestedInValueChanges));
            this.values.Add(name, memoryValue);
            this.MemoryAllocated?.Invoke(this, new MemoryAllocatedEventArgs(memoryValue));

            return memoryValue;
        }

        /// <summary>
        /// Checks only this scope for a duplicate name and skips the hiding rules, so a reference
        /// may shadow an ancestor variable of any scope type.
        /// </summary>
        public IMemoryValue DefineReference(string name, IVariableDeclaration variableDeclaration, IMemoryValue referencedMemoryValue)
        {
            if (this.values.ContainsKey(name))
            {
                throw new MemoryException("Double declaration of variable " + name + ".");
            }

            var memoryValue = new ReferencingMemoryValue(name, this, variableDeclaration, referencedMemoryValue);
            this.values.Add(memoryValue.Name, memoryValue);

            this.changeRegistrations.Add(memoryValue.RegisterForChanges(this.OnMemoryValueChanged, this.anyoneInterestedInValueChanges));
            this.MemoryAllocated?.Invoke(this, new MemoryAllocatedEventArgs(memoryValue));

            return memoryValue;
        }
        
        /// <summary>
        /// A signal tied to an IO array resolves that array through Get, which searches the parent
        /// chain and throws MemoryException if the array is not defined.
        /// </summary>
        public ISignalMemoryValue DefineSignal(IKrlSignalDeclaration signalDeclaration)
        {
            if(signalDeclaration == null)
                throw new ArgumentNullException(nameof(signalDeclaration));
            
            var name = signalDeclaration.Identifier.Name;
            if(this.values.ContainsKey(name))
                throw new MemoryException("Double declaration of variable/signal " + name + ".");
            
            var ioArrayName = signalDeclaration.GetArrayName();
            var newSignalValues = string.IsNullOrEmpty(ioArrayName) ?
                new SignalMemoryValue(this, signalDeclaration) :
                new SignalMemoryValue(this, signalDeclaration, this.Get(ioArrayName));
            
            this.values.Add(name, newSignalValues);
            
            this.changeRegistrations.Add(newSignalValues.RegisterForChanges(this.OnMemoryValueChanged, this.anyoneInterestedInValueChanges));
            this.MemoryAllocated?.Invoke(this, new MemoryAllocatedEventArgs(newSignalValues));
            
            return newSignalValues;
        }
        
        /// <summary>
        /// Enum types may not be redefined in the same scope; unlike structs, no hiding is allowed.
        /// Only this scope's types are checked, so a parent's type of the same name can still be
        /// shadowed.
        /// </summary>
        public ITypeDescriptor DefineType(IKrlEnumDeclaration enumDeclaration)
        {
            if (enumDeclaration == null)
                throw new ArgumentNullException(nameof(enumDeclaration));
            
            var descriptor = new EnumTypeDescriptor(this, enumDeclaration);
            
            if(this.types.ContainsKey(descriptor.TypeName))
                throw new DuplicateTypeDefinitionException(
                    "An other type with the name " + descriptor.TypeName + " was already defined in the current scope.");
            
            this.types.Add(descriptor.TypeName, descriptor);
            return descriptor;
        }
        
        /// <summary>
        /// Structs may replace an existing same-named type in this scope under the rules in
        /// AddStrucDeclarationToScope.
        /// </summary>
        public ITypeDescriptor DefineType(IKrlStrucDeclaration structDeclaration)
        {
            if (structDeclaration == null) throw new ArgumentNullException(nameof(structDeclaration));
            
            var descriptor = new StrucTypeDescriptor(this, structDeclaration);
            return this.AddStrucDeclarationToScope(descriptor);
        }

        public bool ContainsType(string name)
        {
            return TryGetType(name, out var _);
        }

        /// <summary>
        /// Searches upward recursively, so the nearest scope defining the name wins. &amp;&amp;
        /// binds tighter than ||, so the parent is consulted only when the local lookup fails.
        /// </summary>
        public bool TryGetType(string name, out ITypeDescriptor typeDescriptor)
        {
            if(name == null)
                throw new ArgumentNullException(nameof(name));
            
            return this.Types.TryGetValue(name, out typeDescriptor) || 
                   this.Parent != null && this.Parent.TryGetType(name, out typeDescriptor);
        }

        public ITypeDescriptor GetType(string name)
        {
            if (TryGetType(name, out var typeDescriptor))
            {
                return typeDescriptor;
            }

            throw new TypeNotFoundException(name);
        }

        public IMemoryValue Get(MemoryResolveIdentifier resolveIdentifier)
        {
            if (TryGet(resolveIdentifier, out var memoryValue))
            {
                return memoryValue;
            }

            throw new MemoryException("A memory value with name '" + resolveIdentifier.Name + "' was not defined.");
        }

        public bool Contains(MemoryResolveIdentifier resolveIdentifier)
        {
            return this.TryGet(resolveIdentifier, out var _);
        }

        /// <summary>
        /// A local entry counts only if it also fits the requested kind. If the name exists here
        /// but has the wrong kind, the search goes on in the parent, so an array request can skip a
        /// local scalar of the same name.
        /// </summary>
        public bool TryGet(MemoryResolveIdentifier resolveIdentifier, out IMemoryValue memoryValue)
        {
            // ReSharper disable once AssignNullToNotNullAttribute
            if (this.values.TryGetValue(resolveIdentifier.Name, out memoryValue) && this.MatchesResolveType(resolveIdentifier.ResolveType, memoryValue))
            {
                return true;
            }

            if (this.Parent != null && this.Parent.TryGet(resolveIdentifier, out memoryValue))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Undefined requests, and values whose array-ness is unknown, match anything. Array
        /// requires an array, and every other resolve type requires a non-array.
        /// </summary>
        private bool MatchesResolveType(MemoryResolveType resolveType, IMemoryValue memoryValue)
        {
            if (resolveType == MemoryResolveType.Undefined)
            {
                return true;
            }

            var memberIsArray = this.IsArray(memoryValue);

            if (memberIsArray == null)
            {
                return true;
            }

            if (resolveType == MemoryResolveType.Array)
            {
                return memberIsArray.Value;
            }

            return !memberIsArray.Value;
        }

        private bool? IsArray(IMemoryValue memoryValue)
        {
            if (this.isArrayCache.TryGetValue(memoryValue, out var isArray))
            {
                return isArray;
            }

            isArray = this.DetermineIsArray(memoryValue);
            this.isArrayCache[memoryValue] = isArray;

            return isArray;
        }

        /// <summary>
        /// A declaration can list several identifiers, so the one whose name equals the value's
        /// name decides the result. For identifiers A and B where only B is an array access, B
        /// yields true and A yields false. The result is null when there is no variable declaration
        /// or no identifier matches.
        /// </summary>
        private bool? DetermineIsArray(IMemoryValue value)
        {
            var declaration = value.Declaration as IVariableDeclaration;

            if (declaration == null)
            {
                return null;
            }

            for (var i = 0; i < declaration.IdentifierCount; ++i)
            {
                var identifier = declaration.GetIdentifier(i);

                if (identifier.Name.Equals(value.Name, StringComparison.InvariantCultureIgnoreCase))
                {
                    return identifier.IsArrayAccess;
                }
            }

            return null;
        }

        public IMemoryValueFactory ValueFactory { get; set; }

        /// <summary>
        /// Idempotent: a second call returns at once. It also disposes the parent registration,
        /// ending forwarding from the parent. Types remain defined after closing.
        /// </summary>
        public void Close()
        {
            if (this.IsClosed)
            {
                return;
            }

            this.IsClosed = true;

            foreach (var changeRegistration in this.changeRegistrations)
            {
                changeRegistration.Dispose();
            }

            foreach (var value in values.Values)
            {
                value.Dispose();
            }
            values.Clear();

            Closed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// A same-named struct in this scope may be replaced only when CanBeHiddenWith allows it.
        /// Replacement logs a warning naming both declarations; otherwise
        /// DuplicateTypeDefinitionException is thrown.
        /// </summary>
        private StrucTypeDescriptor AddStrucDeclarationToScope(StrucTypeDescriptor descriptor)
        {
            if(this.types.TryGetValue(descriptor.TypeName, out var typeDescriptor))
            {
                var existing = typeDescriptor.TypeDeclaration;
                var hiding = descriptor.TypeDeclaration;
                if (this.CanBeHiddenWith(typeDescriptor.TypeDeclaration, descriptor.TypeDeclaration))
                {
                    this.logger.Warn($"The struct declaration {existing.ToKrl()}[{existing.Module.Name} (line: {existing.Line})] is hidden by the declaration {hiding.ToKrl()}[{hiding.Module.Name}(line: {hiding.Line})]");
                    this.types[descriptor.TypeName] = descriptor;
                    return descriptor;
                }
                    
                throw new DuplicateTypeDefinitionException(
                    $"An type with name {descriptor.TypeName} was already defined [{existing?.Module?.Name} (line: {existing?.Line})]");
            }
            this.types.Add(descriptor.TypeName, descriptor);
            return descriptor;
        }

        /// <summary>
        /// Both declarations need a module, and only the existing one's module type matters. A
        /// declaration from a System module can be hidden by any other declaration that has a
        /// module.
        /// </summary>
        private bool CanBeHiddenWith(IKrlDeclaration existingDeclaration, IKrlDeclaration hidingDeclaration)
        {
            if (existingDeclaration?.Module == null || hidingDeclaration?.Module == null)
                return false;

            if (existingDeclaration.Module.ModuleType == ModuleType.System)
                return true;

            return false;
        }

        /// <summary>
        /// Looks the name up across the whole scope chain. A match in this scope always throws,
        /// even with the forced override. A match in an ancestor throws unless
        /// HidingVariableIsAllowed permits hiding it.
        /// </summary>
        private void EnsureAllocationIsValid(string name, IVariableDeclaration variableDeclaration)
        {
            // Points the message at the declaration's path when one exists, otherwise at the
            // owning scope's description.
            string GetHint(IMemoryValue memoryValue) =>
                memoryValue.Declaration == null ?
                    memoryValue.Scope.Description :
                    memoryValue.Declaration.GetPath();
                    
            if (this.TryGet(name, out var existingValue))
            {
                if (ReferenceEquals(existingValue.Scope, this))
                {
                    throw new DuplicateVariableDeclarationException("A declaration with name " + name +" already exists in the current scope "+this.Description+".");    
                }
                
                if (!HidingVariableIsAllowed(existingValue, variableDeclaration))
                {
                    throw new DuplicateVariableDeclarationException("A variable with name " + name + " was already declared in "+GetHint(existingValue)+".");
                }
            }
        }

        /// <summary>
        /// The checks run in a fixed order, and the first decisive one wins. A forced override
        /// allows hiding. A variable owned by an Operate scope can never be hidden. A Module
        /// variable cannot be hidden from a ModuleFunction scope. A non-global declaration may
        /// hide, and a global one only from a SubFunction scope. For example, a local declaration
        /// in a ModuleFunction scope that hides a Module variable is rejected at the Module check,
        /// before the Global test is reached.
        /// </summary>
        private bool HidingVariableIsAllowed(IMemoryValue hiddenMemoryValue, IVariableDeclaration variableDeclaration)
        {
            if (this.forceOverrideNextAllocation)
            {
                return true;
            }
            
            var scopeType = hiddenMemoryValue.Scope.Type;
            switch (scopeType)
            {   
                case ScopeType.Operate: 
                    return false;        
            }
            
            if (scopeType == ScopeType.Module && this.Type == ScopeType.ModuleFunction)
                return false;

            if (!variableDeclaration.Global)
            {
                return true;
            }

            if (this.Type == ScopeType.SubFunction)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Re-raises a value change with this scope as the sender.
        /// </summary>
        private void OnMemoryValueChanged(IMemoryValue memoryValue)
        {
            this.memoryValueChanged?.Invoke(this, new ScopeMemoryValueChangedEventArgs(memoryValue));
        }

        /// <summary>
        /// Passes the parent's event args on unchanged but with this scope as the sender, so a
        /// subscriber on a child also sees changes from every ancestor that forwards.
        /// </summary>
        private void OnParentMemoryValueChanged(IMemoryScope memoryScope, ScopeMemoryValueChangedEventArgs args)
        {
            this.memoryValueChanged?.Invoke(this, args);
        }
    }
}
