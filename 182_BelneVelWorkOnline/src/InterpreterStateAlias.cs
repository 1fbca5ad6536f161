// The interpreter states are the editors' enum (164, BelneVel.Editors.Common.Debugging), as the debugger (154)
// whose interpreters this assembly shows hands them on.
global using InterpreterState = BelneVel.Editors.Common.Debugging.InterpreterState;
