/*
 * Return statement variant that also carries an identifier as a plain string.
 */
namespace BelneVel.Krl2.ObjectModel
{
    public class ReturnId : Return
    {
        public string Id { get; set; }
    }
}
