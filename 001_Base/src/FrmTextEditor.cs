using System.Drawing;
using System.Windows.Forms;

namespace Base
{
	/// <summary>
	/// Shows a text, such as a report, in an editable box.
	/// </summary>
	public class FrmTextEditor : Form
	{
		private readonly TextBox textBox = new TextBox();

		public FrmTextEditor()
		{
			this.textBox.Multiline = true;
			this.textBox.ScrollBars = ScrollBars.Both;
			this.textBox.WordWrap = false;
			this.textBox.Font = new Font(FontFamily.GenericMonospace, 9F);
			this.textBox.Dock = DockStyle.Fill;
			this.Controls.Add(this.textBox);
			this.ClientSize = new Size(640, 480);
			this.StartPosition = FormStartPosition.CenterParent;
		}

		public void SetText(string text)
		{
			// The box wants Windows line ends; reports are written with "\n".
			this.textBox.Text = text.Replace("\r\n", "\n").Replace("\n", "\r\n");
			this.textBox.Select(0, 0);
		}
	}
}
