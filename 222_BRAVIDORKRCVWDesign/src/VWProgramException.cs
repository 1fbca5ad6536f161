/*
 * Carries a VWProgramError code and string parameters for its message; the three standard
 * constructors leave Error at its default value and MessageParameters null.
 */
using System;
using System.Collections.Specialized;

namespace BRAVIDOR.KRC.VW.Design {

    public class VWProgramException : ApplicationException {
        public readonly VWProgramError Error;
        public readonly StringCollection MessageParameters;


        public VWProgramException() :
          base() {
        }


        public VWProgramException(string message) :
          base(message) {
        }


        public VWProgramException(string message, Exception inner) :
          base(message, inner) {
        }


        public VWProgramException(VWProgramError theError) {
            Error = theError;
            // Starts with an empty collection, so MessageParameters is non-null here.
            MessageParameters = new StringCollection();
        }


        public VWProgramException(VWProgramError theError, StringCollection theMessageParameters) {
            Error = theError;
            // Keeps the caller's collection reference as given, which may be null.
            MessageParameters = theMessageParameters;
        }
    }

}
