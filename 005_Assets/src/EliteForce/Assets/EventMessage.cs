using Common;
// A message about a game event: one when the event starts and one when it ends (MessageService makes both).
public class EventMessage : BaseMessage
{
	public readonly GameEventResponseData gameEvent;
	public readonly bool isStart;

	public long Id { get { return gameEvent.Id; } }

	public EventMessage(GameEventResponseData ev, bool start)
	{
		gameEvent = ev;
		isStart = start;
		type = GameMessageType.Events;
		timestamp = start ? ev.Created : ev.Finished;
		subject = ev.Title;
		text = Language.GetFormatted(start ? "Social:Messages.EventStarted.Text" : "Social:Messages.EventFinished.Text", subject);
	}
}
