using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Chemistry
{
	/// <summary>
	/// Element data that the periodic table does not hold: atomic radii of several published sets,
	/// covalent radii by hybridization, electronegativities and standard bonds. Load reads them from
	/// the file ChemicalData.txt of the chemical data directory; a figure that the file does not
	/// give (or that is asked for before Load) is 0.
	/// </summary>
	public static class ChemicalData
	{
		public enum AtomicRadiusSet { Bondi64, Gavezotti83, Mayo90, VanDerWaals }

		private static readonly Hybridization[] covalentColumns =
			{ Hybridization.s, Hybridization.sp, Hybridization.sp2, Hybridization.sp25, Hybridization.sp3 };

		private static double[,] atomicRadii = new double[PeriodicTable.CountElements, 4];
		private static double[] electroNegativities = new double[PeriodicTable.CountElements];
		private static double[,] covalentRadii = new double[PeriodicTable.CountElements, covalentColumns.Length];
		private static List<Bond> standardBonds = new List<Bond>();

		/// <summary>
		/// Reads the chemical data from the file ChemicalData.txt in the specified directory.
		/// </summary>
		public static void Load(string directory)
		{
			standardBonds.Clear();
			string section = string.Empty;
			foreach (string rawLine in File.ReadAllLines(Path.Combine(directory, "ChemicalData.txt")))
			{
				string line = rawLine.Split('#')[0].Trim();
				if (line.Length == 0) continue;
				if (line.StartsWith("["))
				{
					section = line;
					continue;
				}

				string[] tokens = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				int element = (int)GetElement(tokens[0]);
				switch (section)
				{
					case "[Elements]":
						for (int i = 0; i < 4; i++)
							atomicRadii[element, i] = ParseFigure(tokens[i + 1]);
						electroNegativities[element] = ParseFigure(tokens[5]);
						break;
					case "[CovalentRadii]":
						double sp3Radius = ParseFigure(tokens[covalentColumns.Length]);
						for (int i = 0; i < covalentColumns.Length; i++)
							covalentRadii[element, i] = tokens[i + 1] == "-" ? sp3Radius : ParseFigure(tokens[i + 1]);
						break;
					case "[StandardBonds]":
						Bond bond = new Bond(new Atom((PeriodicTable.Element)element), new Atom(GetElement(tokens[1])),
							(BondType)Enum.Parse(typeof(BondType), tokens[2]));
						bond.Value = ParseFigure(tokens[3]);
						standardBonds.Add(bond);
						break;
					default:
						throw new InvalidDataException("ChemicalData.Load: A line outside of a known section: " + rawLine);
				}
			}
		}

		public static double GetAtomicRadius(PeriodicTable.Element element, AtomicRadiusSet atomicRadiusSet)
		{
			return atomicRadii[PeriodicTable.GetAtomicNumber(element), (int)atomicRadiusSet];
		}

		/// <summary>
		/// Gets the covalent radius of an element in a hybridization state; states beyond sp3 (and
		/// none) take the sp3 radius.
		/// </summary>
		public static double GetCovalentRadius(PeriodicTable.Element element, Hybridization hybridization)
		{
			int column = Array.IndexOf(covalentColumns, hybridization);
			return covalentRadii[PeriodicTable.GetAtomicNumber(element), column < 0 ? covalentColumns.Length - 1 : column];
		}

		/// <summary>
		/// Gets the electronegativity of an element (Pauling scale).
		/// </summary>
		public static double GetElectroNegativity(PeriodicTable.Element element)
		{
			return electroNegativities[PeriodicTable.GetAtomicNumber(element)];
		}

		public static int CountStandardBonds
		{
			get { return standardBonds.Count; }
		}

		/// <summary>
		/// Gets a standard bond: a bond of its type between two atoms of its elements, whose Value
		/// is the standard length.
		/// </summary>
		public static Bond GetStandardBond(int index)
		{
			return standardBonds[index];
		}

		private static PeriodicTable.Element GetElement(string symbol)
		{
			PeriodicTable.Element element = PeriodicTable.GetElement(symbol);
			if (element == PeriodicTable.Element.Unknown)
				throw new InvalidDataException("ChemicalData.Load: Unknown element symbol: " + symbol);
			return element;
		}

		private static double ParseFigure(string token)
		{
			return token == "-" ? 0.0 : double.Parse(token, CultureInfo.InvariantCulture);
		}
	}
}
