/*
 * Provider selector that always returns the Old movement provider, whatever the context.
 */
using BelneVel.Common.Technology.TechHandler2;

namespace BelneVel.BasisTech.InlineForms.Movement {
    internal class TestProviderSelector : InlineFormProviderSelectorBase {
        protected override string OnSelectProvider() {
            return "BelneVel.BasisTech.InlineForms.Movement.Old";
        }
    }
}
