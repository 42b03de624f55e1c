/*
 * Wraps MessageBox.Show with one fixed button set and icon per kind of message. Information,
 * error, status and warning boxes have only an OK button, each with one overload without an owner
 * and one with an owner. The question box exists only with an owner and offers Yes and No. Every
 * method returns the button the user chose.
 */
using System.Windows.Forms;

namespace Base
{
	/// <summary>
	/// The message boxes of the suite: one icon and button set per kind of message.
	/// </summary>
	public static class MessageBoxes
	{
		public static DialogResult ShowInformation(string message, string caption)
		{
			return MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		/// <summary>
		/// With an owner given, the box is modal to that window.
		/// </summary>
		public static DialogResult ShowInformation(IWin32Window owner, string message, string caption)
		{
			return MessageBox.Show(owner, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		public static DialogResult ShowError(string message, string caption)
		{
			return MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		public static DialogResult ShowError(IWin32Window owner, string message, string caption)
		{
			return MessageBox.Show(owner, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		public static DialogResult ShowStatus(string message, string caption)
		{
			// Status messages show no icon, which sets them apart from information messages.
			return MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.None);
		}

		public static DialogResult ShowStatus(IWin32Window owner, string message, string caption)
		{
			return MessageBox.Show(owner, message, caption, MessageBoxButtons.OK, MessageBoxIcon.None);
		}

		public static DialogResult ShowWarning(string message, string caption)
		{
			return MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		public static DialogResult ShowWarning(IWin32Window owner, string message, string caption)
		{
			return MessageBox.Show(owner, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		/// <summary>
		/// The result is DialogResult.Yes or DialogResult.No, so callers compare it against Yes.
		/// </summary>
		public static DialogResult ShowQuestion(IWin32Window owner, string message, string caption)
		{
			return MessageBox.Show(owner, message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
		}
	}
}
