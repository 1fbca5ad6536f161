namespace Syritia.Search
{
    public class SearchOptions
    {
        /// <summary>
        /// Continue at the start of the document after its end.
        /// </summary>
        public bool WrapSearch { get; set; }
    }
}
