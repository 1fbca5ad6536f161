/*
 * Builds the property grid entries for routines of a kinematic cell. CanHandle accepts a routine
 * only when its program's executor node component passes IsKssKinematic. GetProperties returns a
 * PropertyBox whose list comes lazily from GetRoutineProperties, which yields name, global flag,
 * return type and a variables entry with its own editor.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using LanviTix.Properties;
using BelneVel.Krl2.DataModel;
using LanviTix.ProgrammingCore;
using LanviTix.Programming.PropertyEditor.Editors;
using LanviTix.ProgrammingCore.Conversion;
using LanviTix.Programming.Properties;
using TelveVo.Create3D;

namespace LanviTix.Programming.PropertyEditor.Resolvers
{
    [Export(typeof(IPropertyResolver))]
    public class RoutinePropertyResolver : IPropertyResolver
    {
        public int Priority => 10;

        public bool CanHandle(object selectedObject)
        {
            if (selectedObject is IRoutine routine)
            {
                // Comparing to true turns the null from any missing link in the chain into false.
                return routine.Program?.Executor?.Node?.Component?.IsKssKinematic() == true;
            }

            return false;
        }

        public IPropertyBox GetProperties(object selectedObject)
        {
            // The lambda defers building the descriptors until the box asks for them.
            return new PropertyBox(() => GetRoutineProperties((IRoutine)selectedObject));
        }

        public IEnumerable<IPropertyDescriptor> GetRoutineProperties(IRoutine selectedObject)
        {
            var routine = selectedObject;

            var name = routine.GetProperty("Name");
            if (name != null)
                yield return PropertySetup.For(name).WithDisplayName(Resources.Name);

            // The main routine gets no IsGlobal entry. When Program is null, the comparison is
            // null != routine, which is true, so the entry is shown.
            if (routine.Program?.MainRoutine != routine)
                yield return PropertySetup.For(
                    "IsGlobal",
                    () => routine.GetIsGlobal(),
                    (v) => routine.SetIsGlobal(v)).WithDisplayName(Resources.IsGlobal);

            // Name and ReturnType appear only when the routine exposes such a property, while the
            // FunctionVariables entry is always yielded.
            var returnType = routine.GetProperty("ReturnType");
            if (returnType != null)
                yield return PropertySetup.For(returnType).WithDisplayName(Resources.ReturnType);

            // property descriptor to override group editor for FunctionVariables
            yield return PropertySetup.For<IRoutine>("FunctionVariables", routine)
                .WithDisplayName(Resources.FunctionVariables)
                .WithCategory(Resources.FunctionVariables)
                .SetEditorType(typeof(FunctionVariablesItemEditor));
        }
    }
}
