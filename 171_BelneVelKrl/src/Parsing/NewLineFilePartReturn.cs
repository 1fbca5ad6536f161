/*
 * Holds one parent object reference in a settable property.
 */
namespace BelneVel.Krl.Parsing
{
    class NewLineFilePartReturn
    {
        public object Parent { get; set; }
    }
}
