/*
 * Maps each element to its symbol, mass, outer-shell electron count and group through one static
 * array whose row index equals the element's enum value, so every getter is a cast to int and an
 * array read. Symbols resolve to elements by a case-insensitive linear scan of that array, and
 * atomic numbers by a range check against CountElements. The two pseudo-elements Lp and Any sit
 * after the last real element in both the enum and the array. They therefore have table rows, so
 * symbol, mass and group lookups work for them, but they stay outside the atomic-number range.
 */
using System;

namespace Chemistry
{
	/// <summary>
	/// The elements of the periodic table (hydrogen to rutherfordium) with their symbols, standard
	/// atomic weights (IUPAC; the mass number of the longest-lived isotope for elements without
	/// one), outer-shell electrons and groups (CAS notation).
	/// </summary>
	public static class PeriodicTable
	{
		/// <summary>
		/// The elements; the value of an element is its atomic number. Unknown is no element, Lp a
		/// lone pair and Any the wildcard of a query.
		/// </summary>
		public enum Element
		{
			/// <summary>
			/// Value 0 is the fallback of both GetElement overloads and indexes the row with an
			/// empty symbol, zero mass and Group.None.
			/// </summary>
			Unknown = 0,
			H = 1, He = 2, Li = 3, Be = 4, B = 5, C = 6, N = 7, O = 8, F = 9, Ne = 10,
			Na = 11, Mg = 12, Al = 13, Si = 14, P = 15, S = 16, Cl = 17, Ar = 18, K = 19, Ca = 20,
			Sc = 21, Ti = 22, V = 23, Cr = 24, Mn = 25, Fe = 26, Co = 27, Ni = 28, Cu = 29, Zn = 30,
			Ga = 31, Ge = 32, As = 33, Se = 34, Br = 35, Kr = 36, Rb = 37, Sr = 38, Y = 39, Zr = 40,
			Nb = 41, Mo = 42, Tc = 43, Ru = 44, Rh = 45, Pd = 46, Ag = 47, Cd = 48, In = 49, Sn = 50,
			Sb = 51, Te = 52, I = 53, Xe = 54, Cs = 55, Ba = 56, La = 57, Ce = 58, Pr = 59, Nd = 60,
			Pm = 61, Sm = 62, Eu = 63, Gd = 64, Tb = 65, Dy = 66, Ho = 67, Er = 68, Tm = 69, Yb = 70,
			Lu = 71, Hf = 72, Ta = 73, W = 74, Re = 75, Os = 76, Ir = 77, Pt = 78, Au = 79, Hg = 80,
			Tl = 81, Pb = 82, Bi = 83, Po = 84, At = 85, Rn = 86, Fr = 87, Ra = 88, Ac = 89, Th = 90,
			Pa = 91, U = 92, Np = 93, Pu = 94, Am = 95, Cm = 96, Bk = 97, Cf = 98, Es = 99, Fm = 100,
			Md = 101, No = 102, Lr = 103, Rf = 104,
			/// <summary>
			/// Lp and Any take the implicit values 105 and 106, one past Rf. They index the last
			/// two array rows but lie outside CountElements, so GetElement(int) never returns them
			/// and GetAtomicNumber maps them to 0.
			/// </summary>
			Lp, Any
		}

		/// <summary>
		/// The groups of the periodic table in CAS notation.
		/// </summary>
		public enum Group { None, IA, IIA, IIIB, IVB, VB, VIB, VIIB, VIIIB, IB, IIB, IIIA, IVA, VA, VIA, VIIA, VIIIA }

		/// <summary>
		/// One immutable row of the element table; rows are created only by the array initializer
		/// below.
		/// </summary>
		private struct ElementData
		{
			public ElementData(string symbol, double mass, int shellElectrons, Group group)
			{
				Symbol = symbol; Mass = mass; ShellElectrons = shellElectrons; this.Group = group;
			}

			public readonly string Symbol;
			public readonly double Mass;
			public readonly int ShellElectrons;
			public readonly Group Group;
		}

