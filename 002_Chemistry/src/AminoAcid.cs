using System;
using System.Collections.Generic;
using System.ComponentModel; // [Description]
using Base;
namespace Chemistry
{
	/// <summary>
	/// The amino acid object maintains the connectivity
	/// and atom attachements of an amino acid and offers an object
	/// oriented view to it. To create new amino acids you should
	/// not create the amino acid object itself, but create a
	/// template using the CreateAminoAcid method and append it to
	/// a peptide using the AddAminoAcid method of the peptide.
	/// The amino acid object is considered being a part of its
	/// peptide.
	/// </summary> 
	/// <remarks>
	/// Since the amino acid object is automatically maintained it cannot be 
	/// deleted using the DeleteAminoAcid method. 
	/// </remarks>
	public class AminoAcid
	{
		#region Constructor

		/// <summary>
		/// An amino acid object should never be created manually.
		/// Use CreateAminoAcid to create a template and place the
		/// template with AddAminoAcid. You may use it's XXXX-id
		/// as a unique identifier for a residue. In this case,
		/// The three letter code XXXX of the amino acid is mandatory, 
		/// any special identifier following the residue number is optional.
		/// </summary>
		/// <param name="aminoAcidCode">Three letter code of the amino acid.</param>
		public AminoAcid(AminoAcidCode aminoAcidCode)
		{
			this.aminoAcidCode = aminoAcidCode;
		}

		#endregion
 
		#region Properties

		[Category("General"), Description("The 3 letter code of the amino acid.")]
		public AminoAcidCode AminoAcidCode
		{
			get {return aminoAcidCode;}
		}

		/// <summary>
		/// Get an atom of the amino acid by its array index
		/// </summary>
		[Browsable(false)]
		public Atom this[int index]
		{
			get {return atoms[index];}
		}

		/// <summary>
		/// Get an atom of the amino acid by its name identifier. For standard amino
		/// acids this would be the PDB atom identifier consisting of 1-3 characters.
		/// Returns null if no such atom exists
		/// </summary>
		/// <param name="name">Unique identifier within the amino acid</param>
		/// <returns>Atom object or null</returns>
		public Atom FindAtom(string name)
		{
			Atom ret = null;
			for(int i=0; i<atoms.Count; i++)
			{
				if(String.Compare(atoms[i].Name, name)==0)
				{
					ret = atoms[i];
					break;
				}
			}
			return ret;
		}

		[Browsable(false)]
		public string Chain
		{
			get {return chain;}
			set
			{
				if(value==null) throw new ArgumentNullException("Chain");
				chain = value;
			}
		}

		[Category("Sequence"), Description("The sequence number of the amino acid.")]
		public int Id
		{
			get {return id;}
			set
			{
				if(value<1) throw new ArgumentOutOfRangeException("Id", "An identification number must satisfy condition: id > 0");
				id = value;
			}
			
		}

		[Category("Sequence"), Description("The PDB code of the amino acid.")]
		public string PdbCode
		{
			get {return GetThreeLetterCode(aminoAcidCode)+"-"+id.ToString();}
		}

		[Category("General"), Description("The number of atoms building up the amino acid.")]
		public int CountAtoms
		{
			get {return atoms.Count;}
		}

		[Browsable(false)]
		public Atom AlphaC
		{
			get {return backboneAtoms[alphaC];}
		}

		[Browsable(false)]
		public Atom CarboxyC
		{
			get {return backboneAtoms[carboxyC];}
		}

		[Browsable(false)]
		public Atom AminoN
		{
			get {return backboneAtoms[aminoN];}
		}

		#endregion

		#region Operations on atoms

		internal void Add(Atom atom)
		{
			if(atom==null) throw new ArgumentNullException("atom");
			if(atoms.Contains(atom))
				throw new DuplicateObjectException("Atom "+atom.ToString()+" is already a part of amino acid "+this.ToString(), "atom");
			atoms.Add(atom);
		}

		public bool Contains(Atom atom)
		{
			return atoms.Contains(atom);
		}

		/// <summary>
		/// Get the number of atoms of this amino acid that are NOT
		/// of a specific element.
		/// </summary>
		/// <returns>Number of atoms</returns>
		public int GetCountAtomsExclusive(PeriodicTable.Element element)
		{
			int count = 0;
			for(int i=0; i<atoms.Count; i++)
				if(atoms[i].Element != element) count++;

			return count;
		}

