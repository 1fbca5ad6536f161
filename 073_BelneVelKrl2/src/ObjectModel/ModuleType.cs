namespace BelneVel.Krl2.ObjectModel
{
    /// <summary>
    /// Custom is zero and the default value.
    /// </summary>
    public enum ModuleType
    {
        Custom = 0,
        Operate = 1,
        System = 2,
        Program = 3
    }
}
