/*
 * Holds which module changed, the kind of change and a file path, each set once by the constructor
 * and read-only to code outside the class.
 */
using System;

namespace BelneVel.Krl2
{
    public class ModelChangedEventArgs : EventArgs
    {
        public ModelChangedEventArgs(ModelChangedType type, Contracts.IKrlModule changedModule, string filePath)
        {
            this.ChangedType = type;
            this.ChangedModule = changedModule;
            this.FilePath = filePath;
        }

        public Contracts.IKrlModule ChangedModule { get; }

        public ModelChangedType ChangedType { get; }

        public string FilePath { get; private set; }
    }
}
