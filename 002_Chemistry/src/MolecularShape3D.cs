using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;

using Base;
using Mathematics;
using Space3D;

namespace Chemistry
{
	/// <summary>
	/// A 3D shape representing a molecule.
	/// </summary>
	public class MolecularShape3D : Shape3D
	{
		/// <summary>
		/// Precision (pixels) to check for hitting an atom with the mouse.
		/// </summary>
		private static int hitPrecision = 10;
		/// <summary>
		/// Event to signal when the shape has changed and needs to be repainted.
		/// </summary>
		public event EventHandler PropertyChanged;
		/// <summary>
		/// Event to signal when the shape's visibility has changed.
		/// </summary>
		public event EventHandler<MolecularShape3DEventArgs> VisibleChanged;
		/// <summary>
		/// The molecule of the shape.
		/// </summary>
		private Molecule molecule = null;
		/// <summary>
		/// The type of atom labels (atomic symbols, numbers, charges or masses) to render.
		/// </summary>
		private AtomLabel atomLabels = AtomLabel.None;
		/// <summary>
		/// The method of molecular rendering.
		/// </summary>
		private MolecularRendering rendering = MolecularRendering.WireFrameCommon;
		/// <summary>
		/// The method of coloring.
		/// </summary>
		private ColorMode colorMode = ColorMode.Cpk;
		/// <summary>
		/// The radius of the circles to rendering atoms.
		/// </summary>
		private int circleRadius = 5;
		/// <summary>
		/// The width of the wire frame lines.
		/// </summary>
		private int lineWidth = 2;
		/// <summary>
		/// The width of the sticks to rendering atoms.
		/// </summary>
		private int stickWidth = 7;
		/// <summary>
		/// Represents an atom ball.
		/// </summary>
		private class AtomBall
		{
			/// <summary>
			/// Standard constructor.
			/// </summary>
			public AtomBall(Atom atom)
			{
				this.atom = atom;
			}
			/// <summary>
			/// The corresponding molecular atom.
			/// </summary>
			public Atom atom = null;
			/// <summary>
			/// The reflex point of the atom ball.
			/// </summary>
			public Point3D reflex = new Point3D();
			/// <summary>
			/// The radius of the atom ball.
			/// </summary>
			public int ballRadius = 0;
		} // class atomBall
		/// <summary>
		/// Represents a bond stick.
		/// </summary>
		private class BondStick
		{
			/// <summary>
			/// Standard constructor.
			/// </summary>
			public BondStick(Bond bond)
			{
				this.bond = bond;
			}
			/// <summary>
			/// The corresponding molecular bond.
			/// </summary>
			public Bond bond = null;
			/// <summary>
			/// The absolute bond vector.
			/// </summary>
			public Point3D bondVector = new Point3D();
			/// <summary>
			/// The endpoint of the bond stick corresponding to the initial atom.
			/// </summary>
			public Point3D stickEndA = new Point3D();
			/// <summary>
			/// The endpoint of the bond stick corresponding to the terminal atom.
			/// </summary>
			public Point3D stickEndB = new Point3D();
			/// <summary>
			/// The width of the stick.
			/// </summary>
			public int stickWidth = 1;
		} // class bondStick
		/// <summary>
		/// The atom balls.
		/// </summary>
		private List<AtomBall> atomBalls = new List<AtomBall>();
		/// <summary>
		/// The bond sticks.
		/// </summary>
		private List<BondStick> bondSticks = new List<BondStick>();
		/// <summary>
		/// The method of ball rendering.
		/// </summary>
		private BallRendering ballRendering = BallRendering.SingleColored;
		/// <summary>
		/// The method of stick rendering.
		/// </summary>
		private StickRendering stickRendering = StickRendering.SingleColored;
		/// <summary>
		/// The atomic radius scaling during ball and stick rendering.
		/// </summary>
		private double atomicRadiusScale = 0.2;
		/// <summary>
		/// The center of the molecule.
		/// </summary>
		private Point3D center = new Point3D();
		/// <summary>
		/// Indicates whether to display the center of the molecule.
		/// </summary>
		private bool showCenter = false;
		/// <summary>
		/// Indicates whether to display atom force values.
		/// </summary>
		private bool showForces = false;
		/// <summary>
		/// Indicates whether to display hydrogen atoms.
		/// </summary>
		private bool showHydrogens = true;
		/// <summary>
		/// Indicates whether to display hydrogen bonds.
		/// </summary>
		private bool showHydrogenBonds = true;
		/// <summary>
		/// Indicates whether to display hydrogen bond distances.
		/// </summary>
		private bool showHydrogenBondDistances = false;
		/// <summary>
		/// Indicates whether to display atom labels.
		/// </summary>
		private bool showAtomLabels = true;
		/// <summary>
		/// Indicates whether to display the shape.
		/// </summary>
		private bool visible = true;
		/// <summary>
		/// Indicates whether to display the shape as a ghost.
		/// </summary>
		private bool ghost = false;
		/// <summary>
		/// The level of selection (atom by atom or bond by bond).
		/// </summary>
		private SelectLevel selectLevel = SelectLevel.Atoms;
		/// <summary>
		/// Indicates whether to display geometric quantities for selections.
		/// </summary>
		private bool showSelectionValues = true;
		/// <summary>
		/// The selected atoms list.
		/// </summary>
		private List<Atom> selectedAtoms = new List<Atom>(20);
		/// <summary>
		/// The selected bonds list.
		/// </summary>
		private List<Bond> selectedBonds = new List<Bond>(10);
		/// <summary>
		/// The selected bond angles list.
		/// </summary>
		private List<BondAngle> selectedBondAngles = new List<BondAngle>(10);
		/// <summary>
		/// The selected bond torsions list.
		/// </summary>
		private List<BondTorsion> selectedBondTorsions = new List<BondTorsion>(10);
		/// <summary>
		/// The color for selections.
		/// </summary>
		private Color selectBaseColor = Color.Magenta;
		/// <summary>
		/// The color for selections.
		/// </summary>
		private Color selectColor = Color.FromArgb(128, Color.Magenta);
		/// <summary>
		/// The color for ghosts.
		/// </summary>
		private Color ghostColor = Color.FromArgb(128, 96, 96, 96);
		/// <summary>
		/// The color for hydrogen bonds.
		/// </summary>
		private Color hydrogenBondColor = Color.Aqua;
		/// <summary>
		/// The color for bond labels.
		/// </summary>
		private Color atomLabelsColor = Color.Silver;
		/// <summary>
		/// The color for special bonds.
		/// </summary>
		private Color bondColorSpecial = Color.FromArgb(53, 98, 136);

		/// <summary>
		/// Standard constructor.
		/// </summary>
		public MolecularShape3D(Molecule molecule)
		{
			// A null molecule is rejected because every member dereferences it without checking.
			if (molecule == null)
				throw new ArgumentNullException("molecule");
			this.molecule = molecule;
		}

		/// <summary>
		/// Fires the property changed event.
		/// </summary>
		protected void OnPropertyChanged()
		{
			// The delegate is read twice, so a handler removed on another thread between the check
			// and the call could throw. All property setters fire this only when the value
			// actually changes.
			if (PropertyChanged != null)
				PropertyChanged(this, new EventArgs());
		}

		/// <summary>
		/// Fires the visibility changed event.
		/// </summary>
		protected void OnVisibleChanged()
		{
			if (VisibleChanged != null)
				VisibleChanged(this, new MolecularShape3DEventArgs(this));
		}

