/*
 * Reads and writes SMILES text with one molecule per line. Parsing goes to a SmilesReader and
 * formatting to a SmilesWriter; each is created once per file object and reused on every call.
 * DoLoad and DoNext consume lines, while DoSave and DoAppend write one line per molecule.
 */
using System;
using static Chemistry.PeriodicTable;

namespace Chemistry
{
	public class SmiFile : ChemicalFile
	{
		public static string FileFilter
		{
			get { return "Daylight SMILES-file (*.smiles; *.smi)|*.smiles;*.smi"; }
		}

		private SmilesReader smilesReader = new SmilesReader();
		private SmilesWriter smilesWriter = new SmilesWriter();

		public SmiFile(string path)
			: base(path)
		{
		}

		public override ChemicalFileFormat ChemicalFileFormat { get { return ChemicalFileFormat.Smi; } }

		protected override void DoLoad(MolecularSystem molecularSystem)
		{
			if (molecularSystem == null) throw new ArgumentNullException("molecularSystem");

			while (!InStream.EndOfStream)
			{
				// Each line read is parsed into its own new Molecule, which is added to the
				// system.
				smilesReader.Smiles = InStream.ReadLine();
				Molecule molecule = new Molecule();
				smilesReader.Read(molecule);
				molecularSystem.Add(molecule);
			}
		}

		protected override void DoSave(MolecularSystem molecularSystem)
		{
			if (molecularSystem == null) throw new ArgumentNullException("molecularSystem");

			for (int i = 0; i < molecularSystem.CountMolecules; i++)
			{
				// Molecules are written in system index order, so reloading gives the same order.
				string smiles = smilesWriter.Write(molecularSystem[i]);
				OutStream.WriteLine(smiles);
			}
		}

		protected override void DoAppend(Molecule molecule)
		{
			if (molecule == null)	throw new ArgumentNullException("molecule");

			string smiles = smilesWriter.Write(molecule);
			OutStream.WriteLine(smiles);
		}

		protected override bool DoNext(Molecule molecule)
		{
			if (molecule == null)	throw new ArgumentNullException("molecule");
			// Returns false at end of stream without touching molecule, which ends callers' loops
			// such as the one in LoadMolecules.
			if (InStream.EndOfStream) return false;

			smilesReader.Smiles = InStream.ReadLine();
			smilesReader.Read(molecule);
			return true;
		}
	}
}
