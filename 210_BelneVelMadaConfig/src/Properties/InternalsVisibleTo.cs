using System.Runtime.CompilerServices;

// The WorkVisual integration reaches the editor's object store (VMMadaEditorBase.ObjectStore).
[assembly: InternalsVisibleTo("BelneVel.MadaConfig.WorkVisual")]
