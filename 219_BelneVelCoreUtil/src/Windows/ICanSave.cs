namespace BelneVel.CoreUtil.Windows
{
    using System;

    /// <summary>
    /// An editor content that has unsaved changes and can save them.
    /// </summary>
    public interface ICanSave
    {
        event EventHandler IsDirtyChanged;

        bool IsDirty { get; }

        void Save();
    }
}
