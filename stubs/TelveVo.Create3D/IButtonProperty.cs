// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>A property shown as a button; it holds no value to store.</summary>
    public partial interface IButtonProperty : IProperty
    {
        /// <summary>Runs the button's action, as a click in the property panel does.</summary>
        void Click();
    }
}
