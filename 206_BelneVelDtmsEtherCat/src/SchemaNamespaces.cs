// The files name the FDT schema namespaces of BelneVel.Dtms.Common.Xml by their last part.
global using DTMParameterSchema = BelneVel.Dtms.Common.Xml.DTMParameterSchema;
global using FDTDataTypesSchema = BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
global using FDTEtherCATChannelParameterSchema = BelneVel.Dtms.Common.Xml.FDTEtherCATChannelParameterSchema;
global using FDTEtherCATCommunicationSchema = BelneVel.Dtms.Common.Xml.FDTEtherCATCommunicationSchema;
global using FDTEtherCATDeviceTypeIdentSchema = BelneVel.Dtms.Common.Xml.FDTEtherCATDeviceTypeIdentSchema;
global using FDTEtherCATParameterSchema = BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema;
global using FDTProfinetIOParameterSchema = BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;
