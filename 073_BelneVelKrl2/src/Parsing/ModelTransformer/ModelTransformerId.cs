/*
 * Converts an identifier token into model data. What it becomes depends on the runtime type of the
 * parent node, tested in a fixed order where the first match wins. In keyword positions the text
 * selects a mode, sets a flag or triggers an error report: interrupt ON/OFF, trigger
 * PATH/DISTANCE, brake F/FF, the I/O system names, and WITH/CA. In naming positions an Id is
 * created and registered in the current scope, either as a declaration through
 * AddDeclarationToScope or as a reference through AddReferenceToScope. The catch-all interfaces
 * come after the specific types, and anything unmatched goes to base.Transform.
 */
using System;
using System.Globalization;
using System.Linq;
using Antlr.Runtime.Tree;
using BelneVel.Krl2.ErrorHandling;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.Messenger;
using BelneVel.Krl2.ObjectModel;
using BelneVel.Krl2.Properties;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    using Io = BelneVel.Krl2.ObjectModel.Io;
    internal class ModelTransformerId : BaseModelTransformer
    {
        /// <summary>
        /// Returns silently when treeText equals any allowed identifier, compared with invariant
        /// culture and ignoring case; otherwise it reports a Model error at the token's 1-based
        /// column spanning the text. If "with" is the only allowed word, a dedicated WITH-required
        /// message is used; otherwise the generic invalid-identifier message is used. For example,
        /// ("wIth", "with") passes, while ("ca2", "with", "ca") reports InvalidIdentifier. An empty
        /// list also reports the generic message, because nothing can match.
        /// </summary>
        private void ValidateIdenfitier(CommonTree tree, string treeText, params string[] allowedIds)
        {
            foreach (string allowedId in allowedIds)
                if (treeText.Equals(allowedId, StringComparison.InvariantCultureIgnoreCase))
                    return;

            if (allowedIds.Length == 1)
            {
                if (allowedIds[0].Equals("with", StringComparison.InvariantCultureIgnoreCase))
                {
                    var message = new Message(File, Resources.InvalidIdWhereWithIsRequired,
                                              tree.Token.Line, tree.Token.CharPositionInLine+1,
                                              treeText.Length);

                    ErrorStrategy.ReportError(ErrorSource.Model, File, message);
                }
                else
                {
                    var message = new Message(File,
                        string.Format(Resources.InvalidIdentifier, treeText),
                        tree.Token.Line,
                        tree.Token.CharPositionInLine+1,
                        treeText.Length);

                    ErrorStrategy.ReportError(ErrorSource.Model, File, message);
                }
            }
            else
            {
                var message = new Message(File, string.Format(Resources.InvalidIdentifier,
                                                                      treeText),
                                                  tree.Token.Line,
                                                  tree.Token.CharPositionInLine+1,
                                                  treeText.Length);

                ErrorStrategy.ReportError(ErrorSource.Model, File, message);
            }
        }

        public override object Transform(CommonTree tree, object parent)
        {
            // Interning makes every occurrence of the same identifier text share one string
            // instance across the model.
            var txt = string.Intern(tree.Text);
            if (parent is Function)
            {
                // A function name carries full position data (1-based column, line, module,
                // parent). The name is also copied to Function.Name, and the Function itself is
                // returned instead of the Id.
                var id = new Id(txt) { Column = tree.CharPositionInLine + 1, Line = tree.Line, Module = Module, Parent = (Function)parent};
                ((Function)parent).Id = id;
                ((Function) parent).Name = txt;
                return parent;
            }
            if(parent is Call)
            {
                ((Call)parent).Id = new Id(txt);
                return ((Call)parent).Id;
            }
            if(parent is ConstantEnum)
            {
                ((ConstantEnum) parent).Value = txt;
                return null;
            }
            if(parent is EnumerationItem)
            {
                ((EnumerationItem) parent).Name = txt;
                return null;
            }
            if(parent is EnumDeclaration)
            {
                int nameColumn = tree.CharPositionInLine + 1;
                ((EnumDeclaration)parent).Id = new Id(txt);
                ((EnumDeclaration) parent).NameColumn = nameColumn;
                return ((EnumDeclaration)parent).Id;
            }
            if (parent is StrucDeclaration)
            {
                ((StrucDeclaration)parent).Id = new Id(txt);
                ((StrucDeclaration)parent).NameColumn = tree.CharPositionInLine + 1;

                // The Id is kept even when the name is too long. For example, a 25-character name
                // gets an error that starts at NameColumn and spans 25 characters.
                if (txt.Length > 24)
                {
                    ErrorStrategy.ReportError(ErrorSource.Transformer, File,
                        new Message(File, Resources.StrucNameToLong, tree.Line,
                        ((StrucDeclaration)parent).NameColumn, txt.Length));
                }
                return ((StrucDeclaration)parent).Id;
            }
            if (parent is Signal)
            {
                var id = new Id(txt);
                ((Signal)parent).Id = id;
                // A signal name counts as a declaration in the current scope.
                AddDeclarationToScope(id);
                return id;
            }
            if(parent is InterruptDeclaration)
            {
                // Inside an interrupt declaration this identifier may only be the WITH keyword.
                // Both outcomes return null, so nothing is attached here.
                if (string.Equals(txt, "WITH", StringComparison.InvariantCultureIgnoreCase))
                {
                    return null;
                }

                var msg = new Message(File, Resources.InvalidWithKeyword,
                      tree.Line, tree.CharPositionInLine + 1, txt.Length);
                ErrorStrategy.ReportError(ErrorSource.Transformer, File, msg);
                return null;
            }
            if (parent is InterruptStatement)
            {
                // The statement type is chosen from the upper-cased text, so "on" selects On.
                // Unknown text is stored as Unknown and also reported, so later code still sees a
                // set value.
                switch (txt.ToUpper(CultureInfo.InstalledUICulture))
                {
                    case "ON":
                        ((InterruptStatement)parent).StatementType = InterruptStatementType.On;
                        break;
                    case "OFF":
                        ((InterruptStatement)parent).StatementType = InterruptStatementType.Off;
                        break;
                    case "DISABLE":
                        ((InterruptStatement)parent).StatementType = InterruptStatementType.Disable;
                        break;
                    case "ENABLE":
                        ((InterruptStatement)parent).StatementType = InterruptStatementType.Enable;
                        break;
                    default:
                        ((InterruptStatement)parent).StatementType = InterruptStatementType.Unknown;
                        var msg = new Message(File,
                            string.Format(Resources.InvalidInterruptStatement, txt),
                            tree.Line, tree.CharPositionInLine + 1, txt.Length);
                        ErrorStrategy.ReportError(ErrorSource.Transformer, File, msg);
                        break;
                }

                return null;
            }
            // The parameter name is always stored. It is applied to the output only when the
            // parameter's Parent is an AnalogOutput; otherwise this branch does not return, and
            // the checks below continue.
            if (parent is AnoutParameter)
            {
                var ao = (AnoutParameter) parent;
                ao.Name = txt;

                var analogOutput = ao.Parent as AnalogOutput;
                if (analogOutput != null)
                {
                    // MINIMUM or MAXIMUM copies whatever ao.Expression holds at the moment the
                    // name is transformed into the output's Minimum or Maximum; any other name is
                    // reported as an invalid argument.
                    switch (txt.ToUpper())
                    {
                        case "MINIMUM":
                            analogOutput.Minimum = ao.Expression;
                            break;
                        case "MAXIMUM":
                            analogOutput.Maximum = ao.Expression;
                            break;
                        default:
                            ErrorStrategy.ReportError(ErrorSource.Transformer, File,
                                new Message(File, string.Format(Resources.InvalidAnoutOnArgument, txt),
                                            tree.Line, tree.CharPositionInLine + 1, txt.Length));
                            break;
                    }

                    return null;
                }
            }
            if (parent is Goto)
            {
                var id = new Id(txt);
                ((Goto) parent).Id = id;
                return id;
            }
            if (parent is GotoLabel)
            {
                var id = new Id(txt);
                ((GotoLabel) parent).Id = id;
                return id;
            }
            // The executed name is wrapped in an Expression bound to the current module rather
            // than kept as a bare Id.
            if (parent is Exec)
            {
                var ex = new Expression();
                ex.Module = Module;
                ex.SetId(txt);
                ((Exec) parent).Expression = ex;
                return ex;
            }
            if (parent is Trigger)
            {
                // PATH and DISTANCE set the trigger type, and ONSTART is accepted without changing
                // anything. UP_TIME_OUT creates an Addition, which is stored and returned so that
                // it can receive the timeout value. Any other word is reported. Comparisons here
                // are ordinal and ignore case.
                if (txt.Equals("Path", StringComparison.OrdinalIgnoreCase))
                {
                    ((Trigger) parent).TriggerType = Contracts.TriggerType.Path;
                    return null;
                }
                else if (txt.Equals("OnStart", StringComparison.OrdinalIgnoreCase))
                {
                    return null;
                }
                else if (txt.Equals("Distance", StringComparison.OrdinalIgnoreCase))
                {
                    ((Trigger) parent).TriggerType = Contracts.TriggerType.Distance;
                    return null;
                }
                else if (txt.Equals("UP_TIME_OUT", StringComparison.OrdinalIgnoreCase))
                {
                    ((Trigger) parent).UpTimeout = new Addition();
                    return ((Trigger) parent).UpTimeout;
                }
                else
                {
                    var msg = new Message(File,
                        string.Format(Resources.InvalidIdentifier, txt),
                        tree.Line, tree.CharPositionInLine + 1, txt.Length);
                    ErrorStrategy.ReportError(ErrorSource.Transformer, File, msg);
                    return null;
                }
            }
            // The STEP keyword inside a FOR loop leaves the loop node unchanged and returns it as
            // the parent for what follows.
            if(parent is For && string.Equals(txt, "STEP", StringComparison.InvariantCultureIgnoreCase))
            {
                return parent;
            }
            // An Id that already exists gets its name filled in here and is then registered as a
            // declaration.
            if (parent is Id)
            {
                ((Id)parent).Name = txt;
                AddDeclarationToScope((Id)parent);
                return null;
            }
            if(parent is CustomDataType)
            {
                ((CustomDataType)parent).Name = txt;

                // The type is resolved only when a module with a model exists and its TypeCache
                // contains the upper-cased name; in every other case Type is left as it was.
                if((Module != null) && Module.HasModel && Module.Model.TypeCache.Contains(((CustomDataType)parent).Name.ToUpper()))
                {
                    var datatype = Module.Model.TypeCache.GetType(((CustomDataType)parent).Name);
                    ((CustomDataType) parent).Type = datatype.Type;
                }
                
                return parent;
            }
            // System I/O names set the direction and analog flags: $IN is digital input, $OUT
            // digital output, $OUT_C digital output with C set, $ANIN analog input and $ANOUT
            // analog output. Any other name leaves the flags untouched. Every case returns the
            // same Io node.
            if (parent is Io)
            {
                var io = (Io) parent;
                var iostr = txt.ToUpper(CultureInfo.InvariantCulture);
                if (iostr == "$IN")
                {
                    io.Analog = false;
                    io.In = true;
                }
                else if (iostr == "$OUT")
                {
                    io.Analog = false;
                    io.In = false;
                }
                else if (iostr == "$OUT_C")
                {
                    io.Analog = false;
                    io.In = false;
                    // C is only ever set to true in this branch; no other branch here clears it.
                    io.C = true;
                }
                else if (iostr == "$ANIN")
                {
                    io.Analog = true;
                    io.In = true;
                }
                else if (iostr == "$ANOUT")
                {
                    io.Analog = true;
                    io.In = false;
                }
                else
                {
                    return io;
                }
                return io;
            }
            if(parent is FileHeaderAccess)
            {
                ((FileHeaderAccess) parent).IdString = txt;
                return null;
            }
            if (parent is FileHeaderUser)
            {
                ((FileHeaderUser) parent).IdString = txt;
                return null;
            }
            if(parent is ExtPath)
            {
                ((ExtPath) parent).Value += txt;
                return null;
            }
            if(parent is ExtBase)
            {
                ((ExtBase) parent).Id = new Id(txt);

                // The ExtBase must already hold a Function, because its fields are written
                // directly. For a name "Abc" at 0-based position 4, Column is 5 and EndColumn is
                // 8.
                Function f = ((ExtBase) parent).Function;
                f.Name = txt;
                f.Module = Module;
                f.Id = ((ExtBase) parent).Id;
                f.Line = tree.Line;
                f.Column = tree.CharPositionInLine + 1;
                f.EndColumn = tree.CharPositionInLine + 1 + txt.Length;
                return ((ExtBase) parent).Id;
            }
            if(parent is IdReferencePathPart)
            {
                ((IdReferencePathPart)parent).Name = txt;
                ((IdReferencePathPart) parent).EndColumn = tree.CharPositionInLine + 1 + txt.Length;
                return parent;
            }
            if(parent is SwitchCase)
            {
                // Every identifier in a case label adds a ConstantIdSwitchId to the list, so
                // multiple ids accumulate. Each one is registered as a reference.
                var id = new Id(txt);
                ((SwitchCase) parent).SwitchIds.Add(new ConstantIdSwitchId(id) {Parent = (SwitchCase)parent});
                AddReferenceToScope(id);
                return id;
            }
            if (parent is SplineSegment)
            {
                // Circular spline segments also accept CA, while all other segments accept only
                // WITH. Validation only reports an error, and Assignments is returned in either
                // case so that the following assignments attach to the segment.
                if (parent is SCirc || parent is SCircRel)
                {
                    ValidateIdenfitier (tree, txt, "with", "ca");
                }
                else
                {
                    ValidateIdenfitier (tree, txt, "with");
                }
                return ((SplineSegment)parent).Assignments;
            }
            if (parent is Circ)
            {
                // A plain circular motion takes only CA here; the word is checked but not stored,
                // and null is returned.
                if (!string.Equals(txt, "CA", StringComparison.InvariantCultureIgnoreCase))
                {
                    var msg = new Message(File,
                        string.Format(Resources.KeywordExpected, "CA"), tree.Line,
                    tree.CharPositionInLine + 1, txt.Length);
                    ErrorStrategy.ReportError(ErrorSource.Transformer, File, msg);
                }
                return null;
            }
            // PtpSplineBlock is tested before SplineBlock, so a parent matching both types takes
            // this branch.
            if (parent is PtpSplineBlock)
            {
                ValidateIdenfitier(tree, txt, "with");
                return ((PtpSplineBlock)parent).Assignments;
            }
            if (parent is SplineBlock)
            {
                ValidateIdenfitier(tree, txt, "with");
                return ((SplineBlock)parent).Assignments;
            }

            // A single Id built from the text serves every remaining branch below.
            var newId = new Id(txt);

            // A declared variable name goes into the declaration's Id list and into the scope as a
            // declaration.
            if(parent is VariableDeclaration)
            {
                ((VariableDeclaration)parent).AddId(newId);
                AddDeclarationToScope(newId);
                return newId;
            }
            // A referenced name becomes the reference's Id and is registered as a reference rather
            // than as a declaration.
            if (parent is IdReference)
            {
                ((IdReference)parent).Id = newId;
                AddReferenceToScope(newId);
                return newId;
            }
            // For an assignment the Id is returned but not stored on the parent.
            if (parent is Assignment)
            {
                return newId;
            }

            if (parent is DeclarationList)
            {
                ((DeclarationList)parent).Id = newId;
                return newId;
            }
            if (parent is StrucMember)
            {
                ((StrucMember)parent).AddIdentifier(newId);
                return newId;
            }
            if (parent is GeometricOperandId)
            {
                return newId;
            }
            // An existing Id with an empty or blank name is filled in and returned. If there is no
            // such Id, or it already has a name, control continues to the checks below.
            if (parent is ExternalParameterDefinition)
            {
                var epid = ((ExternalParameterDefinition)parent).Id as Id;
                if (epid != null && string.IsNullOrWhiteSpace(epid.Name))
                {
                    epid.Name = txt;
                    return epid;
                }
            }
            if (parent is ParameterDefinition)
            {
                // Child index 0 is the parameter name, which is registered as a reference. Any
                // later identifier is the direction modifier.
                if (tree.ChildIndex == 0)
                {
                    ((ParameterDefinition)parent).Id = newId;
                    AddReferenceToScope(newId);
                }
                else
                {
                    // IN sets In to true and OUT sets it to false, while any other word leaves In
                    // unchanged. In every case Modifier ends up as an Id of the upper-cased text
                    // carrying position, parent and module. For example, "out" gives In=false and
                    // Modifier "OUT". The original-case newId is what gets returned.
                    var coin = newId.Name.ToUpper(CultureInfo.InvariantCulture);
                    if (coin == "IN")
                    {
                        ((ParameterDefinition)parent).In = true;
                        ((ParameterDefinition)parent).Modifier = new Id("IN") { Line = tree.Line, Column = tree.CharPositionInLine + 1 };
                    }
                    else if (coin == "OUT")
                    {
                        ((ParameterDefinition)parent).In = false;
                    }
                    ((ParameterDefinition)parent).Modifier 
                        = new Id(coin) 
                        { 
                            Line = tree.Line, 
                            Column = tree.CharPositionInLine + 1, 
                            Parent = ((ParameterDefinition)parent), 
                            Module = Module
                        };
                }

                return newId;
            }

            if (parent is Brake)
            {
                // Only F or FF is accepted as a brake force flag, compared ignoring case in the
                // current culture; anything else is reported.
                if (string.Equals(txt, "F", StringComparison.CurrentCultureIgnoreCase))
                {
                    ((Brake)parent).Flags = ForceFlags.F;
                    return null;
                }
                if (string.Equals(txt, "FF", StringComparison.CurrentCultureIgnoreCase))
                {
                    ((Brake)parent).Flags = ForceFlags.FF;
                    return null;
                }

                var msg = new Message(File,
                                      Resources.InvalidBrakeParameter,
                                      tree.Line, tree.CharPositionInLine + 1, txt.Length);
                ErrorStrategy.ReportError(ErrorSource.Transformer, File, msg);
                return null;
            }

            // This catch-all comes after the specific types, so those keep their own handling; any
            // other identifiable node simply collects the Id.
            if (parent is IIdentifiable)
            {
                ((IIdentifiable)parent).AddId(newId);
                return newId;
            }

            // Channel is tested after IIdentifiable, so a Channel that also implements
            // IIdentifiable takes the branch above.
            if (parent is Channel)
            {
                ((Channel)parent).ChannelIdentifier = newId;
                return newId;
            }

            return base.Transform(tree, parent);
        }
    }
}
