using System;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.MadaConfiguration.Model
{
    /// <summary>
    /// Reads and writes option parameters below the "Robot" node of an option description. Property
    /// paths are resolved relative to that node.
    /// </summary>
    public class OptionDescriptionParameterSource : IParameterSource
    {
        internal const string NoRobotData = "The IOptionDescription does not contain a Robot node to get the property values from!";
        internal const string PropertyDoesNotExist = "The IParameterSource does not contain a value for the given property";

        private readonly IOptionDescription _option;
        private readonly IPropertiesNode _rootNode;


        public OptionDescriptionParameterSource(IOptionDescription option)
        {
            _option = option;
            // The node may be absent. In that case _rootNode stays null, existence checks and
            // writes report false, and reads throw.
            _rootNode = option.PropertiesRoot.GetNode("Robot");
        }

        /// <summary>
        /// It returns true, if the property is contained in the dataset.
        /// </summary>
        /// <param name="property"></param>
        /// <returns></returns>
        public bool ValueExists<T>(IProperty<T> property)
        {
            if (_rootNode == null)
            {
                return false;
            }

            // normal plain property
            if (_rootNode.ContainsProperty(property.Path))
            {
                return true;
            }

            // struct enums and structs have to be restored specific, they are not exposed directly as leaf properties
            IPropertiesNode structNode = _rootNode.GetNode(property.Path);
            // A struct counts as present only when its node carries both "IsStruct" and "Type"
            // metadata. A plain child node with the same path does not count.
            if (structNode != null && IsStructNode(structNode))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Both metadata keys must exist. StructConverter needs the type information to rebuild or
        /// store the value.
        /// </summary>
        private static bool IsStructNode(IPropertiesNode node)
        {
            return node.ContainsMetaData("IsStruct") && node.ContainsMetaData("Type");
        }

        /// <summary>
        /// Sets a value in the dataset for a given property 
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="property"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool SetValue<T>(IProperty<T> property, T value)
        {
            if (_rootNode == null)
            {
                return false;
            }

            // struct enums and structs have to be restored specific, they are not exposed directly as leaf properties
            IPropertiesNode structNode = _rootNode.GetNode(property.Path);
            if (structNode != null && IsStructNode(structNode))
            {
                StructConverter.SaveTypeValue(structNode, value);
                return true;
            }

            // normal plain property
            _rootNode.SetValue(property.Path, value);
            return true;
        }

        public string Name => _option.Identifier;

        /// <summary>
        /// Returns a value from dataset for a given property 
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="property"></param>
        /// <returns></returns>
        public T GetValue<T>(IProperty<T> property)
        {
            if (_rootNode == null)
            {
                throw new InvalidOperationException(NoRobotData);
            }

            // The order is the reverse of SetValue: a leaf property with this path wins over a
            // struct node.
            if (_rootNode.ContainsProperty(property.Path))
            {
                return _rootNode.GetValue<T>(property.Path);
            }

            IPropertiesNode structNode = _rootNode.GetNode(property.Path);
            if (structNode != null && IsStructNode(structNode))
            {
                return StructConverter.RestoreType<T>(structNode);
            }

            // The path exists neither as a leaf nor as a struct node carrying the required
            // metadata.
            throw new InvalidOperationException(PropertyDoesNotExist);
        }
    }
}
