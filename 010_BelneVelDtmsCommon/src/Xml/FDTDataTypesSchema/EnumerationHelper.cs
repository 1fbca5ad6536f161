/*
 * Converts between fixed text tokens and the members of the FDT data type enums, one pair of
 * methods per enum. Each Parse method matches its string against a switch of exact, case-sensitive
 * literals and returns the matching member. Each ToString extension runs the reverse switch and
 * returns the same literal. The two switches of a pair list the same tokens, so for every member
 * they cover, parsing the written token gives back that member. Any token or value without a case
 * throws InvalidOperationException instead of falling back to a default, so bad input surfaces as
 * an exception at the call site.
 */
#pragma warning disable 1591

namespace BelneVel.Dtms.Common.Xml.FDTDataTypesSchema
{
    
    /// <summary>
    /// Holds no state; every method is a pure lookup, so it can be called from any thread in any
    /// order. Adding a member to one of the enums needs a case in both its Parse method and its
    /// ToString method; otherwise that member throws on write or its token throws on read.
    /// </summary>
    public static class EnumerationHelper
    {
        /// <summary>
        /// C# compares string switch labels ordinally, so "highAlarm" returns alarmType.highAlarm,
        /// while "HighAlarm" or "highAlarm " (trailing space) reach the default branch and throw.
        /// Tokens are not trimmed or normalised.
        /// </summary>
        internal static alarmType ParsealarmType(string value) {
            switch (value) {
                case "highHighAlarm":
                    return alarmType.highHighAlarm;
                case "highAlarm":
                    return alarmType.highAlarm;
                case "lowLowAlarm":
                    return alarmType.lowLowAlarm;
                case "lowAlarm":
                    return alarmType.lowAlarm;
                default:
                    // A null value also lands here, because a null string matches no case label.
                    // Concatenating null yields an empty string, so the message then begins with a
                    // space.
                    throw new System.InvalidOperationException(value + " is invalid for alarmType");
            }
        }
        
        /// <summary>
        /// Because an enum already has an instance ToString(), writing value.ToString() always
        /// binds to that instance method and never to this extension. To get the token from here,
        /// call EnumerationHelper.ToString(value) explicitly.
        /// </summary>
        internal static string ToString(this alarmType value) {
            switch (value) {
                case alarmType.highHighAlarm:
                    return "highHighAlarm";
                case alarmType.highAlarm:
                    return "highAlarm";
                case alarmType.lowLowAlarm:
                    return "lowLowAlarm";
                case alarmType.lowAlarm:
                    return "lowAlarm";
                default:
                    // Here value.ToString() binds to the built-in Enum.ToString, not to this
                    // method, so the error path cannot recurse. For an unhandled value, it prints
                    // the member name, or the bare number when no member has that value; for
                    // example, a cast of 42 with no such member gives "42".
                    throw new System.InvalidOperationException(value.ToString() + " is invalid fo alarmType");
            }
        }
        