		/// <summary>
		/// Row i holds the data of (Element)i, so the rows must stay in atomic-number order with no
		/// gaps, and the Lp and wildcard rows must stay last. Inserting, dropping or reordering a
		/// row shifts every lookup after it without any error. The wildcard row's symbol is "*", so
		/// GetElement("*") returns Any.
		/// </summary>
		private static readonly ElementData[] elements =
		{
			new ElementData("", 0.0, 0, Group.None),
			new ElementData("H", 1.008, 1, Group.IA),
			new ElementData("He", 4.0026, 2, Group.VIIIA),
			new ElementData("Li", 6.94, 1, Group.IA),
			new ElementData("Be", 9.0122, 2, Group.IIA),
			new ElementData("B", 10.81, 3, Group.IIIA),
			new ElementData("C", 12.011, 4, Group.IVA),
			new ElementData("N", 14.007, 5, Group.VA),
			new ElementData("O", 15.999, 6, Group.VIA),
			new ElementData("F", 18.998, 7, Group.VIIA),
			new ElementData("Ne", 20.180, 8, Group.VIIIA),
			new ElementData("Na", 22.990, 1, Group.IA),
			new ElementData("Mg", 24.305, 2, Group.IIA),
			new ElementData("Al", 26.982, 3, Group.IIIA),
			new ElementData("Si", 28.085, 4, Group.IVA),
			new ElementData("P", 30.974, 5, Group.VA),
			new ElementData("S", 32.06, 6, Group.VIA),
			new ElementData("Cl", 35.45, 7, Group.VIIA),
			new ElementData("Ar", 39.95, 8, Group.VIIIA),
			new ElementData("K", 39.098, 1, Group.IA),
			new ElementData("Ca", 40.078, 2, Group.IIA),
			new ElementData("Sc", 44.956, 2, Group.IIIB),
			new ElementData("Ti", 47.867, 2, Group.IVB),
			new ElementData("V", 50.942, 2, Group.VB),
			new ElementData("Cr", 51.996, 1, Group.VIB),
			new ElementData("Mn", 54.938, 2, Group.VIIB),
			new ElementData("Fe", 55.845, 2, Group.VIIIB),
			new ElementData("Co", 58.933, 2, Group.VIIIB),
			new ElementData("Ni", 58.693, 2, Group.VIIIB),
			new ElementData("Cu", 63.546, 1, Group.IB),
			new ElementData("Zn", 65.38, 2, Group.IIB),
			new ElementData("Ga", 69.723, 3, Group.IIIA),
			new ElementData("Ge", 72.630, 4, Group.IVA),
			new ElementData("As", 74.922, 5, Group.VA),
			new ElementData("Se", 78.971, 6, Group.VIA),
			new ElementData("Br", 79.904, 7, Group.VIIA),
			new ElementData("Kr", 83.798, 8, Group.VIIIA),
			new ElementData("Rb", 85.468, 1, Group.IA),
			new ElementData("Sr", 87.62, 2, Group.IIA),
			new ElementData("Y", 88.906, 2, Group.IIIB),
			new ElementData("Zr", 91.224, 2, Group.IVB),
			new ElementData("Nb", 92.906, 1, Group.VB),
			new ElementData("Mo", 95.95, 1, Group.VIB),
			new ElementData("Tc", 98, 2, Group.VIIB),
			new ElementData("Ru", 101.07, 1, Group.VIIIB),
			new ElementData("Rh", 102.91, 1, Group.VIIIB),
			new ElementData("Pd", 106.42, 0, Group.VIIIB),
			new ElementData("Ag", 107.87, 1, Group.IB),
			new ElementData("Cd", 112.41, 2, Group.IIB),
			new ElementData("In", 114.82, 3, Group.IIIA),
			new ElementData("Sn", 118.71, 4, Group.IVA),
			new ElementData("Sb", 121.76, 5, Group.VA),
			new ElementData("Te", 127.60, 6, Group.VIA),
			new ElementData("I", 126.90, 7, Group.VIIA),
			new ElementData("Xe", 131.29, 8, Group.VIIIA),
			new ElementData("Cs", 132.91, 1, Group.IA),
			new ElementData("Ba", 137.33, 2, Group.IIA),
			new ElementData("La", 138.91, 2, Group.IIIB),
			new ElementData("Ce", 140.12, 2, Group.IIIB),
			new ElementData("Pr", 140.91, 2, Group.IIIB),
			new ElementData("Nd", 144.24, 2, Group.IIIB),
			new ElementData("Pm", 145, 2, Group.IIIB),
			new ElementData("Sm", 150.36, 2, Group.IIIB),
			new ElementData("Eu", 151.96, 2, Group.IIIB),
			new ElementData("Gd", 157.25, 2, Group.IIIB),
			new ElementData("Tb", 158.93, 2, Group.IIIB),
			new ElementData("Dy", 162.50, 2, Group.IIIB),
			new ElementData("Ho", 164.93, 2, Group.IIIB),
			new ElementData("Er", 167.26, 2, Group.IIIB),
			new ElementData("Tm", 168.93, 2, Group.IIIB),
			new ElementData("Yb", 173.05, 2, Group.IIIB),
			new ElementData("Lu", 174.97, 2, Group.IIIB),
			new ElementData("Hf", 178.49, 2, Group.IVB),
			new ElementData("Ta", 180.95, 2, Group.VB),
			new ElementData("W", 183.84, 2, Group.VIB),
			new ElementData("Re", 186.21, 2, Group.VIIB),
			new ElementData("Os", 190.23, 2, Group.VIIIB),
			new ElementData("Ir", 192.22, 2, Group.VIIIB),
			new ElementData("Pt", 195.08, 1, Group.VIIIB),
			new ElementData("Au", 196.97, 1, Group.IB),
			new ElementData("Hg", 200.59, 2, Group.IIB),
			new ElementData("Tl", 204.38, 3, Group.IIIA),
			new ElementData("Pb", 207.2, 4, Group.IVA),
			new ElementData("Bi", 208.98, 5, Group.VA),
			new ElementData("Po", 209, 6, Group.VIA),
			new ElementData("At", 210, 7, Group.VIIA),
			new ElementData("Rn", 222, 8, Group.VIIIA),
			new ElementData("Fr", 223, 1, Group.IA),
			new ElementData("Ra", 226, 2, Group.IIA),
			new ElementData("Ac", 227, 2, Group.IIIB),
			new ElementData("Th", 232.04, 2, Group.IIIB),
			new ElementData("Pa", 231.04, 2, Group.IIIB),
			new ElementData("U", 238.03, 2, Group.IIIB),
			new ElementData("Np", 237, 2, Group.IIIB),
			new ElementData("Pu", 244, 2, Group.IIIB),
			new ElementData("Am", 243, 2, Group.IIIB),
			new ElementData("Cm", 247, 2, Group.IIIB),
			new ElementData("Bk", 247, 2, Group.IIIB),
			new ElementData("Cf", 251, 2, Group.IIIB),
			new ElementData("Es", 252, 2, Group.IIIB),
			new ElementData("Fm", 257, 2, Group.IIIB),
			new ElementData("Md", 258, 2, Group.IIIB),
			new ElementData("No", 259, 2, Group.IIIB),
			new ElementData("Lr", 262, 3, Group.IIIB),
			new ElementData("Rf", 267, 2, Group.IVB),
			new ElementData("Lp", 0.0, 0, Group.None),
			new ElementData("*", 0.0, 0, Group.None)
		};

