using System;

namespace MileNor.Core.Interfaces
{
	/// <summary>
	/// One line of the add-in's log file, as AddInLoggingService writes it (camelCase JSON).
	/// Info holds the serialized JSON of the object that was logged with the entry.
	/// </summary>
	public class LogEntry
	{
		public string Type { get; set; }
		public DateTime Date { get; set; }
		public string App { get; set; }
		public string Version { get; set; }
		public string Message { get; set; }
		public string Exception { get; set; }
		public string Info { get; set; }
	}
}
