/*
 * Holds one named parameter's text block. AddLine appends its text exactly as given, adding no
 * line break, so callers must supply their own.
 */
namespace BelneVel.VWCodeGenerator.Vv_user
{
    public class ParameterContent
    {
        private string content = string.Empty;

        public ParameterContent(string paramName, string parContent)
        {
            ParamName = paramName;
            content = parContent;
        }

        public string Content
        {
            get
            {
                return content;
            }
            set
            {
                content = value;
            }
        }

        public string ParamName { get; private set; }

        public void AddLine(string line)
        {
            content += line;
        }
    }
}
