/*
 * Pairs a path with an untyped value. The setters are private, so values come only from the
 * two-argument constructor, and the parameterless one leaves both null.
 */
namespace BelneVel.CellConfiguration.UpdateLogic
{
    public class SafetyUsedDriveNumber
    {
        public SafetyUsedDriveNumber()
        {
        }

        public SafetyUsedDriveNumber(string path, object value)
        {
            this.Path = path;
            this.Value = value;
        }

        public string Path { get; private set; }

        public object Value { get; private set; }

        public override string ToString()
        {
            return string.Format("Path: {0}, Value: {1}", this.Path, this.Value);
        }
    }
}
