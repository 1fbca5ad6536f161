// The logical string order of the common utilities, which the window's sorting and signal range filter use.
global using StringLogicalComparer = BelneVel.CoreUtil.Misc.StringLogicalComparer;
