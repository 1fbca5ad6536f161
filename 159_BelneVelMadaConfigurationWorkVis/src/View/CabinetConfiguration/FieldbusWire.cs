using System.Collections.Generic;
using System.Windows.Media;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.MadaConfiguration.WorkVisual.ViewModel.DriveConfiguration;

namespace BelneVel.MadaConfiguration.WorkVisual.View.CabinetConfiguration
{
    /// <summary>
    /// Connection between two fieldbus nodes; its category is the bus type of the source port, and
    /// its end lengths depend on the kind of source node and the port used.
    /// </summary>
    public class FieldbusWire : Wire
    {
        /// <summary>
        /// Specifies the length of the connection endings.
        /// </summary>
        /// <remarks>
        /// Typical connection ending length value is 7 (Go.XAM default value).
        /// </remarks>
        private const int DefaultEndSegmentLength = 7;

        public FieldbusWire(IFieldBusNode fromNode, string fromPort, IFieldBusNode toNode, string toPort)
        {
            FromNode = fromNode;
            ToNode = toNode;
            FromPort = fromPort;
            ToPort = toPort;

            // The bus type is looked up from the source port only, so both ends are assumed to
            // share that bus type. The category string is later shown in the tooltip and the
            // description.
            string busType = DtmHelper.GetBusTypeOfPort(FromPort, FromNode.PropertiesRoot).ToString();
            Category = busType;
        }

        public bool Disconnectable
        {
            get
            {
                // Read from the target node only. A missing property means not disconnectable.
                var disconnectableProperty = ToNode.PropertiesRoot.GetProperty("Disconnectable");
                if (disconnectableProperty == null)
                {
                    return false;
                }

                bool isDisconnectable;
                // An unparsable value leaves isDisconnectable false, so anything other than "true"
                // or "True" counts as not disconnectable.
                bool.TryParse(disconnectableProperty.Value.ToString(), out isDisconnectable);
                return isDisconnectable;
            }
        }

        public string ConnectionDescription
        {
            get { return Category + ", " + Disconnectable; }
        }

        public override double FromEndSegmentLength
        {
            get
            {
                double endSegmentLength = DefaultEndSegmentLength;

                // CIB-SR must be tested before CIB, because IsCib also matches any From that
                // contains "CIB-SR".
                if (IsCibSr())
                {
                    // CIB-SR lengths depend on the port at this end of the wire, here FromPort.
                    return CibSrLength(FromPort);
                }

                if (IsCib())
                {
                    // CIB and RDC lengths are keyed on FromPort at both ends, so the From and To
                    // lengths are always equal for them.
                    endSegmentLength = ComputeCibEndSegmentLen();
                }
                else if (IsRdc())
                {
                    endSegmentLength = ComputeRdcEndSegmentLen(DefaultEndSegmentLength);
                }

                return endSegmentLength;
            }
        }

        public IFieldBusNode FromNode { get; set; }

        public override bool HasErrors
        {
            get { return false; }
        }

        public override bool IsRelinkable
        {
            get { return false; }
        }

        /// <summary>
        /// Specifies if the connection is between nodes that are no predefined in the cabinet configuration (CIB-SR, CDIO, etc.).
        /// </summary>
        public override bool IsUserDefined { get; set; }

        public override bool IsWarning
        {
            get { return false; }
        }

        /// <summary>
        /// Errors are never drawn here. HasErrors is always false in this class, so only the two
        /// EtherCAT brushes are used in practice.
        /// </summary>
        public override Brush PrimaryStroke
        {
            get
            {
                if (HasErrors)
                {
                    return Brushes.Transparent;
                }

                if (Disconnectable)
                {
                    return BrushResources["EtherCATDisconnectableConnectionBrush"] as Brush;
                }

                return BrushResources["EtherCATConnectionBrush"] as Brush;
            }
        }

        /// <summary>
        /// Predefined connections are drawn dashed (2 on, 4 off), while user-defined ones are drawn
        /// solid.
        /// </summary>
        public override DoubleCollection StrokeDashArray
        {
            get
            {
                if (IsUserDefined)
                {
                    return new DoubleCollection();
                }
                return new DoubleCollection { 2, 4 };
            }
        }

