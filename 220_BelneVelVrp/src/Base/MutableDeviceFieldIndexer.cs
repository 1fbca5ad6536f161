/*
 * Reports whether every requested flag is set in the accessor delegate's value, which is read
 * fresh on each lookup; None always yields true.
 */
namespace BelneVel.Vrp.Base
{
    public class MutableDeviceFieldIndexer
    {
        private readonly FieldsAccessDelegate accessor;

        internal MutableDeviceFieldIndexer(FieldsAccessDelegate accessor)
        {
            this.accessor = accessor;
        }

        public bool this[MutableDeviceFields fields] => (accessor() & fields) == fields;
    }
}
