/*
 * Base for KRL values owned by an ADSVariable: subclasses fill the shared _value and name their
 * KRL type, and IsEnum and IsStruct test the runtime subclass.
 */
namespace BelneVel.KRLDom
{
	public abstract class ADSValue : ADSElement
	{
        protected object _value;

        public abstract string KRLType {
            get;
        }

        public ADSValue(ADSVariable parent) : base(parent)
		{
		}

		public virtual bool IsArray
		{
			get { return false; }
		}

		public bool IsEnum
		{
			get { return this is EnumValue; }
		}
 
		public bool IsStruct
		{
			get { return this is StructValue; }
		}

		public virtual object Value
		{
			get { return _value; }
		}
    }
}
