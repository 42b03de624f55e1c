/*
 * Reads and writes PDB text as fixed-width 80-column records. Loading first parses every line into
 * typed record objects, then DoLoad groups them. Runs of ATOM records with one chain become
 * peptides, runs of HETATM records with one residue number and chain become molecules, and CONECT
 * records add bonds afterwards through a serial-to-atom map filled while grouping. Saving builds
 * records in the order peptides, hetero molecules, waters, CONECT, END, and writes one line per
 * record. Hydrogen atoms are skipped in both directions.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using Base;
using static Chemistry.PeriodicTable;
using Space3D;

namespace Chemistry
{
	public class PdbFile : ChemicalFile
	{
		#region Nested Types

		private enum RecordType
		{
			Atom = 0,
			HetAtm,
			Conect,
			Ter,
			End
		}

		#region ATOM record

		/// <summary>
		/// Holds one ATOM line as raw field strings that Write can concatenate into fixed columns;
		/// typed properties parse on get and pad on set, so a malformed field only fails when it is
		/// read.
		/// </summary>
		private class AtomRecord : Record
		{
			#region Fields

			private string serial = string.Empty;
			private string name = string.Empty;
			/// <summary>
			/// Fields that are never set through a property keep these defaults, each sized to its
			/// column so that Write still yields 80 characters.
			/// </summary>
			private string altLoc = " ";
			private string resName = string.Empty;
			private string chainId = string.Empty;
			private string resSeq = string.Empty;
			private string resIns = " ";
			private string x = string.Empty;
			private string y = string.Empty;
			private string z = string.Empty;
			private string occupancy = "  1.00";
			private string tempFactor = "  0.00";
			private string segIdent = "    ";
			private string element = string.Empty;
			private string charge = "  ";

			#endregion // Fields

			#region Construction and Destruction

			public AtomRecord()
				: base(RecordType.Atom)
			{
			}

			protected AtomRecord(RecordType recordType)
				: base(recordType)
			{
			}
			#endregion // Construction and Destruction

			#region Properties

			/// <summary>
			/// Read stores the trimmed text, so a blank or non-numeric serial makes int.Parse throw
			/// here.
			/// </summary>
			public int Serial
			{
				get { return int.Parse(serial); }
				// FixedString only pads, e.g. 42 becomes "   42"; a value longer than five digits
				// passes through and lengthens the line.
				set { serial = FixedString(value.ToString(), 5, true); }
			}

			public string Name
			{
				get { return name; }
				set { name = FixedString(value, 4, false); }
			}

			/// <summary>
			/// Stored unpadded, so Write reaches 80 columns only for a three-character residue
			/// name.
			/// </summary>
			public string ResName
			{
				get { return resName; }
				set { resName = value; } // length of field is 4, seems to be 3 on many actual PDB files!
			}

			public int ResSeq
			{
				get { return int.Parse(resSeq); }
				set { resSeq = FixedString(value.ToString(), 4, true); }
			}

			/// <summary>
			/// Also unpadded; the layout assumes a single character.
			/// </summary>
			public string ChainId
			{
				get { return chainId; }
				set { chainId = value; }
			}

			public double X
			{
				get { return double.Parse(x, CultureInfo.InvariantCulture); }
				// F3 with the invariant culture always uses a dot and three decimals, e.g. 1.5
				// becomes "   1.500".
				set { x = FixedString(value.ToString("F3", CultureInfo.InvariantCulture), 8, true); }
			}

			public double Y
			{
				get { return double.Parse(y, CultureInfo.InvariantCulture); }
				set { y = FixedString(value.ToString("F3", CultureInfo.InvariantCulture), 8, true); }
			}

			public double Z
			{
				get { return double.Parse(z, CultureInfo.InvariantCulture); }
				set { z = FixedString(value.ToString("F3", CultureInfo.InvariantCulture), 8, true); }
			}

			public Element Element
			{
				get { return PeriodicTable.GetElement(element); }
				set { element = FixedString(PeriodicTable.GetAtomicSymbol(value), 2, true); }
			}

			#endregion // Properties

			#region Methods

			/// <summary>
			/// Reads every parsed property once so that unparsable fields throw here, inside the
			/// try block of ReadPdbRecords, and not later during grouping.
			/// </summary>
			public override void Check()
			{
				int serial = Serial;
				int resSeq = ResSeq;
				double x = X;
				double y = Y;
				double z = Z;
				Element element = Element;
			}

			/// <summary>
			/// The offsets match the layout Write produces: serial at 6, name at 12, coordinates in
			/// 8-wide fields from 30, element at 76. The caller pads each line to 80 characters
			/// first, so the element substring stays in range.
			/// </summary>
			public override void Read(string line)
			{
				// Trim the fixed strings to work with flexible fields.
				serial = line.Substring(6, 5).Trim();
				name = line.Substring(12, 4).Trim();
				resName = line.Substring(17, 3).Trim();
				chainId = line.Substring(21, 1).Trim();
				resSeq = line.Substring(22, 4).Trim();
				x = line.Substring(30, 8).Trim();
				y = line.Substring(38, 8).Trim();
				z = line.Substring(46, 8).Trim();
				element = line.Substring(76, 2).Trim();

				// A one-letter symbol such as "C" is kept as read.
				if (element.Length == 2)
				{
					// Make sure the element strings have the correct format,
					// e.g. "CL" changes to "Cl".
					char[] chars = new char[2];
					chars[0] = char.ToUpper(element[0]);
					chars[1] = char.ToLower(element[1]);
					element = new string(chars);
				}
			}

			/// <summary>
			/// Widths add up to 80: 6 name, 5 serial, 1, 4 atom name, 1, 3 residue, 1, 1 chain, 4
			/// residue number, 1, 3, 3x8 coordinates, 6, 6, 6, 4, 2 element, 2 charge.
			/// </summary>
			public override string Write()
			{
				string line = RecordName +
						serial + " " + name + altLoc + resName + " " + chainId + resSeq + resIns +
						"   " + x + y + z + occupancy + tempFactor + "      " + segIdent + element + charge;

				// Debug.Fail only acts in debug builds; otherwise the line is written whatever its
				// length.
				if (line.Length != 80)
					Debug.Fail("AtomRecord.Write: Invalid length of record!");

				return line;
			}

			#endregion // Methods
		}

		/// <summary>
		/// Same columns as ATOM; only the record name written by Write differs.
		/// </summary>
		private class HetAtmRecord : AtomRecord
		{
			#region Construction and Destruction

			public HetAtmRecord()
				: base(RecordType.HetAtm)
			{
			}

			#endregion // Construction and Destruction
		}

		#endregion // ATOM record

		private class TerRecord : Record
		{
			#region Construction and Destruction

			public TerRecord()
				: base(RecordType.Ter)
			{
			}

			#endregion // Construction and Destruction

			#region Methods

			/// <summary>
			/// TER carries no fields, so there is nothing to parse.
			/// </summary>
			public override void Read(string line)
			{
			}

			public override string Write()
			{
				return "TER".PadRight(80);
			}

			#endregion // Methods
		}

		private class EndRecord : Record
		{
			#region Construction and Destruction

			public EndRecord()
				: base(RecordType.End)
			{
			}

			#endregion // Construction and Destruction

			#region Methods

			public override void Read(string line)
			{
			}

			public override string Write()
			{
				return "END".PadRight(80);
			}

			#endregion // Methods
		}

		/// <summary>
		/// Slot 0 holds the source atom serial and slots 1 to 4 hold up to four bonded serials,
		/// each five columns wide.
		/// </summary>
		private class ConnectRecord : Record
		{
			#region Fields

			private string[] serial = new string[5] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };

			#endregion // Fields

			#region Construction and Destruction

			public ConnectRecord()
				: base(RecordType.Conect)
			{
			}

			#endregion // Construction and Destruction

			#region Properties

			public int Serial
			{
				get { return int.Parse(serial[0]); }
				set { serial[0] = FixedString(value.ToString(), 5, true); }
			}

			/// <summary>
			/// Counts the non-blank slots among 1 to 4; GetSerialBonded assumes they are filled in
			/// order starting at slot 1.
			/// </summary>
			public int CountSerialsBonded
			{
				get
				{
					int count = 0;
					for (int i = 1; i < 5; i++)
					{
						if (!string.IsNullOrWhiteSpace(serial[i]))
							count++;
					}

					return count;
				}
			}

			/// <summary>
			/// The index is zero-based and maps to slot index + 1.
			/// </summary>
			public int GetSerialBonded(int index)
			{
				return int.Parse(serial[index + 1]);
			}

			public void SetSerialBonded(int index, int value)
			{
				// At most four bonded partners fit in one record.
				Debug.Assert(index >= 0 && index < 4, "ConnectRecord.SetSerialBonded: Index out of range");
				serial[index + 1] = FixedString(value.ToString(), 5, true);
			}

			#endregion // Properties

			#region Methods

			public override void Check()
			{
				int source = Serial;
				for (int i = 0; i < CountSerialsBonded; i++)
				{
					int dest = GetSerialBonded(i);
				}
			}

			/// <summary>
			/// Fields start at columns 6, 11, 16, 21 and 26.
			/// </summary>
			public override void Read(string line)
			{
				// Trim the fixed strings to work with flexible fields.
				serial[0] = line.Substring(6, 5).Trim();
				serial[1] = line.Substring(11, 5).Trim();
				serial[2] = line.Substring(16, 5).Trim();
				serial[3] = line.Substring(21, 5).Trim();
				serial[4] = line.Substring(26, 5).Trim();
			}

			public override string Write()
			{
				// Unset slots are empty strings, e.g. a source with two partners gives 6 + 15
				// characters before padding.
				string line = RecordName + serial[0] + serial[1] + serial[2] + serial[3] + serial[4];
				if (line.Length < 80)
					line = line.PadRight(80);

				return line;
			}

			#endregion // Methods
		}

		/// <summary>
		/// Common base: the record name is resolved once in the constructor from the type passed by
		/// the subclass.
		/// </summary>
		private abstract class Record
		{
			#region Fields

			private RecordType recordType = RecordType.End;
			private string recordName = string.Empty;

			#endregion // Fields

			#region Construction and Destruction

			protected Record(RecordType recordType)
			{
				this.recordType = recordType;
				this.recordName = GetRecordName(recordType);
			}
			#endregion // Construction and Destruction

			#region Properties

			public RecordType RecordType
			{
				get { return this.recordType; }
			}

			public string RecordName
			{
				// Pads to the six-column record-name field, e.g. "ATOM" becomes "ATOM  ".
				get { return this.recordName.PadRight(6); }
			}

			#endregion // Properties

			#region Methods

			public static string GetRecordName(RecordType recordType)
			{
				switch (recordType)
				{
					case RecordType.Atom: return "ATOM";
					case RecordType.HetAtm: return "HETATM";
					case RecordType.Conect: return "CONECT";
					case RecordType.Ter: return "TER";
					case RecordType.End: return "END";
				}
				// Reached only for a value outside the five named cases.
				throw new InvalidOperationException("Record.GetRecordName: No record name available for record type: " + recordType);
			}

			public virtual void Check()
			{
			}

			public abstract void Read(string line);

			public abstract string Write();

			#endregion // Methods
		}

		#endregion // Nested Types

		#region Constants

		/// <summary>
		/// Residue name used both to recognize water when loading and to label water when saving.
		/// </summary>
		private const string WaterName = "HOH";

		#endregion // Constants

		#region Construction and Destruction

		public PdbFile(string path)
			: base(path)
		{
		}

		#endregion // Construction and Destruction

		#region Overriden ChemicalFile implementation

		public static string FileFilter
		{
			get { return "PDB PDB-file (*.pdb)|*.pdb"; }
		}

		#endregion // Overriden ChemicalFile implementation

		#region Methods

		#region Overriden ChemicalFile implementation

		public override ChemicalFileFormat ChemicalFileFormat { get { return ChemicalFileFormat.Pdb; } }

		/// <summary>
		/// Completes the coordinate set of the given amino acid by constructing (aligning) an instance of that amino acid to
		/// the origin and superimposing its backbone on the given coordinates and the co-planarity constraint, and transfers
		/// the coordinates of the constructed amino acid to the given amino acid.
		/// </summary>
		private void CompleteCoordinateSet(AminoAcid aminoAcid)
		{
			// Builds a template residue of the same type and places its N, alpha C and carbonyl C
			// in a standard frame at the origin.
			Peptide peptide = AminoAcid.CreateAminoAcid(aminoAcid.AminoAcidCode);
			MolecularAligner.AlignToOrigin(peptide, peptide[0].AminoN, peptide[0].AlphaC, peptide[0].CarboxyC);

			// Align the peptide with the given space
			CartesianSystem3D cs = new CartesianSystem3D();
			// The frame comes from the three measured backbone atoms; TransformTo and Translate
			// then move the template onto the measured alpha C.
			cs.SetupFromXYPlane(aminoAcid.AminoN, aminoAcid.AlphaC, aminoAcid.CarboxyC);
			peptide.TransformTo(cs);
			peptide.Translate(aminoAcid.AlphaC);

			// The copy overwrites atoms by index, which relies on the template and the residue
			// listing atoms in the same order. The measured backbone positions are saved first and
			// restored afterwards, so only the other atoms take template coordinates.
			Vector3D[] backup = {new Vector3D(aminoAcid.AminoN), new Vector3D(aminoAcid.AlphaC), new Vector3D(aminoAcid.CarboxyC)};
			for (int i = 0; i < peptide.CountAtoms; i++)
				aminoAcid[i].Set(peptide.GetAtom(i));
			if (true)
			{
				aminoAcid.AminoN.Set(backup[0]);
				aminoAcid.AlphaC.Set(backup[1]);
				aminoAcid.CarboxyC.Set(backup[2]);
			}
		}

		/// <summary>
		/// Reads the rest of InStream, padding each line to 80 characters so the fixed-column
		/// substrings stay in range. Lines that start with none of the five record names are
		/// dropped. Any exception raised while parsing is rethrown as a FileFormatException that
		/// carries the offending line.
		/// </summary>
		private IList<Record> ReadPdbRecords()
		{
			List<Record> pdbRecords = new List<Record>();
			string line = string.Empty;
			try
			{
				while (!InStream.EndOfStream)
				{
					line = InStream.ReadLine();
					if (line.Length < 80)
						line = line.PadRight(80);

					// No record name is a prefix of another, so each line yields at most one
					// record even though these checks are not chained with else.
					if (line.StartsWith(Record.GetRecordName(RecordType.Atom)))
					{
						AtomRecord record = new AtomRecord();
						record.Read(line);
						record.Check();
						pdbRecords.Add(record);
					}

					if (line.StartsWith(Record.GetRecordName(RecordType.HetAtm)))
					{
						HetAtmRecord record = new HetAtmRecord();
						record.Read(line);
						record.Check();
						pdbRecords.Add(record);
					}

					if (line.StartsWith(Record.GetRecordName(RecordType.Conect)))
					{
						ConnectRecord record = new ConnectRecord();
						record.Read(line);
						record.Check();
						pdbRecords.Add(record);
					}

					if (line.StartsWith(Record.GetRecordName(RecordType.Ter)))
					{
						TerRecord record = new TerRecord();
						record.Read(line);
						record.Check();
						pdbRecords.Add(record);
					}

					if (line.StartsWith(Record.GetRecordName(RecordType.End)))
					{
						EndRecord record = new EndRecord();
						record.Read(line);
						record.Check();
						pdbRecords.Add(record);
					}
				}
			}
			catch (Exception e)
			{
				throw new FileFormatException("Invalid PDB-record: " + line, e);
			}
			return pdbRecords;
		}

		/// <summary>
		/// Consumes consecutive ATOM records of one chain, starting at recordIndex, and leaves
		/// recordIndex on the first record it did not consume (a TER, a HETATM or an ATOM of
		/// another chain) for DoLoad. Each new residue number appends a template amino acid, whose
		/// atoms are then found by name and given the file's coordinates.
		/// </summary>
		private Peptide DoLoadPeptideChain(IList<Record> records, ref int recordIndex, ref bool hydrogensProvided, IDictionary<int, object[]> atomMap)
		{
			Peptide peptide = new Peptide();
			peptide.MoleculeType = MoleculeType.Peptide;

			#region local variables

			int currentResidueNumber = 0;
			string currentChainId = string.Empty;
			// Make sure a subsequent PDB-record with residue number 0 is recognized.
			// While residue 0 is unlikely, it could be used for artificial peptides.
			int expectedResidueNumber = -1;
			string currentResidueName = string.Empty;
			AminoAcid aminoAcid = null;
			int atomCount = 0;

			#endregion
			while (records[recordIndex].RecordType == RecordType.Atom)
			{
				AtomRecord record = records[recordIndex] as AtomRecord;
				// The first record fixes the chain and the name, e.g. chain A gives "Chain A".
				if (currentResidueNumber == 0)
				{
					currentResidueNumber = record.ResSeq;
					currentChainId = record.ChainId;
					peptide.Name = "Chain " + record.ChainId;
				}

				// A chain change ends this peptide, and DoLoad starts the next one at the same
				// record.
				bool continuesChain = (string.Compare(record.ChainId, currentChainId) == 0);
				if (continuesChain)
				{
					#region Read record, iterate chainId, Add amino acid

					// Any change of residue number starts a new amino acid, including a step
					// backwards.
					if (record.ResSeq != expectedResidueNumber)
					{
						string message;
						// do some final checks on the previous amino acid, possibly add coordinates for the missing atoms
						if (peptide.CountAminoAcids > 0)
						{
							AminoAcid aa = peptide[peptide.CountAminoAcids - 1];
							// atomCount holds the heavy atoms matched for the previous residue. If
							// the template has more, e.g. 8 expected but 5 found, the coordinates
							// are rebuilt from the template.
							int atomCount2 = aa.GetCountAtomsExclusive(Element.H);
							if (atomCount2 > atomCount)
							{
								message = "PdbFile.DoLoadPeptideChain: Missing coordinates for amino acid " + currentResidueName +
									expectedResidueNumber + " of " + peptide.Name + ": Trying to recompute full coordinate set";
								MessageHandler.Warning(message);
								Debug.WriteLine(message);
								CompleteCoordinateSet(aa);
							}
						}

						// A step other than +1 warns, e.g. 10 followed by 13; the first residue
						// cannot warn because expectedResidueNumber is still -1.
						if (expectedResidueNumber > 0 && record.ResSeq != expectedResidueNumber + 1)
						{
							message = "PdbFile.DoLoadPeptideChain: Amino acid sequence of " + peptide.Name + " has a gap between " +
								currentResidueName + expectedResidueNumber + " and " + record.ResName + record.ResSeq;
							MessageHandler.Warning(message);
							Debug.WriteLine(message);
						}

						if (string.Compare(record.ResName, "UNK") == 0)
						{
							record.ResName = "GLY"; // use GLY as surrogate
							message = "PdbFile.DoLoadPeptideChain: Unknown amino acid type UNK: Using GLY as a surrogate";
							MessageHandler.Warning(message);
							Debug.WriteLine(message);
						}
						AminoAcidCode aminoAcidCode = AminoAcid.GetAminoAcidCode(record.ResName);
						aminoAcid = peptide.AppendAminoAcid(aminoAcidCode);
						aminoAcid.Id = record.ResSeq;
						aminoAcid.Chain = record.ChainId;
						atomCount = 0;
						expectedResidueNumber = record.ResSeq;
						currentResidueName = record.ResName;
					}
					#endregion

					if (record.Element != Element.H)
					{
						// File atom names are matched against the template; names the template
						// lacks are reported and dropped.
						Atom atom = aminoAcid.FindAtom(record.Name);
						if (atom != null)
						{
							atom.Name = record.Name;
							atom.X = record.X;
							atom.Y = record.Y;
							atom.Z = record.Z;
							if (atom.Element == Element.H) hydrogensProvided = true;
							// The serial key lets CONECT records reach this atom later;
							// Dictionary.Add throws if a serial repeats.
							atomMap.Add(record.Serial, new object[] {atom, peptide});
							atomCount++;
						}
						else
						{
							string message = "PdbFile.DoLoadPeptideChain: Amino acid atom not found: " + record.ResName + "/" + record.Name;
							MessageHandler.Warning(message);
							Debug.WriteLine(message);
						}
					}
					else
					{
						string message = "PdbFile.DoLoadPeptideChain: Ignoring hydrogen atom: " + record.ResName + "/" + record.Name;
						MessageHandler.Warning(message);
						Debug.WriteLine(message);
					}
					// The index advances for every record of the chain, including skipped
					// hydrogens and unmatched atoms.
					recordIndex++;
				}
				else
					break;
			}

			// We might or migh not receive a TER-Record
			if (records[recordIndex].RecordType != RecordType.Ter)
			{
				string message = "PdbFile.DoLoadPeptideChain: Missing TER record for peptide : " + peptide.Name;
				MessageHandler.Warning(message);
				Debug.WriteLine(message);
			}

			// A following TER record is not consumed here; the else branch in DoLoad steps past
			// it.
			return peptide;
		}

		/// <summary>
		/// Groups consecutive HETATM records that share the first record's residue number and chain
		/// into one new molecule; a change in either stops the loop with recordIndex on that
		/// record. Atom Ids are assigned 1, 2, 3 in the order atoms are added, and the CONECT pass
		/// bonds atoms by these Ids.
		/// </summary>
		private Molecule DoLoadMolecule(IList<Record> records, ref int recordIndex, ref bool hydrogensProvided, IDictionary<int, object[]> atomMap)
		{
			Molecule molecule = new Molecule();
			molecule.MoleculeType = MoleculeType.Molecule;

			#region local variables

			// Require that the very first HetAtm Record is recognized
			int currentResidueNumber = -1;
			string currentChainId = string.Empty;

			#endregion
			while (records[recordIndex].RecordType == RecordType.HetAtm)
			{
				HetAtmRecord record = records[recordIndex] as HetAtmRecord;
				if (currentResidueNumber == -1)
				{
					currentResidueNumber = record.ResSeq;
					currentChainId = record.ChainId;
					molecule.Name = record.ResName;
					// DoSaveMolecule reads this property back to restore the chain id.
					molecule.Properties.Add("Chain", currentChainId);
				}
				bool residueCanContinue = (record.ResSeq == currentResidueNumber) && (string.Compare(record.ChainId, currentChainId) == 0);
				if (residueCanContinue)
				{
					if (record.Element != Element.H)
					{
						Atom atom = new Atom();
						atom.Id = molecule.CountAtoms + 1;
						atom.Name = record.Name;
						atom.X = record.X;
						atom.Y = record.Y;
						atom.Z = record.Z;
						atom.Element = record.Element;
						if (atom.Element == Element.H) hydrogensProvided = true;
						atomMap.Add(record.Serial, new object[] {atom, molecule});
						molecule.Add(atom);
					}
					else
					{
						string message = "PdbFile.DoLoadPeptideChain: ignoring hydrogen atom: " + record.ResName + "/" + record.Name;
						MessageHandler.Warning(message);
						Debug.WriteLine(message);
					}
					recordIndex++;
				}
				else
					break;
			}
			return molecule;
		}

		protected override void DoLoad(MolecularSystem molecularSystem)
		{
			// The following in fact an assertion which is not supposed to happen, because the function is
			// called in protected mode and therfore the argument molecularSystem should be not null.
			if (molecularSystem == null)
				throw new Exception("molecularSystem");

			// Parsing everything first lets CONECT records anywhere in the file be resolved after
			// all atoms exist.
			IList<Record> pdbRecords = ReadPdbRecords();

			// Maps each atom serial to a pair of the atom and its owning molecule.
			Dictionary<int, object[]> atomMap = new Dictionary<int, object[]>();
			List<Molecule> molecules = new List<Molecule>();

			int recIndex = 0; // index to the current PdbRecord
			while (recIndex < pdbRecords.Count)
			{
				// Both loaders advance recIndex themselves; TER, END and CONECT records are
				// stepped over by the last branch.
				if (pdbRecords[recIndex].RecordType == RecordType.Atom)
				{
					bool hydrogensProvided = false;
					Peptide peptide = DoLoadPeptideChain(pdbRecords, ref recIndex, ref hydrogensProvided, atomMap);
					// Hydrogens are never loaded, so every peptide is marked for hydrogen
					// coordinate generation.
					peptide.Mark(Molecule.MoleculeNeedsHydrogenCoordinates);
					molecules.Add(peptide);
				}
				else if (pdbRecords[recIndex].RecordType == RecordType.HetAtm)
				{
					bool hydrogensProvided = false;
					Molecule molecule = DoLoadMolecule(pdbRecords, ref recIndex, ref hydrogensProvided, atomMap);
					// Non-water molecules are marked for bond typing, because CONECT bonds are
					// created as single bonds; water is marked for hydrogen addition.
					bool water = string.Compare(molecule.Name, WaterName) == 0;
					if(!water)
					{
						molecule.Mark(Molecule.MoleculeNeedsBondTypes);
					}
					
					if(water)
					{
						molecule.Mark(Molecule.MoleculeNeedsHydrogens);
					}
					
					molecules.Add(molecule);
				}
				else
					recIndex++;
			}

			// At this stage, all molecules have been read. Now process the connect records.
			int records = 0;
			while (records < pdbRecords.Count)
			{
				Record record = pdbRecords[records];
				if (record.RecordType == RecordType.Conect)
				{
					ConnectRecord connect = record as ConnectRecord;
					int source = connect.Serial;
					// A serial that is not in the map, such as a skipped hydrogen, is skipped.
					if (!atomMap.ContainsKey(source)) { records++; continue; }
					Atom sourceAtom = atomMap[source][0] as Atom;
					Molecule sourceMolecule = atomMap[source][1] as Molecule;
					for (int i = 0; i < connect.CountSerialsBonded; i++)
					{
						int dest = connect.GetSerialBonded(i);
						if (!atomMap.ContainsKey(dest)) continue;
						Atom destAtom = atomMap[dest][0] as Atom;
						Molecule destMolecule = atomMap[dest][1] as Molecule;
						// Bonds are made only inside one molecule. Connects prevents a duplicate
						// when the same bond is listed from both ends, e.g. in CONECT 1 2 and
						// CONECT 2 1.
						if (sourceMolecule == destMolecule)
						{
							if (!sourceMolecule.Connects(sourceAtom.Id, destAtom.Id))
								sourceMolecule.Connect(sourceAtom.Id, destAtom.Id, BondType.Single);
						}
						else
						{
							string message = "PdbFile.DoLoad: Invalid CONECT record: Record defines a bond between atom "
								+ sourceAtom.Name + "(" + source + ") of molecule " + sourceMolecule.Name
								+ " and atom " + destAtom.Name + "(" + dest + ") of molecule " + destMolecule.Name;
							MessageHandler.Warning(message);
							Debug.WriteLine(message);
						}
					}
				}
				records++;
			}

			// Merge molecules with peptide to molecular system
			for (int i = 0; i < molecules.Count; i++)
			{
				Molecule molecule = molecules[i];
				// Peptides are always kept.
				if (molecule.MoleculeType == MoleculeType.Peptide) molecularSystem.Add(molecule);
				else
				{
					// Check if water may be added, or if molecule is even connected, otherwise dont' add molecule
					bool toBeAdded = false;
					if (string.Compare(molecule.Name, WaterName) == 0)
					{
						toBeAdded = true;
						molecule.MoleculeType = MoleculeType.Solvent;
					}
					else toBeAdded = molecule.IsConnectedGraph;

					if (toBeAdded) molecularSystem.Add(molecule);
					else
					{
						string message = "Molecule " + molecule.Name + " was filtered out because of missing connectivity information";
						MessageHandler.Warning(message, "PdbFile", true);
					}
				}
			}
		}

		/// <summary>
		/// Writes one ATOM record per heavy atom, numbered from the shared atomSerial counter, and
		/// ends each non-empty peptide with a TER; an empty peptide writes nothing.
		/// </summary>
		private void DoSavePeptideChain(Peptide peptide, IList<Record> records, ref int atomSerial)
		{
			if (peptide.CountAtoms > 0)
			{
				for (int i = 0; i < peptide.CountAtoms; i++)
				{
					Atom atom = peptide.GetAtom(i);
					if (atom.Element != Element.H)
					{
						// The residue found through ResidueIndex supplies the residue name, chain
						// and number for the record.
						AminoAcid aminoAcid = peptide[atom.ResidueIndex];
						atomSerial++;
						AtomRecord record = new AtomRecord();
						record.Serial = atomSerial;
						record.Name = atom.Name;
						record.ResName = AminoAcid.GetThreeLetterCode(aminoAcid.AminoAcidCode);
						record.ChainId = aminoAcid.Chain;
						record.ResSeq = aminoAcid.Id;
						record.X = atom.X;
						record.Y = atom.Y;
						record.Z = atom.Z;
						record.Element = atom.Element;
						records.Add(record);
					}
				}
				records.Add(new TerRecord());
			}
		}

		private void DoSaveMolecule(Molecule molecule, IList<Record> records, int resSeq, ref int atomSerial, Dictionary<Atom, int> atomToSerial)
		{
			if (molecule.CountAtoms > 0)
			{
				// Get rid of surplus characters, cause PDB file has only room for 3 character residue names
				string resName = string.Empty;
				// Fits the name to three upper-case characters, e.g. "benzene" gives "BEN", "ab"
				// gives "AB ", and an empty name gives "UNK".
				if(molecule.IsWater)
					resName = WaterName;
				else
				{
					if(molecule.Name.Length > 0)
					{
						if (molecule.Name.Length > 3) resName = molecule.Name.Substring(0, 3).ToUpper();
						else
						{
							if(molecule.Name.Length < 3) resName = molecule.Name.PadRight(3).ToUpper();
							else resName = molecule.Name.ToUpper();
						}
					}
					else resName = "UNK";
				}

				for (int i = 0; i < molecule.CountAtoms; i++)
				{
					Atom atom = molecule.GetAtom(i);
					if (atom.Element != Element.H)
					{
						atomSerial++;
						// Only molecules saved with a map get CONECT records; DoSave passes null
						// for waters.
						if (atomToSerial != null) atomToSerial.Add(atom, atomSerial);
						HetAtmRecord record = new HetAtmRecord();
						record.Serial = atomSerial;
						record.Name = atom.Name;
						record.ResName = resName;

						string chainPropertyKey = "Chain";
						string chainId;
						if (molecule.Properties.TryGetValue(chainPropertyKey, out chainId))
							record.ChainId = chainId;
						else
							record.ChainId = "X";

						record.ResSeq = resSeq;
						record.X = atom.X;
						record.Y = atom.Y;
						record.Z = atom.Z;
						record.Element = atom.Element;
						records.Add(record);
					}
				}
			}
		}

		protected override void DoSave(MolecularSystem molecularSystem)
		{
			if (molecularSystem == null) throw new ArgumentNullException("molecularSystem");

			List<Peptide> peptides = new List<Peptide>(molecularSystem.CountMolecules);
			List<Molecule> hetAtms = new List<Molecule>(molecularSystem.CountMolecules);
			List<Molecule> hetWaters = new List<Molecule>(molecularSystem.CountMolecules);
			for (int i = 0; i < molecularSystem.CountMolecules; i++)
			{
				Molecule molecule = molecularSystem[i];
				if (molecule is Peptide) peptides.Add(molecule as Peptide);
				else
				{
					// Both the Solvent type and IsWater send a molecule to the water group.
					if (molecule.MoleculeType == MoleculeType.Solvent || molecule.IsWater) hetWaters.Add(molecule);
					else hetAtms.Add(molecule);
				}
			}

			IList<Record> records = new List<Record>();
			int atomSerial = 0;

			if (peptides.Count > 0)
			{
				for (int i = 0; i < peptides.Count; i++)
					DoSavePeptideChain(peptides[i], records, ref atomSerial);
			}

			Dictionary<Atom, int> atomToSerial = new Dictionary<Atom, int>();
			// A single residue counter runs across hetero molecules and waters, e.g. two ligands
			// get 1 and 2 and the first water gets 3.
			int resSeq = 1;
			if (hetAtms.Count > 0)
			{
				for (int i = 0; i < hetAtms.Count; i++)
					DoSaveMolecule(hetAtms[i], records, resSeq++, ref atomSerial, atomToSerial);
			}

			if (hetWaters.Count > 0)
			{
				for (int i = 0; i < hetWaters.Count; i++)
					DoSaveMolecule(hetWaters[i], records, resSeq++, ref atomSerial, null);
			}

			// Writes one CONECT per saved non-water heavy atom, listing its heavy neighbours;
			// SetSerialBonded accepts at most four.
			foreach (KeyValuePair<Atom, int> pair in atomToSerial)
			{
				Atom atom = pair.Key;
				int serial = pair.Value;
				ConnectRecord connectRecord = new ConnectRecord();
				connectRecord.Serial = serial;
				Atom[] heavyAtoms = atom.GetConnectedAtomsExcept(Element.H);
				for (int i = 0; i < heavyAtoms.Length; i++)
				{
					int dest = atomToSerial[heavyAtoms[i]];
					connectRecord.SetSerialBonded(i, dest);
				}
				records.Add(connectRecord);
			}

			records.Add(new EndRecord());

			// Lines follow list order: ATOM and TER, then HETATM, then CONECT, then END.
			for (int i = 0; i < records.Count; i++)
			{
				OutStream.WriteLine(records[i].Write());
			}
		}

		/// <summary>
		/// A PDB file is only read or written as a whole; appending and stepping through molecules
		/// are not supported.
		/// </summary>
		protected override void DoAppend(Molecule molecule)
		{
			throw new NotSupportedException("PdbFile.DoAppend");
		}

		protected override bool DoNext(Molecule molecule)
		{
			throw new NotSupportedException("PdbFile.DoNext");
		}

		#endregion // Overriden ChemicalFile implementation

		/// <summary>
		/// Pads but never truncates, e.g. "CA" with length 4, left-justified, becomes "CA  ".
		/// </summary>
		private static string FixedString(string s, int length, bool rightJustified)
		{
			if (s.Length == length) return s;
			else return rightJustified ? s.PadLeft(length) : s.PadRight(length);
		}

		#endregion // Methods
	}
}
