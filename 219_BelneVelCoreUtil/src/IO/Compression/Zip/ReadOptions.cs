namespace BelneVel.CoreUtil.IO.Compression.Zip
{
    using System;

    /// <summary>
    /// Options of <see cref="ZipFile.Read(string, ReadOptions)"/>.
    /// </summary>
    public class ReadOptions
    {
        public EventHandler<ReadProgressEventArgs> ReadProgress { get; set; }
    }
}
