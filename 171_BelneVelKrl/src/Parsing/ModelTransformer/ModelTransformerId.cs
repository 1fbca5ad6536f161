/*
 * Applies an identifier token to whatever model node is its parent; what the text means depends on
 * the parent's type. The text may become a name, select a statement or trigger type, choose an I/O
 * kind, fill channel fields in turn, or be added as a new Id. The checks run in a fixed order and
 * the first matching type wins, so a class matching several checks is handled by the earliest one.
 * Many branches return null, others return an object to the caller, and bad BRAKE or spline
 * keywords are reported through MessageHandler. Parents matching nothing reach
 * BaseModelTransformer.Transform.
 */
using System;
using Antlr.Runtime.Tree;
using BelneVel.Krl.Interfaces;
using BelneVel.Krl.Properties;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerId : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            // A function's Id keeps the token's line and column. The function itself is returned
            // rather than the Id.
            Function f = parent as Function;
            if (f != null)
            {
                Id id = new Id(tree.Text) { ParsedFromColumn = tree.CharPositionInLine, ParsedFromLine = tree.Line };
                f.Id = id;
                f.Name = tree.Text;
                return f;
            }

            // A call only records the function name here; its arguments come from
            // ModelTransformerExpression appending to Arguments.
            Call ci = parent as Call;
            if (ci != null)
            {
                ci.FunctionName = tree.Text;
                return null;
            }

            EnumerationItem ei = parent as EnumerationItem;
            if (ei != null)
            {
                ei.Name = tree.Text;
                return null;
            }

            // An enumeration gets a CustomDataType of kind Enum named after it, and that type is
            // returned. NameColumn stores CharPositionInLine unadjusted.
            Enumeration e = parent as Enumeration;
            if (e != null)
            {
                e.Name = tree.Text;
                e.NameColumn = tree.CharPositionInLine;
                e.Type = new CustomDataType(e.Name, KnownCustomTypes.Enum);
                return e.Type;
            }

            Struc struc = parent as Struc;
            if (struc != null)
            {
                struc.Name = tree.Text;
                struc.NameColumn = tree.CharPositionInLine;
                return null;
            }

            Signal signal = parent as Signal;
            if (signal != null)
            {
                Id id = new Id(tree.Text) { ParsedFromColumn = tree.CharPositionInLine, ParsedFromLine = tree.Line };
                signal.Id = id;
                return null;
            }

            // Matching uses the upper-cased text. Any word other than ON, OFF, DISABLE or ENABLE
            // leaves StatementType unchanged, and null is still returned.
            InterruptStatement interruptStatement = parent as InterruptStatement;
            if (interruptStatement != null)
            {
                switch (tree.Text.ToUpper())
                {
                    case "ON":
                        interruptStatement.StatementType = InterruptStatement.InterruptStatementType.On;
                        break;
                    case "OFF":
                        interruptStatement.StatementType = InterruptStatement.InterruptStatementType.Off;
                        break;
                    case "DISABLE":
                        interruptStatement.StatementType = InterruptStatement.InterruptStatementType.Disable;
                        break;
                    case "ENABLE":
                        interruptStatement.StatementType = InterruptStatement.InterruptStatementType.Enable;
                        break;
                }

                return null;
            }

            AnoutOn ao = parent as AnoutOn;
            if (ao != null)
            {
                ao.SignalName = tree.Text;
                return null;
            }

            AnoutOff aof = parent as AnoutOff;
            if (aof != null)
            {
                aof.SignalName = tree.Text;
                return null;
            }

            Goto g = parent as Goto;
            if (g != null)
            {
                g.Id = tree.Text;
                return null;
            }

            GotoLabel gl = parent as GotoLabel;
            if (gl != null)
            {
                gl.Id = tree.Text;
                return null;
            }

            // An id under Exec becomes a new Expression holding that id, built with this
            // transformer's Module. It replaces the Exec's expression and is returned.
            Exec exec = parent as Exec;
            if (exec != null)
            {
                Expression expr = new Expression
                {
                    Module = Module
                };
                expr.SetId(tree.Text);
                exec.Expression = expr;
                return expr;
            }

            // Trigger keywords are compared ignoring case. Path and Distance set TriggerType,
            // which ModelTransformerExpressionArithmetic reads later, while OnStart is accepted
            // without any change. Other text falls through to the remaining checks.
            Trigger t = parent as Trigger;
            if (t != null)
            {
                if (tree.Text.Equals("Path", StringComparison.InvariantCultureIgnoreCase))
                {
                    t.TriggerType = TriggerTypeEnum.Path;
                    return null;
                }
                if (tree.Text.Equals("OnStart", StringComparison.InvariantCultureIgnoreCase))
                {

                    return null;
                }
                if (tree.Text.Equals("Distance", StringComparison.InvariantCultureIgnoreCase))
                {
                    t.TriggerType = TriggerTypeEnum.Distance;
                    return null;
                }
            }

            // Only STEP returns the For; any other id under a For falls through to the later
            // checks.
            For f2 = parent as For;
            if (f2 != null)
            {
                switch (tree.Text.ToUpper())
                {
                    case "STEP":
                        return f2;
                }
            }

            // An Id parent is renamed in place.
            Id pId = parent as Id;
            if (pId != null)
            {
                pId.Name = tree.Text;
                return null;
            }

            // The name is stored first and then looked up in the model's type cache. A hit copies
            // the cached entry's Type onto this node, a miss leaves Type as it was, and the node
            // is returned either way.
            CustomDataType cdt = parent as CustomDataType;
            if (cdt != null)
            {
                cdt.Name = tree.Text;
                if (Module.Model.TypCache.Contains(cdt.Name.ToUpper()))
                {
                    CustomDataType ect = Module.Model.TypCache.GetType(cdt.Name);
                    cdt.Type = ect.Type;
                }
                return cdt;
            }

            // The upper-cased text picks the I/O kind. $IN and $ANIN are inputs, $OUT, $OUT_C and
            // $ANOUT are outputs, the AN forms are analog, and $OUT_C also sets C. Other text
            // leaves the flags unchanged, and io is returned in every case.
            Io io = parent as Io;
            if (io != null)
            {
                switch (tree.Text.ToUpper())
                {
                    case "$IN":
                        io.Analog = false;
                        io.In = true;
                        break;
                    case "$OUT":
                        io.Analog = false;
                        io.In = false;
                        break;
                    case "$OUT_C":
                        io.Analog = false;
                        io.In = false;
                        io.C = true;
                        break;
                    case "$ANIN":
                        io.Analog = true;
                        io.In = true;
                        break;
                    case "$ANOUT":
                        io.Analog = true;
                        io.In = false;
                        break;
                }
                return io;
            }

            if (parent is FileHeaderAccess)
            {
                (parent as FileHeaderAccess).IdString = tree.Text;
                return null;
            }

            // A Copen takes two ids in order: the first fills ChannelName and the second fills
            // Handle. A third id falls through to the later checks.
            Copen co = parent as Copen;
            if (co != null)
            {
                if (co.ChannelName == null)
                {
                    co.ChannelName = tree.Text;
                    return null;
                }
                if (co.Handle == null)
                {
                    co.Handle = tree.Text;
                    return null;
                }
            }

            // Path pieces are concatenated, so successive ids a and b extend Value by 'ab'.
            if (parent is ExtPath)
            {
                (parent as ExtPath).Value += tree.Text;
                return null;
            }

            // An external declaration's id names its Function, binds it to this Module and gives
            // it a new Id. That Id is returned without position data.
            ExtBase ext = parent as ExtBase;
            if (ext != null)
            {
                ext.Function.Name = tree.Text;
                ext.Function.Module = Module;
                Id extId = new Id(tree.Text);
                ext.Function.Id = extId;
                return extId;
            }

            // A path part takes the text as its Name and is returned itself.
            if (parent is IdReferencePathPart)
            {
                (parent as IdReferencePathPart).Name = tree.Text;
                return parent as IdReferencePathPart;
            }

            // Id labels are appended next to the enum constants that ModelTransformerEnumValue
            // adds, so a case keeps every label in order.
            SwitchCase sc = parent as SwitchCase;
            if (sc != null)
            {
                Id id = new Id(tree.Text);
                sc.SwitchIds.Add(new ConstantIdSwitchId(id));
                return id;
            }

            // An enum constant stores the id with a leading '#'; for example, text RED gives
            // '#RED'.
            ConstantEnum cEnum = parent as ConstantEnum;
            if (cEnum != null)
            {
                cEnum.Value = "#" + tree.Text;
                return null;
            }

            // For spline segments, spline PTP and spline blocks, the id must read 'with' in any
            // case. Otherwise an error is reported, but the Assignments collection is still
            // returned.
            SplineSegment ss = parent as SplineSegment;
            if (ss != null)
            {
                EnsureIdIsEqualToWith(tree);
                return ss.Assignments;
            }

            SplinePtp sptp = parent as SplinePtp;
            if (sptp != null)
            {
                EnsureIdIsEqualToWith(tree);
                return sptp.Assignments;
            }

            Spline sl = parent as Spline;
            if (sl != null)
            {
                EnsureIdIsEqualToWith(tree);
                return sl.Assignments;
            }

            // Brake flags accept F or FF, compared with the current culture ignoring case.
            // Anything else is reported as an error at column CharPositionInLine + 1 and leaves
            // Flags unchanged.
            Brake brake = parent as Brake;
            if (brake != null)
            {
                if (String.Equals(tree.Text, "F", StringComparison.CurrentCultureIgnoreCase))
                {
                    brake.Flags = ForceFlags.F;
                    return null;
                }
                if (String.Equals(tree.Text, "FF", StringComparison.CurrentCultureIgnoreCase))
                {
                    brake.Flags = ForceFlags.FF;
                    return null;
                }
                MessageHandler.AddError("Invalid parameters for brake statement", File, tree.Line, tree.CharPositionInLine + 1);
                return null;
            }

            // In the fallback, a new Id is made from the text and, depending on the parent, used
            // as a name, stored, or only returned. A DeclarationList parent adds nothing and just
            // receives the Id as the return value.
            Id newId = new Id(tree.Text);
            if (parent is IdReference)
            {
                (parent as IdReference).Name = tree.Text;
            }
            else if (parent is Assignment)
            {
                (parent as Assignment).IdReference.Name = tree.Text;
            }
            else if (parent is DeclarationList)
            {
            }
            else if (parent is StrucItem)
            {
                (parent as StrucItem).Items.Add(newId);
            }
            else if (parent is ExpressionGeometricSimpleId)
            {
                (parent as ExpressionGeometricSimpleId).IdReference.Name = tree.Text;
            }
            else if (parent is ParameterDefinition)
            {
                ParameterDefinition param = parent as ParameterDefinition;
                // IN and OUT, in any case, set the parameter's direction instead of naming it. Any
                // other text becomes the parameter's Id.
                if (newId.Name.ToUpper() != "IN" && newId.Name.ToUpper() != "OUT")
                {
                    param.Id = newId;
                }
                else if (newId.Name.ToUpper() == "IN")
                {
                    param.In = true;
                }
                else if (newId.Name.ToUpper() == "OUT")
                {
                    param.In = false;
                }
            }
            else if (parent is IIdentifiable)
            {
                (parent as IIdentifiable).AddId(newId);
            }
            else
            {
                // Only parents matching none of the types above reach the base class; every other
                // fallback branch returns the new Id.
                return base.Transform(tree, parent);
            }
            return newId;
        }

        /// <summary>
        /// Reports Resources.InvalidIdWhereWithIsRequired at the token's line and column unless the
        /// text is 'with' in any case. It returns no status, so callers continue either way.
        /// </summary>
        private void EnsureIdIsEqualToWith(CommonTree tree)
        {
            if (!tree.Text.Equals("with", StringComparison.InvariantCultureIgnoreCase))
            {
                MessageHandler.AddError(Resources.InvalidIdWhereWithIsRequired, File, tree.Token.Line, tree.Token.CharPositionInLine);
            }
        }
    }
}
