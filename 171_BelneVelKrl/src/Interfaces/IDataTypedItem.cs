namespace BelneVel.Krl.Interfaces
{
    /// <summary>
    /// Interface to show, that the implementing class has a datatype, for example variable or constant.
    /// </summary>
    public interface IDataTypedItem
    {
        DataType Type { get; set; }
    }
}