        /// <summary>
        /// The case order has no effect on the result, since each label is distinct and returns at
        /// once. A longer list therefore costs no more per lookup in a way callers need to care
        /// about.
        /// </summary>
        internal static classificationId ParseclassificationId(string value) {
            switch (value) {
                case "flow":
                    return classificationId.flow;
                case "level":
                    return classificationId.level;
                case "pressure":
                    return classificationId.pressure;
                case "temperature":
                    return classificationId.temperature;
                case "valve":
                    return classificationId.valve;
                case "positioner":
                    return classificationId.positioner;
                case "actuator":
                    return classificationId.actuator;
                case "nc_rc":
                    return classificationId.nc_rc;
                case "encoder":
                    return classificationId.encoder;
                case "speedDrive":
                    return classificationId.speedDrive;
                case "hmi":
                    return classificationId.hmi;
                case "analogInput":
                    return classificationId.analogInput;
                case "analogOutput":
                    return classificationId.analogOutput;
                case "digitalInput":
                    return classificationId.digitalInput;
                case "digitalOutput":
                    return classificationId.digitalOutput;
                case "electrochemicalAnalyser":
                    return classificationId.electrochemicalAnalyser;
                // The same token "dtmSpecific" is also accepted by ParsecommunicationError and
                // ParsedataType, where it returns a member of a different enum. The caller must
                // pick the parser that fits the attribute being read; the text alone does not
                // identify the enum.
                case "dtmSpecific":
                    return classificationId.dtmSpecific;
                case "universal":
                    return classificationId.universal;
                case "analyser":
                    return classificationId.analyser;
                case "remoteIO":
                    return classificationId.remoteIO;
                case "analogCombinedIO":
                    return classificationId.analogCombinedIO;
                case "digitalCombinedIO":
                    return classificationId.digitalCombinedIO;
                case "recorder":
                    return classificationId.recorder;
                case "controller":
                    return classificationId.controller;
                case "angle":
                    return classificationId.angle;
                case "limitSwitch":
                    return classificationId.limitSwitch;
                case "converter":
                    return classificationId.converter;
                case "motor":
                    return classificationId.motor;
                case "switchboard":
                    return classificationId.switchboard;
                case "circuitBreaker":
                    return classificationId.circuitBreaker;
                case "powerMonitoring":
                    return classificationId.powerMonitoring;
                case "distributionPanel":
                    return classificationId.distributionPanel;
                case "contactor":
                    return classificationId.contactor;
                case "protectionStarter":
                    return classificationId.protectionStarter;
                case "softStarter":
                    return classificationId.softStarter;
                case "drive":
                    return classificationId.drive;
                case "axisControl":
                    return classificationId.axisControl;
                case "motorControlCenter":
                    return classificationId.motorControlCenter;
                case "controlValve":
                    return classificationId.controlValve;
                case "electrical":
                    return classificationId.electrical;
                case "density":
                    return classificationId.density;
                case "quality":
                    return classificationId.quality;
                case "speedOrRotaryFrequency":
                    return classificationId.speedOrRotaryFrequency;
                case "radiation":
                    return classificationId.radiation;
                case "weightMass":
                    return classificationId.weightMass;
                case "distanceOrPositionPresence":
                    return classificationId.distanceOrPositionPresence;
                case "pushButton":
                    return classificationId.pushButton;
                case "joystick":
                    return classificationId.joystick;
                case "keypad":
                    return classificationId.keypad;
                case "pilotLight":
                    return classificationId.pilotLight;
                case "stackLight":
                    return classificationId.stackLight;
                case "display":
                    return classificationId.display;
                case "combinedButtonsAndLights":
                    return classificationId.combinedButtonsAndLights;
                case "operatorStation":
                    return classificationId.operatorStation;
                case "generalInput":
                    return classificationId.generalInput;
                case "generalOutput":
                    return classificationId.generalOutput;
                case "combinedInputOutput":
                    return classificationId.combinedInputOutput;
                case "relay":
                    return classificationId.relay;
                case "timer":
                    return classificationId.timer;
                case "scanner":
                    return classificationId.scanner;
                case "programmableController":
                    return classificationId.programmableController;
                default:
                    // An empty string fails here like any other unknown token; no empty or absent
                    // token maps to a member.
                    throw new System.InvalidOperationException(value + " is invalid for classificationId");
            }
        }
        
