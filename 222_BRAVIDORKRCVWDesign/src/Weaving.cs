using System.Linq;
using System.Collections.Specialized;
using System.Collections;

namespace BRAVIDOR.KRC.VW.Design
{
    /// <summary>
    /// The base class for weaving commands.
    /// </summary>
    public abstract class WeavingStatement : TreeNode
    {
        /// <summary>
        /// Processing of the statement consists of firing all corresponding callbacks
        /// previously registered with the Add method.
        /// </summary>
        /// <param name="callbackSet">Callback set or client identifier</param>
        public abstract override void ProcessStatement(int callbackSet);
        
        /// <summary>
        /// The index for the weave pattern.
        /// </summary>
        public readonly sbyte WeavePattern;
        /// <summary>
        /// Specifies the allowed minimum for this token node type.
        /// </summary>
        public const short MinWeavePattern = 1;
        /// <summary>
        /// Specifies the allowed maximum for this token node type.
        /// </summary>
        public const short MaxWeavePattern = 7;
        /// <summary>
        /// The amplitude of the weave pattern.
        /// </summary>
        public readonly sbyte Amplitude;
        /// <summary>
        /// Specifies the allowed minimum for this token node type.
        /// </summary>
        public const short MinAmplitude = 1;
        /// <summary>
        /// Specifies the allowed maximum for this token node type.
        /// </summary>
        public const short MaxAmplitude = 30;
        /// <summary>
        /// The wavelength of the weave pattern.
        /// </summary>
        public readonly sbyte WeaveLength;
        /// <summary>
        /// Specifies the allowed minimum for this token node type.
        /// </summary>
        public const short MinWeaveLength = 1;
        /// <summary>
        /// Specifies the allowed maximum for this token node type.
        /// </summary>
        public const short MaxWeaveLength = 50;
        /// <summary>
        /// The plane rotation of the weave pattern in [degree].
        /// </summary>
        public readonly sbyte PlaneRotation;
        /// <summary>
        /// Specifies the allowed minimum for this token node type.
        /// </summary>
        public const short MinPlaneRotation = -90;
        /// <summary>
        /// Specifies the allowed maximum for this token node type.
        /// </summary>
        public const short MaxPlaneRotation = 90;
        /// <summary>
        /// Constructor for <c>ACTIVATE_WEAVE</c> and <c>DEACTIVATE_WEAVE</c> instructions.<br />
        /// If <item><c>theWeavePattern</c></item>, <item><c>Amplitude</c></item>, <item><c>theWeaveLength</c></item>
        /// or <item><c>thePlaneRotation</c></item> is outside of their respective limits an exception is thrown.
        /// </summary>
        /// <param name="theWeavePattern">
        /// The index for the weave pattern.<br />
        /// This value must be in the range from 1-7.
        /// </param>
        /// <param name="theAmplitude">
        /// The amplitude of the weave pattern.<br />
        /// This value must be in the range from 1-30.
        /// </param>
        /// <param name="theWeaveLength">
        /// The wavelength of the weave pattern.<br />
        /// This value must be in the range from 1-50.
        /// </param>
        /// <param name="thePlaneRotation">
        /// The plane rotation of the weave pattern in [degree].<br />
        /// This value must be in the range from (-90)-90.
        /// </param>
        /// <param name="theSourceString">Source String.(Only used for error reporting in Parser)</param>
        /// <param name="theLineNumber">Line Number.(Only used for error reporting in Parser)</param>
        public WeavingStatement(sbyte theWeavePattern, sbyte theAmplitude, sbyte theWeaveLength, sbyte thePlaneRotation,
            string theSourceString, int theLineNumber)
            : base(theSourceString, theLineNumber)
        {
            // The checks run in the order pattern, amplitude, length, rotation, and the first
            // violation wins. Every value is widened from sbyte to compare with the short limits.
            if ((theWeavePattern < MinWeavePattern) || (theWeavePattern > MaxWeavePattern))
            {
                // The error values go in the order name, value, minimum, maximum. For a pattern of
                // 9 the list is "Weave Pattern", "9", "1", "7".
                var stringValues = new StringCollection { "Weave Pattern", theWeavePattern.ToString() };
                stringValues.Add(MinWeavePattern.ToString());
                stringValues.Add(MaxWeavePattern.ToString());
                throw new VWProgramException(VWProgramError.InvalidXXIndex, stringValues);
            }
            // Amplitude, wave length and pattern all reject 0 and negative values, because each
            // minimum is 1.
            if ((theAmplitude < MinAmplitude) || (theAmplitude > MaxAmplitude))
            {
                var stringValues = new StringCollection { "Amplitude", theAmplitude.ToString() };
                stringValues.Add(MinAmplitude.ToString());
                stringValues.Add(MaxAmplitude.ToString());
                throw new VWProgramException(VWProgramError.InvalidXXIndex, stringValues);
            }
            if ((theWeaveLength < MinWeaveLength) || (theWeaveLength > MaxWeaveLength))
            {
                var stringValues = new StringCollection { "Weave Length", theWeaveLength.ToString() };
                stringValues.Add(MinWeaveLength.ToString());
                stringValues.Add(MaxWeaveLength.ToString());
                throw new VWProgramException(VWProgramError.InvalidXXIndex, stringValues);
            }
            // Plane rotation is the only signed range here, running from -90 to 90. An sbyte can
            // hold -128 to 127, so both ends are reachable.
            if ((thePlaneRotation < MinPlaneRotation) || (thePlaneRotation > MaxPlaneRotation))
            {
                var stringValues = new StringCollection { "Plane Rotation", thePlaneRotation.ToString() };
                stringValues.Add(MinPlaneRotation.ToString());
                stringValues.Add(MaxPlaneRotation.ToString());
                throw new VWProgramException(VWProgramError.InvalidXXIndex, stringValues);
            }

            // The fields are assigned only after every check has passed, so a half-validated
            // weaving node is never created.
            this.WeavePattern = theWeavePattern;
            this.Amplitude = theAmplitude;
            this.WeaveLength = theWeaveLength;
            this.PlaneRotation = thePlaneRotation;
        }
    }

