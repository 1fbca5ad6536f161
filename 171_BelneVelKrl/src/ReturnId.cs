/*
 * Return variant that also stores the returned identifier as a string.
 */
using BelneVel.Krl.Serialization;

namespace BelneVel.Krl
{
    public class ReturnId : Return
    {
        public string Id { get; set; }
    }
}