        /// <summary>
        /// Mirrors ParseclassificationId case for case, so a value written by this method can be
        /// read back by that parser. When adding a member, edit both methods together.
        /// </summary>
        internal static string ToString(this classificationId value) {
            switch (value) {
                case classificationId.flow:
                    return "flow";
                case classificationId.level:
                    return "level";
                case classificationId.pressure:
                    return "pressure";
                case classificationId.temperature:
                    return "temperature";
                case classificationId.valve:
                    return "valve";
                case classificationId.positioner:
                    return "positioner";
                case classificationId.actuator:
                    return "actuator";
                case classificationId.nc_rc:
                    return "nc_rc";
                case classificationId.encoder:
                    return "encoder";
                case classificationId.speedDrive:
                    return "speedDrive";
                case classificationId.hmi:
                    return "hmi";
                case classificationId.analogInput:
                    return "analogInput";
                case classificationId.analogOutput:
                    return "analogOutput";
                case classificationId.digitalInput:
                    return "digitalInput";
                case classificationId.digitalOutput:
                    return "digitalOutput";
                case classificationId.electrochemicalAnalyser:
                    return "electrochemicalAnalyser";
                case classificationId.dtmSpecific:
                    return "dtmSpecific";
                case classificationId.universal:
                    return "universal";
                case classificationId.analyser:
                    return "analyser";
                case classificationId.remoteIO:
                    return "remoteIO";
                case classificationId.analogCombinedIO:
                    return "analogCombinedIO";
                case classificationId.digitalCombinedIO:
                    return "digitalCombinedIO";
                case classificationId.recorder:
                    return "recorder";
                case classificationId.controller:
                    return "controller";
                case classificationId.angle:
                    return "angle";
                case classificationId.limitSwitch:
                    return "limitSwitch";
                case classificationId.converter:
                    return "converter";
                case classificationId.motor:
                    return "motor";
                case classificationId.switchboard:
                    return "switchboard";
                case classificationId.circuitBreaker:
                    return "circuitBreaker";
                case classificationId.powerMonitoring:
                    return "powerMonitoring";
                case classificationId.distributionPanel:
                    return "distributionPanel";
                case classificationId.contactor:
                    return "contactor";
                case classificationId.protectionStarter:
                    return "protectionStarter";
                case classificationId.softStarter:
                    return "softStarter";
                case classificationId.drive:
                    return "drive";
                case classificationId.axisControl:
                    return "axisControl";
                case classificationId.motorControlCenter:
                    return "motorControlCenter";
                case classificationId.controlValve:
                    return "controlValve";
                case classificationId.electrical:
                    return "electrical";
                case classificationId.density:
                    return "density";
                case classificationId.quality:
                    return "quality";
                case classificationId.speedOrRotaryFrequency:
                    return "speedOrRotaryFrequency";
                case classificationId.radiation:
                    return "radiation";
                case classificationId.weightMass:
                    return "weightMass";
                case classificationId.distanceOrPositionPresence:
                    return "distanceOrPositionPresence";
                case classificationId.pushButton:
                    return "pushButton";
                case classificationId.joystick:
                    return "joystick";
                case classificationId.keypad:
                    return "keypad";
                case classificationId.pilotLight:
                    return "pilotLight";
                case classificationId.stackLight:
                    return "stackLight";
                case classificationId.display:
                    return "display";
                case classificationId.combinedButtonsAndLights:
                    return "combinedButtonsAndLights";
                case classificationId.operatorStation:
                    return "operatorStation";
                case classificationId.generalInput:
                    return "generalInput";
                case classificationId.generalOutput:
                    return "generalOutput";
                case classificationId.combinedInputOutput:
                    return "combinedInputOutput";
                case classificationId.relay:
                    return "relay";
                case classificationId.timer:
                    return "timer";
                case classificationId.scanner:
                    return "scanner";
                case classificationId.programmableController:
                    return "programmableController";
                default:
                    // Enum.ToString builds the message text here, so a value outside the listed
                    // cases is reported by its member name or number rather than by a schema
                    // token.
                    throw new System.InvalidOperationException(value.ToString() + " is invalid fo classificationId");
            }
        }
        