		internal void IdentifyBackboneAtoms()
		{
			// Reset
			backboneAtoms[aminoN]   = null;
			backboneAtoms[alphaC]   = null;
			backboneAtoms[carboxyC] = null;

			for(int i=0; i<atoms.Count; i++)
			{
				Atom atom = atoms[i];
			
				if(atom.Element == PeriodicTable.Element.C)
				{
					// Check alpha carbon
					Atom cAlpha   = atom;
					Atom nAmino   = null;
					Atom cCarboxyl  = null;

					for(int b=0; b<atom.CountBonds; b++)
					{
						Bond bond = atom.GetBond(b);
						if(bond.BondType == BondType.Single)
						{
							Atom attachedAtom = bond.GetAtomConnectedTo(atom);
							switch(attachedAtom.Element)
							{
								case (PeriodicTable.Element.C):
									if(
										attachedAtom.GetCountBonds(BondType.Double, PeriodicTable.Element.O) == 1 ||
										attachedAtom.GetCountBonds(BondType.Aromatic, PeriodicTable.Element.O) == 2
									)
										cCarboxyl = attachedAtom;
									break;
			                    
								case (PeriodicTable.Element.N):
									nAmino = attachedAtom;
									break;
							}
						}
					}
				
					if(cAlpha != null && nAmino != null && cCarboxyl != null)
					{
						backboneAtoms[aminoN]   = nAmino;
						backboneAtoms[alphaC]   = cAlpha;
						backboneAtoms[carboxyC] = cCarboxyl;
						break;
					}
				}
			}
			if(backboneAtoms[aminoN]==null)     throw new OperationFailedException("Cannot identify backbone atom amino-N of amino acid: "     +PdbCode, "AminoAcid.IdentifyBackboneAtoms");
			if(backboneAtoms[alphaC]==null)   throw new OperationFailedException("Cannot identify backbone atom alpha-C of amino acid: "   +PdbCode, "AminoAcid.IdentifyBackboneAtoms");
			if(backboneAtoms[carboxyC]==null) throw new OperationFailedException("Cannot identify backbone atom carboxy-C of amino acid: "+PdbCode, "AminoAcid.IdentifyBackboneAtoms");
		}

		internal void Remove(Atom atom)
		{
			if(atom==null)                                   throw new ArgumentNullException("atom");
			if(atom==AlphaC || atom==CarboxyC || atom==AminoN) throw new InvalidOperationException("AminoAcid.Remove: Backbone atoms cannot be removed");
			atoms.Remove(atom);
		}

		#endregion 

		#region Operations on bonds

		[Browsable(false)]
		public int CountBonds
		{
			get {return bonds.Count;}
		}

		public bool Contains(Bond bond)
		{
			return bonds.Contains(bond);
		}

		public Bond GetBond(int index)
		{
			return bonds[index];
		}

		internal void IdentifyBonds()
		{
			bonds.Clear();

			// Loop over atoms
			for(int i=0; i<atoms.Count; i++)
			{
				Atom atom = atoms[i];

				// For each atom, loop over its bonds
				for(int b=0; b<atom.CountBonds; b++)
				{
					Bond bond = atom.GetBond(b);
					if(bond.AtomA == atom && atoms.Contains(bond.AtomB))
					{
						bonds.Add(bond);
					}
				}
			}
		}

		#endregion

		#region Public static methods and properties

		public static string GetName(AminoAcidCode code)
		{
			return aminoAcidData[(int)code].name;
		}
		
		public static string GetThreeLetterCode(AminoAcidCode aminoAcidCode)
		{
			return aminoAcidData[(int)aminoAcidCode].threeLetterCode;
		}
			
		public static AminoAcidCode GetAminoAcidCode(string threeLetterCode)
		{
			AminoAcidCode code = AminoAcidCode.Unknown;
			for(int i=0; i<aminoAcidData.Length; i++)
				if(String.Compare(threeLetterCode, aminoAcidData[i].threeLetterCode, true)==0)
				{
					code = (AminoAcidCode)i;
					break;
				}

			return code;
		}

		public static char GetOneLetterCode(AminoAcidCode aminoAcidCode)
		{
			return aminoAcidData[(int)aminoAcidCode].oneLetterCode;
		}
		
		/// <summary>
		/// Get the number of available amino acid templates
		/// </summary>
		public static int CountAminoAcidTemplates
		{
			get {return aminoAcidTemplates.Count;}
		}

		/// <summary>
		/// Get an amino acid template containing the amino acid with a specified three-letter code.
		/// Amino acid templates can be loaded using the LoadAminoAcidTemplates method.
		/// </summary>
		/// <param name="aminoAcidCode">Identifies the amino acid</param>
		/// <returns>A peptide containing a single amino acid residue</returns> 
		public static Peptide CreateAminoAcid(AminoAcidCode aminoAcidCode)
		{
			Peptide aa = null;
			if(aminoAcidCode != AminoAcidCode.Any && aminoAcidCode != AminoAcidCode.Unknown)
				aa = aminoAcidTemplates[(int)aminoAcidCode].Clone() as Peptide;
			return aa;
		}
			
		/// <summary>
		/// Get an amino acid template by its index in the internal amino acid template list.
		/// </summary>
		/// <param name="index">Index of the amino acid</param>
		/// <returns>A peptide containing a single amino acid residue</returns> 
		public static Peptide GetAminoAcidTemplate(int index)
		{
			return aminoAcidTemplates[index];
		}
		#endregion 

		#region Load and save amino acid templates

