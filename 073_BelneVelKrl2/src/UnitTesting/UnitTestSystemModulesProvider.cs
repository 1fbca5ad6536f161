/*
 * Supplies two small in-memory system data files, $OPERATE.DAT and $OPERATE_2.DAT, so tests can
 * resolve a reduced set of system declarations. Declarations passed to the constructor are joined
 * with line breaks and inserted at the {0} placeholder of the $OPERATE template. Each SystemModule
 * holds a factory delegate that builds a fresh UTF-8 MemoryStream every time it is invoked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Krl2.UnitTesting
{
    public class UnitTestSystemModulesProvider : ISystemModulesProvider
    {
        private readonly string operate_2String = @"
                                       DEFDAT $OPERATE_2 PUBLIC
                                       DECL ERROR_T $ERR
                                       ENDDAT
                                     ";

        /// <summary>
        /// Used as a string.Format template, so {0} receives the extra declarations and any literal
        /// braces added here would have to be doubled.
        /// </summary>
        private readonly string operateString = @"
                                       DEFDAT $OPERATE PUBLIC
                                       BOOL $IN[8192]
                                       BOOL $OUT[8192]

                                       EXTFCTP  VAR_STATE VARSTATE(CHAR VAR_STR[80] :IN)
                                       EXTP  ERR_CLEAR (ERROR_T PERR :OUT)
                                       EXTP  ERR_RAISE (ERROR_T PERR :OUT)
                                       
                                       EXTFCTP  BOOL STRCOMP(CHAR STRCOMP[2047] :IN,CHAR STRCOMP2[2047] :IN,CASE_SENSE_T CASE_MODE :IN)

                                       ENUM INT_TYP_E I_NORMAL,I_INTERRUPT,I_STOP_INTERRUPT
                                       ENUM PROG_INT_E R_INT,S_INT,EXT_S_INT1,EXT_S_INT2,EXT_S_INT3,EXT_S_INT4,EXT_S_INT5,EXT_S_INT6,EXT_S_INT7
                                       ENUM TRIGGER_UP_TYPE TRG_NONE,TRG_REGULAR,TRG_BACKWARD,TRG_RESTART,TRG_REPLAY,TRG_FORWARD
                                       STRUC ERROR_T INT NUMBER,PROG_INT_E INTERPRETER,INT_TYP_E INT_TYPE,INT INT_PRIO,LINE_NR,CHAR MODULE[24],UP_NAME[24],TRIGGER_UP_TYPE TRIGGER_TYPE
                                       {0}
                                       ENDDAT
                                     ";

        public UnitTestSystemModulesProvider(IEnumerable<string> additionalDeclarations)
        {
            AdditionalDeclarations = additionalDeclarations;
        }

        /// <summary>
        /// With no extras the placeholder is replaced by an empty string.
        /// </summary>
        public UnitTestSystemModulesProvider()
            : this(null)
        {
        }

        /// <summary>
        /// Raised only through RaiseSystemModulesChanged, which derived classes can call.
        /// </summary>
        public event EventHandler SystemModulesChanged;

        public IEnumerable<SystemModule> GetSystemModules()
        {
            // Each invocation of the delegate formats the template and creates a new stream, so
            // every read starts at position zero.
            yield return new SystemModule("$OPERATE.DAT", () => new MemoryStream(Encoding.UTF8.GetBytes(OriginalString(operateString, AdditionalDeclarations))));
            yield return new SystemModule("$OPERATE_2.DAT", () => new MemoryStream(Encoding.UTF8.GetBytes(this.operate_2String)));
        }

        public IEnumerable<string> AdditionalDeclarations { get; }

        protected virtual void RaiseSystemModulesChanged()
        {
            this.SystemModulesChanged?.Invoke(this, EventArgs.Empty);
        }

        private string OriginalString(string originalString, IEnumerable<string> additionalStatements)
        {
            // Null becomes an empty string; otherwise, e.g. "DECL INT A", "DECL INT B" are placed
            // on two lines at the placeholder.
            var statements = additionalStatements == null ? string.Empty : string.Join(Environment.NewLine, additionalStatements);
            return string.Format(originalString, statements);
        }
    }
}
