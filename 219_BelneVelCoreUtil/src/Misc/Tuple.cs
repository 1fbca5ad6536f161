/*
 * A pair of two values fixed by the constructor; it shares its name with System.Tuple, so files
 * importing both must qualify it.
 */
namespace BelneVel.CoreUtil.Misc
{
    public class Tuple<T1, T2>
    {
        public Tuple(T1 item1, T2 item2)
        {
            this.Item1 = item1;
            this.Item2 = item2;
        }

        public T1 Item1 { get; private set; }

        public T2 Item2 { get; private set; }
    }
}
