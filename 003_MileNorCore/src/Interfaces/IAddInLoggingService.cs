/*
 * Declares logging at four levels, a flag telling whether debug logging is on, and reading entries
 * back from a log file as LogEntry items.
 */
using System.Collections.Generic;
using DevExpress.Office.Services;

namespace MileNor.Core.Interfaces
{
	public interface IAddInLoggingService
	{
		void AddError(string message, System.Exception ex = null, object info = null);

		void AddWarning(string message);

		void AddInformation(string message);

		void AddDebug(string message, object info = null);

		bool IsDebugEnabled { get; }

		/// <summary>
		/// The path defaults to null, so callers may leave the choice of file to the
		/// implementation.
		/// </summary>
		IEnumerable<LogEntry> DeserializeLogFile(string filePath = null);
	}
}
