/*
 * Emits a LineBreak XML element that carries only its key, so the form can break a row. It holds
 * no value.
 */
using System.Text;
using BelneVel.Common.Technology.TechHandler2;

namespace BelneVel.Common.Technology.InlineFormGeneration
{
    public class InlineFormLineBreak : ChildBase
    {
        /// <summary>
        /// Only the key is kept. The generator and resources are neither stored nor passed to the
        /// base.
        /// </summary>
        internal InlineFormLineBreak(string key, InlineFormGenerator generator, ResourceProvider resources)
        {
            Key = key;
        }

        internal override void CreateXml(StringBuilder xml)
        {
            xml.AppendFormat(@"<LineBreak Key=""{0}""/>", Key);
            xml.AppendLine();
        }

        internal override string GetCurrentValue()
        {
            // A line break holds no value.
            throw new System.NotSupportedException();
        }
    }
}
