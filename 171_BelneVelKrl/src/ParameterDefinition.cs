using System;
using System.Text;
using BelneVel.Krl.Contexts;
using BelneVel.Krl.Interfaces;
using BelneVel.Krl.Serialization;

namespace BelneVel.Krl
{
    
    /// <summary>
    /// An id which should be passed to a function as argument can be IN or OUT:
    /// - IN means that the value is a value type (not a reference) and will not be returned, it will only be read.
    /// - OUT means that the value is a reference and can be written within the function. It can also be returned.
    /// </summary>
    public class ParameterDefinition : KrlElement, IDataTypedItem
    {
        public ParameterDefinition()
        {
            // Starts with an empty Id, so ToKrl can read Id.Name before an id is set.
            Id = new Id();
        }

        /// <summary>
        /// Returns the ID of the parameter which is passed to the function.
        /// </summary>
        public Id Id { get; set; }

        /// <summary>
        /// Determines if the parameter is input only (true), output only (false) or in- and output (null).
        /// </summary>
        public bool? In { get; set; }

        public DataType Type { get; set; }

        public Function Function { get; internal set; }

        /// <summary>
        /// Loads the type of this variable if possible (if type of the variable can be loaded from function variable declarations which are within the same module).
        /// </summary>
        public bool TryLoadType()
        {
            // An explicitly set type is never overwritten, and a parameter without a function
            // cannot look up a declaration.
            if (Function == null || Type != null)
            {
                return false;
            }

            // The type is taken from a declaration in the owning function that has the same name
            // as the parameter.
            ContextId variableDeclaration = Function.GetVariableDeclaration(Id.Name);

            if (variableDeclaration != null)
            {
                var declWithDataType = variableDeclaration.Declaration as DeclarationWithDataType;

                if (declWithDataType != null)
                {
                    Type = declWithDataType.Type;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Supports only int and long (as Integer), double, bool and string. A null dataType leaves
        /// Type unchanged; any other type throws.
        /// </summary>
        public void Set(bool? inValue, string id, Type dataType)
        {
            In = inValue;
            Id = new Id(id);

            if (dataType == typeof(int) || dataType == typeof(long))
            {
                Type = new BaseDataType(BaseTypeEnum.Integer);
            }
            else if (dataType == typeof(double))
            {
                Type = new BaseDataType(BaseTypeEnum.Real);
            }
            else if (dataType == typeof(bool))
            {
                Type = new BaseDataType(BaseTypeEnum.Bool);
            }
            else if (dataType == typeof(string))
            {
                Type = new BaseDataType(BaseTypeEnum.String);
            }
            else if (dataType != null)
            {
                throw new InvalidOperationException("The given datatype is not supported by this method at the moment. Please use the setters of the properties instead. The datatype was: " + dataType);
            }
        }

        public string ToKrlInnerParameterDef(Version version, IndentationCounter indentationCounter)
        {
            var builder = new StringBuilder();

            builder.Append(Type.ToKrl(version, indentationCounter));
            builder.Append(" ");
            builder.Append(Id.ToKrl(version, indentationCounter));

            // String parameters are declared as character arrays, for example "CHAR name[]".
            if (Type is BaseDataType && ((BaseDataType)Type).Type == BaseTypeEnum.String)
            {
                builder.Append("[]");
            }

            return builder.ToString();
        }

        public override string ToKrl(Version version, IndentationCounter indentationCounter)
        {
            var builder = new StringBuilder();
            builder.Append(Id.Name);

            if (Id.Indices.Count > 0)
            {
                builder.Append("[");

                bool first = true;
                // The indices are counted, but their values are never written, so two indices give
                // "[, ]".
                foreach (int index in Id.Indices)
                {
                    if (first)
                    {
                        first = false;
                    }
                    else
                    {
                        builder.Append(", ");
                    }
                }

                builder.Append("]");
            }

            if (In.HasValue)
            {
                if (In.Value)
                {
                    builder.Append(":IN");
                }
                else
                {
                    builder.Append(":OUT");
                }
            }
            else
            {
                // In- and output (null) is written as OUT as well, so null and false give the same
                // text.
                builder.Append(":OUT");
            }

            AppendCommentIfExisting(builder);

            return builder.ToString();
        }
    }
}
