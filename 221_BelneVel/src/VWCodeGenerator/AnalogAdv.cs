/*
 * Holds two AnaOutAdv collectors, one for the first point and one for the second, and routes each
 * added value to one of them according to the ServoGun flag.
 */
namespace BelneVel.VWCodeGenerator
{
    public class AnalogAdv
    {
        private readonly AnaOutAdv advP1;
        private readonly AnaOutAdv advP2;
        private bool servoGun;

        public AnalogAdv()
        {
            advP1 = new AnaOutAdv();
            advP2 = new AnaOutAdv();
            servoGun = false;
        }

        public bool IsEmptyFirstPoint
        {
            get { return advP1.IsEmpty; }
        }

        public bool IsEmptySecondPoint
        {
            get { return advP2.IsEmpty; }
        }

        /// <summary>
        /// The getter reads only the first collector, while the setter writes both so that they
        /// keep the same setting.
        /// </summary>
        public bool NoApproximation
        {
            get { return advP1.noApproximation; }
            set 
            { 
                advP1.noApproximation = value;
                advP2.noApproximation = value;
            }
        }

        public bool ServoGun
        {
            get { return servoGun; }
            set { servoGun = value; }
        }

        /// <summary>
        /// ServoGun is checked on every call, so it must be set before the values for the second
        /// point are added; while it is false, everything goes to the first point.
        /// </summary>
        public int Add(string value)
        {
            if (!servoGun)
            {
                return advP1.Add(value);
            }
            else
            {
                return advP2.Add(value);
            }
        }

        public string GetAdvanceString(bool firstPoint)
        {
            if (firstPoint)
            {
                return advP1.GetAdvanceString();
            }
            else
            {
                return advP2.GetAdvanceString();
            }
        }

        /// <summary>
        /// Only the first collector supplies the expression, whatever ServoGun is.
        /// </summary>
        public string ReturnExpression()
        {
            return advP1.ReturnExpression();
        }
    }
}
