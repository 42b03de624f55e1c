/*
 * Tests of the chemistry library that read, write, convert, browse and search molecular files and
 * check the results against known counts, coordinates and bond types. Every file is read through
 * Read, which initializes the kernel, picks the file object by its extension and loads it into a
 * new MolecularSystem; Write opens a file for writing the same way. Write does not initialize the
 * kernel itself, and every call here passes a system that Read has just produced. Formula turns a
 * molecule into a string that tests compare, and TempPath keeps every written file in one shared
 * subdirectory of the temp folder, so tests overwrite each other's files only where they use the
 * same name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using Chemistry;
using Mathematics;
using Space3D;
using Xunit;
using static Tests.TestData;

namespace Tests
{
	public class ChemistryTests
	{

		// Opens a file as the workbench does: the file object by its extension, then Load.
		private static MolecularSystem Read(string path)
		{
			// Runs before any file object is created, so every test that reads a file has the
			// kernel ready.
			ChemistryKernel.Initialize();
			MolecularSystem system = new MolecularSystem();
			using (ChemicalFile file = ChemicalFile.CreateChemicalFile(path))
			{
				file.Open(ChemicalObjectStore.OpenMode.Read);
				file.Load(system);
			}
			return system;
		}

		private static string TempPath(string name)
		{
			// Several tests write here under fixed names, and the files stay between runs;
			// CreateDirectory does nothing if the directory already exists.
			string directory = Path.Combine(Path.GetTempPath(), "ChemistryTests");
			Directory.CreateDirectory(directory);
			return Path.Combine(directory, name);
		}

		private static void Write(MolecularSystem system, string path)
		{
			using (ChemicalFile file = ChemicalFile.CreateChemicalFile(path))
			{
				file.Open(ChemicalObjectStore.OpenMode.Write);
				file.Save(system);
			}
		}

		private static string Formula(Molecule molecule)
		{
			// Ordinal ordering puts uppercase before lowercase and a prefix before longer symbols,
			// so C comes before Cl, and Cl before H, N, O and S.
			SortedDictionary<string, int> counts = new SortedDictionary<string, int>(StringComparer.Ordinal);
			for (int i = 0; i < molecule.CountAtoms; i++)
			{
				string symbol = PeriodicTable.GetAtomicSymbol(molecule.GetAtom(i).Element);
				// Counts one per atom; an element seen for the first time starts at 1.
				counts[symbol] = counts.ContainsKey(symbol) ? counts[symbol] + 1 : 1;
			}
			string formula = string.Empty;
			foreach (KeyValuePair<string, int> count in counts)
				formula += count.Key + count.Value;
			return formula;
		}

		[Fact]
		public void EachFormatIsReadWithItsAtomsCoordinatesAndBonds()
		{
			Molecule naphthalene = Read(DataPath("ethylnaphthalene.hin"))[0];
			Assert.Equal("C12H12", Formula(naphthalene));
			Assert.Equal(25, naphthalene.CountBonds);
			Assert.Equal(3.7326, naphthalene.GetAtom(10).X, 4);
			// The bond between atoms 0 and 1 is also the one that must not be rotatable in the
			// ring test below.
			Assert.Equal(BondType.Aromatic, naphthalene.GetAtom(0).FindBondTo(naphthalene.GetAtom(1)).BondType);

			MolecularSystem sdf = Read(DataPath("molecules.sdf"));
			Assert.Equal(2, sdf.CountMolecules);
			Assert.Equal("ethanol", sdf[0].Name);
			Assert.Equal("C2H4O2", Formula(sdf[1]));
			Assert.Equal(BondType.Double, sdf[1].GetAtom(1).FindBondTo(sdf[1].GetAtom(2)).BondType);
			Assert.Equal(1.3480, sdf[0].GetAtom(2).Y, 4);

			Molecule toluene = Read(DataPath("toluene.mol"))[0];
			// Seven carbons and seven bonds (six in the ring plus the methyl group): the file has
			// no hydrogens, which is why the ring test below adds them.
			Assert.Equal("C7", Formula(toluene));
			Assert.Equal(7, toluene.CountBonds);

			Molecule acetonitrile = Read(DataPath("acetonitrile.csf"))[0];
			Assert.Equal("acetonitrile", acetonitrile.Name);
			Assert.Equal("C2H3N1", Formula(acetonitrile));
			Assert.Equal(BondType.Triple, acetonitrile.GetAtom(0).FindBondTo(acetonitrile.GetAtom(1)).BondType);
			Assert.Equal(2.62, acetonitrile.GetAtom(2).X, 4);

			MolecularSystem smiles = Read(DataPath("molecules.smi"));
			Assert.Equal(3, smiles.CountMolecules);
			Assert.Equal("C2O1", Formula(smiles[0]));
			Assert.Equal(7, smiles[1].CountAtoms);

			// The chain's residues are built from the amino-acid templates, hydrogens included.
			Peptide peptide = (Peptide)Read(DataPath("peptide.pdb"))[0];
			// 75 atoms of which 41 are hydrogens leaves 34 heavy atoms across the four residues.
			Assert.Equal(4, peptide.CountAminoAcids);
			Assert.Equal(41, peptide.GetCountAtomsExclusive(PeriodicTable.Element.H));
			Assert.Equal(75, peptide.CountAtoms);
			Assert.Equal(1.449, peptide[0].FindAtom("CA").X, 3);

			// An atom outside every residue (an added ion) joins the active site without a residue.
			Atom ion = new Atom();
			// The id 76 comes after the 75 atoms read, so it clashes with none of them.
			ion.Id = peptide.CountAtoms + 1;
			ion.Element = PeriodicTable.Element.Na;
			ion.Set(peptide.Center);
			peptide.Add(ion);
			// The sphere of radius 50 around the centre must take in all 76 atoms, while the
			// residue count stays at 4 because the ion belongs to no residue.
			peptide.MakeActiveSite(peptide.Center, 50.0);
			Assert.Equal(76, peptide.ActiveSite.CountAtoms);
			Assert.Equal(4, peptide.ActiveSite.CountAminoAcids);
		}

		[Fact]
		public void FilesWithSyntaxErrorsAreRefusedWithTheReadersMessages()
		{
			// Each case holds a file name whose extension picks the reader, the broken text to put
			// in the file, and a part of the message the reader must throw.
			string[][] cases =
			{
				new[] { "bad.hin", "mol 1 x\nres 1 ALA 1 + A\n", "Expected token [-] not found while parsing residue record" },
				new[] { "bad.csf", "<MOLECULE> 1 0 \"x\"\n<ATOMS>\n1 C 0.0 CT 0 0\n<BONDS>\n", "Expected token </ATOMS> not found" },
				new[] { "bad.pdb", "ATOM      1  N   ALA A   1       0.000   x.000   0.000  1.00  0.00           N\n", "Invalid PDB-record" },
				new[] { "bad.smi", "C(C\n", "Expected token ')' not found" },
				new[] { "bad2.smi", "C(C+)C\n", "Expected token ')' not found" },
			};
			foreach (string[] c in cases)
			{
				string path = TempPath(c[0]);
				File.WriteAllText(path, c[1]);
				// Record.Exception returns null when nothing is thrown, so a reader that accepted
				// the text fails the NotNull check.
				Exception e = Record.Exception(() => Read(path));
				Assert.NotNull(e);
				Assert.Contains(c[2], e.Message);
			}
		}

		[Fact]
		public void SmilesTakesATwoLetterSymbolOutsideBracketsOnlyForTheOrganicSubset()
		{
			SmilesReader reader = new SmilesReader();
			Molecule molecule = new Molecule();
			// The aliphatic carbon after Cl and the six aromatic ring carbons give C7; "Sc" here
			// is read as S followed by an aromatic c, not as one atom.
			reader.Smiles = "ClCSc1ccccc1";
			reader.Read(molecule);
			Assert.Equal("C7Cl1S1", Formula(molecule));
			molecule = new Molecule();
			reader.Smiles = "[Sc]";
			reader.Read(molecule);
			Assert.Equal("Sc1", Formula(molecule));

			// A bracket atom is written with its hydrogen count.
			molecule = new Molecule();
			reader.Smiles = "C[NH3+1]";
			reader.Read(molecule);
			// Hydrogens and the ring setup come before writing, as the SMILES round trip below
			// also needs.
			molecule.AddHydrogens(false);
			molecule.SetupInternalCoordinates();
			Assert.Equal("C[NH3+1]", new SmilesWriter().Write(molecule));
		}

		[Fact]
		public void SmilesRingBondTakesTheBondSymbolWrittenBeforeItsDigit()
		{
			SmilesReader reader = new SmilesReader();
			Molecule molecule = new Molecule();
			// The "=" stands before the ring digit, so the bond that closes the ring between atom
			// 0 and atom 5 is double while the chain bond from atom 0 to atom 1 stays single.
			reader.Smiles = "C=1CCCCC1";
			reader.Read(molecule);
			Assert.Equal(BondType.Double, molecule.GetAtom(0).FindBondTo(molecule.GetAtom(5)).BondType);
			Assert.Equal(BondType.Single, molecule.GetAtom(0).FindBondTo(molecule.GetAtom(1)).BondType);
		}

		[Fact]
		public void EachFormatWrittenIsReadBackUnchanged()
		{
			// Read once as the reference; each format below writes a fresh read of the same file,
			// so a writer that changes its input cannot affect the comparison.
			Molecule original = Read(DataPath("ethylnaphthalene.hin"))[0];
			foreach (string extension in new[] { ".hin", ".csf", ".mol", ".sdf" })
			{
				string path = TempPath("written" + extension);
				Write(Read(DataPath("ethylnaphthalene.hin")), path);
				Molecule copy = Read(path)[0];
				Assert.Equal(original.CountAtoms, copy.CountAtoms);
				for (int i = 0; i < original.CountAtoms; i++)
				{
					Assert.Equal(original.GetAtom(i).Element, copy.GetAtom(i).Element);
					Assert.True(Vector3D.CalcDistance(original.GetAtom(i), copy.GetAtom(i)) < 1e-4, extension);
				}
				Assert.Equal(original.CountBonds, copy.CountBonds);
				for (int i = 0; i < original.CountBonds; i++)
				{
					Bond bond = original.GetBond(i);
					// Bonds are matched through the atom ids, so the check passes even if a format
					// lists the bonds in another order.
					Assert.Equal(bond.BondType, copy.FindAtom(bond.AtomA.Id).FindBondTo(copy.FindAtom(bond.AtomB.Id)).BondType);
				}
			}

			// SMILES holds the graph without hydrogens; the writer needs the rings (as SimilaritySearch.WriteResults sets them up).
			string smiPath = TempPath("written.smi");
			MolecularSystem smilesWritten = Read(DataPath("molecules.smi"));
			// Setting up the internal coordinates is the step that gives the writer the rings it
			// needs.
			smilesWritten.SetupInternalCoordinates();
			Write(smilesWritten, smiPath);
			MolecularSystem smiles = Read(smiPath);
			MolecularSystem smilesOriginal = Read(DataPath("molecules.smi"));
			for (int i = 0; i < smilesOriginal.CountMolecules; i++)
			{
				Assert.Equal(Formula(smilesOriginal[i]), Formula(smiles[i]));
				Assert.Equal(smilesOriginal[i].CountBonds, smiles[i].CountBonds);
			}

			// PDB holds the peptide's heavy atoms; reading back completes them from the templates.
			string pdbPath = TempPath("written.pdb");
			Write(Read(DataPath("peptide.pdb")), pdbPath);
			Peptide peptide = (Peptide)Read(pdbPath)[0];
			Peptide peptideOriginal = (Peptide)Read(DataPath("peptide.pdb"))[0];
			Assert.Equal(peptideOriginal.CountAminoAcids, peptide.CountAminoAcids);
			Assert.Equal(peptideOriginal.CountAtoms, peptide.CountAtoms);
			// 1e-3 here, looser than the 1e-4 used for the other formats.
			Assert.True(Vector3D.CalcDistance(peptideOriginal[3].FindAtom("OD2"), peptide[3].FindAtom("OD2")) < 1e-3);

			// Other molecules are written without hydrogens; the model types their bonds by length.
			string ligandPath = TempPath("ligand.pdb");
			Write(Read(DataPath("ethylnaphthalene.hin")), ligandPath);
			MolecularSystem ligand = Read(ligandPath);
			// The model is built only for its effect on the system: it types the bonds, e.g.
			// aromatic for atoms 0 and 1 and single for atoms 10 and 11.
			new MolecularModel(ligand);
			Assert.Equal("C12", Formula(ligand[0]));
			Assert.Equal(BondType.Aromatic, ligand[0].GetAtom(0).FindBondTo(ligand[0].GetAtom(1)).BondType);
			Assert.Equal(BondType.Single, ligand[0].GetAtom(10).FindBondTo(ligand[0].GetAtom(11)).BondType);
		}

		[Fact]
		public void FilesInACommaDecimalCultureAreReadAndWrittenWithADot()
		{
			System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
			// This culture writes 3.7326 as "3,7326"; a reader or writer that used the current
			// culture would break the checks below.
			System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
			// CurrentCulture is restored in finally so a failed assertion does not leave the comma
			// culture in place for other code on this thread.
			try
			{
				Assert.Equal(1.39, Read(DataPath("toluene.mol"))[0].GetAtom(0).X, 4);
				Assert.Equal(3.7326, Read(DataPath("ethylnaphthalene.hin"))[0].GetAtom(10).X, 4);
				foreach (string extension in new[] { ".hin", ".csf", ".mol", ".pdb" })
				{
					Write(Read(DataPath("ethylnaphthalene.hin")), TempPath("culture" + extension));
					Assert.Equal(3.7326, Read(TempPath("culture" + extension))[0].GetAtom(10).X, 3);
				}
			}
			finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
		}

		[Fact]
		public void HinKeepsFormalChargesAndReadsEachConformation()
		{
			MolecularSystem system = Read(DataPath("methanol.hin"));
			system[0].GetAtom(1).FormalCharge = -1;
			Write(system, TempPath("charged.hin"));
			// Atom 1 carries the -1 charge through a HIN write and read.
			Assert.Equal(-1, Read(TempPath("charged.hin"))[0].GetAtom(1).FormalCharge);

			string path = TempPath("conformations.hin");
			// One molecule with one carbon, then two conformation blocks: the read gives the
			// molecule plus one copy per block, 3 in all, and the third takes its coordinates from
			// conformation 2, so X is 4.0.
			File.WriteAllText(path, "mol 1 m\natom 1 - C CT - 0 0 0 0 0\nendmol 1\n[Conformation 1]\nX(1)= 1.0 2.0 3.0\n[Conformation 2]\nX(1)= 4.0 5.0 6.0\n");
			MolecularSystem conformations = Read(path);
			Assert.Equal(3, conformations.CountMolecules);
			Assert.Equal(4.0, conformations[2].GetAtom(0).X, 6);
		}

		[Fact]
		public void MoleculesAppendedToAFileAndFilesAfterAnEmptyOneAreAllBrowsed()
		{
			MolecularSystem system = Read(DataPath("molecules.sdf"));
			string path = TempPath("appended.sdf"), empty = TempPath("empty.sdf");
			// Deleting first makes the two appends below start from an empty file on every run.
			File.Delete(path);
			File.WriteAllText(empty, "");
			for (int i = 0; i < 2; i++)
				using (ChemicalFile file = ChemicalFile.CreateChemicalFile(path))
				{
					file.Open(ChemicalObjectStore.OpenMode.Append);
					file.Append(system[i]);
				}
			// Two appended molecules, none in the empty file and two in molecules.sdf make 4; the
			// empty file in the middle must not stop the browser from reaching the third file.
			MultiChemicalFileBrowser browser = new MultiChemicalFileBrowser(new[] { path, empty, DataPath("molecules.sdf") });
			browser.Open();
			int count = 0;
			while (browser.MoveNext()) count++;
			browser.Close();
			Assert.Equal(4, count);
		}

		[Fact]
		public void FilesConvertedToHinAndCsfReadBackWithTheirUntypedAtoms()
		{
			foreach (string source in new[] { "molecules.sdf", "toluene.mol", "AlaGlyEthanol.pdb", "molecules.smi" })
			{
				string path = TempPath("converted-" + source);
				// The copy sits in the temp directory, so Convert writes beside it, e.g.
				// converted-molecules.sdf becomes converted-molecules.hin, and the data directory
				// is never written to.
				File.Copy(DataPath(source), path, true);
				MolecularSystem original = Read(path);
				foreach (ChemicalFileFormat format in new[] { ChemicalFileFormat.Hin, ChemicalFileFormat.Csf })
				{
					ChemicalFileUtils.Convert(new[] { path }, format);
					MolecularSystem converted = Read(Path.ChangeExtension(path, ChemicalFile.GetChemicalFileExtension(format)));
					Assert.Equal(original.CountMolecules, converted.CountMolecules);
					for (int i = 0; i < original.CountMolecules; i++)
					{
						Assert.Equal(Formula(original[i]), Formula(converted[i]));
						Assert.Equal(original[i].CountBonds, converted[i].CountBonds);
					}
				}
			}
		}

		[Fact]
		public void EachSimilarityRankingAndSearchFindsAMoleculeMostSimilarToItself()
		{
			// Ethylnaphthalene first: ethanol and acetic acid have no topological torsions.
			MolecularSystem library = Read(DataPath("ethylnaphthalene.hin"));
			MolecularSystem sdf = Read(DataPath("molecules.sdf"));
			library.Add(sdf[0]);
			library.Add(sdf[1]);
			List<Molecule> molecules = new List<Molecule> { library[0], library[1], library[2] };
			// Every descriptor must rank the self-comparison first with a value of 1 and the next
			// pair below 1.
			foreach (SimilarityDescriptor descriptor in Enum.GetValues(typeof(SimilarityDescriptor)))
			{
				SimilarityRanker ranker = new SimilarityRanker();
				ranker.SimilarityDescriptor = descriptor;
				// Three molecules give three ranking entries.
				IList<SimilarityCompareResult> ranking = ranker.CalcSimilarityRanking(molecules, true, true, new List<Vector<double>>());
				Assert.Equal(3, ranking.Count);
				Assert.Same(ranking[0].MoleculeA, ranking[0].MoleculeB);
				Assert.Equal(1.0, ranking[0].CompareValue, 6);
				Assert.True(ranking[1].CompareValue < 1.0, descriptor.ToString());
			}

			// The searches run through the library file against a reference file holding ethylnaphthalene.
			Write(library, TempPath("library.sdf"));
			MolecularSystem reference = new MolecularSystem();
			reference.Add(library[0]);
			Write(reference, TempPath("reference.sdf"));
			foreach (SimilaritySearchMethod method in Enum.GetValues(typeof(SimilaritySearchMethod)))
			{
				if (method == SimilaritySearchMethod.TotoBinary2D)
					continue;
				SimilaritySearch search = new SimilaritySearch();
				search.Method = method;
				search.Initialize(new[] { TempPath("library.sdf") }, new[] { TempPath("reference.sdf") });
				// DoNextCycle returns false once the search is done, so the empty loop runs it to
				// the end.
				while (search.DoNextCycle()) { }
				Assert.Equal(3, search.Ranking.CountItems);
				Assert.Equal("ethylnaphthalene", search.Ranking[0].Molecule.Name);
				// The reference molecule is also in the library, so the smallest distance is zero
				// and every other molecule scores above zero.
				Assert.Equal(0.0, search.SmallestDistanceFound, 6);
				Assert.True(search.Ranking.GetScore(1) > 0.0, method.ToString());
				search.Close();
			}
		}

		[Fact]
		public void HinFileIsBrowsedMoleculeByMoleculeAndSearchedAsALibrary()
		{
			MolecularSystem library = Read(DataPath("methanol.hin"));
			library.Add(Read(DataPath("ethylnaphthalene.hin"))[0]);
			library.Add(Read(DataPath("paracetamol.hin"))[0]);
			Write(library, TempPath("library.hin"));
			// The three molecules come back in the order they were written, with the same names,
			// formulas and bond counts.
			Molecule[] molecules = ChemicalFileUtils.LoadMolecules(TempPath("library.hin"), false);
			Assert.Equal(3, molecules.Length);
			for (int i = 0; i < 3; i++)
			{
				Assert.Equal(library[i].Name, molecules[i].Name);
				Assert.Equal(Formula(library[i]), Formula(molecules[i]));
				Assert.Equal(library[i].CountBonds, molecules[i].CountBonds);
			}

			SimilaritySearch search = new SimilaritySearch();
			search.Initialize(new[] { TempPath("library.hin") }, new[] { DataPath("ethylnaphthalene.hin") });
			while (search.DoNextCycle()) { }
			Assert.Equal(3, search.Ranking.CountItems);
			Assert.Equal("ethylnaphthalene", search.Ranking[0].Molecule.Name);
			Assert.Equal(0.0, search.SmallestDistanceFound, 6);
			search.Close();

			Write(Read(DataPath("peptide.pdb")), TempPath("peptide.csf"));
			// 75 atoms, the count read from the PDB, so the CSF file keeps the hydrogens that the
			// residue templates added.
			Assert.Equal(75, ChemicalFileUtils.LoadMolecules(TempPath("peptide.csf"), false)[0].CountAtoms);
		}

		[Fact]
		public void RingsRotatableBondsHydrogensAndAlignmentOfMoleculesReadFromFiles()
		{
			MolecularSystem system = Read(DataPath("ethylnaphthalene.hin"));
			new MolecularModel(system);
			Molecule molecule = system[0];
			Assert.Equal(2, molecule.CountRings);
			Assert.Equal(6, molecule.GetRing(0).GetCountBonds(BondType.Aromatic));
			Assert.Equal(6, molecule.GetRing(1).GetCountBonds(BondType.Aromatic));
			// Two rotatable bonds; the aromatic bond between atoms 0 and 1 is not one of them.
			Assert.Equal(2, molecule.GetCountRotatableBonds());
			Assert.False(molecule.IsRotatableBond(molecule.GetAtom(1).FindBondTo(molecule.GetAtom(0))));

			// Ring coordinates go to flexible rings only; the rigid aromatic rings keep their atoms.
			molecule.RingCoordinatesType = RingCoordinatesType.FractalRecursive;
			// The clone below is taken after this call, so the molecule and its copy start from
			// the same coordinates.
			molecule.InternalToCartesian();

			// Toluene is read without hydrogens; eight are added, 1.09 Å from their carbons.
			Molecule toluene = Read(DataPath("toluene.mol"))[0];
			// Eight hydrogens turn C7 into C7H8.
			toluene.AddHydrogens(true);
			Assert.Equal("C7H8", Formula(toluene));
			foreach (Atom hydrogen in toluene.GetAtoms(PeriodicTable.Element.H))
				Assert.Equal(1.09, Vector3D.CalcDistance(hydrogen, hydrogen.GetConnectedAtom(0)), 3);

			// A moved copy is aligned onto the same place as the molecule.
			Molecule copy = molecule.Clone();
			copy.Translate(new Vector3D(3.0, -2.0, 5.0));
			copy.Rotate(new Vector3D(1.0, 1.0, 0.0), 1.0);
			// Both molecules are aligned by the same rule, which must undo the shift by (3, -2, 5)
			// and the rotation by 1.0 about (1, 1, 0), leaving each atom within 1e-6 of its
			// partner.
			MolecularAligner.AlignToOrigin(molecule);
			MolecularAligner.AlignToOrigin(copy);
			for (int i = 0; i < molecule.CountAtoms; i++)
				Assert.True(Vector3D.CalcDistance(molecule.GetAtom(i), copy.GetAtom(i)) < 1e-6);
		}

		[Fact]
		public void NormalizedMetricsOfShapeDescriptorsAreDividedByTheDescriptorSize()
		{
			MolecularDistanceCalculator3D calculator = new MolecularDistanceCalculator3D();
			calculator.MolecularDescriptorType = MolecularDescriptorType3D.Usr;
			calculator.MolecularSystemA = Read(DataPath("ethylnaphthalene.hin"))[0];
			calculator.MolecularSystemB = Read(DataPath("paracetamol.hin"))[0];
			Dictionary<Metric, double> distances = new Dictionary<Metric, double>();
			foreach (Metric metric in Enum.GetValues(typeof(Metric)))
			{
				calculator.Metric = metric;
				// The same pair of molecules is measured once under each metric.
				distances[metric] = calculator.Distance;
			}
			// The USR descriptor has 12 values.
			Assert.Equal(distances[Metric.Manhattan] / 12, distances[Metric.ManhattanMean], 9);
			// E.g. a Euclidean distance of 6 would give an RMS of 6 / √12 ≈ 1.732.
			Assert.Equal(distances[Metric.Euclidean] / Math.Sqrt(12), distances[Metric.EuclideanRms], 9);
		}

		[Fact]
		public void SurfaceIsSampledAtThePointDensitySetWhileItHadNoType()
		{
			Molecule molecule = Read(DataPath("methanol.hin"))[0];
			Func<MolecularSurface, int> countPoints = surface =>
			{
				int count = 0;
				for (int i = 0; i < surface.CountSubDomains; i++)
					count += surface.GetSubDomain(i).CountPoints;
				return count;
			};
			MolecularSurface sparse = new MolecularSurface(molecule), dense = new MolecularSurface(molecule), surface = new MolecularSurface(molecule);
			sparse.SurfaceType = dense.SurfaceType = MolecularSurfaceType.VanDerWaals;
			sparse.PointDensity = 5;
			dense.PointDensity = 20;
			// This surface gets its point density while it still has no type; it must then sample
			// as many points as the sparse one, whose type was set first.
			surface.PointDensity = 5;
			surface.SurfaceType = MolecularSurfaceType.VanDerWaals;
			Assert.True(countPoints(dense) > countPoints(sparse));
			Assert.Equal(countPoints(sparse), countPoints(surface));
		}

		[Fact]
		public void RingCoordinatesKeepTheBondLengthsAndFollowTheMovedSkeleton()
		{
			ChemistryKernel.Initialize();
			double[] lengths = { 1.0, 1.2, 1.4, 1.0, 1.2, 1.4 };
			// The first ring has all six bonds 1.54 long, the second uses one length per bond from
			// the array.
			FractalRingCoordinates2D[] rings = { new FractalRingCoordinates2D(6, 1.54), new FractalRingCoordinates2D(6, lengths) };
			for (int r = 0; r < rings.Length; r++)
			{
				rings[r].CalculateCartesianCoordinates();
				// The vertices are created first; the ring then writes its coordinates into them,
				// which the distances checked below depend on.
				Point3D[] vertices = new Point3D[6];
				for (int i = 0; i < 6; i++)
					vertices[i] = new Point3D(i + 1);
				rings[r].GetCartesianCoordinates(vertices);
				// Bond i joins vertex i to the next one.
				for (int i = 0; i < 6; i++)
					Assert.Equal(r == 0 ? 1.54 : lengths[i], Vector3D.CalcDistance(vertices[i], vertices[(i + 1) % 6]), 6);
			}

			// The ring coordinates are read from the points of the skeleton, as they are now.
			FlexibleRingSkeleton moved = new FlexibleRingSkeleton(6, 1.54, 1.9106332362490186), skeleton = new FlexibleRingSkeleton(6, 1.54, 1.9106332362490186);
			// Only the moved skeleton gets a nonzero first ring coordinate before its points are
			// computed.
			moved.SetRingCoordinate(0, 0.1);
			moved.RingCoordinatesToCartesianCoordinates();
			moved.CartesianCoordinatesToRingCoordinates();
			skeleton.RingCoordinatesToCartesianCoordinates();
			for (int i = 0; i < 6; i++)
				skeleton.Points[i].Set(moved.Points[i]);
			skeleton.CartesianCoordinatesToRingCoordinates();
			// The first ring coordinate must stay away from zero at three decimals, so the
			// equality on the next line compares a real displacement and not two zeros.
			Assert.NotEqual(0.0, moved.FractalRingCoordinates3D.GetInternalRingCoordinate(0), 3);
			Assert.Equal(moved.FractalRingCoordinates3D.GetInternalRingCoordinate(0), skeleton.FractalRingCoordinates3D.GetInternalRingCoordinate(0), 9);
		}

		[Fact]
		public void VanDerWaalsVolumeOfPentaneIsNearBondisValue()
		{
			VanDerWaalsVolumeCalculatorSAC calculator = new VanDerWaalsVolumeCalculatorSAC();
			calculator.MolecularSystem = Read(DataPath("pentane.hin"))[0];
			// Calculate must run before GetResult reads the volume.
			calculator.Calculate();
			// Bondi's group volumes give 96 Å³ for pentane.
			Assert.InRange(calculator.GetResult(), 93.0, 99.0);
		}
	}
}
