using System.Collections.Generic;

namespace BelneVel.KrlInterpreter.MotionExecution.Types
{
    /// <summary>
    /// This is a mutable holder for external base data. The explicit interface members forward to
    /// the public properties, so interface users get a read-only view.
    /// </summary>
    public class ExternalBaseDescription : IExternalBaseDescription
    {
        /// <inheritdoc />
        IFrame IExternalBaseDescription.Root => Root;

        /// <inheritdoc />
        string IExternalBaseDescription.DeviceName => DeviceName;

        /// <inheritdoc />
        IFrame IExternalBaseDescription.Offset => Offset;

        /// <inheritdoc />
        int IExternalBaseDescription.ShiftFrame => ShiftFrame;

        /// <inheritdoc />
        bool IExternalBaseDescription.IsAbsolute => IsAbsolute;

        /// <inheritdoc />
        IReadOnlyDictionary<string, object> IExternalBaseDescription.ApplicationData => ApplicationData;

        /// <summary>The root frame.</summary>
        public IFrame Root { get; set; }

        /// <summary>The name that was passed to $CALL_EXT.</summary>
        public string DeviceName { get; set; }

        /// <summary>The frame returned by the motion driver via the Offset parameter.</summary>
        public IFrame Offset { get; set; }

        /// <summary>The shift frame used in $CALL_EXT.</summary>
        public int ShiftFrame { get; set; }

        /// <summary>True if the root is absolute.</summary>
        public bool IsAbsolute { get; set; }

        /// <summary>
        /// The application custom data returned by the motion driver via the ApplicationData parameter.
        /// </summary>
        public IReadOnlyDictionary<string, object> ApplicationData { get; set; }

        /// <inheritdoc />
        public override string ToString()
        {
            // Null properties print as empty text. ApplicationData is printed through its own
            // ToString, so its entries are not listed one by one here.
            return $"Root: {Root}, DeviceName: {DeviceName}, Offset: {Offset}, ShiftFrame: {ShiftFrame}, IsAbsolute: {IsAbsolute}, ApplicationData: {ApplicationData}";
        }
    }
}
