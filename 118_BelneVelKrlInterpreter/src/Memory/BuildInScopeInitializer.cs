/*
 * Fills the global scope with load data at startup. First $LOAD_A3 and $LOAD take their mass,
 * centre of gravity and inertia from the matching $DEF_ variables, and then a set of @LOAD_
 * variables is allocated from a LOAD prototype. The order matters, because @LOAD_A3_DEF is cloned
 * from $LOAD_A3 after it has been filled.
 */
using System;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;
using BelneVel.KrlInterpreter.Processing;
using BelneVel.KrlInterpreter.Processing.Evaluators;

namespace BelneVel.KrlInterpreter.Memory
{
    internal class BuildInScopeInitializer : IMemoryScopeInitializer
    {
        public void InitializeGlobalScope(MemoryScope globalScope)
        {
            SetDefaultLoads(globalScope);
        }

        private static IStructure CreateDefaultLoad(ITypeDescriptor typeDescriptor)
        {
            // All six CM components are set to zero on top of the type's default value, giving the
            // prototype that every virtual load is cloned from.
            var load = (IStructure) typeDescriptor.GetDefaultValue();
            load.SetValue("CM.X", 0d);
            load.SetValue("CM.Y", 0d);
            load.SetValue("CM.Z", 0d);
            load.SetValue("CM.A", 0d);
            load.SetValue("CM.B", 0d);
            load.SetValue("CM.C", 0d);
            return load;
        }

        private void SetDefaultLoads(MemoryScope globalScope)
        {
            if (globalScope.TryGet("$LOAD_A3", out var loadA3))
            {
                SetDefaultLoad(loadA3, globalScope, "$DEF_LA3_M", "$DEF_LA3_CM", "$DEF_LA3_J");
            }
            if (globalScope.TryGet("$LOAD", out var load))
            {
                SetDefaultLoad(load, globalScope, "$DEF_L_M", "$DEF_L_CM", "$DEF_L_J");
            }

            AddVirtualLoads(globalScope);
        }

        private void AddVirtualLoads(MemoryScope globalScope)
        {
            // If the scope has no LOAD type, no virtual loads are allocated.
            if (!globalScope.TryGetType("LOAD", out var loadTypeDescriptor))
            {
                return;
            }

            IStructure loadPrototype = CreateDefaultLoad(loadTypeDescriptor);
            // Allocates 21 variables in all: @LOAD_A4 to A6, @LOAD_E1 to E6, and the _DEF forms of
            // A1 to A6 and E1 to E6. Each comes from its own Clone call.
            for (int i = 4; i <= 6; i++)
            {
                globalScope.Allocate($"@LOAD_A{i}", null, loadPrototype.Clone());
            }

            for (int i = 1; i <= 6; i++)
            {
                globalScope.Allocate($"@LOAD_E{i}", null, loadPrototype.Clone());
            }

            for (int i = 1; i <= 6; i++)
            {
                // @LOAD_A3_DEF is cloned from the already initialised $LOAD_A3 when that exists,
                // and every other _DEF entry uses the prototype.
                if (i == 3 && globalScope.TryGetValue("$LOAD_A3", Requesters.System, out IStructure loadA3))
                {
                    globalScope.Allocate($"@LOAD_A{i}_DEF", null, loadA3.Clone());
                }
                else
                {
                    globalScope.Allocate($"@LOAD_A{i}_DEF", null, loadPrototype.Clone());
                }
            }

            for (int i = 1; i <= 6; i++)
            {
                globalScope.Allocate($"@LOAD_E{i}_DEF", null, loadPrototype.Clone());
            }
        }

        private void SetDefaultLoad(IMemoryValue memoryValue, MemoryScope globalScope, string massVariable, string centerOfGravityVariable, string inertiaVariable)
        {
            var load = memoryValue.GetValue<IStructure>(Requesters.System);

            // Each of M, CM and J is replaced only when its source variable can be read as the
            // expected type. Otherwise the load keeps its current value.
            if (globalScope.TryGetValue(massVariable, Requesters.System, out double mass))
            {
                load.SetValue("M", mass);
            }

            if (globalScope.TryGetValue(centerOfGravityVariable, Requesters.System, out IStructure centerOfGravity))
            {
                load.SetValue("CM", centerOfGravity);
            }

            if (globalScope.TryGetValue(inertiaVariable, Requesters.System, out IStructure inertia))
            {
                load.SetValue("J", inertia);
            }
        }
    }
}