    /// <summary>
    /// Create a new instance of the ACTIVATE_WEAVE class that represents the parsed task tree node.
    /// </summary>
    public class ActivateWeave : WeavingStatement
    {
        /// <summary>
        /// Constructor for <c>ACTIVATE_WEAVE</c> instruction.<br />
        /// If <item><c>theWeavePattern</c></item>, <item><c>Amplitude</c></item>, <item><c>theWeaveLength</c></item>
        /// or <item><c>thePlaneRotation</c></item> is outside of their respective limits an exception is thrown.
        /// </summary>
        /// <param name="theWeavePattern">
        /// The index for the weave pattern.<br />
        /// This value must be in the range from 1-7.
        /// </param>
        /// <param name="theAmplitude">
        /// The amplitude of the weave pattern.<br />
        /// This value must be in the range from 1-30.
        /// </param>
        /// <param name="theWeaveLength">
        /// The wavelength of the weave pattern.<br />
        /// This value must be in the range from 1-50.
        /// </param>
        /// <param name="thePlaneRotation">
        /// The plane rotation of the weave pattern in [degree].<br />
        /// This value must be in the range from (-90)-90.
        /// </param>
        /// <param name="theSourceString">Source String.(Only used for error reporting in Parser)</param>
        /// <param name="theLineNumber">Line Number.(Only used for error reporting in Parser)</param>
        public ActivateWeave(sbyte theWeavePattern, sbyte theAmplitude, sbyte theWeaveLength, sbyte thePlaneRotation,
            string theSourceString, int theLineNumber)
            : base(theWeavePattern, theAmplitude, theWeaveLength, thePlaneRotation, theSourceString, theLineNumber)
        {
        }

        /// <summary>
        /// Processing of the statement consists of firing all corresponding callbacks
        /// previously registered with the Add method.
        /// </summary>
        /// <param name="callbackSet">Callback set or client identifier</param>
        public override void ProcessStatement(int callbackSet)
        {
            // Activate and deactivate keep separate callback lists even though they share a base
            // class.
            ProcessStatement(callbackSet, MyCallbacks);
        }