        /// <summary>
        /// Maps communication error tokens. Matching is exact, so "timeout" parses but "Timeout"
        /// throws.
        /// </summary>
        internal static communicationError ParsecommunicationError(string value) {
            switch (value) {
                case "abort":
                    return communicationError.abort;
                case "busy":
                    return communicationError.busy;
                case "invalidCommunicationReference":
                    return communicationError.invalidCommunicationReference;
                case "noConnection":
                    return communicationError.noConnection;
                case "noParallelServices":
                    return communicationError.noParallelServices;
                case "noPendingRequest":
                    return communicationError.noPendingRequest;
                case "unknownError":
                    return communicationError.unknownError;
                case "timeout":
                    return communicationError.timeout;
                // Returns communicationError.dtmSpecific. The classification and data type parsers
                // accept the same text but return members of their own enums.
                case "dtmSpecific":
                    return communicationError.dtmSpecific;
                case "notSupportedFeature":
                    return communicationError.notSupportedFeature;
                case "sequenceTimeExpired":
                    return communicationError.sequenceTimeExpired;
                default:
                    throw new System.InvalidOperationException(value + " is invalid for communicationError");
            }
        }
        
        /// <summary>
        /// The reverse of ParsecommunicationError. It returns the same literal that parser accepts,
        /// so written values round-trip.
        /// </summary>
        internal static string ToString(this communicationError value) {
            switch (value) {
                case communicationError.abort:
                    return "abort";
                case communicationError.busy:
                    return "busy";
                case communicationError.invalidCommunicationReference:
                    return "invalidCommunicationReference";
                case communicationError.noConnection:
                    return "noConnection";
                case communicationError.noParallelServices:
                    return "noParallelServices";
                case communicationError.noPendingRequest:
                    return "noPendingRequest";
                case communicationError.unknownError:
                    return "unknownError";
                case communicationError.timeout:
                    return "timeout";
                case communicationError.dtmSpecific:
                    return "dtmSpecific";
                case communicationError.notSupportedFeature:
                    return "notSupportedFeature";
                case communicationError.sequenceTimeExpired:
                    return "sequenceTimeExpired";
                default:
                    throw new System.InvalidOperationException(value.ToString() + " is invalid fo communicationError");
            }
        }
        
        /// <summary>
        /// The token "default" maps to the member default_1. Because the written text and the
        /// member name differ here, the enum's own name cannot stand in for the token; only this
        /// switch links the two.
        /// </summary>
        internal static dataSetState ParsedataSetState(string value) {
            switch (value) {
                case "default":
                    return dataSetState.default_1;
                case "validModified":
                    return dataSetState.validModified;
                case "invalidModified":
                    return dataSetState.invalidModified;
                case "allDataLoaded":
                    return dataSetState.allDataLoaded;
                default:
                    throw new System.InvalidOperationException(value + " is invalid for dataSetState");
            }
        }
        
        /// <summary>
        /// The reverse of ParsedataSetState. For dataSetState.default_1 it returns "default", not
        /// the member name, so the output differs from Enum.ToString for that member.
        /// </summary>
        internal static string ToString(this dataSetState value) {
            switch (value) {
                case dataSetState.default_1:
                    return "default";
                case dataSetState.validModified:
                    return "validModified";
                case dataSetState.invalidModified:
                    return "invalidModified";
                case dataSetState.allDataLoaded:
                    return "allDataLoaded";
                default:
                    throw new System.InvalidOperationException(value.ToString() + " is invalid fo dataSetState");
            }
        }
        
