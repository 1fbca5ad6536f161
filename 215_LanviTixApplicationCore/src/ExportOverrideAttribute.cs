/*
 * Exports a part under the given contract type and, the first time reflection constructs any
 * instance, runs InitializeInternal; later constructions skip it.
 */
using System;
using System.ComponentModel.Composition;

namespace LanviTix.ApplicationCore
{
    [MetadataAttribute]
    public class ExportOverrideAttribute : ExportAttribute
    {
        public ExportOverrideAttribute(Type type)
            : base(type)
        {
            if (registered)
            {
                return;
            }

            registered = true;
            LanviTixApplication.InitializeInternal();
        }

        private static bool registered;
    }
}
