namespace BelneVel.Dtms.Common.Xml.FDTDataTypesSchema {
    
    
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public enum alarmType {
        
        Unknown,
        
        highHighAlarm,
        
        highAlarm,
        
        lowLowAlarm,
        
        lowAlarm,
    }
    
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public enum channelMode {
        
        Unknown,
        
        communication,
        
        moduleSlot,
        
        processValue,
        Reconfigurable,
        gateway,
    }
    
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public enum classificationDomainId {
        
        Unknown,
        
        powerDistribution,
        
        motionControl,
        
        measurement,
        
        operatorInterface,
        
        modulesAndControllers,
    }
    
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public enum classificationId {
        
        Unknown,
        
        flow,
        
        level,
        
        pressure,
        
        temperature,
        
        valve,
        
        positioner,
        
        actuator,
        
        nc_rc,
        
        encoder,
        
        speedDrive,
        
        hmi,
        
        analogInput,
        
        analogOutput,
        
        digitalInput,
        
        digitalOutput,
        
        electrochemicalAnalyser,
        
        dtmSpecific,
        
        universal,
        
        analyser,
        
        remoteIO,
        
        analogCombinedIO,
        
        digitalCombinedIO,
        
        recorder,
        
        controller,
        
        angle,
        
        limitSwitch,
        
        converter,
        
        motor,
        
        switchboard,
        
        circuitBreaker,
        
        powerMonitoring,
        
        distributionPanel,
        
        contactor,
        
        protectionStarter,
        
        softStarter,
        
        drive,
        
        axisControl,
        
        motorControlCenter,
        
        controlValve,
        
        electrical,
        
        density,
        
        quality,
        
        speedOrRotaryFrequency,
        
        radiation,
        
        weightMass,
        
        distanceOrPositionPresence,
        
        pushButton,
        
        joystick,
        
        keypad,
        
        pilotLight,
        
        stackLight,
        
        display,
        
        combinedButtonsAndLights,
        
        operatorStation,
        
        generalInput,
        
        generalOutput,
        
        combinedInputOutput,
        
        relay,
        
        timer,
        
        scanner,
        
        programmableController,
    }
    
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public enum communicationError {
        
        Unknown,
        
        abort,
        
        busy,
        
        invalidCommunicationReference,
        
        noConnection,
        
        noParallelServices,
        
        noPendingRequest,
        
        unknownError,
        
        timeout,
        
        dtmSpecific,
        
        notSupportedFeature,
        
        sequenceTimeExpired,

        /// <summary>
        /// No error: never written, a request that succeeded carries no communication error.
        /// </summary>
        noError,

        /// <summary>The request lacked data it needs (e.g. an unknown request type).</summary>
        missingRequestData,
        OK = noError,
        NoDevice = noConnection,
        NoCommunication = noConnection,
        NoProtocol = dtmSpecific,
        OperationNotSupported = notSupportedFeature,
        Timeout = timeout,
        WrongCommunicationReference = invalidCommunicationReference,
    }
    
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public enum communicationType {
        
        Unknown,
        
        supported,
        
        required,
    }
    
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public enum dataSetState {
        
        Unknown,
        
        default_1,
        
        validModified,
        
        invalidModified,
        
        allDataLoaded,
    }
    
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public enum dataType {
        
        Unknown,
        
        byte_1,
        
        float_1,
        
        double_1,
        
        int_1,
        
        unsigned,
        
        enumerator,
        
        bitEnumerator,
        
        index,
        
        ascii,
        
        packedAscii,
        
        password,
        
        bitString,
        
        hexString,
        
        date,
        
        time,
        
        dateAndTime,
        
        duration,
        
        binary,
        
        structured,
        
        dtmSpecific,
        
        bit,
        
        boolean,
        
        structure,
        
        octetString,
        
        unsignedInt,
        
        signedInt,
        
        integer,
        
        floatingPoint,
        
        doubleFloatingPoint,
        
        visibleString,
        
        visibleString_not_used_as_of_FDT_1_5,

        /// <summary>
        /// A channel holding an object rather than data; such channels are not shown.
        /// </summary>
        @object,
        Undefined = Unknown,
        BOOLEAN_Data = boolean,
        BIT_ARRAY_Data = bitString,
        SIGNED_INTEGER_Data = signedInt,
        UNSIGNED_INTEGER_Data = unsignedInt,
        OCTET_STRING_Data = octetString,
        REAL_Data = floatingPoint,
        String = visibleString,
        STRING_6_1_31_7_6_16_3 = ascii,
        TIME_VALUE = date,
        DATE_AND_TIME = dateAndTime,
        DATE_AND_TIME_differnce = duration,
        unsigned8 = byte_1,
        unsignedByte = byte_1,
        dataTypeByte = byte_1,
    }
    
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public enum deviceGraphicState {
        
        Unknown,
        
        device,
        
        diagnosis,
        
        oem,
    }
    
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public enum documentClassification {
        
        Unknown,
        
        help,
        
        technicalDocumentation,
        
        orderingInformation,
        
        miscellaneous,
    }
    
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public enum dtmStateMachine {
        
        Unknown,
        
        communicationSet,
        
        goingOnline,
        
        goingOffline,
        
        online,
    }
    
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public enum levelOfSupport {
        
        Unknown,
        
        full,
        
        @partial,
    }
}