        /// <summary>
        /// Unlike the other parsers in this class, this one is public and so can be called from
        /// outside the assembly. Its inverse, the dataType ToString extension, stays internal.
        /// </summary>
        public static dataType ParsedataType(string value) {
            switch (value) {
                // Several tokens map to members with a _1 suffix: "byte", "float", "double" and
                // "int" return byte_1, float_1, double_1 and int_1. Names and tokens differ for
                // these four only; the rest match exactly.
                case "byte":
                    return dataType.byte_1;
                case "float":
                    return dataType.float_1;
                case "double":
                    return dataType.double_1;
                case "int":
                    return dataType.int_1;
                case "unsigned":
                    return dataType.unsigned;
                case "enumerator":
                    return dataType.enumerator;
                case "bitEnumerator":
                    return dataType.bitEnumerator;
                case "index":
                    return dataType.index;
                case "ascii":
                    return dataType.ascii;
                case "packedAscii":
                    return dataType.packedAscii;
                case "password":
                    return dataType.password;
                case "bitString":
                    return dataType.bitString;
                case "hexString":
                    return dataType.hexString;
                case "date":
                    return dataType.date;
                case "time":
                    return dataType.time;
                case "dateAndTime":
                    return dataType.dateAndTime;
                case "duration":
                    return dataType.duration;
                case "binary":
                    return dataType.binary;
                case "structured":
                    return dataType.structured;
                // Returns dataType.dtmSpecific. ParseclassificationId and ParsecommunicationError
                // accept the same text for their own enums.
                case "dtmSpecific":
                    return dataType.dtmSpecific;
                case "bit":
                    return dataType.bit;
                case "boolean":
                    return dataType.boolean;
                case "structure":
                    return dataType.structure;
                case "octetString":
                    return dataType.octetString;
                case "unsignedInt":
                    return dataType.unsignedInt;
                case "signedInt":
                    return dataType.signedInt;
                // "integer", "int", "signedInt" and "unsignedInt" are separate tokens returning
                // separate members; none is folded into another. For example, "int" gives int_1,
                // while "integer" gives dataType.integer.
                case "integer":
                    return dataType.integer;
                case "floatingPoint":
                    return dataType.floatingPoint;
                case "doubleFloatingPoint":
                    return dataType.doubleFloatingPoint;
                case "visibleString":
                    return dataType.visibleString;
                // An unknown or null token throws here rather than mapping to dataType.dtmSpecific
                // or any other member.
                default:
                    throw new System.InvalidOperationException(value + " is invalid for dataType");
            }
        }
        
        /// <summary>
        /// The reverse of ParsedataType. For the four suffixed members it returns the bare token,
        /// for example "float" for float_1, so the output parses back to the same member.
        /// </summary>
        internal static string ToString(this dataType value) {
            switch (value) {
                case dataType.byte_1:
                    return "byte";
                case dataType.float_1:
                    return "float";
                case dataType.double_1:
                    return "double";
                case dataType.int_1:
                    return "int";
                case dataType.unsigned:
                    return "unsigned";
                case dataType.enumerator:
                    return "enumerator";
                case dataType.bitEnumerator:
                    return "bitEnumerator";
                case dataType.index:
                    return "index";
                case dataType.ascii:
                    return "ascii";
                case dataType.packedAscii:
                    return "packedAscii";
                case dataType.password:
                    return "password";
                case dataType.bitString:
                    return "bitString";
                case dataType.hexString:
                    return "hexString";
                case dataType.date:
                    return "date";
                case dataType.time:
                    return "time";
                case dataType.dateAndTime:
                    return "dateAndTime";
                case dataType.duration:
                    return "duration";
                case dataType.binary:
                    return "binary";
                case dataType.structured:
                    return "structured";
                case dataType.dtmSpecific:
                    return "dtmSpecific";
                case dataType.bit:
                    return "bit";
                case dataType.boolean:
                    return "boolean";
                case dataType.structure:
                    return "structure";
                case dataType.octetString:
                    return "octetString";
                case dataType.unsignedInt:
                    return "unsignedInt";
                case dataType.signedInt:
                    return "signedInt";
                case dataType.integer:
                    return "integer";
                case dataType.floatingPoint:
                    return "floatingPoint";
                case dataType.doubleFloatingPoint:
                    return "doubleFloatingPoint";
                case dataType.visibleString:
                    return "visibleString";
                default:
                    throw new System.InvalidOperationException(value.ToString() + " is invalid fo dataType");
            }
        }
        
        /// <summary>
        /// Only the two exact tokens "input" and "output" are accepted; any other casing or text
        /// throws.
        /// </summary>
        internal static signalType ParsesignalType(string value) {
            switch (value) {
                case "input":
                    return signalType.input;
                case "output":
                    return signalType.output;
                default:
                    throw new System.InvalidOperationException(value + " is invalid for signalType");
            }
        }
        
