using System.Windows.Forms;

namespace Chemistry
{
	/// <summary>
	/// A window that shows the results of molecular calculators in a ChemicalCalculatorViewer.
	/// </summary>
	public class FrmChemicalCalculator : Form
	{
		private ChemicalCalculatorViewer chemicalCalculatorViewer;

		public FrmChemicalCalculator()
		{
			this.chemicalCalculatorViewer = new ChemicalCalculatorViewer();
			this.chemicalCalculatorViewer.BackColor = System.Drawing.Color.LightBlue;
			this.chemicalCalculatorViewer.Dock = DockStyle.Fill;
			this.chemicalCalculatorViewer.UseBackColorGradient = true;
			this.Controls.Add(this.chemicalCalculatorViewer);
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Molecular Calculator";
		}

		public void Add(MolecularCalculator<double> calculator)
		{
			this.chemicalCalculatorViewer.Add(calculator);
		}

		/// <summary>
		/// Hides Control.Contains: tells whether the window shows the calculator.
		/// </summary>
		public bool Contains(MolecularCalculator<double> calculator)
		{
			return this.chemicalCalculatorViewer.Contains(calculator);
		}
	}
}
