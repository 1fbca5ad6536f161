/*
 * Lists three modes, None, Normal and Slim; None is the default value.
 */
namespace BelneVel.Krl2.UnitTesting
{
    public enum OperatesMode
    {
        None,
        Normal,
        Slim
    }
}