        /// <summary>
        /// Returns the same two tokens ParsesignalType accepts. Any other value, such as a cast
        /// integer, goes to the default branch.
        /// </summary>
        internal static string ToString(this signalType value) {
            switch (value) {
                case signalType.input:
                    return "input";
                case signalType.output:
                    return "output";
                default:
                    throw new System.InvalidOperationException(value.ToString() + " is invalid fo signalType");
            }
        }
        
        /// <summary>
        /// Maps the four status tokens. Input is not trimmed, so " ok" with a leading space throws
        /// even though "ok" parses.
        /// </summary>
        internal static statusFlag ParsestatusFlag(string value) {
            switch (value) {
                case "ok":
                    return statusFlag.ok;
                case "warning":
                    return statusFlag.warning;
                case "error":
                    return statusFlag.error;
                case "invalid":
                    return statusFlag.invalid;
                default:
                    // Rejects unknown text instead of treating it as statusFlag.invalid. The
                    // member invalid is reached only from the literal token "invalid".
                    throw new System.InvalidOperationException(value + " is invalid for statusFlag");
            }
        }
        
        /// <summary>
        /// The inverse of ParsestatusFlag. For statusFlag.warning it returns "warning", which that
        /// parser maps back to warning.
        /// </summary>
        internal static string ToString(this statusFlag value) {
            switch (value) {
                case statusFlag.ok:
                    return "ok";
                case statusFlag.warning:
                    return "warning";
                case statusFlag.error:
                    return "error";
                case statusFlag.invalid:
                    return "invalid";
                default:
                    throw new System.InvalidOperationException(value.ToString() + " is invalid fo statusFlag");
            }
        }
        
        /// <summary>
        /// Accepts only "persistent" and "transient"; any other text, including an empty string,
        /// throws.
        /// </summary>
        internal static storageState ParsestorageState(string value) {
            switch (value) {
                case "persistent":
                    return storageState.persistent;
                case "transient":
                    return storageState.transient;
                default:
                    throw new System.InvalidOperationException(value + " is invalid for storageState");
            }
        }
        
        /// <summary>
        /// Writes the token that ParsestorageState reads. Both methods must change together if the
        /// enum gains a member.
        /// </summary>
        internal static string ToString(this storageState value) {
            switch (value) {
                case storageState.persistent:
                    return "persistent";
                case storageState.transient:
                    return "transient";
                default:
                    throw new System.InvalidOperationException(value.ToString() + " is invalid fo storageState");
            }
        }
        
        /// <summary>
        /// Maps the four substitute-value tokens. "lastValue" and "lastValidValue" are distinct
        /// cases, so the longer token is never taken as the shorter one.
        /// </summary>
        internal static substituteType ParsesubstituteType(string value) {
            switch (value) {
                case "lastValue":
                    return substituteType.lastValue;
                case "lastValidValue":
                    return substituteType.lastValidValue;
                case "upperRange":
                    return substituteType.upperRange;
                case "lowerRange":
                    return substituteType.lowerRange;
                default:
                    throw new System.InvalidOperationException(value + " is invalid for substituteType");
            }
        }
        
        /// <summary>
        /// The reverse of ParsesubstituteType. For substituteType.upperRange it returns
        /// "upperRange", which parses back to upperRange.
        /// </summary>
        internal static string ToString(this substituteType value) {
            switch (value) {
                case substituteType.lastValue:
                    return "lastValue";
                case substituteType.lastValidValue:
                    return "lastValidValue";
                case substituteType.upperRange:
                    return "upperRange";
                case substituteType.lowerRange:
                    return "lowerRange";
                default:
                    throw new System.InvalidOperationException(value.ToString() + " is invalid fo substituteType");
            }
        }
        