		#region Properties
		/// <summary>
		/// The type of atom labels (atomic symbols. numbers, charges or masses) to render.
		/// </summary>
		[
		Category("Labels"),
		Description("The type of atom label to render.")
		]
		public AtomLabel AtomLabels
		{
			get { return atomLabels; }
			set
			{
				if (atomLabels != value)
				{
					atomLabels = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// The color used to display atom labels.
		/// </summary>
		[
		Category("Labels"),
		Description("The color used to display atom labels.")
		]
		public Color AtomLabelsColor
		{
			get { return atomLabelsColor; }
			set
			{
				if (atomLabelsColor != value)
				{
					atomLabelsColor = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// The method of coloring.
		/// </summary>
		[
		Category("Rendering"),
		Description("The method of coloring.")
		]
		public ColorMode ColorMode
		{
			get { return colorMode; }
			set
			{
				if (colorMode != value)
				{
					colorMode = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// The method of molecular rendering.
		/// </summary>
		[
		Category("Rendering"),
		Description("The method of molecular rendering.")
		]
		public MolecularRendering Rendering
		{
			get { return rendering;}
			set
			{ 
				if (rendering != value)
				{
					rendering = value;
					// The ball and stick lists are snapshots of the atoms and bonds, rebuilt only
					// when this mode is entered. Atoms added later, for example by AddHydrogens,
					// do not get balls until the mode is switched again.
					if (rendering == MolecularRendering.BallAndStick)
						SetupBallAndStickRendering();
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// The method of rendering atomic balls.
		/// </summary>
		[
		Category("Rendering"),
		Description("The method of rendering atomic balls.")
		]
		public BallRendering BallRendering
		{
			get { return ballRendering;}
			set
			{
				if (ballRendering != value)
				{
					ballRendering = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// The method of rendering bond sticks.
		/// </summary>
		[
		Category("Rendering"),
		Description("The method of rendering bond sticks.")
		]
		public StickRendering StickRendering
		{
			get { return stickRendering;}
			set
			{
				if (stickRendering != value)
				{
					stickRendering = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Indicates whether to display geometric quantities for selections.
		/// </summary>
		[
		Category("Selection"),
		Description("Indicates whether to display geometric quantities for selections.")
		]
		public bool ShowSelectionValues
		{
			get { return showSelectionValues; }
			set
			{
				if (showSelectionValues != value)
				{
					showSelectionValues = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// The level of selection.
		/// </summary>
		[
		Category("Selection"),
		Description("The level of selection.")
		]
		public SelectLevel SelectLevel
		{
			get { return selectLevel; }
			set
			{
				if (selectLevel != value)
				{
					selectLevel = value;
					// Changing the level clears all selections because group lists built at one
					// level cannot be read at another.
					UnselectAll();
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// The color used for selection.
		/// </summary>
		[
		Category("Selection"),
		Description("The color used for selection.")
		]
		public Color SelectColor
		{
			get { return selectBaseColor; }
			set
			{
				if (selectBaseColor != value)
				{
					selectBaseColor = value;
					// The stored base color is kept opaque; only the half-transparent copy is used
					// to draw.
					selectColor = Color.FromArgb(128, selectBaseColor);
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// The color used for hydrogen bonds.
		/// </summary>
		[
		Category("Rendering"),
		Description("The color used for hydrogen bonds.")
		]
		public Color HydrogenBondColor
		{
			get { return hydrogenBondColor; }
			set
			{
				if (hydrogenBondColor != value)
				{
					hydrogenBondColor = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// The color used for ghosting.
		/// </summary>
		[
		Browsable(false)
		]
		public Color GhostColor
		{
			get { return ghostColor; }
		}

		/// <summary>
		/// Indicates whether to display the center of mass of the molecule.
		/// </summary>
		[
		Category("Visibility"),
		Description("Indicates whether to display the center of mass of the molecule.")
		]
		public bool ShowCenter
		{
			get { return showCenter; }
			set
			{
				if (showCenter != value)
				{
					showCenter = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Indicates whether to display atoms labels.
		/// </summary>
		[
		Category("Visibility"),
		Description("Indicates whether to display atoms labels.")
		]
		public bool ShowAtomLabels
		{
			get { return showAtomLabels; }
			set
			{
				if (showAtomLabels != value)
				{
					showAtomLabels = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Indicates whether to display the forces acting on the atoms of the molecule.
		/// </summary>
		[
		Category("Visibility"),
		Description("Indicates whether to display the forces acting on the atoms of the molecule.")
		]
		public bool ShowForces
		{
			get { return showForces; }
			set
			{
				if (showForces != value)
				{
					showForces = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Indicates whether to display hydrogen atoms.
		/// </summary>
		[
		Category("Visibility"),
		Description("Indicates whether to display hydrogen atoms.")
		]
		public bool ShowHydrogens
		{
			get { return showHydrogens; }
			set
			{
				if (showHydrogens != value)
				{
					showHydrogens = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Indicates whether to display hydrogen bonds.
		/// </summary>
		[
		Category("Visibility"),
		Description("Indicates whether to display hydrogen bonds.")
		]
		public bool ShowHydrogenBonds
		{
			get { return showHydrogenBonds; }
			set 
			{ 
				if (showHydrogenBonds != value)
				{
					showHydrogenBonds = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Indicates whether to display hydrogen bond distances.
		/// </summary>
		[
		Category("Visibility"),
		Description("Indicates whether to display hydrogen bond distances.")
		]
		public bool ShowHydrogenBondDistances
		{
			get { return showHydrogenBondDistances; }
			set
			{
				if (showHydrogenBondDistances != value)
				{
					showHydrogenBondDistances = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// The width of the lines to use for wire frame rendering.
		/// </summary>
		[
		Category("Rendering"),
		Description("The width of the lines to use for wire frame rendering.")
		]
		public int LineWidth
		{
			get { return lineWidth; }
			set
			{
				if (lineWidth != value)
				{
					// This range check runs only when the value differs, so assigning the current
					// width never throws.
					if (value < 1 || value > 8)
						throw new ArgumentOutOfRangeException("LineWidth", "The line width must satisfy condition: w ϵ [1, 8]");
					lineWidth = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// The width of the sticks to use for stick rendering.
		/// </summary>
		[
		Category("Rendering"),
		Description("The width of the sticks to use for stick rendering.")
		]
		public int StickWidth
		{
			get { return stickWidth; }
			set
			{
				if (stickWidth != value)
				{
					// This range check runs only when the value differs, so assigning the current
					// width never throws.
					if (value < 5 || value > 13)
						throw new ArgumentOutOfRangeException("StickWidth", "The stick width must satisfy condition: w ϵ [5, 13]");
					stickWidth = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Indicates whether to display the shape.
		/// </summary>
		[
		Category("Visibility"),
		Description("Indicates whether to display the shape.")
		]
		public override bool Visible
		{
			get { return visible; }
			set
			{
				if (visible != value)
				{
					visible = value;
					// Hiding works through the atoms' Hidden mark, so Unhide or ToggleHiding can
					// change visibility without updating this flag.
					MarkAllAtoms(AtomMarkers.Hidden, !visible);
					OnPropertyChanged();
					OnVisibleChanged();
				}
			}
		}

		/// <summary>
		/// Indicates whether to display the shape as a ghost.
		/// </summary>
		[
		Category("Visibility"),
		Description("Indicates whether to display the shape as a ghost.")
		]
		public bool Ghost
		{
			get { return ghost; }
			set
			{
				if (ghost != value)
				{
					ghost = value;
					MarkAllAtoms(AtomMarkers.Ghost, ghost);
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// The number of hydrogen atoms.
		/// </summary>
		[
		Browsable(false)
		]
		public int CountHydrogens
		{
			get { return molecule.GetCountAtoms(PeriodicTable.Element.H); }
		}

		/// <summary>
		/// The encapsulated molecule.
		/// </summary>
		[
		Browsable(false)
		]
		public Molecule Molecule
		{
			get { return molecule; }
		}

		/// <summary>
		/// The number of selected atoms.
		/// </summary>
		[
		Browsable(false)
		]
		public int CountSelectedAtoms
		{
			get
			{
				int count = 0;
				// This counts marks on the molecule itself rather than the selectedAtoms group
				// list, which holds only atoms not claimed by a bond, angle or torsion.
				for (int i = 0; i < molecule.CountAtoms; i++)
				{
					Atom atom = molecule.GetAtom(i);
					if (atom.HasMark(AtomMarkers.Selected))
						count++;
				}
				return count;
			}
		}
		#endregion // Properties

		#region Methods

		/// <summary>
		/// Tests for hitting an atom with the mouse.
		/// </summary>
		public Atom AtomHit(int xDevice, int yDevice)
		{
			Atom theAtom = null;
			// The first atom in molecule order whose ±hitPrecision pixel square holds the point
			// wins, not the nearest one. Hidden atoms can still be hit, so callers check the
			// Hidden mark themselves.
			for (int i = 0; i < molecule.CountAtoms && theAtom == null; i++)
			{
				Atom atom = molecule.GetAtom(i);
				int x0 = atom.XDevice;
				int y0 = atom.YDevice;
				int x1 = x0 - hitPrecision;
				int y1 = y0 - hitPrecision;
				int x2 = x0 + hitPrecision;
				int y2 = y0 + hitPrecision;
				if (Geometry2D.RectContainsPoint(x1, y1, x2, y2, xDevice, yDevice))
					theAtom = atom;
			}
			return theAtom;
		}

		/// <summary>
		/// Tests for hitting a bond with the mouse.
		/// </summary>
		private Bond BondHit(int x, int y, bool checkGeometricsOnly)
		{
			Bond theBond = null; 
			// With checkGeometricsOnly set, only the first CountDeterministicBonds bonds are
			// searched. This relies on those bonds coming first in the molecule's bond list.
			int countBonds = checkGeometricsOnly ? molecule.CountDeterministicBonds : molecule.CountBonds;
			for (int i = 0; i < countBonds && theBond == null; i++)
			{
				Bond bond = molecule.GetBond(i);
				Atom a = bond.AtomA;
				Atom b = bond.AtomB;
				int x0 = a.XDevice;
				int y0 = a.YDevice;
				int x1 = b.XDevice;
				int y1 = b.YDevice;
				// The hit box is a square of ±hitPrecision pixels centred on the bond midpoint, so
				// a click near the atoms at either end does not hit the bond. Written as an offset
				// from x0 to find the midpoint.
				int xs = (x1 - x0) / 2 + x0;
				int ys = (y1 - y0) / 2 + y0;
				int x2 = xs - hitPrecision;
				int y2 = ys - hitPrecision;
				int x3 = xs + hitPrecision;
				int y3 = ys + hitPrecision;
				if (Geometry2D.RectContainsPoint(x2, y2, x3, y3, x, y))
					theBond = bond;
			}
			return theBond;
		}

		/// <summary>
		/// Toggles selection/deselection of the molecule's atoms and bonds as well as the molecule itself.
		/// </summary>
		public void ToggleSelections()
		{
			// The groups are cleared because the inverted marks no longer match them; they are not
			// rebuilt here.
			ClearSelectedGroups();

			int i = 0;
			for ( ; i < molecule.CountAtoms; i++)
			{
				Atom atom = molecule.GetAtom(i);
				// switch selection
				if (atom.HasMark(AtomMarkers.Selected))
					atom.Unmark(AtomMarkers.Selected);
				else
					atom.Mark(AtomMarkers.Selected);
			} // for i

			for (i = 0; i < molecule.CountBonds; i++)
			{
				Bond bond = molecule.GetBond(i);
				// switch selection
				if (bond.HasMark(BondMarkers.Selected))
					bond.Unmark(BondMarkers.Selected);
				else
					bond.Mark(BondMarkers.Selected);
			} // for i
			// switch selection
			if (molecule.HasMark(Molecule.MoleculeSelected))
				molecule.Unmark(Molecule.MoleculeSelected);
			else
				molecule.Mark(Molecule.MoleculeSelected);
		}
 
		/// <summary>
		/// Puts all selected atoms in the argument atoms list.
		/// </summary>
		private void GetSelectedAtoms(List<Atom> atoms)
		{
			for (int i = 0; i < molecule.CountAtoms; i++)
			{
				Atom atom = molecule.GetAtom(i);
				if (atom.HasMark(AtomMarkers.Selected))
					atoms.Add(atom);
			}
		}

		/// <summary>
		/// Puts all selected bonds in the argument bonds list.
		/// </summary>
		private void GetSelectedBonds(List<Bond> bonds)
		{
			for (int i = 0; i < molecule.CountBonds; i++)
			{
				Bond bond = molecule.GetBond(i);
				if (bond.HasMark(BondMarkers.Selected))
					bonds.Add(bond);
			}
		}

		/// <summary>
		/// Selects an atom or bond of the molecule based on mouse hit.
		/// </summary>
		public bool Select(int xDevice, int yDevice)
		{
			bool selected = false;
			switch (selectLevel)
			{
				// Atom by atom selection 
				case SelectLevel.Atoms:
					Atom atomHit = AtomHit(xDevice, yDevice);
					if (atomHit != null)
					{
						if (!atomHit.HasMark(AtomMarkers.Hidden))
						{
							// switch selection
							if (atomHit.HasMark(AtomMarkers.Selected))
								atomHit.Unmark(AtomMarkers.Selected);
							else
								atomHit.Mark(AtomMarkers.Selected);
							selected = true;
						}
					}
					break;
				// Bond by bond selection 
				case SelectLevel.Bonds:
					Bond bondHit = BondHit(xDevice, yDevice, false);
					if (bondHit != null)
					{
						// Clicking a bond also marks both of its atoms; unselecting it clears
						// those atoms even when other selected bonds share them.
						if (!bondHit.AtomA.HasMark(AtomMarkers.Hidden) && !bondHit.AtomB.HasMark(AtomMarkers.Hidden))
						{
							// switch selection
							if (bondHit.HasMark(BondMarkers.Selected))
							{
								bondHit.Unmark(BondMarkers.Selected);
								bondHit.AtomA.Unmark(AtomMarkers.Selected);
								bondHit.AtomB.Unmark(AtomMarkers.Selected);
							}
							else
							{
								bondHit.Mark(BondMarkers.Selected);
								bondHit.AtomA.Mark(AtomMarkers.Selected);
								bondHit.AtomB.Mark(AtomMarkers.Selected);
							}
							selected = true;
						}
					}
					break;
				// Molecule by molecule selection
				case SelectLevel.Molecules:
					atomHit = AtomHit(xDevice, yDevice);
					if (atomHit != null)
					{
						if (!atomHit.HasMark(AtomMarkers.Hidden))
						{
							// switch selection
							if (molecule.HasMark(Molecule.MoleculeSelected))
								UnselectAll();
							else
								SelectAll();
							selected = true;
						}
					}
					break;
			}
			// The group lists are rebuilt only while measurements are shown. Otherwise they keep
			// their previous contents and the Set…Value methods act on them.
			if (selected && showSelectionValues)
				BuildSelectedGroups();
			return selected;
		}

		/// <summary>
		/// Selects all atoms and bonds including the molecule itself.
		/// </summary>
		public void SelectAll()
		{
			for (int i = 0; i < molecule.CountAtoms; i++)
				molecule.GetAtom(i).Mark(AtomMarkers.Selected);
			for (int i = 0; i < molecule.CountBonds; i++)
				molecule.GetBond(i).Mark(BondMarkers.Selected);
			// Marker 1 on the molecule records that the whole molecule is selected. Select at the
			// Molecules level reads it to decide the next toggle.
			molecule.Mark(Molecule.MoleculeSelected);
		}
	
		/// <summary>
		/// Deselects all atoms and bonds including the molecule itself.
		/// </summary>
		public void UnselectAll()
		{
			for (int i = 0; i < molecule.CountAtoms; i++)
				molecule.GetAtom(i).Unmark(AtomMarkers.Selected);
			for (int i = 0; i < molecule.CountBonds; i++)
				molecule.GetBond(i).Unmark(BondMarkers.Selected);
			molecule.Unmark(Molecule.MoleculeSelected);
			// The group lists are cleared as well, so measurement overlays vanish with the marks.
			ClearSelectedGroups();
		}

		/// <summary>
		/// Tests for existence of a marked atom in the molecule.
		/// </summary>
		public bool MarkedAtomsExist(AtomMarkers marker)
		{
			for (int i = 0; i < molecule.CountAtoms; i++)
			{
				Atom atom = molecule.GetAtom(i);
				if (atom.HasMark(marker))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Toggles marking of all atoms.
		/// </summary>
		public void MarkAllAtoms(AtomMarkers marker, bool enable)
		{
			for (int i = 0; i < molecule.CountAtoms; i++)
			{
				Atom atom = molecule.GetAtom(i);
				if (enable)
					atom.Mark(marker);
				else
					atom.Unmark(marker);
			}
		}

		/// <summary>
		/// Toggles marking of selected atoms.
		/// </summary>
		public void MarkSelectedAtoms(AtomMarkers marker, bool enable)
		{
			for (int i = 0; i < molecule.CountAtoms; i++)
			{
				Atom atom = molecule.GetAtom(i);
				if (atom.HasMark(AtomMarkers.Selected))
				{
					if (enable)
						atom.Mark(marker);
					else
						atom.Unmark(marker);
				}
			}
		}

		/// <summary>
		/// Toggles marking of selected atoms as targets.
		/// </summary>
		public void MarkSelectedAtomsAsTarget(bool unmarkExistingTargetAtoms)
		{
			if (molecule.MoleculeType == MoleculeType.Target || molecule.MoleculeType == MoleculeType.Peptide)
			{
				for (int i = 0; i < molecule.CountAtoms; i++)
				{
					Atom atom = molecule.GetAtom(i);
					if (unmarkExistingTargetAtoms)
						atom.Unmark(AtomMarkers.Target);
					if (atom.HasMark(AtomMarkers.Selected))
						atom.Mark(AtomMarkers.Target);
				}
			}
		}


		/// <summary>
		/// Retrieves the precision (pixels) with which hits on atoms are detected.
		/// </summary>
		public static int HitPrecission
		{
			get { return hitPrecision; }
		}

		/// <summary>
		/// Calculates the bounding rectangle of the 3D shape.
		/// </summary>
		[
		Browsable(false)
		]
		public Rectangle Bounds
		{
			get
			{
				int left = int.MaxValue;
				int top = int.MaxValue;
				int right = int.MinValue;
				int bottom = int.MinValue;
				for (int i = 0; i < molecule.CountAtoms; i++)
				{
					Atom atom = molecule.GetAtom(i);
					if (atom.XDevice < left) left = atom.XDevice;
					if (atom.XDevice > right) right = atom.XDevice;
					if (atom.YDevice < top) top = atom.YDevice;
					if (atom.YDevice > bottom) bottom = atom.YDevice;
				}
				// For a molecule with no atoms, the extremes stay at int.MaxValue and
				// int.MinValue, so the width right - left overflows. The result reflects only atom
				// centres in device coordinates, not circle radii or labels.
				return new Rectangle(left, top, right - left, bottom - top);
			}
		}

		/// <summary>
		/// Tests for hitting the molecule with the mouse.
		/// </summary>
		public bool Hit(int xDevice, int yDevice)
		{
			return AtomHit(xDevice, yDevice) != null;
		}

		/// <summary>
		/// Indicates whether ghosted atoms exist.
		/// </summary>
		[
		Browsable(false)
		]
		public bool GhostedAtomsExist
		{
			get
			{
				for (int i = 0; i < molecule.CountAtoms; i++)
				{
					Atom atom = molecule.GetAtom(i);
					if (atom.HasMark(AtomMarkers.Ghost))
						return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Ghosts all selected atoms.
		/// </summary>
		public void GhostSelectedAtoms()
		{
			for (int i = 0; i < molecule.CountAtoms; i++)
			{
				Atom atom = molecule.GetAtom(i);
				if (atom.HasMark(AtomMarkers.Selected))
				{
					atom.Mark(AtomMarkers.Ghost);
					atom.Unmark(AtomMarkers.Selected);
					// The group lists are updated along with the marks so the measurement overlays
					// stop referring to atoms that are no longer selected.
					RemoveSelectedGroupsContaining(atom);
				}
			}
		}

		/// <summary>
		/// Indicates whether hidden atoms exist.
		/// </summary>
		[
		Browsable(false)
		]
		public bool HiddenAtomsExist
		{
			get
			{
				for (int i = 0; i < molecule.CountAtoms; i++)
				{
					Atom atom = molecule.GetAtom(i);
					if (atom.HasMark(AtomMarkers.Hidden))
						return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Hides all selected atoms.
		/// </summary>
		public void HideSelectedAtoms()
		{
			for (int i = 0; i < molecule.CountAtoms; i++)
			{
				Atom atom = molecule.GetAtom(i);
				if (atom.HasMark(AtomMarkers.Selected))
				{
					atom.Mark(AtomMarkers.Hidden);
					atom.Unmark(AtomMarkers.Selected);
					RemoveSelectedGroupsContaining(atom);
				}
			}
		}

		/// <summary>
		/// Toggles the ghost state of the molecule's atoms.
		/// </summary>
		public void ToggleGhosting()
		{
			for (int i = 0; i < molecule.CountAtoms; i++)
			{
				Atom atom = molecule.GetAtom(i);
				if (atom.HasMark(AtomMarkers.Ghost))
					atom.Unmark(AtomMarkers.Ghost);
				else
					atom.Mark(AtomMarkers.Ghost);
			}
		}

		/// <summary>
		/// Toggles the ghost state of the amino acid atoms in the case of a peptide.
		/// </summary>
		public void ToggleGhosting(AminoAcid aminoAcid)
		{
			if (aminoAcid == null)
				throw new ArgumentNullException("aminoAcid");
			// For a non-peptide molecule, or an amino acid that this peptide does not contain, the
			// call does nothing.
			if (molecule is Peptide)
			{
				Peptide peptide = molecule as Peptide;
				if (peptide.Contains(aminoAcid))
				{
					for (int i = 0; i < aminoAcid.CountAtoms; i++)
					{
						Atom atom = aminoAcid[i];
						if (atom.HasMark(AtomMarkers.Ghost))
							atom.Unmark(AtomMarkers.Ghost);
						else
							atom.Mark(AtomMarkers.Ghost);
					}
				}
			}
		}

		/// <summary>
		/// Toggles the hiding state of the molecule's atoms.
		/// </summary>
		public void ToggleHiding()
		{
			for (int i = 0; i < molecule.CountAtoms; i++)
			{
				Atom atom = molecule.GetAtom(i);
				if (atom.HasMark(AtomMarkers.Hidden))
					atom.Unmark(AtomMarkers.Hidden);
				else
					atom.Mark(AtomMarkers.Hidden);
			}
		}

		/// <summary>
		/// Removes all ghosts.
		/// </summary>
		public void Unghost()
		{
			MarkAllAtoms(AtomMarkers.Ghost, false);
		}

		/// <summary>
		/// Removes all hidden atoms.
		/// </summary>
		public void Unhide()
		{
			MarkAllAtoms(AtomMarkers.Hidden, false);
		}

		/// <summary>
		/// Highlights/unhighlights the atoms of a certain amino acid.
		/// </summary>
		private void DoHighlight(AminoAcid aminoAcid, bool highlight, bool toggle)
		{
			// Silently ignored unless the molecule is a peptide that contains this amino acid.
			if (molecule is Peptide)
			{
				Peptide peptide = molecule as Peptide;
				if (peptide.Contains(aminoAcid))
				{
					for (int i = 0; i < aminoAcid.CountAtoms; i++)
					{
						Atom atom = aminoAcid[i];
						if (toggle)
						{
							if (atom.HasMark(AtomMarkers.Highlighted))
								atom.Unmark(AtomMarkers.Highlighted);
							else
								atom.Mark(AtomMarkers.Highlighted);
						}
						else
						{
							// The two flags combine as follows: toggle wins; otherwise highlight
							// decides between Mark and Unmark.
							if (highlight)
								atom.Mark(AtomMarkers.Highlighted);
							else
								atom.Unmark(AtomMarkers.Highlighted);
						}
					}
				}
			}
		}

		/// <summary>
		/// Highlights the atoms of a certain amino acid.
		/// </summary>
		public void Highlight(AminoAcid aminoAcid)
		{
			if (aminoAcid == null)
				throw new ArgumentNullException("aminoAcid");
			DoHighlight(aminoAcid, true, false);
		}

		/// <summary>
		/// Highights/Unhighlights all amino acids.
		/// </summary>
		public void HighlightAminoAcids(bool highlight)
		{
			if (molecule is Peptide)
			{
				Peptide peptide = molecule as Peptide;
				for (int i = 0; i < peptide.CountAminoAcids; i++)
				{
					AminoAcid aminoAcid = peptide[i];
					for (int j = 0; j < aminoAcid.CountAtoms; j++)
					{
						Atom atom = aminoAcid[j];
						if (highlight)
							atom.Mark(AtomMarkers.Highlighted);
						else
							atom.Unmark(AtomMarkers.Highlighted);
					}
				}
			}
		}

		/// <summary>
		/// Highights/Unhighlights all active site amino acids.
		/// </summary>
		public void HighlightActiveSiteAminoAcids(bool highlight)
		{
			if (molecule is Peptide)
			{
				Peptide peptide = molecule as Peptide;
				if (peptide.ActiveSite != null)
				{
					ActiveSite activeSite = peptide.ActiveSite;
					for (int i = 0; i < activeSite.CountAminoAcids; i++)
					{
						AminoAcid aminoAcid = activeSite.GetAminoAcid(i);
						for (int j = 0; j < aminoAcid.CountAtoms; j++)
						{
							Atom atom = aminoAcid[j];
							if (highlight)
								atom.Mark(AtomMarkers.Highlighted);
							else
								atom.Unmark(AtomMarkers.Highlighted);
						}
					}
				}
			}
		}

		/// <summary>
		/// Toggles highlighting of the atoms of a certain amino acid.
		/// </summary>
		public void ToggleHighlighting(AminoAcid aminoAcid)
		{
			if (aminoAcid == null)
				throw new ArgumentNullException("aminoAcid");
			DoHighlight(aminoAcid, false, true);
		}

		/// <summary>
		/// Unhighlights the atoms of a certain amino acid.
		/// </summary>
		public void Unhighlight(AminoAcid aminoAcid)
		{
			if (aminoAcid == null)
				throw new ArgumentNullException("aminoAcid");
			DoHighlight(aminoAcid, false, false);
		}

		/// <summary>
		/// Indicates whether rings exist.
		/// </summary>
		[
		Browsable(false)
		]
		public bool RingsExist
		{
			get { return molecule.CountRings > 0; }
		}

		/// <summary>
		/// Indicates whether rotatable bonds exist.
		/// </summary>
		[
		Browsable(false)
		]
		public bool RotatableBondsExist
		{
			get { return molecule.HasRotatableBonds(); }
		}

		/// <summary>
		/// Selects all ring bonds.
		/// </summary>
		public void SelectRings()
		{
			UnselectAll();
			// The field is assigned directly, after UnselectAll, so the SelectLevel setter neither
			// clears the new selection nor raises PropertyChanged.
			selectLevel = SelectLevel.Bonds;

			for (int i = 0; i < molecule.CountBonds; i++)
			{
				Bond bond = molecule.GetBond(i);
				if (molecule.IsRingBond(bond))
				{
					bond.Mark(BondMarkers.Selected);
					bond.AtomA.Mark(AtomMarkers.Selected);
					bond.AtomB.Mark(AtomMarkers.Selected);
				}
			}
		}

		/// <summary>
		/// Selects all rotatable bonds.
		/// </summary>
		public void SelectRotatableBonds()
		{
			UnselectAll();
			selectLevel = SelectLevel.Bonds;

			for (int i = 0; i < molecule.CountBonds; i++)
			{
				Bond bond = molecule.GetBond(i);
				if (molecule.IsRotatableBond(bond))
				{
					bond.Mark(BondMarkers.Selected);
					bond.AtomA.Mark(AtomMarkers.Selected);
					bond.AtomB.Mark(AtomMarkers.Selected);
				}
			}
		}

		/// <summary>
		/// Retrieves the bond hit by the mouse. Thus, a geometric bond (2 atoms, 1 bond) is selected.
		/// </summary>
		public bool SelectGeometricBond(int xDevice, int yDevice)
		{
			bool hit = false;
			Bond bondHit = BondHit(xDevice, yDevice, true);
			if (bondHit != null)
			{
				// switch selection before select new bond
				UnselectAll();

				// select bond and its atoms
				bondHit.Mark(BondMarkers.Selected);
				bondHit.AtomA.Mark(AtomMarkers.Selected);
				bondHit.AtomB.Mark(AtomMarkers.Selected);

				// The groups are rebuilt regardless of showSelectionValues, so a following length
				// edit sees exactly this bond.
				BuildSelectedGroups();

				hit = true;
			}
			return hit;
		}

		/// <summary>
		/// Retrieves the bond hit by the mouse and its corresponding deterministic angle. Thus, a geometric bond angle is selected (3 atoms, 2 bonds).
		/// </summary>
		public bool SelectGeometricBondAngle(int xDevice, int yDevice)
		{
			bool hit = false;
			Bond bondHit = BondHit(xDevice, yDevice, true);
			if (bondHit != null)
			{
				// find connected angle containing bond hit
				BondAngle connectedAngle = molecule.FindDeterministicBondAngle(bondHit);
				if (connectedAngle != null)
				{
					// switch selection before select new angle
					UnselectAll();

					// retrieve outer bonds
					Bond bondA = connectedAngle.AtomA.FindBondTo(connectedAngle.AtomB);
					Bond bondB = connectedAngle.AtomB.FindBondTo(connectedAngle.AtomC);

					// select bonds and their atoms
					bondA.Mark(BondMarkers.Selected);
					bondB.Mark(BondMarkers.Selected);
					connectedAngle.AtomA.Mark(AtomMarkers.Selected);
					connectedAngle.AtomB.Mark(AtomMarkers.Selected);
					connectedAngle.AtomC.Mark(AtomMarkers.Selected);

					// At the Atoms level, the three selected atoms resolve to this angle in the
					// group lists. At the Bonds level, the two selected bonds do.
					BuildSelectedGroups();

					hit = true;
				}
			}
			return hit;
		}

		/// <summary>
		/// Retrieves the bond hit by the mouse and its corresponding deterministic torsion. Thus, a geometric bond torsion is selected (4 atoms, 3 bonds).
		/// </summary>
		public bool SelectDeterministicBondTorsion(int xDevice, int yDevice)
		{
			bool hit = false;
			Bond bondHit = BondHit(xDevice, yDevice, true);
			if (bondHit != null)
			{
				// find torsion containing bond hit
				BondTorsion torsionHit = molecule.FindDeterministicBondTorsion(bondHit);
				if (torsionHit != null)
				{
					// switch selection before select new torsion
					UnselectAll();

					// Selecting the three bonds as well as the four atoms lets the bond-level
					// selection pass rebuild this torsion.
					Bond bondA = torsionHit.AtomA.FindBondTo(torsionHit.AtomB);
					Bond bondB = torsionHit.AtomB.FindBondTo(torsionHit.AtomC);
					Bond bondC = torsionHit.AtomC.FindBondTo(torsionHit.AtomD);

					bondA.Mark(BondMarkers.Selected);
					bondB.Mark(BondMarkers.Selected);
					bondC.Mark(BondMarkers.Selected);
					torsionHit.AtomA.Mark(AtomMarkers.Selected);
					torsionHit.AtomB.Mark(AtomMarkers.Selected);
					torsionHit.AtomC.Mark(AtomMarkers.Selected);
					torsionHit.AtomD.Mark(AtomMarkers.Selected);

					BuildSelectedGroups();

					hit = true;
				}
			}
			return hit;
		}

		/// <summary>
		/// Sets the value of the single selected bond's length.
		/// </summary>
		/// <param name="value">The new value of the bond length.</param>
		/// <param name="increment">Indicates whether to increment or set the value.</param>
		public void SetSelectedBondLengthValue(double value, bool increment)
		{
			// Edits apply only when exactly one bond is in the group lists, which
			// BuildSelectedGroups fills. If there are several, or none (for example when
			// showSelectionValues was false during Select), nothing changes.
			if (selectedBonds.Count == 1)
			{
				Bond bond = selectedBonds[0];
				double newValue = increment ? (bond.Value + value) : value;
				// Only lengths strictly between 0.5 and 3.0 are applied; any other result is
				// ignored without an exception. With increment set, value is added to the current
				// bond length.
				if (newValue > 0.5 && newValue < 3.0)
					molecule.SetValueBondLength(bond, newValue, true);
			}
		}

		/// <summary>
		/// Sets the value of the single selected bond angle's size.
		/// </summary>
		/// <param name="value">The new value of the bond angle.</param>
		/// <param name="increment">Indicates whether to increment or set the value.</param>
		public void SetSelectedBondAngleValue(double value, bool increment)
		{
			if (selectedBondAngles.Count == 1)
			{
				BondAngle angle = selectedBondAngles[0];
				double newValue = increment ? (angle.Value + value) : value;
				// Only angles strictly between 60° and 180° are applied; any value outside this
				// range is ignored without an exception.
				if (newValue > Math.PI / 3.0 && newValue < Math.PI)
					molecule.SetValueBondAngle(angle, newValue, true);
			}
		}

		/// <summary>
		/// Sets the value of the single selected bond torsion's size.
		/// </summary>
		/// <param name="value">The new value of the bond torsion.</param>
		/// <param name="increment">Indicates whether to increment or set the value.</param>
		public void SetSelectedBondTorsionValue(double value, bool increment)
		{
			if (selectedBondTorsions.Count == 1)
			{
				BondTorsion torsion = selectedBondTorsions[0];
				double newValue = increment ? (torsion.Value + value) : value;
				// The torsion value is normalised by GetSignedAngle rather than range-checked, so
				// any increment is accepted.
				newValue = MathExt.GetSignedAngle(newValue);
				molecule.SetValueBondTorsion(torsion, newValue, true);
			}
		}

		/// <summary>
		/// Retrieves bond torsions, bond angles and bonds from the current selection.
		/// </summary>
		private void BuildSelectedGroups()
		{
			ClearSelectedGroups();
			switch (selectLevel)
			{
				case SelectLevel.Atoms:
					GetSelectedAtoms(selectedAtoms);
					// Torsions must be separated before angles, and angles before bonds, because
					// each step removes the atoms it claims from selectedAtoms. Four bonded atoms
					// therefore yield one torsion rather than angles and bonds as well. The atoms
					// left over are drawn as pairwise distances.
					SeparateBondTorsions(selectedAtoms, selectedBondTorsions);
					SeparateBondAngles(selectedAtoms,selectedBondAngles);
					SeparateBonds(selectedAtoms,selectedBonds);
					break;
				case SelectLevel.Bonds:
					GetSelectedBonds(selectedBonds);
					SeparateBondTorsions(selectedBonds, selectedBondTorsions);
					SeparateBondAngles(selectedBonds, selectedBondAngles);
					// At bond level, plain bonds that no angle or torsion consumes stay in
					// selectedBonds. Molecules level builds no groups.
					break;
			}
		}

		/// <summary>
		/// Clears the selected groups.
		/// </summary>
		private void ClearSelectedGroups()
		{
			selectedBondTorsions.Clear();
			selectedBondAngles.Clear();
			selectedBonds.Clear();
			selectedAtoms.Clear();
		}

		/// <summary>
		/// Removes all selected groups containing a specified atom.
		/// </summary>
		private void RemoveSelectedGroupsContaining(Atom atom)
		{
			List<BondTorsion> removeTorsions = new List<BondTorsion>();
			for (int i = 0; i < selectedBondTorsions.Count; i++)
			{
				BondTorsion torsion = selectedBondTorsions[i];
				if (torsion.Contains(atom))
					removeTorsions.Add(torsion);
			}

			List<BondAngle> removeAngles = new List<BondAngle>();
			for (int i = 0; i < selectedBondAngles.Count; i++)
			{
				BondAngle angle = selectedBondAngles[i];
				if (angle.Contains(atom))
					removeAngles.Add(angle);
			}

			List<Bond> removeBonds = new List<Bond>();
			for (int i = 0; i < selectedBonds.Count; i++)
			{
				Bond bond = selectedBonds[i];
				if (bond.Contains(atom))
					removeBonds.Add(bond);
			}

			// The matches are collected first and removed afterwards, so the lists are not changed
			// while they are being iterated.
			ListExt.Remove<BondTorsion>(selectedBondTorsions, removeTorsions);
			ListExt.Remove<BondAngle>(selectedBondAngles, removeAngles);
			ListExt.Remove<Bond>(selectedBonds, removeBonds);
			if (selectedAtoms.Contains(atom))
				selectedAtoms.Remove(atom);
		}

		/// <summary>
		/// Separates bonds from a specified atoms list.
		/// </summary>
		private void SeparateBonds(List<Atom> atoms, List<Bond> bonds)
		{
			if (atoms.Count >= 2)
			{
				List<Atom> separatedAtoms = new List<Atom>(atoms.Count);
				for (int i = 0; i < molecule.CountBonds; i++)
				{
					Bond bond = molecule.GetBond(i);
					if (atoms.Contains(bond.AtomA) && atoms.Contains(bond.AtomB))
					{
						bonds.Add(bond);
						if (!separatedAtoms.Contains(bond.AtomA))
							separatedAtoms.Add(bond.AtomA);
						if (!separatedAtoms.Contains(bond.AtomB))
							separatedAtoms.Add(bond.AtomB);
					}
				}
				// Atoms are removed only after the loop. This way one atom can take part in
				// several bonds found in the same pass.
				ListExt.Remove<Atom>(atoms, separatedAtoms);
			}
		}

		/// <summary>
		/// Separates bond angles from a specified atoms list.
		/// </summary>
		private void SeparateBondAngles(List<Atom> atoms, List<BondAngle> bondAngles)
		{
			if (atoms.Count >= 3)
			{
				// Any angle whose three atoms are all selected counts, so a selected chain of
				// three bonded atoms yields every angle it contains.
				List<Atom> separatedAtoms = new List<Atom>(atoms.Count);
				for (int i = 0; i < molecule.CountBondAngles; i++)
				{
					BondAngle angle = molecule.GetBondAngle(i);
					if (atoms.Contains(angle.AtomA) && atoms.Contains(angle.AtomB) && atoms.Contains(angle.AtomC))
					{
						bondAngles.Add(angle);
						if (!separatedAtoms.Contains(angle.AtomA))
							separatedAtoms.Add(angle.AtomA);
						if (!separatedAtoms.Contains(angle.AtomB))
							separatedAtoms.Add(angle.AtomB);
						if (!separatedAtoms.Contains(angle.AtomC))
							separatedAtoms.Add(angle.AtomC);
					}
				}
				ListExt.Remove<Atom>(atoms, separatedAtoms);
			}
		}

		/// <summary>
		/// Separates bond angles from a specified bonds list.
		/// </summary>
		private void SeparateBondAngles(List<Bond> bonds, List<BondAngle> bondAngles)
		{
			if (bonds.Count >= 2)
			{
				// At bond level, each angle needs both of its bonds selected. Bonds shared by
				// several angles are removed only once.
				List<Bond> separatedBonds = new List<Bond>();
				for (int i = 0; i < molecule.CountBondAngles; i++)
				{
					BondAngle angle = molecule.GetBondAngle(i);
					Bond bondA = angle.BondA;
					Bond bondB = angle.BondB;
					if (bonds.Contains(bondA) && bonds.Contains(bondB))
					{
						bondAngles.Add(angle);
						if (!separatedBonds.Contains(bondA))
							separatedBonds.Add(bondA);
						if (!separatedBonds.Contains(bondB))
							separatedBonds.Add(bondB);
					}
				}
				ListExt.Remove<Bond>(bonds, separatedBonds);
			}
		}

		/// <summary>
		/// Separates bond torsions from a specified atoms list.
		/// </summary>
		private void SeparateBondTorsions(List<Atom> atoms, List<BondTorsion> bondTorsions)
		{
			if (atoms.Count >= 4)
			{
				List<Atom> separatedAtoms = new List<Atom>(atoms.Count);
				for (int i = 0; i < molecule.CountBondTorsions; i++)
				{
					BondTorsion torsion = molecule.GetBondTorsion(i);
					if (atoms.Contains(torsion.AtomA) && atoms.Contains(torsion.AtomB) && atoms.Contains(torsion.AtomC) && atoms.Contains(torsion.AtomD))
					{
						bondTorsions.Add(torsion);
						if (!separatedAtoms.Contains(torsion.AtomA))
							separatedAtoms.Add(torsion.AtomA);
						if (!separatedAtoms.Contains(torsion.AtomB))
							separatedAtoms.Add(torsion.AtomB);
						if (!separatedAtoms.Contains(torsion.AtomC))
							separatedAtoms.Add(torsion.AtomC);
						if (!separatedAtoms.Contains(torsion.AtomD))
							separatedAtoms.Add(torsion.AtomD);
					}
				}
				ListExt.Remove<Atom>(atoms, separatedAtoms);
			}
		}

		/// <summary>
		/// Separates bond torsions from a specified bonds list.
		/// </summary>
		private void SeparateBondTorsions(List<Bond> bonds, List<BondTorsion> bondTorsions)
		{
			if (bonds.Count >= 3)
			{
				List<Bond> separatedBonds = new List<Bond>();
				for (int i = 0; i < molecule.CountBondTorsions; i++)
				{
					BondTorsion torsion = molecule.GetBondTorsion(i);
					Bond bondA = torsion.BondA;
					Bond bondB = torsion.BondB;
					Bond bondC = torsion.BondC;
					if (bonds.Contains(bondA) && bonds.Contains(bondB) && bonds.Contains(bondC))
					{
						bondTorsions.Add(torsion);
						if (!separatedBonds.Contains(bondA))
							separatedBonds.Add(bondA);
						if (!separatedBonds.Contains(bondB))
							separatedBonds.Add(bondB);
						if (!separatedBonds.Contains(bondC))
							separatedBonds.Add(bondC);
					}
				}
				ListExt.Remove<Bond>(bonds, separatedBonds);
			}
		}
	
		/// <summary>
		/// Ghosts all atoms outside a certain spatial area.
		/// </summary>
		public void GhostOutsideSpatialArea(Vector3D vCenter, double radius, bool unghost)
		{
			// All ghost marks are cleared first, so the result depends only on the sphere and not
			// on earlier ghosting. With unghost true, every atom ends up unghosted.
			Unghost();
			for (int i = 0; i < molecule.CountAtoms; i++)
			{
				Atom atom = molecule.GetAtom(i);
				double distance = Vector3D.CalcDistance(atom, vCenter);
				if (distance > radius)
				{
					if (unghost)
						atom.Unmark(AtomMarkers.Ghost);
					else
						atom.Mark(AtomMarkers.Ghost);
				}
				else
					atom.Unmark(AtomMarkers.Ghost);
			}
		}

		/// <summary>
		/// Hides all atoms outside a certain spatial area.
		/// </summary>
		public void HideOutsideSpatialArea(Vector3D vCenter, double radius, bool unhide)
		{
			// All hidden marks are cleared first; with unhide true, every atom ends up visible.
			Unhide();
			for (int i = 0; i < molecule.CountAtoms; i++)
			{
				Atom atom = molecule.GetAtom(i);
				double distance = Vector3D.CalcDistance(atom, vCenter);
				if (distance > radius)
				{
					if (unhide)
						atom.Unmark(AtomMarkers.Hidden);
					else
						atom.Mark(AtomMarkers.Hidden);
				}
				else
					atom.Unmark(AtomMarkers.Hidden);
			}
		}

		/// <summary>
		/// Selects all atoms inside a certain spatial area.
		/// </summary>
		public void SelectInsideSpatialArea(Vector3D vCenter, double radius, bool unselect)
		{
			// UnselectAll runs first, so with unselect true the result is simply an empty
			// selection. The level is changed through the field, so the SelectLevel setter's event
			// does not fire.
			UnselectAll();
			selectLevel = SelectLevel.Atoms;

			for (int i = 0; i < molecule.CountAtoms; i++)
			{
				Atom atom = molecule.GetAtom(i);
				double distance = Vector3D.CalcDistance(atom, vCenter);
				if (distance <= radius)
				{
					if (unselect)
						atom.Unmark(AtomMarkers.Selected);
					else
						atom.Mark(AtomMarkers.Selected);
				}
			}
		}

		/// <summary>
		/// Selects targets of a peptide inside a certain spatial area.
		/// </summary>
		public void SelectTargetInsideSpatialArea(Vector3D vCenter, double radius, bool unselect)
		{
			UnselectAll();
			selectLevel = SelectLevel.Atoms;

			// For other molecule types the selection is cleared and nothing else happens.
			if (molecule.MoleculeType == MoleculeType.Target || molecule.MoleculeType == MoleculeType.Peptide)
			{
				for (int i = 0; i < molecule.CountAtoms; i++)
				{
					Atom atom = molecule.GetAtom(i);
					double distance = Vector3D.CalcDistance(atom, vCenter);
					if (distance <= radius)
					{
						if (unselect)
							atom.Unmark(AtomMarkers.Selected);
						else
							atom.Mark(AtomMarkers.Selected);
					}
				}
			}
		}

		/// <summary>
		/// Adds hydrogen atoms.
		/// </summary>
		public void AddHydrogens()
		{
			// A hydrogen added here has no ball in ball-and-stick mode until the rendering mode is
			// set again.
			molecule.AddHydrogens(true);
		}
		#endregion // Methods

		#region Rendering

		/// <summary>
		/// Does projection of 3D atomic coordinates the atom balls and stick radii in sophisticated molecules to the projection plane.
		/// </summary>
		protected override void DoPrepareRendering(Graphics3D graphics)
		{
			if (graphics == null)
				throw new ArgumentNullException("graphics");
			graphics.Viewer.DoProjection(molecule.Atoms);

			if (showCenter)
			{
				// The center is projected only while it is shown. Turning showCenter on between
				// prepare and render draws a stale point.
				center.Set(molecule.Center);
				graphics.Viewer.DoProjection(center);
			}

			if (showForces)
			{
				// A single scratch point is reused for every atom. Only the projected device
				// coordinates are copied into atom.Force, so its 3D vector stays unchanged and the
				// arrow tip drawn later sits at atom + force.
				Point3D force = new Point3D();
				for (int i = 0; i < molecule.CountAtoms; i++)
				{
					Atom atom = molecule.GetAtom(i);
					force.SetToSum(atom, atom.Force);
					graphics.Viewer.DoProjection(force);
					atom.Force.XDevice = force.XDevice;
					atom.Force.YDevice = force.YDevice;
					atom.Force.ZDevice = force.ZDevice;
				}
			}

			if (rendering == MolecularRendering.BallAndStick)
				DoPrepareBallAndStickRendering(graphics);
		}

		/// <summary>
		/// Prepares all balls and sticks of ball and stick rendering.
		/// </summary>
		private void DoPrepareBallAndStickRendering(Graphics3D graphics)
		{
			Point3D position = new Point3D(molecule.Center);

			// atom balls
			for (int i = 0; i < atomBalls.Count; i++)
			{
				AtomBall ball = atomBalls[i];
				// compute atomic radius in terms of pixels
				double atomRadius = atomicRadiusScale * ChemicalData.GetAtomicRadius(ball.atom.Element, ChemicalData.AtomicRadiusSet.Bondi64);
				// Every ball radius is projected at the molecule centre rather than at its own
				// atom, so the perspective scale is the same for all balls.
				ball.ballRadius = graphics.Viewer.DoProjection(atomRadius, position);
				// prepare reflex points
				if (ballRendering == BallRendering.LightReflex)
				{
					ball.reflex.CopyFrom(ball.atom);
					// The highlight sits up and to the left of the atom centre, offset by 30% of
					// the ball radius; for example, a 20-pixel ball has its highlight 6 pixels up
					// and 6 pixels left.
					ball.reflex.XDevice = ball.atom.XDevice - (int) (0.3 * ball.ballRadius);
					ball.reflex.YDevice = ball.atom.YDevice - (int) (0.3 * ball.ballRadius);
				}
			} // for i

			// bond sticks
			double stickRadius = 0.4 * atomicRadiusScale 
				* ChemicalData.GetAtomicRadius(PeriodicTable.Element.C, ChemicalData.AtomicRadiusSet.Bondi64);
			int stickWidth = graphics.Viewer.DoProjection(stickRadius, position);
			for (int i = 0; i < bondSticks.Count; i++)
			{
				BondStick stick = bondSticks[i];
				stick.stickWidth = stickWidth;
				stick.bondVector.SetToDifference(stick.bond.AtomB, stick.bond.AtomA);
				// bond direction vector pointing from atom A to atom B and length equal to the solvent accessible atom radius
				double atomRadiusA = atomicRadiusScale * ChemicalData.GetAtomicRadius(stick.bond.AtomA.Element, ChemicalData.AtomicRadiusSet.Bondi64);
				double atomRadiusB = atomicRadiusScale * ChemicalData.GetAtomicRadius(stick.bond.AtomB.Element, ChemicalData.AtomicRadiusSet.Bondi64);
				// Each stick end is pulled back from its atom centre by that atom's scaled radius
				// along the bond, so the stick runs between the ball surfaces. Atom B's end uses
				// the inverted vector.
				stick.stickEndA.Set(stick.bondVector);
				stick.stickEndA.SetLength(atomRadiusA);
				stick.stickEndA.Add(stick.bond.AtomA);
				stick.stickEndB.Set(stick.bondVector);
				stick.stickEndB.Invert();
				stick.stickEndB.SetLength(atomRadiusB);
				stick.stickEndB.Add(stick.bond.AtomB);
				graphics.Viewer.DoProjection(stick.stickEndA);
				graphics.Viewer.DoProjection(stick.stickEndB);
			} // for i
		}

		/// <summary>
		/// Does the rendering specific to the molecular 3D shape.
		/// </summary>
		protected override void DoRendering(Graphics3D graphics)
		{
			switch (rendering)
			{
				case MolecularRendering.WireFrameCommon:
					DoCenterRendering(graphics);
					DoWireFrameCommonRendering(graphics);
					DoHydrogenBondRendering(graphics);
					DoForceRendering(graphics);
					DoSelectionRendering(graphics);
					DoAtomLabelRendering(graphics);
					break;
				case MolecularRendering.WireFrameSpecial:
					DoCenterRendering(graphics);
					DoWireFrameSpecialRendering(graphics);
					DoHydrogenBondRendering(graphics);
					DoForceRendering(graphics);
					DoSelectionRendering(graphics);
					DoAtomLabelRendering(graphics);
					break;
				case MolecularRendering.Stick:
					DoCenterRendering(graphics);
					DoStickRendering(graphics);
					DoHydrogenBondRendering(graphics);
					DoForceRendering(graphics);
					DoSelectionRendering(graphics);
					DoAtomLabelRendering(graphics);
					break;
				case MolecularRendering.BallAndStick:
					// Ball-and-stick draws no labels, selections, forces, hydrogen bonds or
					// centre.
					DoBallAndStickRendering(graphics);
					break;
				default:
					throw new NotImplementedException("Rendering method is not available yet: " + rendering);
			}
		}

		/// <summary>
		/// Does the rendering regarding an interacting shape.
		/// </summary>
		protected override void DoRendering(Graphics3D graphics, IShape3D shape)
		{
			// A shape that is not a MolecularShape3D becomes null here.
			MolecularShape3D molecularShape = shape as MolecularShape3D;
			DoAtomicNonGroupSelectionsRendering(graphics, molecularShape);
		}

		/// <summary>
		/// Does atom label rendering.
		/// </summary>
		private void DoAtomLabelRendering(Graphics3D graphics)
		{
			if (showAtomLabels)
			{
				if (atomLabels != AtomLabel.None)
				{
					graphics.BeginDraw();
					for (int i = 0; i < molecule.CountAtoms; i++)
					{
						Atom atom = molecule.GetAtom(i);
						if (!atom.HasMark(AtomMarkers.Hidden))
						{
							// Hydrogen labels are skipped while hydrogens are hidden, matching the
							// atom drawing.
							bool isVisible = showHydrogens || atom.Element != PeriodicTable.Element.H;
							if (isVisible)
							{
								// Labels on ghosted atoms take the ghost color, so they fade along
								// with the atom.
								Color labelColor = atom.HasMark(AtomMarkers.Ghost) ? ghostColor : atomLabelsColor;
								switch (atomLabels)
								{
									case AtomLabel.Symbol:
										graphics.DrawText(atom,
											labelColor,
											PeriodicTable.GetAtomicSymbol(atom.Element));
										break;
									case AtomLabel.Number:
										graphics.DrawText(atom,
											labelColor,
											atom.Id.ToString());
										break;
									case AtomLabel.Charge:
										graphics.DrawText(atom,
											labelColor,
											atom.Charge.ToString("F3"));
										break;
									case AtomLabel.Mass:
										graphics.DrawText(atom,
											labelColor,
											atom.Mass.ToString("F3"));
										break;
									case AtomLabel.Hybridization:
										Hybridization hybrid = atom.Hybridization;
										// Atoms with no hybridization get no label rather than the
										// text "none".
										if (hybrid != Hybridization.none)
											graphics.DrawText(atom,
												labelColor,
												hybrid.ToString());
										break;
									case AtomLabel.Type:
										graphics.DrawText(atom,
											labelColor,
											atom.MechanicsType);
										break;
									case AtomLabel.HydrogenAcceptorDonor:
										// The combined test comes first, so atoms that are both
										// donor and acceptor read "D/A"; the coloring in
										// CalcDonorAcceptorColor tests donor first instead.
										if (atom.IsHydrogenDonorAndAcceptor())
										{
											graphics.DrawText(atom,
												labelColor,
												"D/A");
										}
										else if (atom.IsHydrogenDonor(true))
										{
											graphics.DrawText(atom,
												labelColor,
												"D");
										}
										else if (atom.IsHydrogenAcceptor(true))
										{
											graphics.DrawText(atom,
												labelColor,
												"A");
										}
										break;
									case AtomLabel.ResidueIndex:
										graphics.DrawText(atom,
											labelColor,
											atom.ResidueIndex.ToString());
										break;
									case AtomLabel.Pivot:
										if (atom.HasMark(AtomMarkers.Pivot))
											graphics.DrawText(atom,
												labelColor,
												"pivot");
										break;
									case AtomLabel.Stationary:
										if (atom.HasMark(AtomMarkers.Stationary))
											graphics.DrawText(atom,
												labelColor,
												"st");
										break;
									case AtomLabel.Name:
										graphics.DrawText(atom,
											labelColor,
											atom.Name);
										break;
									case AtomLabel.FormalCharge:
										graphics.DrawText(atom,
											labelColor,
											atom.FormalCharge.ToString());
										break;
								}
							}
						}
					}
					graphics.EndDraw();
				}
			}
		}

		/// <summary>
		/// Does center of mass rendering.
		/// </summary>
		private void DoCenterRendering(Graphics3D graphics)
		{
			if (showCenter)
			{
				graphics.BeginDraw();
				graphics.FillCircle(center, Color.Aquamarine, circleRadius);
				graphics.EndDraw();
			}
		}

		/// <summary>
		/// Does force rendering.
		/// </summary>
		private void DoForceRendering(Graphics3D graphics)
		{
			if (showForces)
			{
				graphics.BeginDraw();
				// The arrow cap is set for the whole block. Each BeginDraw presumably resets it,
				// since other passes do not clear it.
				graphics.LineEndCap = LineCap.ArrowAnchor;
				for (int i = 0; i < molecule.CountAtoms; i++)
				{
					Atom atom = molecule.GetAtom(i);
					if ((showHydrogens || atom.Element != PeriodicTable.Element.H) && !atom.HasMark(AtomMarkers.Hidden))
					{
						Color color = hydrogenBondColor;
						graphics.DrawLine(atom, atom.Force, color, lineWidth);
					}
				}
				graphics.EndDraw();
			}
		}

		/// <summary>
		/// Draws all hydrogen bonds.
		/// </summary>
		private void DoHydrogenBondRendering(Graphics3D graphics)
		{
			// Hydrogen bonds are drawn with a fixed width of 2, whatever LineWidth is set to.
			if (showHydrogenBonds && molecule.CountHydrogenBonds > 0)
			{
				graphics.BeginDraw();
				graphics.LineDashStyle = DashStyle.Dash;
				for (int i = 0; i < molecule.CountHydrogenBonds; i++)
				{
					Bond hydrogenBond = molecule.GetHydrogenBond(i);
					Atom hydrogen = hydrogenBond.AtomA;
					Atom a = hydrogenBond.AtomB;
					if (!hydrogen.HasMark(AtomMarkers.Hidden) && !a.HasMark(AtomMarkers.Hidden))
					{
						if (!showHydrogens)
						{
							// connected atoms of the hydrogen bond containing the hydrogen atom
							if (hydrogen.Element == PeriodicTable.Element.H)
								hydrogen = hydrogen.GetConnectedAtom(0);
							if (a.Element == PeriodicTable.Element.H)
								a = a.GetConnectedAtom(0);
						}
						Color color = hydrogenBondColor;
						graphics.DrawLine(hydrogen, a, color, 2);
						if (showHydrogenBondDistances)
						{
							double distance = Vector3D.CalcDistance(hydrogen, a);
							graphics.DrawText(hydrogen, a, Color.LightGreen, "r = " + distance.ToString("F3") + " Å");
						}
					}
				}
				graphics.EndDraw();
			}
		}

		/// <summary>
		/// Prepares simple and fast rendering of each single atom.
		/// </summary>
		/// <param name="fill">Indicates whether to mark the atoms as filled circles or simple wire frame circles.</param>
		private void DoSingleAtomRendering(Graphics3D graphics, bool fill)
		{
			graphics.BeginDraw();
			for (int i = 0; i < molecule.CountAtoms; i++)
			{
				Atom atom = molecule.GetAtom(i);
				if ((showHydrogens || atom.Element != PeriodicTable.Element.H) && !atom.HasMark(AtomMarkers.Hidden))
				{
					if (fill)
					{
						graphics.FillCircle(atom, GetAtomColor(atom), circleRadius);
					}
					else
					{
						graphics.DrawCircle(atom, GetAtomColor(atom), circleRadius, 1);
					}
				}
			}
			graphics.EndDraw();
		}

		/// <summary>
		/// Does stick rendering.
		/// </summary>
		private void DoStickRendering(Graphics3D graphics)
		{
			bool hydrogenOrDefAtomExists = false;

			graphics.BeginDraw();
			for (int i = 0; i < molecule.CountBonds; i++)
			{
				Bond bond = molecule.GetBond(i);
				Atom a = bond.AtomA;
				Atom b = bond.AtomB;
				bool isVisible = showHydrogens || (a.Element != PeriodicTable.Element.H && b.Element != PeriodicTable.Element.H);
				if (isVisible)
				{
					if (!a.HasMark(AtomMarkers.Hidden) && !b.HasMark(AtomMarkers.Hidden))
					{
						Color colorA = GetAtomColor(a);
						Color colorB = GetAtomColor(b);
						graphics.DrawStick(a, b, colorA, colorB, stickWidth);
					}
					// The flag is set even when the bond's atoms are hidden. The single-atom
					// fallback runs only when no bond passes the hydrogen filter, as with a
					// molecule that has no bonds.
					hydrogenOrDefAtomExists = true;
				}
			}
			graphics.EndDraw();

			// in case the molecule's balance causes all hydrogen atoms 
			// and all undefined atoms ('?') to be hidden, we draw each bond's atoms as single points
			if (!hydrogenOrDefAtomExists)
			{
				DoSingleAtomRendering(graphics, true);
			}
		}

		/// <summary>
		/// Does wire frame common style rendering.
		/// </summary>
		private void DoWireFrameCommonRendering(Graphics3D graphics)
		{
			graphics.BeginDraw();

			bool hydrogenOrDefAtomExists = false;

			for (int i = 0; i < molecule.CountBonds; i++)
			{
				Bond bond = molecule.GetBond(i);
				Atom a = bond.AtomA;
				Atom b = bond.AtomB;
				bool isVisible = showHydrogens || (a.Element != PeriodicTable.Element.H && b.Element != PeriodicTable.Element.H);
				if (isVisible)
				{
					// The dash style is applied before the hidden check, so hidden bonds still set
					// it. It must be set per bond because GetDashStyle varies with the bond type.
					graphics.LineDashStyle = GetDashStyle(bond.BondType);
					if (!a.HasMark(AtomMarkers.Hidden) && !b.HasMark(AtomMarkers.Hidden))
					{
						Color colorA = GetAtomColor(a);
						Color colorB = GetAtomColor(b);
						graphics.DrawLine(a, b, colorA, colorB, lineWidth);
					}
					hydrogenOrDefAtomExists = true;
				}
			}
			graphics.EndDraw();

			// in case the molecule's balance causes all hydrogen atoms 
			// and all undefined atoms ('?') to be hidden, we draw each bond's atoms as single points
			if (!hydrogenOrDefAtomExists)
			{
				DoSingleAtomRendering(graphics, false);
			}
		}

		/// <summary>
		/// Does wire frame special style rendering.
		/// </summary>
		private void DoWireFrameSpecialRendering(Graphics3D graphics)
		{
			graphics.BeginDraw();

			bool hydrogenOrDefAtomExists = false;

			for (int i = 0; i < molecule.CountBonds; i++)
			{
				Bond bond = molecule.GetBond(i);
				Atom a = bond.AtomA;
				Atom b = bond.AtomB;
				bool isVisible = showHydrogens || (a.Element != PeriodicTable.Element.H && b.Element != PeriodicTable.Element.H);
				if (isVisible)
				{
					graphics.LineDashStyle = GetDashStyle(bond.BondType);
					if (!a.HasMark(AtomMarkers.Hidden) && !b.HasMark(AtomMarkers.Hidden))
					{
						Color colorA = GetAtomColor(a);
						Color colorB = GetAtomColor(b);
						graphics.DrawLine(a, b, colorA, colorB, bondColorSpecial, lineWidth);
					}
					hydrogenOrDefAtomExists = true;
				}
			}
			graphics.EndDraw();

			// in case the molecule's balance causes all hydrogen atoms 
			// and all undefined atoms ('?') to be hidden, we draw each bond's atoms as single points
			if (!hydrogenOrDefAtomExists)
			{
				DoSingleAtomRendering(graphics, false);
			}
		}

		/// <summary>
		/// Does ball and stick rendering.
		/// </summary>
		private void DoBallAndStickRendering(Graphics3D graphics)
		{
			graphics.BeginDraw();
			// atom balls
			for (int i = 0; i < atomBalls.Count; i++)
			{
				AtomBall ball = atomBalls[i];
				// Balls here ignore the Hidden mark and are filtered only by the hydrogen setting.
				bool isVisible = showHydrogens || ball.atom.Element != PeriodicTable.Element.H;
				if (isVisible)
				{
					switch (ballRendering)
					{
						case BallRendering.SingleColored:
							graphics.FillCircle(ball.atom, GetAtomColor(ball.atom), ball.ballRadius);
							break;
						case BallRendering.LightReflex:
							graphics.FillCircle(ball.atom, ball.reflex, GetAtomColor(ball.atom), Color.White, ball.ballRadius);
							break;
					}
				}
			} // for i
			// bond sticks
			for (int i = 0; i < bondSticks.Count; i++)
			{
				BondStick stick = bondSticks[i];
				bool isVisible = showHydrogens || (stick.bond.AtomA.Element != PeriodicTable.Element.H && stick.bond.AtomB.Element != PeriodicTable.Element.H);
				if (isVisible)
				{
					switch (stickRendering)
					{
						case StickRendering.SingleColored:
							graphics.DrawLine(stick.stickEndA, stick.stickEndB, Color.SteelBlue, stick.stickWidth);
							break;
						case StickRendering.LightReflex:
							graphics.DrawStick(stick.stickEndA, stick.stickEndB, GetAtomColor(stick.bond.AtomA),
								GetAtomColor(stick.bond.AtomB), stick.stickWidth);
							break;
					}
				}
			} // for i
			graphics.EndDraw();
		}

		/// <summary>
		/// Retrieves the DashStyle corresponding to a certain Bond.BondType
		/// </summary>
		private DashStyle GetDashStyle(BondType bondType)
		{
			DashStyle dashStyle = DashStyle.Solid;
			switch (bondType)
			{
				// Bond types missing from this switch fall back to Solid.
				case BondType.None:			dashStyle = DashStyle.Solid;			break;
				case BondType.Single:		dashStyle = DashStyle.Solid;			break;
				case BondType.Double:		dashStyle = DashStyle.Dash;				break;
				case BondType.Triple:		dashStyle = DashStyle.DashDotDot;		break;
				case BondType.Aromatic:		dashStyle = DashStyle.DashDot;			break;
				case BondType.HBridge:		dashStyle = DashStyle.Dash;				break;
			}
			return dashStyle;
		}

		/// <summary>
		/// Setups the balls and sticks for ball and stick rendering.
		/// </summary>
		private void SetupBallAndStickRendering()
		{
			atomBalls.Clear();
			bondSticks.Clear();
			for (int i = 0; i < molecule.CountAtoms; i++)
			{
				atomBalls.Add(new AtomBall(molecule.GetAtom(i)));
			}
			for (int i = 0; i < molecule.CountBonds; i++)
			{
				bondSticks.Add(new BondStick(molecule.GetBond(i)));
			}
		}

		/// <summary>
		/// Does selection rendering.
		/// </summary>
		private void DoSelectionRendering(Graphics3D graphics)
		{
			switch (selectLevel)
			{
				case SelectLevel.Atoms:
					DoAtomSelectionsRendering(graphics);
					if (showSelectionValues)
					{
						DoGroupSelectionsRendering(graphics);
						DoNonGroupSelectionsRendering(graphics);
					}
					break;
				case SelectLevel.Bonds:
					DoBondSelectionsRendering(graphics);
					if (showSelectionValues)
					{
						DoGroupSelectionsRendering(graphics);
						DoNonGroupSelectionsRendering(graphics);
					}
					break;
				case SelectLevel.Molecules:
					// At the molecule level only bond highlights are drawn. Atoms with no bonds
					// show no selection.
					DoBondSelectionsRendering(graphics);
					break;
			}
		}

		/// <summary>
		/// Renders the selected atoms.
		/// </summary>
		private void DoAtomSelectionsRendering(Graphics3D graphics)
		{
			graphics.BeginDraw();
			for (int i = 0; i < molecule.CountAtoms; i++)
			{
				Atom atom = molecule.GetAtom(i);
				if (atom.HasMark(AtomMarkers.Selected) && !atom.HasMark(AtomMarkers.Hidden))
				{
					bool isVisible = showHydrogens || atom.Element != PeriodicTable.Element.H;
					if (isVisible)
					{
						// Selection rings skip hidden atoms and, while hydrogens are off, hydrogen
						// atoms.
						graphics.DrawSelection(atom, selectColor, circleRadius);
					}
				}
			}
			graphics.EndDraw();
		}

		/// <summary>
		/// Does bond selection rendering.
		/// </summary>
		private void DoBondSelectionsRendering(Graphics3D graphics)
		{
			graphics.BeginDraw();
			for (int i = 0; i < molecule.CountBonds; i++)
			{
				Bond bond = molecule.GetBond(i);
				if (bond.HasMark(BondMarkers.Selected))
				{
					Atom a = bond.AtomA;
					Atom b = bond.AtomB;
					if (!a.HasMark(AtomMarkers.Hidden) && !b.HasMark(AtomMarkers.Hidden))
					{
						bool isVisible = showHydrogens || (a.Element != PeriodicTable.Element.H && b.Element != PeriodicTable.Element.H);
						if (isVisible)
						{
							graphics.DrawSelection(a, b, selectColor, 4);
						}
					}
				}
			}
			graphics.EndDraw();
		}

		/// <summary>
		/// Does group selection rendering.
		/// </summary>
		private void DoGroupSelectionsRendering(Graphics3D graphics)
		{
			if (selectLevel != SelectLevel.Molecules)
			{
				graphics.BeginDraw();
				graphics.LineDashStyle = DashStyle.DashDot;
				for (int i = 0; i < selectedBonds.Count; i++)
				{
					Bond bond = selectedBonds[i];
					// Values are recalculated on every paint, so labels follow geometry edits made
					// since the groups were built.
					bond.Recalculate();
					Atom atom1 = bond.AtomA;
					Atom atom2 = bond.AtomB;
					graphics.DrawText(atom1, atom2, Color.LightGreen, 
						"r = " + bond.Value.ToString("F3") + " Å");
				}
				for (int i = 0; i < selectedBondAngles.Count; i++)
				{
					BondAngle angle = selectedBondAngles[i];
					angle.Recalculate();
					Atom atom1 = angle.AtomA;
					Atom atom2 = angle.AtomC;
					graphics.DrawLine(atom1, atom2, Color.LightGray, 1);
					graphics.DrawText(atom1, atom2, Color.LightGreen, 
						"θ = " + MathExt.ToDegrees(angle.Value).ToString("F3") + " °");
				}
				for (int i = 0; i < selectedBondTorsions.Count; i++)
				{
					BondTorsion torsion = selectedBondTorsions[i];
					torsion.Recalculate();
					Atom atom1 = torsion.AtomA;
					Atom atom2 = torsion.AtomD;
					graphics.DrawLine(atom1, atom2, Color.LightGray, 1);
					graphics.DrawText(atom1, atom2, Color.LightGreen, 
						"φ = " + MathExt.ToDegrees(torsion.Value).ToString("F3") + " °");
				}

				graphics.EndDraw();
			}
		}

		/// <summary>
		/// Does non-group selection rendering.
		/// </summary>
		private void DoNonGroupSelectionsRendering(Graphics3D graphics)
		{
			if (selectedAtoms.Count >= 2)
			{
				graphics.BeginDraw();
				graphics.LineDashStyle = DashStyle.DashDot;
				// Each unordered pair is drawn once. Worked example: n atoms give n(n-1)/2 lines,
				// so 5 leftover atoms give 10.
				for (int i = 0; i < selectedAtoms.Count - 1; i++)
				{
					Atom atom1 = selectedAtoms[i];
					for (int j = i + 1; j < selectedAtoms.Count; j++)
					{
						Atom atom2 = selectedAtoms[j];
						double distance = Vector3D.CalcDistance(atom1, atom2);
						graphics.DrawLine(atom1, atom2, Color.LightGray, 1);
						graphics.DrawText(atom1, atom2, Color.LightGreen, 
							"d = " + distance.ToString("F3") + " Å");
					}
				}
				graphics.EndDraw();
			}
		}

		/// <summary>
		/// Does atomic non-group selection rendering regarding a specific molecular shape.
		/// </summary>
		private void DoAtomicNonGroupSelectionsRendering(Graphics3D graphics, MolecularShape3D molecularShape)
		{
			// This draws every distance between this shape's leftover selected atoms and those of
			// the other shape. It uses selectedAtoms, which BuildSelectedGroups fills, not the
			// Selected marks. A null or non-molecular shape makes molecularShape null and throws
			// NullReferenceException here.
			if (selectedAtoms.Count > 0 && molecularShape.selectedAtoms.Count > 0)
			{
				graphics.BeginDraw();
				graphics.LineDashStyle = DashStyle.DashDot;
				for (int i = 0; i < selectedAtoms.Count; i++)
				{
					Atom atom1 = selectedAtoms[i];
					for (int j = 0; j < molecularShape.selectedAtoms.Count; j++)
					{
						Atom atom2 = molecularShape.selectedAtoms[j];
						double distance = Vector3D.CalcDistance(atom1, atom2);
						graphics.DrawLine(atom1, atom2, Color.LightGray, 1);
						graphics.DrawText(atom1, atom2, Color.LightGreen, 
							"d = " + distance.ToString("F3") + " Å");
					}
				}
				graphics.EndDraw();
			}
		}
		#endregion // Rendering

		#region Color

		/// <summary>
		/// Predefined atomic charge colors, indexed from the lowest to the highest charge.
		/// </summary>
		private static Color[] ChargeColor =
		{
				Color.FromArgb(0, 0, 255),		// blue
				Color.FromArgb(0, 16, 255),
				Color.FromArgb(0, 64, 255),
				Color.FromArgb(0, 64, 128),
				Color.FromArgb(0, 128, 64),
				Color.FromArgb(128, 128, 128),	// neutral (gray)
				Color.FromArgb(64, 128, 0),
				Color.FromArgb(128, 64, 0),
				Color.FromArgb(255, 64, 0),
				Color.FromArgb(255, 16, 0),
				Color.FromArgb(255, 0, 0),		// red
		};

		/// <summary>
		/// Predefined atomic colors indexed by element.
		/// </summary>
		private static Color[] ElementColor = 
		{
				Color.LightBlue,				// non-element
				Color.Silver,					// H
				Color.Olive,					// He
				Color.DarkGray, Color.DarkGray, Color.DarkGray,		// Li, Be, B
				Color.DarkTurquoise,			// C
				Color.Blue,						// N
				Color.Red,						// O
				Color.BlueViolet,				// F
				Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.DarkGray,
				Color.Purple,
				Color.Violet,
				Color.Yellow,
				Color.GreenYellow,
				Color.Olive,
				Color.DarkGray,	Color.DarkGray,	Color.DarkGray,	Color.DarkGray,	Color.DarkGray,	Color.DarkGray,	Color.DarkGray,	Color.DarkGray,
				Color.DarkGray,	Color.DarkGray,	Color.DarkGray,	Color.DarkGray,	Color.DarkGray,	Color.DarkGray,	Color.DarkGray,	Color.DarkGray,
				Color.DarkOrange,
				Color.Olive,
				Color.DarkGray,	Color.DarkGray,	Color.DarkGray,	Color.DarkGray,	Color.DarkGray,	Color.DarkGray,	Color.DarkGray,	Color.DarkGray,
				Color.DarkGray,	Color.DarkGray,	Color.DarkGray,	Color.DarkGray,	Color.DarkGray,	Color.DarkGray,	Color.DarkGray,	Color.DarkGray,
				Color.Brown,
				Color.DarkGray,	Color.DarkGray,	Color.DarkGray,	Color.DarkGray,	Color.DarkGray,	Color.DarkGray,	Color.DarkGray,	Color.DarkGray,
				Color.DarkGray,	Color.DarkGray,	Color.DarkGray,	Color.DarkGray,	Color.DarkGray,	Color.DarkGray,	Color.DarkGray,	Color.DarkGray,
				Color.DarkGray,	Color.DarkGray,	Color.DarkGray,	Color.DarkGray,	Color.DarkGray,	Color.DarkGray,	Color.DarkGray,	Color.DarkGray,
				Color.DarkGray,	Color.DarkGray,	Color.DarkGray,	Color.DarkGray,	Color.DarkGray,	Color.DarkGray,	Color.DarkGray,	Color.DarkGray,
				Color.DarkGray,	Color.DarkGray,	Color.DarkGray,	Color.DarkGray,	Color.DarkGray,	Color.DarkGray,	Color.DarkGray,	Color.DarkGray,
				Color.DarkGray,	Color.DarkGray,	Color.DarkGray,	Color.DarkGray,	Color.DarkGray,	Color.DarkGray,	Color.DarkGray,	Color.DarkGray,
				Color.DarkGray,	Color.DarkGray,	Color.DarkGray
				};

		/// <summary>
		/// Retrieves the CPK color corresponding to a certain atom.
		/// </summary>
		public static Color GetElementColor(PeriodicTable.Element element)
		{
			// The element's integer value is used directly as the array index, so it must stay
			// below ElementColor.Length or this throws IndexOutOfRangeException. Index 0 holds the
			// non-element color.
			return ElementColor[(int) element];
		}

		/// <summary>
		/// Sets the CPK color corresponding to a certain atom.
		/// </summary>
		public static void SetElementColor(PeriodicTable.Element element, Color color)
		{
			// ElementColor is static, so the new color applies to every MolecularShape3D instance
			// in the process.
			ElementColor[(int) element] = color;
		}

		/// <summary>
		/// Calculates the color corresponding to an atom's charge.
		/// </summary>
		private static Color CalcChargeColor(Atom atom)
		{
			double charge = atom.Charge;
			// limit charge
			if (charge < -1.0)
				charge = -1.0;
            // Clamping to [-1, 1] keeps the index within ChargeColor; without it, charges beyond
            // ±1 would index outside the array.
            if (charge > 1.0)
				charge = 1.0;
			// map charge from [-1, 1] to [0, 1]
			double d = (1.0 + charge) / 2.0;
			// discretize charge color index
			int maxIndex = ChargeColor.Length - 1;
            // Worked example: ChargeColor has 11 entries, so maxIndex is 10; a charge of +0.25
            // maps to d = 0.625 and index (int)6.25 = 6. A charge of 0 gives index 5, the gray
            // entry. Only a charge of exactly +1.0 reaches index 10.
            int index = (int) (d * maxIndex);
			return ChargeColor[index];
		}

		/// <summary>
		/// Calculates the color corresponding to an atom's hydrogen donor/acceptor property.
		/// </summary>
		private static Color CalcDonorAcceptorColor(Atom atom)
		{
			// The donor test runs first, so an atom that is both donor and acceptor gets Cyan
			// whenever IsHydrogenDonor(true) holds for it; the Lime branch applies only when both
			// single tests fail.
			if (atom.IsHydrogenDonor(true))				// Donor
				return Color.Cyan;
			else if (atom.IsHydrogenAcceptor(true))		// Acceptor
				return Color.DeepPink;
			else if (atom.IsHydrogenDonorAndAcceptor())	// Donor + acceptor
				return Color.Lime;
			else										// Neither
				return Color.DarkGray;
		}

		/// <summary>
		/// Calculates the color corresponding to an atom's involvement in sp2 pi-systems.
		/// </summary>
		private static Color CalcPiSystemColor(Atom atom)
		{
			switch (atom.Hybridization)
			{
				case Hybridization.sp3:
					// Among sp3 atoms, sulfur is singled out as Yellow and all the others are
					// Gray.
					return atom.Element == PeriodicTable.Element.S ? Color.Yellow : Color.Gray;
				case Hybridization.sp25:
					return Color.LimeGreen;
				case Hybridization.sp2:
					return Color.LightGreen;
				default:
					return Color.DarkGray;
			}
		}

		/// <summary>
		/// Retrieves the color of a certain atom according to its hybridization and its color mode.
		/// </summary>
		protected virtual Color GetAtomColor(Atom atom)
		{
			if (atom == null)
				throw new ArgumentNullException("atom");
			switch (colorMode)
			{
				case ColorMode.Constant:
					return Color.LightGray;
				// In Ghost mode every atom takes the ghost color, whether or not it carries the
				// Ghost mark.
				case ColorMode.Ghost:
					return ghostColor;
				case ColorMode.Cpk:
					// Ghosted atoms override the element color in every mode from Cpk onward;
					// Constant mode ignores the Ghost mark.
					return atom.HasMark(AtomMarkers.Ghost)
						? ghostColor : ElementColor[(int) atom.Element];
				case ColorMode.DonorAcceptor:
					if (atom.HasMark(AtomMarkers.Ghost))
						return ghostColor;
					return CalcDonorAcceptorColor(atom);
				case ColorMode.Charge:
					if (atom.HasMark(AtomMarkers.Ghost))
						return ghostColor;
					return CalcChargeColor(atom);
				case ColorMode.PiSystem:
					if (atom.HasMark(AtomMarkers.Ghost))
						return ghostColor;
					return CalcPiSystemColor(atom);
				default:
					return Color.LightGray;
			}
		}

		/// <summary>
		/// Retrieves the alpha transparent version of a certain color.
		/// </summary>
		protected Color GetTransparentColor(int alpha, Color baseColor)
		{
			return Color.FromArgb(alpha, baseColor);
		}

		/// <summary>
		/// Calculates the color gradient array between two RGB color points.
		/// </summary>
		private Color[] CalcColorGradient(Color lowColor, Color highColor, int countSteps)
		{
			Color[] color = new Color[countSteps];
			// total delta between RGB color
			int deltaR = highColor.R - lowColor.R;
			int deltaG = highColor.G - lowColor.G;
			int deltaB = highColor.B - lowColor.B;
			// compute deltas between RGB color points
			deltaR /= countSteps;
			deltaG /= countSteps;
			deltaB /= countSteps;
			// calculate color values
			for (int i = 0; i < countSteps; i++)
			{
				// The entries are built with no alpha argument, so they come out fully opaque
				// whatever the alpha of lowColor and highColor.
				color[i] = Color.FromArgb(lowColor.R + i * deltaR, lowColor.G + i * deltaG, lowColor.B + i * deltaB);
			}
			return color;
		}

		/// <summary>
		/// Calculates the color gradient array between three RGB color points.
		/// </summary>
		private Color[] CalcColorGradient(Color lowColor, Color midColor, Color highColor, int countSteps)
		{
			// odd number of color steps
			int count = (countSteps % 2 == 0) ? (countSteps + 1) : countSteps;
			Color[] color = new Color[count];
			// Worked example: countSteps 10 becomes count 11 and half 5; indices 0..4 run from low
			// towards mid, index 5 is midColor, and indices 6..10 run from mid towards high.
			int half = (count - 1) / 2;
			int[] deltaR = { midColor.R - lowColor.R, highColor.R - midColor.R };
			int[] deltaG = { midColor.G - lowColor.G, highColor.G - midColor.G };
			int[] deltaB = { midColor.B - lowColor.B, highColor.B - midColor.B };
			// compute deltas between RGB color points
			deltaR[0] /= half;
			deltaG[0] /= half;
			deltaB[0] /= half;
			deltaR[1] /= half;
			deltaG[1] /= half;
			deltaB[1] /= half;
			// calulate color values
			for (int i = 0; i < half; i++)
			{
				color[i] = Color.FromArgb(lowColor.R + i * deltaR[0], lowColor.G + i * deltaG[0], lowColor.B + i * deltaB[0]);
			}
			color[half] = midColor;
			for (int i = 0; i < half; i++)
			{
				// The second ramp starts at i = 0, so color[half + 1] repeats midColor, and
				// highColor itself is never reached exactly.
				color[i + half + 1] = Color.FromArgb(midColor.R + i * deltaR[1], midColor.G + i * deltaG[1], midColor.B + i * deltaB[1]);
			}
			return color;
		}
		#endregion // Color
    }
}
