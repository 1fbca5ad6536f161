/*
 * Change-value input action that carries content and a section name. Clone is a shallow
 * MemberwiseClone cast to T, and the cast throws if T does not fit.
 */
namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile.XchgFileInputActionData
{
    public class ChangeValXchgFileInputAction : BaseXchgFileInputAction
    {
        public string Content { get; set; }

        public string SectionName { get; set; }

        public override T Clone<T>() => (T)this.MemberwiseClone();
    }
}
