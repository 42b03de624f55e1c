/*
 * Sends information, error, status and warning messages to one static log shared by the whole
 * program and, on request, to a message box of the matching kind. Each kind has two overloads that
 * differ only in whether the box gets an owner window. Both return DialogResult.OK whenever no box
 * is shown, so a caller cannot tell a skipped box from a confirmed one.
 */
using System.Windows.Forms;

namespace Base
{
	/// <summary>
	/// Every method writes to the log first, if one is assigned, and only then shows the box, so a
	/// message is logged even when it is never shown. Called with the message alone, it only logs;
	/// called with an owner window, it shows the box.
	/// </summary>
	public static class MessageHandler
	{
		/// <summary>
		/// Shared by every method and null until assigned; while it is null, the log step is
		/// skipped and only the box, if requested, remains.
		/// </summary>
		private static Log log = null;

		public static Log Log { get { return log; } set { log = value; } }

		public static DialogResult Information(string message, string caption = "", bool showMessage = false)
		{
			// This default is what the caller gets when showMessage is false, so the return value
			// carries meaning only for shown boxes.
			DialogResult result = DialogResult.OK;

			if(log != null)
				log.WriteInformation(message);

			if(showMessage)
			{
				result = MessageBoxes.ShowInformation(message, caption);
			}

			return result;
		}

		public static DialogResult Information(IWin32Window sender, string message, string caption, bool showMessage = true)
		{
			DialogResult result = DialogResult.OK;

			if(log != null)
				log.WriteInformation(message);

			if(showMessage)
			{
				result = MessageBoxes.ShowInformation(sender, message, caption);
			}

			return result;
		}

		/// <summary>
		/// Error, Status and Warning repeat the Information pattern exactly, changing only the log
		/// method and the MessageBoxes call.
		/// </summary>
		public static DialogResult Error(string message, string caption = "", bool showMessage = false)
		{
			DialogResult result = DialogResult.OK;

			if(log != null)
				log.WriteError(message);

			if(showMessage)
			{
				result = MessageBoxes.ShowError(message, caption);
			}

			return result;
		}

		public static DialogResult Error(IWin32Window sender, string message, string caption, bool showMessage = true)
		{
			DialogResult result = DialogResult.OK;

			if(log != null)
				log.WriteError(message);

			if(showMessage)
			{
				result = MessageBoxes.ShowError(sender, message, caption);
			}

			return result;
		}

		public static DialogResult Status(string message, string caption = "", bool showMessage = false)
		{
			DialogResult result = DialogResult.OK;

			if(log != null)
				log.WriteStatus(message);

			if(showMessage)
			{
				result = MessageBoxes.ShowStatus(message, caption);
			}

			return result;
		}

		public static DialogResult Status(IWin32Window sender, string message, string caption, bool showMessage = true)
		{
			DialogResult result = DialogResult.OK;

			if(log != null)
				log.WriteStatus(message);

			if(showMessage)
			{
				result = MessageBoxes.ShowStatus(sender, message, caption);
			}

			return result;
		}

		public static DialogResult Warning(string message, string caption = "", bool showMessage = false)
		{
			DialogResult result = DialogResult.OK;

			if(log != null)
				log.WriteWarning(message);

			if(showMessage)
			{
				result = MessageBoxes.ShowWarning(message, caption);
			}

			return result;
		}

		public static DialogResult Warning(IWin32Window sender, string message, string caption, bool showMessage = true)
		{
			DialogResult result = DialogResult.OK;

			if(log != null)
				log.WriteWarning(message);

			if(showMessage)
			{
				// The sender is only forwarded to the box; the log entry is the same as in the
				// overload without an owner.
				result = MessageBoxes.ShowWarning(sender, message, caption);
			}

			return result;
		}
	}
}
