/*
 * Exposes a read-only array with one computed structure per interpreter, built once in the
 * constructor by replacing slots of the original array in place. Slot 0 is the main interpreter,
 * slot 1 the submit interpreter, and slots 2 to 8 are extended submit interpreters 1 to 7. All
 * slots share the template taken from the original element 0. Component reads go to the owner's
 * GetProgInfoComponentValue, and a local default applies only when it returns null. GetValue
 * returns the same array every time.
 */
using BelneVel.Krl2.Contracts;
using BelneVel.KrlController.Core;
using BelneVel.KrlInterpreter;
using BelneVel.KrlInterpreter.Memory;
using System;
using InterpreterType = BelneVel.KrlController.Core.InterpreterType;

namespace BelneVel.KrlController.Extensions.ProgramInfo.Memory
{
    internal class ProgInfoMemoryValue : ProgramInfoMemoryValueBase
    {
        #region Fields

        private readonly ProgramInfoUpdater owner;
        private readonly IArray value;

        #endregion Fields

        #region Constructors

        public ProgInfoMemoryValue(
            IMemoryScope scope,
            IVariableDeclaration variableDeclaration,
            string name,
            IArray originalValue,
            ProgramInfoUpdater owner)
            : base(scope, variableDeclaration, name)
        {
            this.owner = owner;
            this.value = originalValue;

            var array = originalValue.GetClrArray();
            // Element 0 must be an IStructurePointer. Its template is read before slot 0 is
            // overwritten, so this order matters.
            var structure = ((IStructurePointer)array.GetValue(0)).OriginalStructure;
            // The array needs at least nine elements because indexes 0 to 8 are written; a shorter
            // array makes Array.SetValue throw.
            array.SetValue(new CalculatedStructure(structure, (cn, defaultValue) => this.GetComponentValue(InterpreterType.MainInterpreter, cn, defaultValue)), 0);
            array.SetValue(new CalculatedStructure(structure, (cn, defaultValue) => this.GetComponentValue(InterpreterType.SubmitInterpreter, cn, defaultValue)), 1);
            array.SetValue(new CalculatedStructure(structure, (cn, defaultValue) => this.GetComponentValue(InterpreterType.ExtendedSubmitInterpreter1, cn, defaultValue)), 2);
            array.SetValue(new CalculatedStructure(structure, (cn, defaultValue) => this.GetComponentValue(InterpreterType.ExtendedSubmitInterpreter2, cn, defaultValue)), 3);
            array.SetValue(new CalculatedStructure(structure, (cn, defaultValue) => this.GetComponentValue(InterpreterType.ExtendedSubmitInterpreter3, cn, defaultValue)), 4);
            array.SetValue(new CalculatedStructure(structure, (cn, defaultValue) => this.GetComponentValue(InterpreterType.ExtendedSubmitInterpreter4, cn, defaultValue)), 5);
            array.SetValue(new CalculatedStructure(structure, (cn, defaultValue) => this.GetComponentValue(InterpreterType.ExtendedSubmitInterpreter5, cn, defaultValue)), 6);
            array.SetValue(new CalculatedStructure(structure, (cn, defaultValue) => this.GetComponentValue(InterpreterType.ExtendedSubmitInterpreter6, cn, defaultValue)), 7);
            array.SetValue(new CalculatedStructure(structure, (cn, defaultValue) => this.GetComponentValue(InterpreterType.ExtendedSubmitInterpreter7, cn, defaultValue)), 8);
        }

        #endregion Constructors

        #region Methods

        public override object GetValue(IRequester requester)
        {
            return this.value;
        }

        public void RaiseChanged()
        {
            this.OnChanged();
        }

        protected override void OnDispose()
        {
        }

        private object GetComponentValue(InterpreterType interpreterType, string componentName, object defaultValue)
        {
            var value = this.owner.GetProgInfoComponentValue(interpreterType, componentName, defaultValue);
            if (value != null)
            {
                return value;
            }

            // A null from the owner means no value is known, so a default is chosen by component
            // name.
            return this.GetDefaultComponentValue(componentName, defaultValue);
        }

        private object GetDefaultComponentValue(string componentName, object defaultValue)
        {
            // For example, a null "P_MODE" reads as ProgramInfoEnumValues.StepModeGo, while any
            // other component falls back to the defaultValue passed in by the structure.
            switch (componentName)
            {
                case "P_MODE":
                    return ProgramInfoEnumValues.StepModeGo;

                default:
                    return defaultValue;
            }
        }

        #endregion Methods
    }
}
