/*
 * Acts as a memory-value factory extension that recognizes program-info system variables by name
 * and returns the read-only values defined alongside it, all bound to one ProgramInfoUpdater. Most
 * names map to a single instance that is created lazily and reused on later requests, even when a
 * different scope or declaration is passed. "$PRO_IP1" and "$PRO_IPS0" to "$PRO_IPS7" instead
 * create a new instance each time and keep it in a list. The three On...Changed methods take a
 * reported interpreter type and fire Changed on the values that may depend on it.
 */
using BelneVel.Krl2.Contracts;
using BelneVel.KrlController.Core;
using BelneVel.KrlInterpreter;
using BelneVel.KrlInterpreter.Memory;
using System;
using System.Collections.Generic;
using System.Linq;
using InterpreterType = BelneVel.KrlController.Core.InterpreterType;

namespace BelneVel.KrlController.Extensions.ProgramInfo.Memory
{
    internal class ProgramInfoMemoryValues : IMemoryValueFactoryExtension
    {
        #region Fields

        /// <summary>
        /// Holds every ProIpMemoryValue created here. Nothing in this class removes entries, and
        /// OnCallStackChanged filters the list by interpreter type.
        /// </summary>
        private readonly List<ProIpMemoryValue> proIpMemoryValues;

        private CallDependentProIpMemoryValue mainProIpMemoryValue;
        private ProgInfoMemoryValue progInfoMemoryValue;
        private ProIpExtMemoryValue proIpExtMemoryValue;
        private ProState0MemoryValue proState0MemoryValue;
        private ProState1MemoryValue proState1MemoryValue;
        private ProStateMemoryValue proStateMemoryValue;
        private ProNameMemoryValue proNameMemoryValue;
        private ProNameInterpreterMemoryValue proName0MemoryValue;
        private ProNameInterpreterMemoryValue proName1MemoryValue;
        private ProModeMemoryValue proModeMemoryValue;
        private ProModeInterpreterMemoryValue proMode0MemoryValue;
        private ProModeInterpreterMemoryValue proMode1MemoryValue;

        #endregion Fields

        #region Constructors

        public ProgramInfoMemoryValues(ProgramInfoUpdater owner)
        {
            this.Owner = owner;
            this.proIpMemoryValues = new List<ProIpMemoryValue>();
        }

        #endregion Constructors

        #region Properties

        public ProgramInfoUpdater Owner { get; }

        #endregion Properties

        #region Methods

