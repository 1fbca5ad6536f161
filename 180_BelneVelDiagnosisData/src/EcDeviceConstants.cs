namespace BelneVel.DiagnosisData {
   public class EcDeviceConstants{
   
      /// <summary>
      /// Unknown is value 0, so it is the default for a device whose status was never set.
      /// </summary>
      public enum DeviceConfiguredStatus {
         Unknown,
         ConfiguredOnline,
         ConfiguredOffline,
         NotConfiguredOnline,
         HotConnect,

         // Names the diagnosis service converter uses for these values.
         UNDEFINED = Unknown,
         MATCH = ConfiguredOnline,
         MISSING = ConfiguredOffline,
         EXCESSIVE = NotConfiguredOnline,
         MISMATCH = 5,
         None = 6
      }

      public enum DeviceErrorStatus {
         Unknown ,
         Ok ,
         Wrong,
         Error,

         // Names the diagnosis service converter uses for these values.
         UNDEFINED = Unknown,
         GREEN = Ok,
         YELLOW = Wrong,
         RED = Error
      }

      /// <summary>
      /// Values are not contiguous: there is nothing between BOOTSTRAP (3) and OP (8). Casts from
      /// raw numbers can therefore produce names that are not defined here.
      /// </summary>
      public enum DeviceEtherCatState {
         // BC++ dummy: BC++ does not yet have an entry for this state -- needed to 
         // initialize the array properly. Use instead of ETHERCAT_SLAVE_STATE_LAST
         BCppDummy = -1,

         // zero is an intentional value
         UNKNOWN = 0,

         // Slave: init state
         INIT = 1,

         // Slave: connected, pre-operational state (PDO is active)
         PREOP = 2,

         // Slave initialization state
         BOOTSTRAP = 3,

         // Slave: safe operational state (PDO is active, Read only)
         SAFEOP = 4,

         // Slave: operational state (PDO is active, Read/Write)
         OP = 8,

         // Names the diagnosis service converter uses for these values.
         Disappear = UNKNOWN,
         Init = INIT,
         Preoperational = PREOP,
         BootStrap = BOOTSTRAP,
         SafeOperational = SAFEOP,
         Operational = OP,
         State20 = 20
      }
   }
}