        #region Callback related Methods and Variables
        /// <summary>
        /// This static list is shared by all ActivateWeave nodes.
        /// </summary>
        private static System.Collections.ArrayList MyCallbacks
            = new System.Collections.ArrayList(2);
        /// <summary>
        /// This method is called by a client to register a call back methode.<br />
        /// The delegate specifies the methods signature. By invoking the method
        /// with a callback a client will become notified whenever the process statement
        /// is executed.
        /// </summary>
        /// <param name="callback">
        /// A delegate that registers the call-back.
        /// </param>
        /// <param name="callbackSet">
        /// An identifier to specify a group of callbacks.
        /// </param>
        public static void SetProcessStatementCallback(
            ProcessStatementDelegate callback, int callbackSet)
        {
            // The registration applies only to ACTIVATE_WEAVE nodes.
            TreeNode.SetProcessStatementCallback(callback, callbackSet, ActivateWeave.MyCallbacks);
        }
        #endregion Callback related Methods and Variables
    }

    /// <summary>
    /// Create a new instance of the DEACTIVATE_WEAVE class that represents the parsed task tree node.
    /// </summary>
    public class DeactivateWeave : WeavingStatement
    {
        /// <summary>
        /// Constructor for <c>DEACTIVATE_WEAVE</c> instruction.<br />
        /// If <item><c>theWeavePattern</c></item>, <item><c>Amplitude</c></item>, <item><c>theWeaveLength</c></item>
        /// or <item><c>thePlaneRotation</c></item> is outside of their respective limits an exception is thrown.
        /// </summary>
        /// <param name="theWeavePattern">
        /// The index for the weave pattern.<br />
        /// This value must be in the range from 1-7.
        /// </param>
        /// <param name="theAmplitude">
        /// The amplitude of the weave pattern.<br />
        /// This value must be in the range from 1-30.
        /// </param>
        /// <param name="theWeaveLength">
        /// The wavelength of the weave pattern.<br />
        /// This value must be in the range from 1-50.
        /// </param>
        /// <param name="thePlaneRotation">
        /// The plane rotation of the weave pattern in [degree].<br />
        /// This value must be in the range from (-90)-90.
        /// </param>
        /// <param name="theSourceString">Source String.(Only used for error reporting in Parser)</param>
        /// <param name="theLineNumber">Line Number.(Only used for error reporting in Parser)</param>
        public DeactivateWeave(sbyte theWeavePattern, sbyte theAmplitude, sbyte theWeaveLength, sbyte thePlaneRotation,
            string theSourceString, int theLineNumber)
            : base(theWeavePattern, theAmplitude, theWeaveLength, thePlaneRotation, theSourceString, theLineNumber)
        {
        }

        /// <summary>
        /// Processing of the statement consists of firing all corresponding callbacks
        /// previously registered with the Add method.
        /// </summary>
        /// <param name="callbackSet">Callback set or client identifier</param>
        public override void ProcessStatement(int callbackSet)
        {
            // This method fires only the DeactivateWeave callbacks.
            ProcessStatement(callbackSet, MyCallbacks);
        }


        #region Callback related Methods and Variables
        /// <summary>
        /// This static list is separate from the one in ActivateWeave.
        /// </summary>
        private static System.Collections.ArrayList MyCallbacks
            = new System.Collections.ArrayList(2);

        /// <summary>
        /// This method is called by a client to register a call back methode.<br />
        /// The delegate specifies the methods signature. By invoking the method
        /// with a callback a client will become notified whenever the process statement
        /// is executed.
        /// </summary>
        /// <param name="callback">
        /// A delegate that registers the call-back.
        /// </param>
        /// <param name="callbackSet">
        /// An identifier to specify a group of callbacks.
        /// </param>
        public static void SetProcessStatementCallback(
            ProcessStatementDelegate callback, int callbackSet)
        {
            // The registration applies only to DEACTIVATE_WEAVE nodes.
            TreeNode.SetProcessStatementCallback(callback, callbackSet, DeactivateWeave.MyCallbacks);
        }
        #endregion Callback related Methods and Variables
    }
}