        public IMemoryValue CreateMemoryValue(IMemoryScope memoryScope, string name, IVariableDeclaration variableDeclaration, object value)
        {
            // A null name is not one of these variables, so the factory returns null instead of
            // throwing.
            if (name == null)
            {
                return null;
            }

            // Matching is case-insensitive through invariant upper-casing, so "$pro_state" matches
            // "$PRO_STATE".
            switch (name.ToUpperInvariant())
            {
                case "$PRO_IP_EXT":
                    // The instance is created only on the first request and keeps the scope,
                    // declaration and array passed at that time. The value must be an IArray, or
                    // the cast throws.
                    if (this.proIpExtMemoryValue == null)
                    {
                        this.proIpExtMemoryValue = new ProIpExtMemoryValue(memoryScope, variableDeclaration, name, (IArray)value, this.Owner);
                    }

                    return this.proIpExtMemoryValue;

                case "$PROG_INFO":
                    if (this.progInfoMemoryValue == null)
                    {
                        // The constructor rewrites slots 0 to 8 of the passed array in place, so
                        // that array becomes the live program-info array.
                        this.progInfoMemoryValue = new ProgInfoMemoryValue(memoryScope, variableDeclaration, name, (IArray)value, this.Owner);
                    }

                    return this.progInfoMemoryValue;

                case "$PRO_STATE0":
                    if (this.proState0MemoryValue == null)
                    {
                        this.proState0MemoryValue = new ProState0MemoryValue(memoryScope, variableDeclaration, name, this.Owner);
                    }

                    return this.proState0MemoryValue;

                case "$PRO_STATE1":
                    if (this.proState1MemoryValue == null)
                    {
                        this.proState1MemoryValue = new ProState1MemoryValue(memoryScope, variableDeclaration, name, this.Owner);
                    }

                    return this.proState1MemoryValue;

                case "$PRO_STATE":
                    if (this.proStateMemoryValue == null)
                    {
                        this.proStateMemoryValue = new ProStateMemoryValue(memoryScope, variableDeclaration, name, this.Owner);
                    }

                    return this.proStateMemoryValue;

                case "$PRO_NAME":
                    if (this.proNameMemoryValue == null)
                    {
                        this.proNameMemoryValue = new ProNameMemoryValue(memoryScope, variableDeclaration, name, (IArray)value, this.Owner);
                    }

                    return this.proNameMemoryValue;

                case "$PRO_NAME0":
                    if (this.proName0MemoryValue == null)
                    {
                        // The name ending in 0 is bound to the submit interpreter and the one
                        // ending in 1 to the main interpreter. The mode names below follow the
                        // same mapping.
                        this.proName0MemoryValue = new ProNameInterpreterMemoryValue(memoryScope, variableDeclaration, name, (IArray)value, this.Owner, InterpreterType.SubmitInterpreter);
                    }

                    return this.proName0MemoryValue;

                case "$PRO_NAME1":
                    if (this.proName1MemoryValue == null)
                    {
                        this.proName1MemoryValue = new ProNameInterpreterMemoryValue(memoryScope, variableDeclaration, name, (IArray)value, this.Owner, InterpreterType.MainInterpreter);
                    }

                    return this.proName1MemoryValue;

                case "$PRO_MODE":
                    if (this.proModeMemoryValue == null)
                    {
                        this.proModeMemoryValue = new ProModeMemoryValue(memoryScope, variableDeclaration, name, this.Owner);
                    }

                    return this.proModeMemoryValue;

                case "$PRO_MODE0":
                    if (this.proMode0MemoryValue == null)
                    {
                        this.proMode0MemoryValue = new ProModeInterpreterMemoryValue(memoryScope, variableDeclaration, name, this.Owner, InterpreterType.SubmitInterpreter);
                    }

                    return this.proMode0MemoryValue;

                case "$PRO_MODE1":
                    if (this.proMode1MemoryValue == null)
                    {
                        this.proMode1MemoryValue = new ProModeInterpreterMemoryValue(memoryScope, variableDeclaration, name, this.Owner, InterpreterType.MainInterpreter);
                    }

                    return this.proMode1MemoryValue;

                case "$PRO_IP":
                    if (this.mainProIpMemoryValue == null)
                    {
                        // The unsuffixed name is held in one shared instance, which
                        // OnCallStackChanged notifies for every interpreter type.
                        this.mainProIpMemoryValue = new CallDependentProIpMemoryValue(memoryScope, variableDeclaration, name, (IStructure)value, this.Owner);
                    }

                    return this.mainProIpMemoryValue;

                case "$PRO_IP1":
                    // Each request builds a new ProIpMemoryValue and adds it to the list, so
                    // repeated requests for the same name give separate instances that are all
                    // notified. The enum here is the interpreter library's own type and is
                    // converted inside the helper.
                    return this.CreatePropIpMemoryValue(memoryScope, variableDeclaration, name, (IStructure)value, KrlInterpreter.InterpreterType.MainInterpreter);

                case "$PRO_IPS0":
                    // "$PRO_IPS0" maps to the submit interpreter, and "$PRO_IPS1" to "$PRO_IPS7"
                    // map to extended submit interpreters 1 to 7.
                    return this.CreatePropIpMemoryValue(memoryScope, variableDeclaration, name, (IStructure)value, KrlInterpreter.InterpreterType.SubmitInterpreter);

                case "$PRO_IPS1":
                    return this.CreatePropIpMemoryValue(memoryScope, variableDeclaration, name, (IStructure)value, KrlInterpreter.InterpreterType.ExtendedSubmitInterpreter1);

                case "$PRO_IPS2":
                    return this.CreatePropIpMemoryValue(memoryScope, variableDeclaration, name, (IStructure)value, KrlInterpreter.InterpreterType.ExtendedSubmitInterpreter2);

                case "$PRO_IPS3":
                    return this.CreatePropIpMemoryValue(memoryScope, variableDeclaration, name, (IStructure)value, KrlInterpreter.InterpreterType.ExtendedSubmitInterpreter3);

                case "$PRO_IPS4":
                    return this.CreatePropIpMemoryValue(memoryScope, variableDeclaration, name, (IStructure)value, KrlInterpreter.InterpreterType.ExtendedSubmitInterpreter4);

                case "$PRO_IPS5":
                    return this.CreatePropIpMemoryValue(memoryScope, variableDeclaration, name, (IStructure)value, KrlInterpreter.InterpreterType.ExtendedSubmitInterpreter5);

                case "$PRO_IPS6":
                    return this.CreatePropIpMemoryValue(memoryScope, variableDeclaration, name, (IStructure)value, KrlInterpreter.InterpreterType.ExtendedSubmitInterpreter6);

                case "$PRO_IPS7":
                    return this.CreatePropIpMemoryValue(memoryScope, variableDeclaration, name, (IStructure)value, KrlInterpreter.InterpreterType.ExtendedSubmitInterpreter7);

                default:
                    // Any unrecognized name yields null, as a null name does.
                    return null;
            }
        }

