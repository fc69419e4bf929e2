namespace MessageEvents
{
	// Codes of the events the game server pushes for messages; CustomNetwork accepts event 100 only.
	public enum ChatMessageEvent : byte
	{
		SendMessage = 100
	}
}