        /// <summary>
        /// Accepts the two tokens "supported" and "required"; anything else throws, so a missing
        /// choice must be handled before calling.
        /// </summary>
        internal static communicationType ParsecommunicationType(string value) {
            switch (value) {
                case "supported":
                    return communicationType.supported;
                case "required":
                    return communicationType.required;
                default:
                    throw new System.InvalidOperationException(value + " is invalid for communicationType");
            }
        }
        
        /// <summary>
        /// The reverse of ParsecommunicationType. It gives "required" for
        /// communicationType.required and throws for any value not listed.
        /// </summary>
        internal static string ToString(this communicationType value) {
            switch (value) {
                case communicationType.supported:
                    return "supported";
                case communicationType.required:
                    return "required";
                default:
                    throw new System.InvalidOperationException(value.ToString() + " is invalid fo communicationType");
            }
        }
        
        /// <summary>
        /// Maps the four document classification tokens. Unknown text does not fall back to
        /// documentClassification.miscellaneous; it throws.
        /// </summary>
        internal static documentClassification ParsedocumentClassification(string value) {
            switch (value) {
                case "help":
                    return documentClassification.help;
                case "technicalDocumentation":
                    return documentClassification.technicalDocumentation;
                case "orderingInformation":
                    return documentClassification.orderingInformation;
                case "miscellaneous":
                    return documentClassification.miscellaneous;
                default:
                    throw new System.InvalidOperationException(value + " is invalid for documentClassification");
            }
        }
        
        /// <summary>
        /// The inverse of ParsedocumentClassification. For technicalDocumentation it returns
        /// "technicalDocumentation", which that parser maps back to the same member.
        /// </summary>
        internal static string ToString(this documentClassification value) {
            switch (value) {
                case documentClassification.help:
                    return "help";
                case documentClassification.technicalDocumentation:
                    return "technicalDocumentation";
                case documentClassification.orderingInformation:
                    return "orderingInformation";
                case documentClassification.miscellaneous:
                    return "miscellaneous";
                default:
                    throw new System.InvalidOperationException(value.ToString() + " is invalid fo documentClassification");
            }
        }
        
        /// <summary>
        /// Accepts "device", "diagnosis" and "oem", in exactly that casing, so "OEM" throws.
        /// </summary>
        internal static deviceGraphicState ParsedeviceGraphicState(string value) {
            switch (value) {
                case "device":
                    return deviceGraphicState.device;
                case "diagnosis":
                    return deviceGraphicState.diagnosis;
                case "oem":
                    return deviceGraphicState.oem;
                default:
                    throw new System.InvalidOperationException(value + " is invalid for deviceGraphicState");
            }
        }
        
        /// <summary>
        /// Writes the three tokens ParsedeviceGraphicState reads. Any other value of the enum
        /// throws here.
        /// </summary>
        internal static string ToString(this deviceGraphicState value) {
            switch (value) {
                case deviceGraphicState.device:
                    return "device";
                case deviceGraphicState.diagnosis:
                    return "diagnosis";
                case deviceGraphicState.oem:
                    return "oem";
                default:
                    throw new System.InvalidOperationException(value.ToString() + " is invalid fo deviceGraphicState");
            }
        }
        
        /// <summary>
        /// Maps the three channel mode tokens. For example, "moduleSlot" returns
        /// channelMode.moduleSlot, while "moduleslot" throws.
        /// </summary>
        internal static channelMode ParsechannelMode(string value) {
            switch (value) {
                case "communication":
                    return channelMode.communication;
                case "moduleSlot":
                    return channelMode.moduleSlot;
                case "processValue":
                    return channelMode.processValue;
                default:
                    throw new System.InvalidOperationException(value + " is invalid for channelMode");
            }
        }
        
        /// <summary>
        /// The reverse of ParsechannelMode. It returns the same literal for each of the three
        /// members it handles.
        /// </summary>
        internal static string ToString(this channelMode value) {
            switch (value) {
                case channelMode.communication:
                    return "communication";
                case channelMode.moduleSlot:
                    return "moduleSlot";
                case channelMode.processValue:
                    return "processValue";
                default:
                    throw new System.InvalidOperationException(value.ToString() + " is invalid fo channelMode");
            }
        }
        
