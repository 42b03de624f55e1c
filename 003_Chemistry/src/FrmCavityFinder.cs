/*
 * Shows the cavities of several cavity finders in one list and reports the one the user picks. The
 * constructor copies each finder's cavities, finder by finder and in index order, into a private
 * list while adding one text line per cavity to the list box. As a result, a list box index is
 * also an index into the list, and the selection handler relies on that to find the cavity it
 * passes in CavitySelected.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Chemistry
{
	/// <summary>
	/// Lists the cavities that cavity finders have ranked; picking one raises CavitySelected.
	/// </summary>
	public class FrmCavityFinder : Form
	{
		private readonly ListBox listBox = new ListBox();
		private readonly List<Cavity> cavities = new List<Cavity>();

		public event EventHandler<CavityEventArgs> CavitySelected;

		public FrmCavityFinder(CavityFinder[] cavityFinders)
		{
			foreach (CavityFinder cavityFinder in cavityFinders)
			{
				for (int i = 0; i < cavityFinder.CountCavities; i++)
				{
					Cavity cavity = cavityFinder[i];
					this.cavities.Add(cavity);
					// The count after Add numbers the lines from 1 across all finders, not per
					// finder.
					this.listBox.Items.Add(string.Format("Cavity {0}: score {1:F2}, center ({2:F2}, {3:F2}, {4:F2})",
						this.cavities.Count, cavityFinder.GetCavityScore(i), cavity.Center.X, cavity.Center.Y, cavity.Center.Z));
				}
			}
			this.listBox.Dock = DockStyle.Fill;
			this.listBox.IntegralHeight = false;
			this.listBox.SelectedIndexChanged += this.listBox_SelectedIndexChanged;
			this.Controls.Add(this.listBox);
			this.ClientSize = new System.Drawing.Size(360, 200);
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
		}

		private void listBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// A cleared selection gives index -1 and raises nothing.
			if (this.listBox.SelectedIndex >= 0 && this.CavitySelected != null)
				this.CavitySelected(this, new CavityEventArgs(this.cavities[this.listBox.SelectedIndex]));
		}
	}
}
