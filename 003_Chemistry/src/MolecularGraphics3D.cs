using System;
using System.Drawing;
using static Chemistry.PeriodicTable;
using Space3D;

namespace Chemistry
{
	/// <summary>
	/// Handles molecular rendering on a device context of a Graphics object.
	/// </summary>
	internal class MolecularGraphics3D : ZBufferedGdiGraphics3D
	{
		#region static fields

		/// <summary>
		/// The color of a ghost atom, i.e., an atom without real physical
		/// existence but serves as center of a chemical moiety.
		/// </summary>
		private static Color ghostColor = Color.FromArgb(128, 96, 96, 96);

		/// <summary>
		/// Color values used to render atoms of individual elements.
		/// </summary>
		private static Color[] ElementColor = new Color[]
		{
			// (none), H, He, Li, Be, B, C, N, O
			Color.LightBlue, Color.WhiteSmoke, Color.Olive, Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.DarkTurquoise, Color.Blue, Color.Red,
			// F, Ne, Na, Mg, Al, Si, P, S, Cl, Ar
			Color.BlueViolet, Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.Purple, Color.Violet, Color.Yellow, Color.GreenYellow, Color.Olive,
			// K, Ca, Sc, Ti, V, Cr, Mn, Fe, Co, Ni, Cu, Zn, Ga, Ge, As, Se, Br, Kr
			Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.DarkGray,
			Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.DarkOrange, Color.Olive,
			//Rb, Sr, Y, Zr, Nb, Mo, Tc, Ru, Rh, Pd, Ag, Cd, In, Sn, Sb, Te, I, Xe
			Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.DarkGray,
			Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.Brown, Color.DarkGray, 
			//Cs, Ba, La, Ce, Pr, Nd, Pm, Sm, Eu, Gd, Tb, Dy, Ho, Er, Tm, Yb, Lu, Hf, Ta, W, Re, Os, Ir, Pt, Au, Hg, Tl, Pb,  Bi, Po, At, Rn
			Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.DarkGray,
			Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.DarkGray,
			Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.DarkGray,
			Color.DarkGray, Color.DarkGray,
			//Fr, Ra, Ac, Th, Pa, U, Np, Pu, Am, Cm, Bk, Cf, Es, Fm, Md, No, Lr, Rf
			Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.DarkGray,
			Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.DarkGray, Color.DarkGray
		};

		/// <summary>
		/// The color values of a color ramp from which the coloring
		/// of the atoms is derived. The ramp starts at blue, goes through gray
		/// in the middle and ends at red.
		/// </summary>
		private static Color[] ChargeColor = new Color[]
		{
			Color.FromArgb(0, 0, 255),
			Color.FromArgb(0, 16, 255),
			Color.FromArgb(0, 64, 255),
			Color.FromArgb(0, 64, 128),
			Color.FromArgb(0, 128, 64),
			Color.FromArgb(128, 128, 128),
			Color.FromArgb(64, 128, 0),
			Color.FromArgb(128, 64, 0),
			Color.FromArgb(255, 64, 0),
			Color.FromArgb(255, 16, 0),
			Color.FromArgb(255, 0, 0)
		};

		#endregion

		#region constructor

		internal MolecularGraphics3D()
		{
		}
		#endregion

		#region public methods
		/// <summary>
		/// Returns true when at least one atom was drawn. It returns false for an empty molecule,
		/// or when every atom is hidden or is a hydrogen filtered out. All drawing happens between
		/// BeginDraw and EndDraw.
		/// </summary>
		public bool DoSingleAtomRendering(Molecule molecule, ColorMode colorMode, int circleRadius, bool fill, bool showHydrogens)
		{
			this.BeginDraw();

			bool singleAtomDrawn = false;
			for (int i = 0; i < molecule.CountAtoms; i++)
			{
				Atom atom = molecule.GetAtom(i);
				// Hydrogens are skipped only when showHydrogens is false. Atoms marked hidden are
				// always skipped.
				if ((showHydrogens || atom.Element != Element.H) && !atom.HasMark(AtomMarkers.Hidden))
				{
					if (fill)
					{
						this.FillCircle(atom, GetAtomColor(atom, colorMode), circleRadius);
					}
					else
					{
						this.DrawCircle(atom, GetAtomColor(atom, colorMode), circleRadius, 1);
					}
					singleAtomDrawn = true;
				}
			}

			this.EndDraw();

			return singleAtomDrawn;
		}

