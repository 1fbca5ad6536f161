namespace BelneVel.Dtms.Common.Xml.FDTApplicationIdSchema {
    
    
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public enum applicationId {
        
        Unknown,
        
        fdtAdjustSetValue,
        
        fdtAssetManagement,
        
        fdtAuditTrail,
        
        fdtConfiguration,
        
        fdtDiagnosis,
        
        fdtForce,
        
        fdtManagement,
        
        fdtObserve,
        
        fdtOfflineCompare,
        
        fdtOfflineParameterize,
        
        fdtOnlineCompare,
        
        fdtOnlineParameterize,
        
        fdtIdentify,
        
        fdtCalibration,
        
        fdtMainOperation,
        
        fdtNetworkManagement,
        
        ConfigMax,
        
        ConfigMin,
        
        Configuration,
        
        Diagnosis,
        
        ExtendedDiagnosis,
        
        FdtMetaDataReply,
        
        Maintenance,
        
        MasterData,
        
        ProcessData,
        
        Service,
        
        Shared,
        
        SystemConfiguration,
        
        SystemDevice,
        
        SystemProcessData,
        
        UserRetentive,
        
        VendorSpecific,
        
        Communication,
        
        DownloadFromDevice,
    }
}