		/// <summary>
		/// The number of atomic numbers in the table, 0 (Unknown) included.
		/// </summary>
		public static int CountElements
		{
			// Derived from the last real element, so it is 105 and counts Unknown plus H to Rf but
			// not Lp or Any. A new element after Rf needs an enum value before Lp, an array row
			// before the Lp row, and this expression moved to it.
			get { return (int)Element.Rf + 1; }
		}

		/// <summary>
		/// Gets the element of an atomic symbol, in any case and surrounding blanks; Unknown if
		/// the symbol names none.
		/// </summary>
		public static Element GetElement(string symbol)
		{
			// Surrounding whitespace is removed before matching, so " cl " finds Cl; a null symbol
			// throws here.
			symbol = symbol.Trim();
			// The scan starts at 1, skipping row 0, and runs to the end of the array, so "Lp"
			// returns Lp and "*" returns Any. Matching is ordinal and ignores case, so "CL" and
			// "cl" both give Cl, and the first matching row wins.
			for (int i = 1; i < elements.Length; i++)
				if (string.Equals(elements[i].Symbol, symbol, StringComparison.OrdinalIgnoreCase)) return (Element)i;
			// Reached when no row matches, e.g. for "Xx".
			return Element.Unknown;
		}

		/// <summary>
		/// Gets the element of an atomic number; Unknown outside the table.
		/// </summary>
		public static Element GetElement(int atomicNumber)
		{
			// Both ends are exclusive: 0 and every value from 105 up return Unknown. For example,
			// 6 gives C and 104 gives Rf, while 105 gives Unknown rather than Lp.
			return (atomicNumber > 0 && atomicNumber < CountElements) ? (Element)atomicNumber : Element.Unknown;
		}

		public static string GetAtomicSymbol(Element element)
		{
			// Reads the row directly, so Lp gives "Lp" and Any gives "*"; an int cast outside 0 to
			// 106 throws IndexOutOfRangeException.
			return elements[(int)element].Symbol;
		}

		public static double GetAtomicMass(Element element)
		{
			// Returns the mass as stored: 0.0 for Unknown, Lp and Any, and a whole mass number for
			// elements listed without a standard weight, e.g. 98 for Tc.
			return elements[(int)element].Mass;
		}

		public static int GetAtomicNumber(Element element)
		{
			// Round-trips through GetElement(int), so only real elements keep their value: C gives
			// 6, while Lp and Any give 0 instead of 105 and 106.
			return (int)GetElement((int)element);
		}

		/// <summary>
		/// Gets the number of electrons in the outermost shell of the neutral atom.
		/// </summary>
		public static int GetCountShellElectrons(Element element)
		{
			// Returns the stored count, so the pseudo-elements give 0 and so does Pd.
			return elements[(int)element].ShellElectrons;
		}

		public static Group GetGroup(Element element)
		{
			// Returns Group.None for Unknown, Lp and Any; every lanthanide and actinide row stores
			// IIIB.
			return elements[(int)element].Group;
		}
	}
}
