/*
 * Abstract base for one xchg input action. It holds a name, a type and nullable matching flags,
 * and each concrete action must implement the generic Clone.
 */
namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile.XchgFileInputActionData
{
    public abstract class BaseXchgFileInputAction
    {
        public string ActionName { get; set; }

        public bool? CheckCase { get; set; }

        public bool? ErrorsAsWarnings { get; set; }

        public bool? IgnoreCase { get; set; }

        public bool? RegExp { get; set; }

        public XchgInputActionType Type { get; set; }

        public bool? WholeWord { get; set; }

        public abstract T Clone<T>()
            where T : class;
    }
}
