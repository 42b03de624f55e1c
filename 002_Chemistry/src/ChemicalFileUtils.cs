/*
 * Converts chemical files between formats and loads every molecule of a file into an array. Both
 * methods let ChemicalFile.CreateChemicalFile pick the reader from the path. Convert loads each
 * file completely into a MolecularSystem before writing it, while LoadMolecules opens the file in
 * Browse mode and pulls molecules one at a time with Next.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Chemistry
{
	public static class ChemicalFileUtils
	{
		public static void Convert(string[] paths, ChemicalFileFormat format)
		{
			if (paths == null) throw new ArgumentNullException("paths");

			string ext = ChemicalFile.GetChemicalFileExtension(format);
			for (int i = 0; i < paths.Length; i++)
			{
				// Load chemical molecular system
				MolecularSystem molecularSystem = new MolecularSystem();
				// The reading file is disposed before the output file is created, so the whole
				// system is in memory before anything is written.
				using (ChemicalFile chemicalFile = ChemicalFile.CreateChemicalFile(paths[i]))
				{
					chemicalFile.Open(ChemicalObjectStore.OpenMode.Read);
					chemicalFile.Load(molecularSystem);
				}
				// Save to the given format
				using (ChemicalFile chemicalFile = ChemicalFile.CreateChemicalFile(Path.ChangeExtension(paths[i], ext)))
				{
					chemicalFile.Open(ChemicalObjectStore.OpenMode.Write);
					chemicalFile.Save(molecularSystem);
				}
			}
		}

		public static Molecule[] LoadMolecules(string path, bool associateData)
		{
			List<Molecule> molecules = new List<Molecule>();
			using(ChemicalFile chemicalFile = ChemicalFile.CreateChemicalFile(path))
			{
				if (chemicalFile is SdfFile) (chemicalFile as SdfFile).ProcessAssociatedData = associateData;
				chemicalFile.Open(ChemicalObjectStore.OpenMode.Browse);

				// One Molecule serves as a reusable buffer that Next fills on each pass.
				Molecule molecule = new Molecule();
				while (chemicalFile.Next(molecule))
				{
					// The buffer is cloned before it is stored and cleared, so each array entry is
					// its own object.
					molecules.Add(molecule.Clone());
					molecule.Clear();
				}
			}

			return molecules.ToArray();
		}
	}
}
