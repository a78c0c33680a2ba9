using MileNor.Core.Activity;

namespace MileNor.Core.Models.Tickets
{
	/// <summary>
	/// A support ticket sent to the log messages API: the same message, file and response that
	/// MileNor.Core.Activity holds for the log messages resource.
	/// </summary>
	public class TicketMessage : Activity.LogMessage
	{
	}

	public class TicketFile : LogMessageFile
	{
	}

	public class TicketResponse : LogResponse
	{
	}
}