		/// <summary>
		/// Returns true when at least one bond passed the hydrogen filter. That holds even if no
		/// line was drawn because an end atom is hidden.
		/// </summary>
		public bool DoWireFrameRendering(Molecule molecule, ColorMode colorMode, int lineWidth, bool showHydrogens)
		{
			this.BeginDraw();

			bool bondDrawn = false;
			for (int i = 0; i < molecule.CountBonds; i++)
			{
				Bond bond = molecule.GetBond(i);
				Atom atomA = bond.AtomA;
				Atom atomB = bond.AtomB;

				// bond to hydrogen atom of no concern
				bool drawHydrogenRelatedBonds = (showHydrogens || (atomA.Element != Element.H && atomB.Element != Element.H));
				if (drawHydrogenRelatedBonds)
				{
					this.LineDashStyle = GetDashStyle(bond.BondType);
					if (!atomA.HasMark(AtomMarkers.Hidden) && !atomB.HasMark(AtomMarkers.Hidden))
					{
						Color colorAtomA = GetAtomColor(atomA, colorMode);
						Color colorAtomB = GetAtomColor(atomB, colorMode);
						// Each end takes its own atom's colour, so a bond between different
						// elements is drawn in two colours.
						this.DrawLine(atomA, atomB, colorAtomA, colorAtomB, lineWidth);
					}
					bondDrawn = true;
				}
			}
			this.EndDraw();

			return bondDrawn;
		}
		#endregion

		#region private static helper methods

		private static Color GetAtomColor(Atom atom, ColorMode colorMode)
		{
			// A null atom throws ArgumentNullException in every colour mode.
			if (atom == null)
				throw new ArgumentNullException("atom");

			switch (colorMode)
			{
				case ColorMode.Constant:
					return Color.LightGray;
				// Ghost mode colours every atom as a ghost. The other chemistry-based modes use
				// the ghost colour only for atoms marked Ghost.
				case ColorMode.Ghost:
					return ghostColor;
				case ColorMode.Cpk:
					// The element's integer value indexes the table, so the table order must
					// follow Element's numbering, with entry 0 for no element. An element beyond
					// the last entry throws IndexOutOfRangeException.
					return atom.HasMark(AtomMarkers.Ghost) ? ghostColor : ElementColor[(int)atom.Element];
				case ColorMode.DonorAcceptor:
					if (atom.HasMark(AtomMarkers.Ghost)) return ghostColor;
					return CalcDonorAcceptorColor(atom);
				case ColorMode.Charge:
					if (atom.HasMark(AtomMarkers.Ghost)) return ghostColor;
					return CalcChargeColor(atom);
				case ColorMode.PiSystem:
					if (atom.HasMark(AtomMarkers.Ghost)) return ghostColor;
					return CalcPiSystemColor(atom);
				default:
					return Color.LightGray;
			}
		}

		/// <summary>
		/// Single and Double bonds both get a solid line, and Triple and HBridge both get Dash.
		/// Any other bond type falls back to Solid.
		/// </summary>
		private static System.Drawing.Drawing2D.DashStyle GetDashStyle(BondType bondType)
		{
			System.Drawing.Drawing2D.DashStyle dashStyle = System.Drawing.Drawing2D.DashStyle.Solid;

			switch (bondType)
			{
				case BondType.Single:
					dashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
					break;
				case BondType.Double:
					dashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
					break;
				case BondType.Triple:
					dashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
					break;
				case BondType.Aromatic:
					dashStyle = System.Drawing.Drawing2D.DashStyle.DashDot;
					break;
				case BondType.HBridge:
					dashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
					break;
			}

			return dashStyle;
		}


		private static Color CalcChargeColor(Atom atom)
		{
			double charge = atom.Charge;

			// Clamping to [-1, 1] keeps the computed index inside the ramp for any charge.
			if (charge < -1.0) charge = -1.0;
			if (charge > 1.0) charge =  1.0;

			// calculates normalized charge value, i.e., restricted to range [0,1]
			double normalizedCharge = (1.0 + charge) / 2.0;

			// calculates index of color value in a color ramp that corresponds to a normalized charge value
			int indexMax = ChargeColor.Length - 1;
			// Truncation acts as floor here because normalizedCharge is never negative. With 11 colours,
			// indexMax is 10. A charge of 0 gives 0.5 * 10 = 5, the grey middle. A charge of 0.25
			// gives 6.25, truncated to 6. Only a charge of exactly +1 reaches index 10, full red.
			int index = (int)(normalizedCharge * indexMax);

			return ChargeColor[index];
		}

		private static Color CalcDonorAcceptorColor(Atom atom)
		{
			// The order of checks decides overlaps. Any atom passing the donor check is cyan even
			// if it also accepts. Lime is reached only when both single checks fail.
			if (atom.IsHydrogenDonor(true)) return Color.Cyan;
			else if (atom.IsHydrogenAcceptor(true)) return Color.DeepPink;
			else if (atom.IsHydrogenDonorAndAcceptor()) return Color.Lime;
			else return Color.DarkGray;
		}

		private static Color CalcPiSystemColor(Atom atom)
		{
			switch (atom.Hybridization)
			{
				// Among sp atoms, only sulfur is shown yellow; all other sp atoms are grey.
				case Hybridization.sp: return (atom.Element == Element.S) ? Color.Yellow: Color.Gray;
				case Hybridization.sp2: return Color.LimeGreen;
				case Hybridization.sp3: return Color.LightGreen;
				default: return Color.DarkGray;
			}
		}
		#endregion
	}
}
