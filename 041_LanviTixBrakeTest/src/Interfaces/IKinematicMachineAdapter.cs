using System.Collections.Generic;
using System.ComponentModel;
using TelveVo.Create3D;

namespace LanviTix.BrakeTest.Interfaces
{
    public interface IKinematicMachineAdapter : INotifyPropertyChanged
    {
        string Name { get; }

        /// <summary>
        /// Describes whether or not any axis selected for brake test activation can be edited eg. provides "E x t e r n a l " account 
        /// or is not "S i m u l a t e d " in 'T e a c h  p a g e -> E x t r a  p a r a m e t e r s -> S i m u l a t o r '
        /// </summary>
        bool IsAnyAxisEditable { get; }

        /// <summary>
        /// Collection of kinematicNodeAdapters corresponding to each of the axes/nodes of selected robot.
        /// </summary>
        IEnumerable<IKinematicNodeAdapter> KinematicNodeAdapters { get; }

        /// <summary>
        /// -- False:     N o n e   o f   u n d e r l y i n g   a d a p t e r s   i n   c o l l e c t i o n   i n c l u d e   a c t i v a t i o n   o f  
        ///            B r a k e T e s t   f l a g .
        /// -- True:      A l l   u n d e r l y i n g   a d a p t e r s   i n   c o l l e c t i o n   i n c l u d e   a c t i v a t i o n   o f   B r a k e T e s t   f l a g .
        /// -- Null:      S o m e   o f   a d a p t e r s   h a v e   d i f f e r e n t   v a l u e s   i n   c o l l e c t i o n   i n c l u d e   a c t i v a t i o n   o f  
        ///            B r a k e T e s t   f l a g .
        /// </summary>
        bool? IsCurrentBrakeTestsEnabled { get; set; }
    }
}
