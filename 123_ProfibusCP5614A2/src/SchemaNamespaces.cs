// The files name the FDT schema namespaces of BelneVel.Dtms.Common.Xml by their last part.
global using FDTDataTypesSchema = BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
global using FDTProfibusChannelParameterSchema = BelneVel.Dtms.Common.Xml.FDTProfibusChannelParameterSchema;
