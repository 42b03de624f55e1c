using System;
using System.Drawing;
using System.Windows.Forms;

namespace Base
{
	/// <summary>
	/// Shows the entries of a log, the ones written so far and each new one as it is written.
	/// </summary>
	public class FrmLog : Form
	{
		private readonly Log log;
		private readonly TextBox textBox = new TextBox();

		public FrmLog(Log log)
		{
			this.log = log;

			this.textBox.Multiline = true;
			this.textBox.ReadOnly = true;
			this.textBox.ScrollBars = ScrollBars.Both;
			this.textBox.WordWrap = false;
			this.textBox.BackColor = SystemColors.Window;
			this.textBox.Font = new Font(FontFamily.GenericMonospace, 8.25F);
			this.textBox.Dock = DockStyle.Fill;
			this.Controls.Add(this.textBox);
			this.Text = "Log";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.Manual;

			foreach (LogEntry entry in log.Entries)
				this.textBox.AppendText(entry.ToString() + Environment.NewLine);
			log.EntryWritten += this.Log_EntryWritten;
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			this.log.EntryWritten -= this.Log_EntryWritten;
			base.OnFormClosed(e);
		}

		private void Log_EntryWritten(object sender, LogEventArgs e)
		{
			// The log may be written from a worker thread.
			if (this.InvokeRequired)
				this.BeginInvoke(new EventHandler<LogEventArgs>(this.Log_EntryWritten), sender, e);
			else if (!this.IsDisposed)
				this.textBox.AppendText(e.Entry.ToString() + Environment.NewLine);
		}
	}
}
