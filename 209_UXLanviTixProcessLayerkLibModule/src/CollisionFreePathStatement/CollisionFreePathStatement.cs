/*
 * Defines a program statement that acts as a scope holding child statements, shown with a
 * path-teach icon under the constant name Collision Free Path.
 */
using System;
using LanviTix.Properties;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Statements;
using BelneVel.Krl2.Contracts;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.kLibModules.CollisionFreePathStatement
{
    public partial class CollisionFreePathStatement : LanviTixScopeStatement, ICollisionFreePathStatement
    {

        public event EventHandler DisplayNameChanged;
        public string DisplayName => "Collision Free Path";

        public string IconName => "Statement/sPathTeachStatement.svg";

        public CollisionFreePathStatement()
        {
        }
    }
}
