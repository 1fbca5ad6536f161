// The generation context of the signal connection model, which SwapList names without importing its namespace.
global using IXmlGenerationContext = BelneVel.SignalConnection.Common.IXmlGenerationContext;
