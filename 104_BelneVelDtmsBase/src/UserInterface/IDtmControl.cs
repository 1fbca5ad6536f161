/*
 * Contract for a configuration control bound to a DTM. Name, tooltip and unit are set from
 * outside, and SetReference binds the control to a property of an object. Events report changes to
 * the value, the validity and the modified state. Owner can be read through IOwnedByDtm and is set
 * through the new declaration here.
 */
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Interfaces;
using System;
using System.Reflection;

namespace BelneVel.Dtms.Base.UserInterface
{
    [CLSCompliant(false)]
    public interface IDtmControl : IOwnedByDtm
    {
        event EventHandler OnChanged;

        event EventHandler OnIsValidChanged;

        event EventHandler OnModifiedChanged;

        string DtmName { set; }

        string DtmToolTip { set; }

        string DtmUnit { set; }

        bool IsValid { get; }

        bool Modified { get; }

        new IDtmBase Owner { set; }

        bool Visible { get; set; }

        void Apply();

        void SetReference(object instance, PropertyInfo property);

        void UpdateLocalizedStrings();
    }
}
