using Google.Protobuf.Reflection;
using Landalia.MachineConfig.Model;

namespace Landalia.MachineConfig.Catalogs.Machines
{
    internal static class FieldDescriptorExtensions
    {
        /// <summary>
        /// The machine data parameter id(s) the model field is declared with (field option), or null.
        /// </summary>
        public static string GetMadaCmsId(this FieldDescriptor fieldDescriptor)
        {
            FieldOptions options = fieldDescriptor.GetOptions();
            return options != null && options.HasExtension(OptionsExtensions.MadaCmsId) ? options.GetExtension(OptionsExtensions.MadaCmsId) : null;
        }
    }
}
