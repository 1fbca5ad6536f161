/*
 * Base description of a changed file: its path, kind of modification, execution target and history
 * flags. All are fixed at construction except UseHistory, which stays settable.
 */
namespace BelneVel.AtomsServices.OptionHandling.Contracts.ModifiedFiles
{
    public abstract class ModifiedFile
    {
        protected ModifiedFile(ModificationType modificationType, ExecutionTarget executionTarget, string path, bool isHistoryAvailable, bool useHistory, bool useHistoryCanBeOverridden)
        {
            this.ModificationType = modificationType;
            this.ExecutionTarget = executionTarget;
            this.Path = path;
            this.IsHistoryAvailable = isHistoryAvailable;
            this.UseHistory = useHistory;
            this.UseHistoryCanBeOverridden = useHistoryCanBeOverridden;
        }

        public string Path
        {
            get;
            private set;
        }

        public bool IsHistoryAvailable
        {
            get;
            private set;
        }

        public bool UseHistory
        {
            get;
            set;
        }

        public bool UseHistoryCanBeOverridden
        {
            get;
            private set;
        }

        public ModificationType ModificationType
        {
            get;
            private set;
        }

        public ExecutionTarget ExecutionTarget
        {
            get;
            private set;
        }

        /// <summary>
        /// Equality compares Path case-sensitively, plus ModificationType, IsHistoryAvailable and
        /// ExecutionTarget. UseHistory and UseHistoryCanBeOverridden are ignored, and two instances
        /// of different subclasses with the same four values compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var mf = obj as ModifiedFile;
            if (mf == null) return false;
            return string.Equals(this.Path, mf.Path) && this.ModificationType == mf.ModificationType && this.IsHistoryAvailable == mf.IsHistoryAvailable && this.ExecutionTarget == mf.ExecutionTarget;
        }

        /// <summary>
        /// Hashes a string built from the same four values, so objects that Equals treats as equal
        /// get equal hashes. Changing UseHistory leaves the hash unchanged.
        /// </summary>
        public override int GetHashCode()
        {
            return string.Format("{0}#{1}#{2}#{3}",ModificationType,Path,IsHistoryAvailable,ExecutionTarget).GetHashCode();
        }
    }
}
