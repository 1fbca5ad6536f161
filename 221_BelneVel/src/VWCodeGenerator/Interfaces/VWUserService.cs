using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using BelneVel.VWCodeGenerator.IlfFactory;

namespace BelneVel.VWCodeGenerator.Interfaces
{
#pragma warning disable 612,618
    /// <summary>
    /// COM-creatable service behind the editor's inline form for the user command; the fixed Guid
    /// is the class identity COM clients register against.
    /// </summary>
    [ComVisible(true), Guid("28CDF149-2ED8-418b-A7AF-10310023817F"), ClassInterface(ClassInterfaceType.None)]
    public class VWUserService : IVWUserService, IDisposable
#pragma warning restore 612,618
    {
        bool disposed;
        string consumerId;
        VWKrlGenerator codeGenerator;
        VW_UserInlineForm vw_UserILF;
        UserConfigTyp lastUserConfigType;

        /// <summary>
        /// Constructor of CodeGeneratorServices.
        /// </summary>
        /// <param name="codeGenerator">codeGenerator object that communicates with VW_User</param>
        /// <param name="consumerId">consumerId Id of controller</param>
        public VWUserService(VWKrlGenerator codeGenerator, string consumerId)
        {
            // An empty id also throws ArgumentNullException, not just null.
            if (string.IsNullOrEmpty(consumerId))
            {
                throw new ArgumentNullException("consumerId");
            }
            this.consumerId = consumerId;
            Trace.TraceInformation("CodeGeneratorServices(consumerId={0}) created", ConsumerId);

            this.codeGenerator = codeGenerator;

            vw_UserILF = new VW_UserInlineForm(this.codeGenerator);
        }

        /// <summary>gets the ConsumerId.</summary>
        public string ConsumerId
        {
            get { return consumerId; }
        }

        public void SetVWUserIniPath(string path)
        {
            codeGenerator.SetVWUserPath(path);
        }

        public void InitVWUser()
        {
            // Replaces the form, dropping whatever parameters the previous form held.
            vw_UserILF = new VW_UserInlineForm(codeGenerator);
        }

        public string GetVWUserILF(string param)
        {
            vw_UserILF.SetVWParam(param);
            // Only loads the parameters into the form; the return value is always empty.
            return "";
        }

        public void CancelInlineForm()
        {
            vw_UserILF.ForceMissingItems(1, true);
        }

        public void ChangedInlineForm(ref int nCallbackFlags, ref string szParam, string szFileName, short nLineNo, ref string szCmd, ref string strVariant, string szRevision)
        {
            vw_UserILF.ChangedVWUserForm(ref nCallbackFlags, ref szParam);
        }

        public void GetInlineForm(ref string strForm, ref int nCallbackFlags, string szParam, string szFileName,
            short nLineNo, short nEdMode, ref string strCmd, ref string strVariant, ref string strRevision)
        {
            vw_UserILF.SetVWParam(szParam);
            strForm = vw_UserILF.XMLString;
        }

        /// <summary>
        /// Get the kirl code for new Command fold or statement.</summary>
        public void GetKirlCode(ref string strline, ref string strFileName, ref string strSearch, ref int nCallbackFlags, short nMode)
        {

        }

        /// <param name="strSKB">VW_User softkey bar</param>
        /// <param name="nEdMode">VW_User mode</param>
        public void GetSKB(ref string strSKB, short nEdMode)
        {
            strSKB = vw_UserILF.SoftkeyBar;
        }

        public void InlineFormGotFocus(ref int nCallbackFlags, short nField)
        {
            vw_UserILF.DefFlield = nField;
        }

        /// <summary>
        /// Check if command dot net code and form create code should be generated.
        /// </summary>
        /// <param name="nCallbackFlags">[IN/OUT] Command callback flags</param>
        /// <param name="szParam">[IN/OUT] Statement parameters</param>
        /// <param name="szSourceFileName">[IN] source filename</param>
        /// <param name="szDestFileName">[IN] destination filename. In case this file is different form the source filename is punch out done</param>
        /// <param name="nLineNo">[IN] cursor line in SourceFileName</param>
        /// <param name="nEdMode">[IN] = 0: scan, = 1: new (in which file will kcl code be generated)</param>
        /// <param name="szCmd">[IN] = CMD stament verb</param>
        /// <param name="szVariant">[IN] False: %C for CMD, true: %E for CMD</param>
        /// <param name="szRevision">[IN] File revision ( %(%R 8.3.17,00))</param>
        /// <param name="nMode">[IN] = 0 FOLD, = 1 continued CALL</param>
        /// <returns>true: Code can be generate.</returns>
        public bool IsAllowed(ref int nCallbackFlags, string szParam,
            string szSourceFileName, string szDestFileName, short nLineNo, short nEdMode, string szCmd, string szVariant,
            string szRevision, short nMode)
        {
            try
            {
                codeGenerator.SetModuleType(szDestFileName);
                // Forces missing items before the parameters are loaded, so every call starts from
                // the same state.
                vw_UserILF.ForceMissingItems(1, true);
                // A non-short-circuit '|' is used, so ModuleTypeChanged always runs and keeps
                // lastUserConfigType current.
                if (codeGenerator.IsVWUserChanged | ModuleTypeChanged())
                {
                    codeGenerator.CheckVW_User();
                    vw_UserILF.Refresh();
                }
                if (szParam != "")
                {
                    vw_UserILF.SetVWParam(szParam);
                }
                else
                {
                    // With no parameters, default parameters for a new command are loaded.
                    vw_UserILF.SetVWParam("%P 2:VW.User P1=1 P2=1 P3=1 P4=1 P5=1 P6=1 P7=EIN P8=101,3:   USER");
                }
                return (codeGenerator.IsVW_UserAllowed(szDestFileName));

            }
            catch
            {

                return false;
            }
        }

        public string GetParamString(string szParam)
        {
            // Empty parameters leave the form's current values in use.
            if (szParam != string.Empty)
            {
                vw_UserILF.SetVWParam(szParam);
            }
            return vw_UserILF.GetParamString();
        }

        public string GetVWUserFoldString(string szParam)
        {
            var foldString = string.Empty;
            if (szParam != string.Empty)
            {
                vw_UserILF.SetVWParam(szParam);
            }
            foldString = vw_UserILF.GetFoldString(codeGenerator.GetModuleType);
            return foldString;
        }

        /// <summary>
        /// Compare last User Config Type form with current.
        /// </summary>
        private bool ModuleTypeChanged()
        {
            // Has a side effect: it stores the current type, so a change is reported only once.
            if (lastUserConfigType != codeGenerator.VW_UserConfigType)
            {
                lastUserConfigType = codeGenerator.VW_UserConfigType;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only marks the object disposed and writes a trace; no held object is released, and later
        /// calls still work.
        /// </summary>
        public void Dispose()
        {
            if (disposed)
                return;
            disposed = true;

            GC.SuppressFinalize(this);

            Trace.TraceInformation("CodeGeneratorServices.Dispose(): Exit");
        }
    }
}
