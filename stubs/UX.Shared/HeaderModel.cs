// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    /// <summary>The header of a page of the host's info view: caption, subtitle and the page's id.</summary>
    public class HeaderModel : IHeaderModel
    {
        public HeaderModel(string caption, string subTitle, string id)
        {
            this.Caption = caption;
            this.SubTitle = subTitle;
            this.Id = id;
        }

        public string Caption { get; }

        public string SubTitle { get; }

        public string Id { get; }
    }
}
