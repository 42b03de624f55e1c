using System;
using System.Collections.Generic;

namespace Base
{
	/// <summary>
	/// One line of the log: when it was written, its kind and its text.
	/// </summary>
	public class LogEntry
	{
		public LogEntry(LogEntryType type, string text)
		{
			this.Time = DateTime.Now;
			this.Type = type;
			this.Text = text;
		}

		public DateTime Time { get; private set; }
		public LogEntryType Type { get; private set; }
		public string Text { get; private set; }

		public override string ToString()
		{
			return this.Type == LogEntryType.Unformatted ? this.Text
				: this.Time.ToString("yyyy-MM-dd HH:mm:ss") + " " + this.Type.ToString().ToUpper() + ": " + this.Text;
		}
	}

	/// <summary>
	/// Keeps the messages written so far. EntryWritten tells a viewer (FrmLog) of each new entry.
	/// </summary>
	public class Log
	{
		private readonly List<LogEntry> entries = new List<LogEntry>();

		public event EventHandler<LogEventArgs> EntryWritten;

		public IList<LogEntry> Entries { get { lock (this.entries) { return this.entries.ToArray(); } } }

		public void Write(LogEntryType type, string text)
		{
			LogEntry entry = new LogEntry(type, text);
			lock (this.entries)
			{
				this.entries.Add(entry);
			}
			this.EntryWritten?.Invoke(this, new LogEventArgs(entry));
		}

		public void WriteError(string text) { this.Write(LogEntryType.Error, text); }
		public void WriteInformation(string text) { this.Write(LogEntryType.Information, text); }
		public void WriteStatus(string text) { this.Write(LogEntryType.Status, text); }
		public void WriteWarning(string text) { this.Write(LogEntryType.Warning, text); }
	}

	public class LogEventArgs : EventArgs
	{
		public LogEventArgs(LogEntry entry) { this.Entry = entry; }

		public LogEntry Entry { get; private set; }
	}
}
