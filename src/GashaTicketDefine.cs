/// <summary>
/// Icon name format padding the id to four digits: 7 gives gasha_ticket_icon_0007.
/// </summary>
public static class GashaTicketDefine
{
	public const string NAME_ICON_S_PREFIX = "gasha_ticket_icon_{0:D4}";
}
