/*
 * Exposes editor settings as a flat set of properties whose Category and Description attributes
 * group and label them in a component-model-aware view such as a property grid. Most properties
 * read and write straight through to the editor passed to the constructor, and this class holds no
 * setting of its own. Element colours instead go through static MolecularShape3D methods, after
 * which the editor is asked to refresh. The window size works on an open form that is found by
 * name.
 */
using System.ComponentModel;
using System.Drawing;
using static Chemistry.PeriodicTable;
using Space3D;
using Chemistry;

namespace Chemistry
{
	/// <summary>
	/// Configures options of a molecular editor.
	/// </summary>
	public class MolecularEditor3DOptions
	{
		/// <summary>
		/// The editor that the background, coordinate-system, spatial-area, load and graphics
		/// properties forward to; only the constructor assigns it.
		/// </summary>
		private MolecularEditor3D molecularEditor = null;

		/// <summary>
		/// Needs a non-null editor: the constructor accepts null, but then every editor-backed
		/// getter or setter throws NullReferenceException.
		/// </summary>
		public MolecularEditor3DOptions(MolecularEditor3D molecularEditor)
		{
			this.molecularEditor = molecularEditor;
		}

		[Description("The background color of the molecular editor.")]
		[Category("Background")]
		public Color BackColor
		{
			// Like the other editor-backed properties, this reads from and writes to the editor on
			// every access, so the value shown always matches the editor's current state.
			get { return this.molecularEditor.BackColor; }
			set { this.molecularEditor.BackColor = value; }
		}

		[Category("Background")]
		[Description("Indicates whether to use a color gradient for background painting.")]
		public bool UseBackColorGradient
		{
			get { return this.molecularEditor.UseBackColorGradient; }
			set { this.molecularEditor.UseBackColorGradient = value; }
		}

		[Category("Coordinate System")]
		[Description("Indicates whether to display the worlds coordinate system.")]
		public bool ShowCoordinateSystem
		{
			get { return this.molecularEditor.ShowCoordinateSystem; }
			set
			{
				this.molecularEditor.ShowCoordinateSystem = value;
			}
		}

		[Description("The length of the axes of the worlds coordinate system. NOTE: The value of the length refers to the half axes in x-,y-,z-direction.")]
		[Category("Coordinate System")]
		public double AxisLength
		{
			get { return this.molecularEditor.AxisLength; }
			set { this.molecularEditor.AxisLength = value; }
		}

		[Category("Spatial Area Operator")]
		[Description("Sets the center of the spatial area to a definite position.")]
		public SpatialAreaCenter SpatialAreaCenter
		{
			get { return this.molecularEditor.SpatialAreaCenter; }
			set { this.molecularEditor.SpatialAreaCenter = value; }
		}

		[Category("General")]
		[Description("Indicates whether to perform a geometric centering of a molecular system when loaded.")]
		public bool CenterOnLoad
		{
			get { return this.molecularEditor.CenterOnLoad; }
			set { this.molecularEditor.CenterOnLoad = value; }
		}

		[Description("The quality of graphical rendering.")]
		[Category("Graphics")]
		public GraphicsQuality GraphicsQuality
		{
			get { return this.molecularEditor.GraphicsQuality; }
			set { this.molecularEditor.GraphicsQuality = value; }
		}

		[Category("Graphics")]
		[Description("Indicates whether to perform depth cueing.")]
		public bool DepthCueing
		{
			get { return this.molecularEditor.DepthCueing; }
			set { this.molecularEditor.DepthCueing = value; }
		}

		[Category("Elements")]
		[Description("The color used to draw hydrogen atoms.")]
		public Color Hydrogen
		{
			// Element colours are read from and written to MolecularShape3D through static calls
			// keyed by element, not through this editor, so this getter reports whatever
			// MolecularShape3D currently returns for hydrogen.
			get { return MolecularShape3D.GetElementColor(PeriodicTable.Element.H); }
			set
			{
				MolecularShape3D.SetElementColor(PeriodicTable.Element.H, value);
				// The colour change bypasses the editor, so Refresh is called to make it redraw
				// with the new colour. Each element property below follows the same
				// set-then-refresh order; without the refresh the old colour can stay on screen
				// until something else triggers a repaint.
				this.molecularEditor.Refresh();
			}
		}

		[Category("Elements")]
		[Description("The color used to draw carbon atoms.")]
		public Color Carbon
		{
			get { return MolecularShape3D.GetElementColor(PeriodicTable.Element.C); }
			set
			{
				MolecularShape3D.SetElementColor(PeriodicTable.Element.C, value);
				this.molecularEditor.Refresh();
			}
		}

		[Description("The color used to draw nitrogen atoms.")]
		[Category("Elements")]
		public Color Nitrogen
		{
			get { return MolecularShape3D.GetElementColor(PeriodicTable.Element.N); }
			set
			{
				MolecularShape3D.SetElementColor(PeriodicTable.Element.N, value);
				this.molecularEditor.Refresh();
			}
		}

		[Category("Elements")]
		[Description("The color used to draw oxygen atoms.")]
		public Color Oxygen
		{
			get { return MolecularShape3D.GetElementColor(PeriodicTable.Element.O); }
			set
			{
				MolecularShape3D.SetElementColor(PeriodicTable.Element.O, value);
				this.molecularEditor.Refresh();
			}
		}

		[Category("Elements")]
		[Description("The color used to draw fluorine atoms.")]
		public Color Fluorine
		{
			get { return MolecularShape3D.GetElementColor(PeriodicTable.Element.F); }
			set
			{
				MolecularShape3D.SetElementColor(PeriodicTable.Element.F, value);
				this.molecularEditor.Refresh();
			}
		}

		[Category("Elements")]
		[Description("The color used to draw chlorine atoms.")]
		public Color Clorine
		{
			get { return MolecularShape3D.GetElementColor(PeriodicTable.Element.Cl); }
			set
			{
				MolecularShape3D.SetElementColor(PeriodicTable.Element.Cl, value);
				this.molecularEditor.Refresh();
			}
		}

		[Description("The color used to draw bromine atoms.")]
		[Category("Elements")]
		public Color Bromine
		{
			get { return MolecularShape3D.GetElementColor(PeriodicTable.Element.Br); }
			set
			{
				MolecularShape3D.SetElementColor(PeriodicTable.Element.Br, value);
				this.molecularEditor.Refresh();
			}
		}

		[Description("The color used to draw iodine atoms.")]
		[Category("Elements")]
		public Color Iodine
		{
			get { return MolecularShape3D.GetElementColor(PeriodicTable.Element.I); }
			set
			{
				MolecularShape3D.SetElementColor(PeriodicTable.Element.I, value);
				this.molecularEditor.Refresh();
			}
		}

		[Description("The color used to draw sulfur atoms.")]
		[Category("Elements")]
		public Color Sulfur
		{
			get { return MolecularShape3D.GetElementColor(PeriodicTable.Element.S); }
			set
			{
				MolecularShape3D.SetElementColor(PeriodicTable.Element.S, value);
				this.molecularEditor.Refresh();
			}
		}

		[Category("Window")]
		[Description("The size of the ChemSpace3D frame window.")]
		public System.Drawing.Size FrameWindowSize
		{
			// Looks up the open form named FrmChemSpace3D through Application.OpenForms. That
			// string indexer returns null when no such form is open, so both the getter and the
			// setter need that window to exist, or they throw NullReferenceException.
			get { return System.Windows.Forms.Application.OpenForms["FrmChemSpace3D"].Size; }
			set { System.Windows.Forms.Application.OpenForms["FrmChemSpace3D"].Size = value; }
		}
	}
}
