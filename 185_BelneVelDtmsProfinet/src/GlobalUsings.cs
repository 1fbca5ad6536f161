// The other version's name of the DTM state enumeration (010's DtmStates), used by the visual topology editor.
global using DtmState = BelneVel.Dtms.Common.DtmStates;
