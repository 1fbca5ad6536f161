/*
 * Extension methods that build KRL structure values from aggregate literals, convert one structure
 * type into another by matching component names, classify a structure as a Cartesian or a joint
 * position, and inspect the supplement attached to a frame. The two CreateType paths take the
 * prototype of the aggregate's declared struct type, or a bare Structure when no type is declared.
 * They then set one component per literal entry, recursing into nested aggregates. They differ
 * only in how string and char literals become values: the memory-scope path always builds an array
 * from the text, while the memory-access path sizes it from the component's declared array type.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;
using BelneVel.KrlInterpreter.Memory;

namespace BelneVel.KrlInterpreter.MotionExecution
{
    public static class StructureExtensions
    {
        /// <summary>
        /// Casts the object built by the non-generic overload, so a declared struct type whose
        /// prototype is not a T throws InvalidCastException. The new() constraint is not used by
        /// the body.
        /// </summary>
        public static T CreateType<T>(this IKrlAggregate aggregate, IMemoryScope memoryScope)
            where T : IStructure, new() =>
            (T)aggregate.CreateType(memoryScope);

        public static object CreateType(this IKrlAggregate aggregate, IMemoryScope memoryScope)
        { 
            // A null declaration means an untyped literal, so components are added to a plain
            // Structure as they are assigned. Otherwise the named type is looked up in memoryScope
            // and its prototype is frozen before filling.
            var structureDeclaration = aggregate.GetStrucDeclaration();

            IStructure result;
            
            if (structureDeclaration == null) {
                result = new Structure();
            }
            else {
                result = (IStructure)memoryScope.GetType(structureDeclaration.Name).GetProtoType();
                result.Freeze();
            }

            foreach (var component in aggregate.Components)
            {
                // A nested literal recurses with the same memoryScope, so an inner aggregate is
                // fully built before being stored as this component's value.
                if (component.Constant is ConstantAggregate) 
                {
                    var compVal = (ConstantAggregate)component.Constant;
                    result[component.Name] = compVal.Value.CreateType(memoryScope);
                }
                else if (component.Constant is ConstantEnum) 
                {
                    var compVal = (ConstantEnum)component.Constant;
                    result[component.Name] = new EnumValue(compVal.Value);
                }
                else if (component.Constant is ConstantString) 
                {
                    var compVal = (ConstantString)component.Constant;
                    // The string becomes a KrlArray through FromString, without consulting the
                    // component's declared type or size.
                    result[component.Name] = KrlArray.FromString(compVal.Value);
                }
                else if (component.Constant is ConstantChar) 
                {
                    var compVal = (ConstantChar)component.Constant;
                    // A char literal becomes a one-character array when the component is declared
                    // as a char array, and stays a bare char otherwise.
                    result[component.Name] = 
                        component.GetDataType().IsCharArray() ? 
                        KrlArray.FromString(compVal.Value.ToString()) :
                        compVal.Value;
                }   
                else {
                    // Any other constant kind is stored as whatever GetValue returns for it.
                    result[component.Name] = component.Constant.GetValue();
                }
            }

            return result;
        }

        public static T CreateType<T>(this IKrlAggregate aggregate, IMemoryAccess memoryAccess)
            where T : IStructure, new() =>
            (T)aggregate.CreateType(memoryAccess);

        /// <summary>
        /// Mirrors the memory-scope overload, except that type lookup and nested values go through
        /// memoryAccess and component filling is shared in FillComponents.
        /// </summary>
        public static object CreateType(this IKrlAggregate aggregate, IMemoryAccess memoryAccess)
        { 
            var structureDeclaration = aggregate.GetStrucDeclaration();
            
            IStructure result;
            
            if (structureDeclaration == null) {
                result = new Structure();
            }
            else {
                result = (IStructure)memoryAccess.GetType(structureDeclaration.Name).GetProtoType();
                result.Freeze();
            }

            FillComponents(aggregate, memoryAccess, result);
            
            return result;
        }

        private static void FillComponents(IKrlAggregate aggregate, IMemoryAccess memoryAccess, IStructure structure)
        {
            foreach (var component in aggregate.Components)
            {
                if (component.Constant is ConstantAggregate) 
                {
                    var compVal = (ConstantAggregate)component.Constant;
                    structure[component.Name] = compVal.Value.CreateType(memoryAccess);
                }
                else if (component.Constant is ConstantEnum) 
                {
                    var compVal = (ConstantEnum)component.Constant;
                    structure[component.Name] = new EnumValue(compVal.Value);
                }
                else if (component.Constant is ConstantString) 
                {
                    var compVal = (ConstantString)component.Constant;

                    // The string is stored only when the component is declared as an array;
                    // otherwise the component is left unset. The array length comes from the
                    // declared Size, which must hold a value. SetStringValue then fills it from
                    // the literal.
                    var componentType = component.GetDataType() as IKrlArrayType;
                    if (componentType != null)
                    {
                        var array = new KrlArray(new int[1] { componentType.Size.Value });
                        array.SetStringValue(compVal.Value);
                        structure[component.Name] = array;
                    }
                }
                else if (component.Constant is ConstantChar) 
                {
                    var compVal = (ConstantChar)component.Constant;

                    // Three outcomes: an array type gets a sized array holding the single char, a
                    // char type gets the raw constant value, and any other type leaves the
                    // component unset.
                    var componentType = component.GetDataType();
                    var arrayType = componentType as IKrlArrayType;
                    if (arrayType != null)
                    {
                        var array = new KrlArray(new int[1] { arrayType.Size.Value });
                        array.SetStringValue(compVal.Value.ToString());
                        structure[component.Name] = array;
                    }
                    else if (componentType.IsChar())
                    {
                        structure[component.Name] = 
                            component.Constant.GetValue();
                    }
                }   
                else {
                    structure[component.Name] = component.Constant.GetValue();
                }
            }
        }

        /// <summary>
        /// Component names that mark a structure as Cartesian in IsCartesianPosition.
        /// </summary>
        internal static List<string> CartesianPositionNames =
            new List<string> { "X", "Y", "Z", "A", "B", "C" };

        /// <summary>
        /// Component names that mark a structure as a joint position in IsJointPosition.
        /// </summary>
        internal static List<string> JointPositionNames =
            new List<string> { "A1", "A2", "A3", "A4", "A5", "A6" };

        /// <summary>
        /// If the structure already is a T, the same instance is returned without copying.
        /// Otherwise a fresh T receives only the components it itself declares, and the rest are
        /// dropped. For example, a structure with X, Y and S converted to a type declaring X and Y
        /// keeps X and Y and loses S.
        /// </summary>
        public static T ConvertTo<T>(this IStructure structure)
            where T : IStructure, new()
        {
            if (structure == null)
                throw new ArgumentNullException("structure");

            if (structure is T)
                return (T)structure;

            var result = new T();

            foreach (var component in structure)
            { 
                if (result.ContainsComponent(component.Key))
                    result[component.Key] = component.Value;
            }

            return result;
        }

        public static bool IsCartesianPosition(this IStructure structure)
        { 
            if (structure == null)
                throw new ArgumentNullException("structure");
            
            if (structure is IPos)
                return true;

            // True when any Cartesian name is present, or when no joint name is present. An empty
            // plain Structure therefore counts as Cartesian. One with only A1 does not, but one
            // with both A and A1 does, because "A" is also in the Cartesian list.
            if (CartesianPositionNames.Any(structure.ContainsComponent) ||
                !structure.IsJointPosition())
                return true;

            return false;
        }

        public static bool IsJointPosition(this IStructure structure)
        { 
            if (structure == null)
                throw new ArgumentNullException("structure");
            
            // Checks only the type and the A1 to A6 names, so the result does not depend on
            // IsCartesianPosition.
            if (structure is IAxis)
                return true;

            if (JointPositionNames.Any(structure.ContainsComponent))
                return true;

            return false;
        }

        /// <summary>
        /// With a null frame the null-conditional yields null, so this returns false; the Get
        /// variants likewise return null for a null frame or a supplement of another kind.
        /// </summary>
        public static bool IsExternalKinematicFrame(this IFrame frame) =>
            frame?.Supplement is IExternalKinematicFrameSupplement;

        public static IExternalKinematicFrameSupplement GetExternalKinematicFrameDescription(this IFrame frame) =>
            frame?.Supplement as IExternalKinematicFrameSupplement;
        
        public static bool IsLinkedKinematicFrame(this IFrame frame) =>
            frame?.Supplement is ILinkedKinematicFrameSupplement;

        public static ILinkedKinematicFrameSupplement GetLinkedKinematicFrameDescription(this IFrame frame) =>
            frame?.Supplement as ILinkedKinematicFrameSupplement;
        
        public static bool IsExternalBaseFrame(this IFrame frame) =>
            frame?.Supplement is IExternalBaseFrameSupplement;

        public static IExternalBaseFrameSupplement GetExternalBaseFrameDescription(this IFrame frame) =>
            frame?.Supplement as IExternalBaseFrameSupplement;
    }
}
