namespace LanviTix.Properties
{
    public abstract partial class AdaptablePropertyDescriptor
    {
        /// <summary>Any object the owner attaches to the property (e.g. what it stands for).</summary>
        public object Tag { get; set; }
    }
}
