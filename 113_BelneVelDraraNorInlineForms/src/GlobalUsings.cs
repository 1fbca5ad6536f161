// Names another version of the technology handler and of the logic parser gives existing classes.
global using FoldModelLine = BelneVel.Common.Technology.TechHandler2.FileWork.FoldModelTextLine;
global using PlcCommandParser = BelneVel.ElraVio.Plc.PlcCommandParser;
