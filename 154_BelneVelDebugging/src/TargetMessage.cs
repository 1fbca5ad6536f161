/*
 * Holds one message's text, symbol type and time as settable properties.
 */
using System;


namespace BelneVel.Debugging
{


public class TargetMessage
{
    public string Text { get; set; }


    public SymbolType SymbolType { get; set; }


    public DateTime Time { get; set; }
}
}
