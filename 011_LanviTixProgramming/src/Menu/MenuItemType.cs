/*
 * Lists the kinds of menu items: action, toggle, separator and group.
 */
namespace LanviTix.Programming.Menu
{
	public enum MenuItemType
	{
			Action,
			Toggle,
			Separator,
			Group,
			/// <summary>
			/// NormalAction has the same value as Action, so using both as labels in one switch is
			/// a duplicate case.
			/// </summary>
			NormalAction = Action,
}
}