        public override double ToEndSegmentLength
        {
            get
            {
                double endSegmentLength = DefaultEndSegmentLength;

                if (IsCibSr())
                {
                    // Unlike the CIB and RDC cases, a CIB-SR uses the port at the target end here,
                    // so the two ends can differ. For example, PortB to PortD gives 40 at the From
                    // end and 50 at the To end.
                    return CibSrLength(ToPort);
                }

                if (IsCib())
                {
                    endSegmentLength = ComputeCibEndSegmentLen();
                }
                else if (IsRdc())
                {
                    endSegmentLength = ComputeRdcEndSegmentLen(DefaultEndSegmentLength);
                }

                return endSegmentLength;
            }
        }

        public IFieldBusNode ToNode { get; set; }

        public override IList<string> ToolTipData
        {
            get
            {
                string toolTip = string.Format("{0} - {1} =({2})=> {3} - {4}", FromNode.DisplayName, FromPort, Category, ToNode.DisplayName, ToPort);
                return new List<string> { toolTip };
            }
        }

        /// <summary>
        /// Returns the end segment length for the given port of a CIB-SR.
        /// </summary>
        /// <param name="port">The name of the port.</param>
        /// <returns>The end segment length for the port.</returns>
        private double CibSrLength(string port)
        {
            // Unknown ports fall back to the default length of 7.
            switch (port)
            {
                case "PortB":
                    return 40;
                case "PortC":
                    return 10;
                case "PortD":
                    return 50;
                default:
                    return DefaultEndSegmentLength;
            }
        }

        /// <summary>
        /// Returns the <see cref="ToEndSegmentLength"/>, if the first fieldbus node from this connection is a CIB.
        /// </summary>
        /// <returns>The <see cref="ToEndSegmentLength"/>, if the first fieldbus node from this connection is a CIB.</returns>
        private double ComputeCibEndSegmentLen()
        {
            double endSegmentLength = DefaultEndSegmentLength;
            switch (FromPort)
            {
                case "PortB":
                    {
                        endSegmentLength = 47;
                        break;
                    }
                case "PortC":
                    {
                        endSegmentLength = 110;
                        break;
                    }
                case "PortD":
                    {
                        endSegmentLength = 40;
                        break;
                    }
            }

            return endSegmentLength;
        }

        /// <summary>
        /// Returns the <see cref="ToEndSegmentLength"/>, if the first fieldbus node from this connection is an RDC.
        /// </summary>
        /// <param name="defaultValue">The default end segment length value.</param>
        /// <returns>The <see cref="ToEndSegmentLength"/>, if the first fieldbus node from this connection is an RDC.</returns>
        private double ComputeRdcEndSegmentLen(double defaultValue)
        {
            double endSegmentLength = defaultValue;

            switch (FromPort)
            {
                case "PortA":
                    {
                        endSegmentLength = 10;
                        break;
                    }
                case "PortB":
                    {
                        endSegmentLength = 25;
                        break;
                    }
                case "PortC":
                    endSegmentLength = 10;
                    break;
            }

            return endSegmentLength;
        }

        /// <summary>
        /// Determines, whether the first fieldbus node from this connection is a CIB.
        /// </summary>
        private bool IsCib()
        {
            // This is a substring match on From, so any id containing "CIB" matches, including
            // "CIB-SR".
            return From.Contains("CIB");
        }

        /// <summary>
        /// Determines, whether the first fieldbus node from this connection is a CIB-SR.
        /// </summary>
        private bool IsCibSr()
        {
            return From.Contains("CIB-SR");
        }

        /// <summary>
        /// Determines whether the first fieldbus node from this connection is an RDC.
        /// </summary>
        /// <returns>Return true, if the first fieldbus node from this connection is an RDC; otherwise, false.</returns>
        private bool IsRdc()
        {
            // This is a substring match, so any id containing "RDC" matches, including names such
            // as "micro-RDC".
            return From.Contains("RDC");
        }
    }
}
