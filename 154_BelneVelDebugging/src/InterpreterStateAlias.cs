// The interpreter states are the editors' enum (164, BelneVel.Editors.Common.Debugging): one type for the
// debugger and the editor adapters, which hand it on to the editors' debugger position element.
global using InterpreterState = BelneVel.Editors.Common.Debugging.InterpreterState;