		/// <summary>
		/// Load a set of amino acid templates and keep them in memory.
		/// Amino acid templates are used as a construction kit for new
		/// peptides: For example, if a serine must be placed into a 
		/// peptide, use AminoAcid.CreateAminoAcid(AminoAcidCode.Ser) to
		/// create the serine template and use Peptide.AppendAminoAcid 
		/// to append it to the peptide. 
		/// </summary>
		/// <param name="dataFolder">Folder containing the amino acid templates in *.hin format</param>
		public static void LoadAminoAcidTemplates(string dataFolder)
		{
			if(dataFolder==null) throw new ArgumentNullException("dataFolder");
			if(!System.IO.Directory.Exists(dataFolder)) throw new System.IO.DirectoryNotFoundException("Data directory not found: "+dataFolder);

			MolecularSystem system = new MolecularSystem();
			for(int i=0; i<aminoAcidData.Length; i++)
			{
				AminoAcidCode aminoAcidCode = GetAminoAcidCode(aminoAcidData[i].threeLetterCode);
				if(aminoAcidCode != AminoAcidCode.Any && aminoAcidCode != AminoAcidCode.Unknown)
				{
					string aminoAcidFilename = aminoAcidData[i].threeLetterCode+".hin";
					string path = System.IO.Path.Combine(dataFolder, aminoAcidFilename);
					if(!System.IO.File.Exists(path))
						throw new System.IO.FileNotFoundException("Amino acid template file does not exist", path);

					using(HinFile templateFile = new HinFile(path))
					{
						system.Clear();
						templateFile.Open(ChemicalObjectStore.OpenMode.Read);
						templateFile.Load(system);
					
						#if(DEBUG)
						if(system.CountMolecules!=1)
							System.Diagnostics.Debug.Assert(false, "LoadAminoAcidTemplates: Unexpected number of molecules: "+system.CountMolecules);
						
						if(!(system[0] is Peptide))
							System.Diagnostics.Debug.Assert(false, "LoadAminoAcidTemplates: Amino acid loaded is not of expected type Peptide");
						#endif
											
						// Access the amino acid template and modify some of its attributes
						Peptide aminoAcid = system[0] as Peptide;
						aminoAcid.Name    = aminoAcidData[i].threeLetterCode;
												
						// Store in collection of amino acid templates
						aminoAcidTemplates.Add(aminoAcid);
					}
				}
			}
		}
		#endregion
		
		#region amino acid data struct
		struct AminoAcidData
		{
			public string name;
			public string threeLetterCode;
			public char   oneLetterCode;

			public AminoAcidData(string name, string threeLetterCode, char oneLetterCode)
			{
				this.name = name;
				this.threeLetterCode = threeLetterCode;
				this.oneLetterCode   = oneLetterCode;
			}
		}
		#endregion

		#region private and internal data

		private const int aminoN   = 0;
		private const int alphaC   = 1;
		private const int carboxyC = 2;

		private AminoAcidCode aminoAcidCode = AminoAcidCode.Unknown;			
		private int id                      = 1;		
		private string chain                = String.Empty;
		private List<Atom> atoms			= new List<Atom>(20);
		private List<Bond> bonds			= new List<Bond>(20);
		private Atom[] backboneAtoms		= new Atom[3];
		
		static private AminoAcidData[] aminoAcidData = { new AminoAcidData("Gylcine",       "GLY", 'G'), 
														 new AminoAcidData("Alanine",       "ALA", 'A'),
														 new AminoAcidData("Valine",        "VAL", 'V'),
														 new AminoAcidData("Leucine",       "LEU", 'L'), 
														 new AminoAcidData("Isoleucine",    "ILE", 'I'), 
														 new AminoAcidData("Phenylalanine", "PHE", 'F'), 
														 new AminoAcidData("Proline",       "PRO", 'P'), 
														 new AminoAcidData("Serine",        "SER", 'S'), 
														 new AminoAcidData("Threonine",     "THR", 'T'), 
														 new AminoAcidData("Thyrosine",     "TYR", 'Y'), 
														 new AminoAcidData("Asparagine",    "ASN", 'N'), 
														 new AminoAcidData("Glutamine",     "GLN", 'Q'), 
														 new AminoAcidData("Lysine",        "LYS", 'K'),
														 new AminoAcidData("Arginine",      "ARG", 'R'), 
														 new AminoAcidData("Tryptophane",   "TRP", 'W'), 
														 new AminoAcidData("Histidine",     "HIS", 'H'), 
														 new AminoAcidData("Cysteine",      "CYS", 'C'), 
														 new AminoAcidData("Methionine",    "MET", 'M'), 
														 new AminoAcidData("Asparicacid",   "ASP", 'D'), 
														 new AminoAcidData("Glutamicacid",  "GLU", 'E'), 
														 new AminoAcidData("Any",           "***", '*'),
														 new AminoAcidData("Unknown",       "XXX", ' ')};

		static private List<Peptide> aminoAcidTemplates = new List<Peptide>(22);
		#endregion
	}
}
