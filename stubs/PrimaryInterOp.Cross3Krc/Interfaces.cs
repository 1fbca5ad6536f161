// Stand-in for the controller HMI's COM server interop (PrimaryInterOp.Cross3Krc; the server runs only on a robot controller): only the members this code calls.
namespace PrimaryInterOp.Cross3Krc
{
    public interface ICKAsyncFile2 { }

    public interface ICKSyncIo2 { }

    public interface ICKSyncSelect2 { }

    public interface ICKSyncFile { }

    public interface ICKSyncMisc
    {
        void Execute(string bstrCommand);
    }

    public interface ICKSyncCodeError
    {
        void List(string bstrFullName, ref object varPlainError, ref object varErrorNumber, ref object varLine, ref object varColumn, ref object varParameter);
    }

    public interface ICKSyncModule
    {
        void GetProperties(string bstrName, int nMask, ref EKSourceType eSourceType, ref int nSize, ref int nLines, ref int nDataSize, ref int nAttributes,
            ref bool bVisible, ref bool bSelected, ref bool bLocked, ref bool bModified, ref bool bHidden, ref bool bProtected, ref bool bSystem, ref bool bError,
            ref string bstrComment, ref string bstrTechnology, ref EKItemState eSrcState, ref EKItemState eDatState);
        string GetUserAttribute(string bstrName, string bstrKey);
        object ModuleDependenciesList(EKInterpreter eInterpreter);
        void SetProperties(string bstrName, int nMask, bool bVisible, bool bLocked, string bstrComment, string bstrTechnology);
        void SetUserAttribute(string bstrName, string bstrKey, string bstrValue);
        void UserAttributesList(string bstrName, ref object varKeys, ref object varValues);
    }

    public interface ICKAsyncModule
    {
        void GetProperties(object pCallback, int nJobId, string bstrName, int nMask);
        void GetUserAttribute(object pCallback, int nJobId, string bstrName, string bstrKey);
        void ModuleDependenciesList(object pCallback, int nJobId, EKInterpreter eInterpreter);
        void SetProperties(object pCallback, int nJobId, string bstrName, int nMask, bool bVisible, bool bLocked, string bstrComment, string bstrTechnology);
        void SetUserAttribute(object pCallback, int nJobId, string bstrName, string bstrKey, string bstrValue);
        void UserAttributesList(object pCallback, int nJobId, string bstrName);
    }

    public interface ICKSyncEdit2
    {
        void Close(int nHandle, bool bSave);
        void DeleteLines(int nHandle, int nStart, int nCount);
        object GetLines(int nHandle, int nStart, int nCount);
        void GetProperties(int nHandle, ref int nLines, ref EKCodeType eCodeType);
        void InsertLines(int nHandle, int nStart, object varLines);
        int Open(string bstrFullName, int nOpenMode, EKEditMode eEditMode, string bstrDBModule, string bstrDBErrorKey);
        void OpenCloseRedeclare(EKEditMode eEditMode, string bstrFile, string bstrName, string bstrType, string bstrValue);
        void Redeclare(int nHandle, string bstrName, string bstrType, string bstrValue);
        void ReplaceLines(int nHandle, int nStart, int nCount, object varNewLines);
        void SelectLine(int nHandle, int nLine, string bstrOptions);
    }

    public interface ICKSyncFile3
    {
        void AnalyseAll();
        void Copy(string bstrSrcName, string bstrDestName, int nFlags);
        object CopyFile2Mem(string bstrSrcName, int nFlags);
        void CopyMem2File(object varContents, string bstrDestName, int nFlags);
        void Create(string bstrFullName, EKItemType eType, EKModulePart eModulePart, string bstrTemplate, bool bCreateAlways);
        void Delete2(string bstrFullName, int nFlags);
        string GetFullName(string bstrKrcName);
        string GetKrcName(string bstrFullName);
        void GetProperties(string bstrName, int nMask, ref int nAttributes, ref string bstrFullName, ref int nItemType, ref int nSize, ref int nSrcSize,
            ref int nDatSize, ref int nCreated, ref int nModified, ref int nAccessed, ref int nSrcModified, ref int nDatModified, ref int nVisible,
            ref int nEditMode, ref int nSrcState, ref int nDatState);
        void Move(string bstrSrcName, string bstrDestName, int nFlags);
        void NameList(string bstrPath, int nType, int nFlags, ref object varNames, ref object varInfos);
        void Restore(string bstrArchiveFileName);
        void SetAttribute(string bstrFullName, int nAttribute, int nMask);
        void SynchronizeMirror();
    }

    public interface ICKSyncVar2
    {
        void EditVar(string bstrName, string bstrValue);
        void SetMultiVar(string[] names, string[] values);
        void SetVar(string bstrName, string bstrValue);
        void SetVarDP(string bstrModule, string bstrName, string bstrValue);
        object ShowMultiVar(string[] names);
        string ShowVar(string bstrName);
        string ShowVarDP(string bstrModule, string bstrName);
    }

    public interface ICKAsyncVar2
    {
        void Cancel(int nJobId);
        void EditVar(object pCallback, int nJobId, string bstrName, string bstrValue);
        void SetInfo(object pCallback, int nJobId, string bstrName, int nInfo);
        void SetInfoDP(object pCallback, int nJobId, string bstrModule, string bstrName, int nInfo);
        void SetMultiVar(object pCallback, int nJobId, string[] names, string[] values);
        void SetVar(object pCallback, int nJobId, string bstrName, string bstrValue);
        void SetVarDP(object pCallback, int nJobId, string bstrModule, string bstrName, string bstrValue);
        void ShowMultiVar(object pCallback, int nJobId, string[] names);
        void ShowVar(object pCallback, int nJobId, string bstrName);
        void ShowVarDP(object pCallback, int nJobId, string bstrModule, string bstrName);
    }

    public interface ICKSyncMotion
    {
        void Lin(string bstrPosition);
        void LinRel(string bstrPosition);
        void Ptp(string bstrPosition);
        void PtpRel(string bstrPosition);
    }

    public interface ICKAsyncMotion
    {
        void Lin(object pCallback, int nJobId, string bstrPosition);
        void LinRel(object pCallback, int nJobId, string bstrPosition);
        void Ptp(object pCallback, int nJobId, string bstrPosition);
        void PtpRel(object pCallback, int nJobId, string bstrPosition);
    }
}
