/*
 * Exposes library-wide numeric constants as static read-only properties. Each read fetches the
 * value from the native side through kcorePINVOKE and applies the usual pending-exception rethrow.
 * Nothing is cached in managed code, and the class holds no state.
 */
namespace LANDALIA.klib.kcore
{
    public class kcore
    {
        /// <summary>
        /// Each getter makes one native call per read, so code that uses a constant inside a hot
        /// loop can copy it into a local first.
        /// </summary>
        public static double PI
        {
            get
            {
                double ret = kcorePINVOKE.PI_get();
                if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
                return ret;
            }
        }

        public static double DEG2RAD
        {
            get
            {
                double ret = kcorePINVOKE.DEG2RAD_get();
                if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
                return ret;
            }
        }

        public static double RAD2DEG
        {
            get
            {
                double ret = kcorePINVOKE.RAD2DEG_get();
                if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
                return ret;
            }
        }

        /// <summary>
        /// The EPS_EM03, EPS_EM06 and EPS_EM10 getters follow the same pattern; their values live
        /// on the native side and are not set anywhere in this class.
        /// </summary>
        public static double EPS_EM03
        {
            get
            {
                double ret = kcorePINVOKE.EPS_EM03_get();
                if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
                return ret;
            }
        }

        public static double EPS_EM06
        {
            get
            {
                double ret = kcorePINVOKE.EPS_EM06_get();
                if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
                return ret;
            }
        }

        public static double EPS_EM10
        {
            get
            {
                double ret = kcorePINVOKE.EPS_EM10_get();
                if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
                return ret;
            }
        }

        /// <summary>
        /// Read natively like the other constants, so the number itself is not visible from managed
        /// code.
        /// </summary>
        public static double GRAVITATIONAL_ACCELERATION
        {
            get
            {
                double ret = kcorePINVOKE.GRAVITATIONAL_ACCELERATION_get();
                if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
                return ret;
            }
        }

        public static double METER_TO_MILLIMETER
        {
            get
            {
                double ret = kcorePINVOKE.METER_TO_MILLIMETER_get();
                if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
                return ret;
            }
        }

      /// <summary>
      /// Empty public constructor; every member is static, so an instance gives access to nothing
      /// more.
      /// </summary>
      public kcore() {
      }

    }

}