        /// <summary>
        /// Maps the four state tokens to dtmStateMachine members. It only translates text and does
        /// not check whether one state may follow another.
        /// </summary>
        internal static dtmStateMachine ParsedtmStateMachine(string value) {
            switch (value) {
                case "communicationSet":
                    return dtmStateMachine.communicationSet;
                case "goingOnline":
                    return dtmStateMachine.goingOnline;
                case "goingOffline":
                    return dtmStateMachine.goingOffline;
                case "online":
                    return dtmStateMachine.online;
                default:
                    throw new System.InvalidOperationException(value + " is invalid for dtmStateMachine");
            }
        }
        
        /// <summary>
        /// The reverse of ParsedtmStateMachine. It gives "goingOnline" for goingOnline and throws
        /// for a value outside the four cases.
        /// </summary>
        internal static string ToString(this dtmStateMachine value) {
            switch (value) {
                case dtmStateMachine.communicationSet:
                    return "communicationSet";
                case dtmStateMachine.goingOnline:
                    return "goingOnline";
                case dtmStateMachine.goingOffline:
                    return "goingOffline";
                case dtmStateMachine.online:
                    return "online";
                default:
                    throw new System.InvalidOperationException(value.ToString() + " is invalid fo dtmStateMachine");
            }
        }
        
        /// <summary>
        /// Maps the five domain tokens. No token here overlaps with the classificationId tokens,
        /// but each parser still accepts only its own list.
        /// </summary>
        internal static classificationDomainId ParseclassificationDomainId(string value) {
            switch (value) {
                case "powerDistribution":
                    return classificationDomainId.powerDistribution;
                case "motionControl":
                    return classificationDomainId.motionControl;
                case "measurement":
                    return classificationDomainId.measurement;
                case "operatorInterface":
                    return classificationDomainId.operatorInterface;
                case "modulesAndControllers":
                    return classificationDomainId.modulesAndControllers;
                default:
                    throw new System.InvalidOperationException(value + " is invalid for classificationDomainId");
            }
        }
        
        /// <summary>
        /// The inverse of ParseclassificationDomainId. For modulesAndControllers it returns
        /// "modulesAndControllers", which parses back to that member.
        /// </summary>
        internal static string ToString(this classificationDomainId value) {
            switch (value) {
                case classificationDomainId.powerDistribution:
                    return "powerDistribution";
                case classificationDomainId.motionControl:
                    return "motionControl";
                case classificationDomainId.measurement:
                    return "measurement";
                case classificationDomainId.operatorInterface:
                    return "operatorInterface";
                case classificationDomainId.modulesAndControllers:
                    return "modulesAndControllers";
                default:
                    throw new System.InvalidOperationException(value.ToString() + " is invalid fo classificationDomainId");
            }
        }
        
        /// <summary>
        /// Accepts only "full" and "partial"; an empty or null token throws rather than meaning
        /// either level.
        /// </summary>
        internal static levelOfSupport ParselevelOfSupport(string value) {
            switch (value) {
                case "full":
                    return levelOfSupport.full;
                case "partial":
                    return levelOfSupport.partial;
                default:
                    throw new System.InvalidOperationException(value + " is invalid for levelOfSupport");
            }
        }
        
        /// <summary>
        /// The reverse of ParselevelOfSupport. It writes "full" or "partial" and throws for any
        /// other value.
        /// </summary>
        internal static string ToString(this levelOfSupport value) {
            switch (value) {
                case levelOfSupport.full:
                    return "full";
                case levelOfSupport.partial:
                    return "partial";
                default:
                    // Like every ToString here, it reports an unhandled value through
                    // Enum.ToString, so the message shows the member name or number, not a schema
                    // token.
                    throw new System.InvalidOperationException(value.ToString() + " is invalid fo levelOfSupport");
            }
        }
    }
}
#pragma warning restore 1591