        /// <summary>
        /// Fires Changed on the three shared values for any interpreter type. The per-interpreter
        /// structures are notified only when their converted InterpreterType equals the reported
        /// one.
        /// </summary>
        public void OnCallStackChanged(InterpreterType interpreterType)
        {
            this.progInfoMemoryValue?.RaiseChanged();
            this.mainProIpMemoryValue?.RaiseChanged();
            this.proIpExtMemoryValue?.RaiseChanged();

            foreach (var iv in this.proIpMemoryValues.Where(p => p.InterpreterType == interpreterType))
            {
                iv.RaiseChanged();
            }
        }

        /// <summary>
        /// Values that resolve per requester or span interpreters are notified on every state
        /// change, and the fixed-interpreter values are split by type. A main-interpreter change
        /// reaches the state, name and mode values ending in 1. Any other type, including every
        /// extended submit interpreter, reaches the ones ending in 0.
        /// </summary>
        public void OnStateChanged(InterpreterType interpreterType)
        {
            this.progInfoMemoryValue?.RaiseChanged();
            this.proStateMemoryValue?.RaiseChanged();
            this.proNameMemoryValue?.RaiseChanged();
            this.proModeMemoryValue?.RaiseChanged();

            if (interpreterType == InterpreterType.MainInterpreter)
            {
                this.proState1MemoryValue?.RaiseChanged();
                this.proName1MemoryValue?.RaiseChanged();
                this.proMode1MemoryValue?.RaiseChanged();
            }
            else
            {
                this.proState0MemoryValue?.RaiseChanged();
                this.proName0MemoryValue?.RaiseChanged();
                this.proMode0MemoryValue?.RaiseChanged();
            }
        }

        /// <summary>
        /// Only the program-info array is notified, whatever the interpreter type.
        /// </summary>
        public void OnStepModeChanged(InterpreterType interpreterType)
        {
            this.progInfoMemoryValue?.RaiseChanged();
        }

        /// <summary>
        /// Converts the interpreter library's enum to the controller's InterpreterType, because
        /// ProIpMemoryValue stores that type and OnCallStackChanged compares against it.
        /// </summary>
        private IMemoryValue CreatePropIpMemoryValue(IMemoryScope memoryScope, IVariableDeclaration variableDeclaration, string name, object value, KrlInterpreter.InterpreterType interpreterType)
        {
            var propIpMemoryValue = new ProIpMemoryValue(memoryScope, variableDeclaration, name, (IStructure)value, interpreterType.ToKrlControllerInterpreterType(), this.Owner);
            // Each instance is kept so that call-stack notifications can reach it.
            this.proIpMemoryValues.Add(propIpMemoryValue);
            return propIpMemoryValue;
        }

        #endregion Methods
    }
}
