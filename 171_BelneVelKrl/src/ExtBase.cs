/*
 * Shared base for external routine declarations. Each subclass supplies only the keyword prefix.
 * ToKrl writes that prefix, then the path, the function name and a parenthesised parameter list,
 * then any comment. The owned Function object holds the name and the parameter definitions that
 * get written.
 */
using System;
using System.Linq;
using System.Text;


namespace BelneVel.Krl
{
    public abstract class ExtBase : Declaration
    {
        #region Constructors (1)

        /// <summary>
        /// Path starts with an empty value and Function with a fresh instance. Both setters are
        /// private, so callers change these objects rather than replace them.
        /// </summary>
        protected ExtBase()
        {
            Path = new ExtPath() { Value = string.Empty };
            Function = new Function();
        }

        #endregion Constructors

        #region Properties (2)

        public Function Function
        {
            get
            {
                return function;
            }
            private set
            {
                function = value;
            }
        }

        public ExtPath Path { get; private set; }

        #endregion Properties

        #region Methods (2)

        // Protected Methods (1) 

        protected abstract string GetPrefix(Version version, Serialization.IndentationCounter indentationCounter);

        // Public Methods (1) 

        public override string ToKrl(Version version, Serialization.IndentationCounter indentationCounter)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(GetPrefix(version, indentationCounter));
            sb.Append(" ");
            // The path value and the function name are joined with no separator. For Ext with an
            // empty path, name F and no parameters, the output is "EXT F ( )".
            sb.Append(Path.Value);
            sb.Append(Function.Name);
            sb.Append(" (");
            bool first = true;
            foreach (var param in Function.ParamterDefinitions)
            {
                if (first)
                {
                    first = false;
                }
                else
                {
                    sb.Append(", ");
                }
                sb.Append(param.Type.ToKrl(version, indentationCounter));

                // handle indices
                if (param.Id.Indices.Count > 0)
                {
                    sb.Append("[");
                    bool f = true;
                    foreach (var sin in param.Id.Indices)
                    {
                        if (f)
                        {
                            f = false;
                        }
                        else
                        {
                            sb.Append(", ");
                        }

                    }
                    sb.Append("]");
                }

                // handle :IN and :OUT
                if (param.In != null && (bool)param.In)
                {
                    sb.Append(" :IN");
                }
                else
                {
                    sb.Append(" :OUT");
                }
            }
            sb.Append(" )");
            AppendCommentIfExisting(sb);
            return sb.ToString();
        }

        #endregion Methods

        #region Fields (1)

        private Function function;

        #endregion Fields
    }
}
