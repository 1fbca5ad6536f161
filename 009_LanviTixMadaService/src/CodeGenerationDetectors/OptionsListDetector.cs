/*
 * Exported as one shared code-generation detector, it turns a component's controller options into
 * a text checksum. Each option becomes "{Identifier, V<MinVersion>}". The entries are sorted and
 * joined with ", ", so any change to the set of options or their versions changes the result.
 */
using System.ComponentModel.Composition;
using System.Linq;
using LanviTix.AtomsUtils;
using LanviTix.ProgrammingCore;
using TelveVo.Create3D;

namespace LanviTix.MadaService.CodeGenerationDetectors
{
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export(typeof(ICodeGenerationDetector))]
    public class OptionsListDetector : ICodeGenerationDetector
    {
        private readonly IAtomsResolver atomsResolver;

        [ImportingConstructor]
        public OptionsListDetector(IAtomsResolver atomsResolver)
        {
            this.atomsResolver = atomsResolver;
        }

        public string Id => "OptionsListDetector";

        public string GetCurrentGenerationChecksum(ISimComponent simComponent)
        {
            var controller = atomsResolver.GetDeviceController(simComponent);
            var options = controller.Options.Select(o => $"{{{o.Identifier}, V{o.MinVersion}}}").ToList();
            // Sorting makes the text independent of option order; options B v2 and A v1 give "{A,
            // V1}, {B, V2}".
            options.Sort();

            return string.Join(", ", options);
        }
    }
}
