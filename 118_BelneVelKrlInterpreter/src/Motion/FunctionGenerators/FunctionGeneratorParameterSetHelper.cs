/*
 * Turns technology variables into parameter sets for the motion driver and computes which
 * parameters differ between two sets. Structures are flattened recursively into dotted,
 * case-insensitive keys; nested structures that are null are read from their type's prototype.
 * TechAngle and TechSys get their own fixed layouts with group number -1. GetChangedParameters
 * checks that both sets have the same shape before it compares them.
 */
using System;
using System.Collections.Generic;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.MotionExecution.FunctionGenerator;

namespace BelneVel.KrlInterpreter.Motion.FunctionGenerators {
  internal static class FunctionGeneratorParameterSetHelper {
    /// <summary>
    /// Keyed by type name only, so the prototype fetched from the first scope asking for a name is
    /// reused for every later call.
    /// </summary>
    private static readonly Dictionary<string, IStructure> DefaultStructureCache = new Dictionary<string, IStructure>();

    public static IFunctionGeneratorParameterSet Create(IStructure structure, int groupNumber, FunctionGeneratorParameterSetType parameterSetType) {
      var parameters = GetFlatList(structure);
      return new FunctionGeneratorParameterSet(parameterSetType, groupNumber, parameters);
    }

    public static IFunctionGeneratorParameterSet CreateTechAngle(IStructure structure) {
      var parameters = new Dictionary<string, object>(StringComparer.InvariantCultureIgnoreCase) {
        { "TECHANGLE.A", structure.GetValue<double>("A", () => 0.0) },
        { "TECHANGLE.B", structure.GetValue<double>("B", () => 0.0) },
        { "TECHANGLE.C", structure.GetValue<double>("C", () => 0.0) }
      };

      return new FunctionGeneratorParameterSet(FunctionGeneratorParameterSetType.ClassicalTechAngle, -1, parameters);
    }

    public static IFunctionGeneratorParameterSet CreateTechSys(string value) {
      var parameters = new Dictionary<string, object>(StringComparer.InvariantCultureIgnoreCase) {
        { "TECHSYS", "#" + value }
      };

      return new FunctionGeneratorParameterSet(FunctionGeneratorParameterSetType.ClassicalTechSys, -1, parameters);
    }

    public static IFunctionGeneratorParameterSet GetChangedParameters(IFunctionGeneratorParameterSet original,
      IFunctionGeneratorParameterSet current) {
      if (original == null) {
        throw new ArgumentNullException(nameof(original));
      }

      if (current == null) {
        throw new ArgumentNullException(nameof(current));
      }

      if (original.Parameters == null) {
        throw new ArgumentException("No parameters specified for original.");
      }

      if (current.Parameters == null) {
        throw new ArgumentException("No parameters specified for current.");
      }

      // Sets that differ in size, group number or type throw instead of being compared, because
      // key-by-key comparison only makes sense for two versions of the same set.
      if (original.Parameters.Count != current.Parameters.Count) {
        throw new InvalidOperationException("Parameters count mismatch.");
      }

      if (original.GroupNumber != current.GroupNumber) {
        throw new InvalidOperationException("Group number mismatch.");
      }

      if (original.Type != current.Type) {
        throw new InvalidOperationException("Type mismatch.");
      }

      var changedParameters = new Dictionary<string, object>(130, StringComparer.InvariantCultureIgnoreCase);
      // Values are compared with object Equals, so boxed numbers compare by value; for example
      // original {A:1, B:2} and current {A:1, B:3} give {B:3}, and an empty result means nothing
      // changed.
      foreach (var parameter in current.Parameters) {
        if (!Equals(parameter.Value, original.Parameters[parameter.Key])) {
          changedParameters.Add(parameter.Key, parameter.Value);
        }
      }

      return new FunctionGeneratorParameterSet(current.Type, current.GroupNumber, changedParameters);
    }

    private static Dictionary<string, object> GetFlatList(IStructure structure) {
      var parameters = new Dictionary<string, object>(130, StringComparer.InvariantCultureIgnoreCase);
      foreach (var value in GetFlatListValues(null, structure)) {
        parameters.Add(value.Key, value.Value);
      }

      return parameters;
    }

    private static IEnumerable<KeyValuePair<string, object>> GetFlatListValues(string parent, IStructure structure) {
      foreach (var component in structure) {
        var currentFullName = Combine(parent, component.Key);
        var dataType = structure.GetComponentType(component.Key);
        // Plain components are emitted under their full path, while struct components are expanded
        // recursively; a struct "BASE" with component "X" yields the key "BASE.X".
        if (!dataType.IsStruc()) {
          yield return new KeyValuePair<string, object>(currentFullName, component.Value);
        } else {
          // A null nested structure is replaced by its type's prototype, so the flattened set
          // keeps the same keys whether or not the component was assigned.
          var current = (IStructure)component.Value ??
                        GetDefaultStructure(dataType, structure.TypeInfo.MemoryScope);
          foreach (var value in GetFlatListValues(currentFullName, current)) {
            yield return new KeyValuePair<string, object>(value.Key, value.Value);
          }
        }
      }
    }

    private static IStructure GetDefaultStructure(Krl2.Contracts.IKrlDataType dataType, IMemoryScope scope) {
      var name = dataType.GetName();

      if (DefaultStructureCache.TryGetValue(name, out var cached)) {
        return cached;
      }

      var prototype = (IStructure)scope.GetType(name).GetProtoType();
      DefaultStructureCache.Add(name, prototype);
      return prototype;
    }

    private static string Combine(string parent, string name) {
      // A null or empty parent gives the bare name, so top-level components have no leading dot.
      return !string.IsNullOrEmpty(parent) ? parent + "." + name : name;
    }
  }
}
