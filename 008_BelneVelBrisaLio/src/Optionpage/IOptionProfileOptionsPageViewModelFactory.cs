namespace BelneVel.BrisaLio.Optionpage
{
    public interface IOptionProfileOptionsPageViewModelFactory
    {
        /// <summary>
        /// Creates the option profile options view model through one parameterless call.
        /// </summary>
        IOptionProfileOptionsViewModel Create();
    }
}
