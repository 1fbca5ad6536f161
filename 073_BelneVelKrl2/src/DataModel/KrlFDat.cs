/*
 * Typed model of the KRL FDAT structure: the tool, base and load numbers, the interpolation frame,
 * the POINT2 text and TQ_STATE. FromString builds an instance from KRL aggregate text by calling
 * the inherited InitializeFrom on a new, empty object. Each property keeps its value in a nullable
 * backing field and writes through ChangeComponent with the property name. The KrlComponent orders
 * 0 to 5 follow the component order of the Declaration.
 */
namespace BelneVel.Krl2.DataModel
{
    /// <summary>
    /// FDAT typed structure.
    /// </summary>
    [KrlTypeName(Name, Declaration = Declaration)]
    public class KrlFDat : KrlTypedStruct, IKrlFDat
    {
        private const string Declaration = "STRUC FDAT INT TOOL_NO, BASE_NO, IPO_MODE IPO_FRAME, CHAR POINT2[24], BOOL TQ_STATE, INT LOAD_NO";

        /// <summary>
        /// The name of the structure.
        /// </summary>
        public new const string Name = "FDAT";

        /// <summary>
        /// Creates an FDAT from its KRL aggregate, e.g. <c>{TOOL_NO 1, BASE_NO 0, IPO_FRAME #BASE}</c>.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">Parameter aggregate is null.</exception>
        public static KrlFDat FromString(string aggregate)
        {
            // Only null is rejected here; empty or other text goes to InitializeFrom unchanged.
            if (aggregate == null)
            {
                throw new System.ArgumentNullException(nameof(aggregate));
            }

            var result = new KrlFDat();
            result.InitializeFrom(aggregate);
            return result;
        }

        private int? toolNumber;
        private int? baseNumber;
        private KrlIpoMode? ipoFrame;
        /// <summary>
        /// The only field without a Nullable wrapper, since a string can already hold null; it
        /// carries the CHAR POINT2[24] component.
        /// </summary>
        private string point2;
        private bool? tqState;
        private int? loadNumber;

        [KrlComponent("TOOL_NO", Order = 0)]
        public int? ToolNumber
        {
            get { return this.toolNumber; }
            set { this.ChangeComponent(ref this.toolNumber, value, "ToolNumber"); }
        }

        [KrlComponent("BASE_NO", Order = 1)]
        public int? BaseNumber
        {
            get { return this.baseNumber; }
            set { this.ChangeComponent(ref this.baseNumber, value, "BaseNumber"); }
        }

        /// <summary>
        /// IPO_FRAME is declared with the KRL type IPO_MODE, so it maps to the value type
        /// KrlIpoMode and not to a string.
        /// </summary>
        [KrlComponent("IPO_FRAME", Order = 2)]
        public KrlIpoMode? IpoFrame
        {
            get { return this.ipoFrame; }
            set { this.ChangeComponent(ref this.ipoFrame, value, "IpoFrame"); }
        }

        [KrlComponent("POINT2", Order = 3)]
        public string Point2
        {
            get { return this.point2; }
            set { this.ChangeComponent(ref this.point2, value, "Point2"); }
        }

        [KrlComponent("TQ_STATE", Order = 4)]
        public bool? TQState
        {
            get { return this.tqState; }
            set { this.ChangeComponent(ref this.tqState, value, "TQState"); }
        }

        [KrlComponent("LOAD_NO", Order = 5)]
        public int? LoadNumber
        {
            get { return this.loadNumber; }
            set { this.ChangeComponent(ref this.loadNumber, value, "LoadNumber"); }
        }
    }
}
