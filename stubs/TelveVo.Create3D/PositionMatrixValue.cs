// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>The value of a position property: edited through the host's manipulator in a chosen frame.</summary>
    public class PositionMatrixValue
    {
        public PositionMatrixValue(IManipulateViewModel manipulateViewModel, ITranslationRotationService translationRotationService)
        {
            this.ManipulateViewModel = manipulateViewModel;
            this.TranslationRotationService = translationRotationService;
        }

        public IManipulateViewModel ManipulateViewModel { get; }

        public ITranslationRotationService TranslationRotationService { get; }
    }
}
