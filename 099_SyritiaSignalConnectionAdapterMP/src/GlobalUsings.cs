// The logical string order of the common utilities, which the adapter's column sort uses.
global using StringLogicalComparer = BelneVel.CoreUtil.Misc.StringLogicalComparer;
