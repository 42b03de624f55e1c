using System;
using System.Text;

namespace Chemistry
{
	/// <summary>
	/// A SmilesReader converts a string in the SMILES (Simplified Molecular Input Line Entry Specification) 
	/// notation to a chemical graph.
	/// </summary>
	public class SmilesReader
	{
		/// <summary>
		/// Returned by CharToDigit and ParseDigit when the current token is not a digit; ParseAtom
		/// loops on ParseDigit until it sees this value.
		/// </summary>
		private const int NotADigit = -1;

		/// <summary>
		/// A tokentype defines an element of a Smiles string.
		/// </summary>
		private enum TokenType
		{
			/// <summary>
			/// Represents an atom in the SMILES notation
			/// </summary>
			Atom = 0,
			AtomAromatic,
			DoubleBond,
			TripleBond,
			AromaticBond,
			BranchBegin,
			BranchEnd,
			BracketOpen,
			BracketClose,
			SignPositive,
			SignNegative,
			Trans,
			Cis,
			StereoRS,
			Digit,
			Unknown,
		}

		private string smiles = string.Empty;
		private int position = -1;
		private TokenType tokenType = TokenType.Unknown;
		private StringBuilder token = new StringBuilder(5);
		private PeriodicTable.Element element = PeriodicTable.Element.Unknown;

		private Molecule molecule = null;
		private int atomId = 1;
		private ConnectionTable connectionTable = new ConnectionTable();

		/// <summary>
		/// Ring closure digit d is stored at index d-1, so the nine slots cover digits 1 to 9. A
		/// digit 0 indexes -1 and throws.
		/// </summary>
		private Atom[] ringClosureAtoms = new Atom[9];

		/// <summary>
		/// The bond symbol read where ring closure digit d opened its ring, at index d-1.
		/// </summary>
		private BondType[] ringClosureBondTypes = new BondType[9];

		/// <summary>
		/// Constructor of the SmilesReader class.
		/// </summary>
		public SmilesReader()
		{
		}

		// Clears the internal members.
		private void SetSmiles(string s)
		{
			// Setting Smiles resets all parse state, so one reader can be reused for several
			// strings. The molecule is supplied later by Read.
			smiles = s;
			position = 0;

			tokenType = TokenType.Unknown;
			token.Length = 0;
			element = PeriodicTable.Element.Unknown;

			molecule = null;
			atomId = 1;
			// The connection table is cleared here and not in Read, so bonds from a previous
			// string remain until Smiles is set again.
			connectionTable.Clear();
			for (var a = 0; a < ringClosureAtoms.Length; a++)
				ringClosureAtoms[a] = null;
		}

		/// <summary>
		/// Gives access to the connection table of a SMILES string
		/// </summary>
		public ConnectionTable ConnectionTable
		{
			get{return connectionTable;}
		}

		/// <summary>
		/// Gets or sets the SMILES string. When the SMILES string is set its internal scanning mechnanism will
		/// be initialized.
		/// </summary>
		public string Smiles
		{
			get{return smiles;}
			set{SetSmiles(value);}
		}

		/// <summary>
		/// Converts the SMILES string to a chemical graph.
		/// </summary>
		/// <param name="newMolecule">The target molecule which has to be empty.</param>
		public void Read(Molecule newMolecule)
		{
			// Parsing only starts once ReadNextToken has loaded the first token; every Parse
			// method inspects the current token and advances only when it matches.
			molecule = newMolecule;

			if (smiles.Length > 0)
			{
				if (ReadNextToken())
				{
					var atom = ParseAtom();

					if (atom != null)
					{
						ParseNextAtom(atom);
						// Bonds are collected in the connection table while parsing and are
						// applied to the molecule in one step once all atoms exist.
						molecule.ConnectAtoms(connectionTable);
					}
					else
						throw new Base.OperationFailedException("Unexpected token at beginning of SMILES string: "+token.ToString(), "SmilesReader.Read");
				}
			}
		}

		/// <summary>
		/// Returns null when the current token is not an atom and no '[' was seen. After a '[' it
		/// either returns an atom or throws.
		/// </summary>
		private Atom ParseAtom()
		{
			Atom atom = null;
			var inBracket = ParseBracketOpen();

			if (tokenType == TokenType.Atom)
			{
				atom = new Atom(element);
				// Atom ids start at 1 and follow reading order, matching the id > 0 rule of
				// BondEntry.
				atom.Id = atomId++;
				molecule.AddFast(atom);
				ReadNextToken();
			}
			else if (tokenType == TokenType.AtomAromatic)
			{
				atom = new Atom(element);
				atom.Id = atomId++;
				atom.Mark(AtomMarkers.Aromatic);
				molecule.AddFast(atom);
				ReadNextToken();
			}

			if (inBracket)
			{
				if (atom == null)
					throw new Base.OperationFailedException("Expected a token for an atom type but found: "+token.ToString(), "SmilesReader.ParseAtom");

				// Handles explicitly bound hydrogen atoms.
				while (ParseDigit() != NotADigit) ;

				// Sometimes SMILES strings contain brackets in which there are only hydrogen atoms. Need to handle
				// this too.
				if (tokenType == TokenType.Atom && element == PeriodicTable.Element.H)
				{
					ReadNextToken();
					// The hydrogen count is read so that the scanner moves past it, but it is not
					// stored on the atom.
					var num_hydro_atoms = ParseDigit();
				}

				var x = 0;
				var total_charge = 0;
				// Repeated signs add up, so "[O--]" gives -2. A following digit multiplies a
				// single sign: "[Fe+3]" gives 3.
				while ((x = ParseSign()) != 0)
					total_charge += x;
				var digit = ParseDigit();
				if (digit != NotADigit)
				{
					// A digit is only accepted after exactly one sign; "++2" or a digit with no
					// sign throws.
					if (total_charge == 1 || total_charge == -1)
						total_charge *= digit;
					else
						throw new Base.OperationFailedException("Invalid combination of charge number and multiple charge symbols",
							"SmilesReader.ParseAtom");
				}

				atom.FormalCharge = total_charge;
				if (ParseStereo())
				{
					// One '@' gives CounterClock and "@@" gives Clock, because the second
					// ParseStereo consumes the second '@'.
					atom.Chirality = (ParseStereo() ? Chirality.Clock : Chirality.CounterClock);
					if (tokenType == TokenType.Atom && element == PeriodicTable.Element.H)
					{
						ReadNextToken();
						if (ParseSign() == 1)
							atom.FormalCharge = 1;
					}
				}
				else
					atom.Chirality = Chirality.None;

				var aromatic_class = ParseClass();
				if (aromatic_class >= 0)
				{
					// Only classes 0 to 5 map to a marker; any other number after ':' throws
					// NotImplementedException.
					var atomclass = ClassToAtomMarker(aromatic_class);
					atom.Mark(atomclass);
				}

				if (!ParseBracketClose())
					throw new Base.OperationFailedException("Expected token ']' not found", "SmilesReader.ParseAtom");
			}

			return atom;
		}

		private BondType ParseBondType()
		{
			if (tokenType == TokenType.DoubleBond)
			{
				ReadNextToken();
				return BondType.Double;
			}
			else if (tokenType == TokenType.TripleBond)
			{
				ReadNextToken();
				return BondType.Triple;
			}
			else if (tokenType == TokenType.SignNegative)
			{
				// A single bond may be specified without the '-'. Nevertheless we parse for the '-' token too,
				// since it is contained in the SMILES notation.
				ReadNextToken();
				// '-' shares the SignNegative token with a negative charge; outside brackets it is
				// read here as a single bond.
				return BondType.Single;
			}
			else if (tokenType == TokenType.AromaticBond)
			{
				ReadNextToken();
				return BondType.Aromatic;
			}

			// Unspecified bond type.
			return BondType.None;
		}

		/// <summary>
		/// Returns 1 for '\', -1 for '/' and 0 if neither is present. ParseNextAtom reads the value
		/// but does not store it on any bond.
		/// </summary>
		private int ParseCisTransBond()
		{
			if (ParseCisBond())
				return 1;
			else if (ParseTransBond())
				return -1;

			return 0;
		}

		private bool ParseCisBond()
		{
			if (tokenType == TokenType.Cis)
			{
				ReadNextToken();
				return true;
			}

			return false;
		}

		private bool ParseTransBond()
		{
			if (tokenType == TokenType.Trans)
			{
				ReadNextToken();
				return true;
			}

			return false;
		}

		private bool ParseBracketClose()
		{
			if (tokenType == TokenType.BracketClose)
			{
				ReadNextToken();
				return true;
			}

			return false;
		}

		private bool ParseBracketOpen()
		{
			if (tokenType == TokenType.BracketOpen)
			{
				ReadNextToken();
				return true;
			}

			return false;
		}

		private bool ParseBranchBegin()
		{
			if (tokenType == TokenType.BranchBegin)
			{
				ReadNextToken();
				return true;
			}

			return false;
		}

		private bool ParseBranchEnd()
		{
			if (tokenType == TokenType.BranchEnd)
			{
				ReadNextToken();
				return true;
			}

			return false;
		}

		/// <summary>
		/// Parses one digit in the Smiles string.
		/// </summary>
		/// <returns>Returns a digit in the range 0 to 9. If there was no digit to read -1 is returned.</returns>
		private int ParseDigit()
		{
			var digit = NotADigit;
			if (tokenType == TokenType.Digit)
			{
				digit = CharToDigit(token[0]);
				ReadNextToken();
			}

			return digit;
		}

		/// <summary>
		/// Parses the ring closure digits of an atom.
		/// </summary>
		/// <param name="ringClosureIds">An arry containing the ring closure digits.</param>
		/// <returns>The number of ring closure digits that were stored in the array.</returns>
		private int ParseRingClosureIds(int[] ringClosureIds)
		{
			var closureDigitNo = 0;
			while (tokenType == TokenType.Digit)
			{
				// The array passed by ParseNextAtom has four slots, so a fifth consecutive ring
				// closure digit on one atom throws IndexOutOfRangeException.
				ringClosureIds[closureDigitNo++] = CharToDigit(token[0]);
				ReadNextToken();
			}

			return closureDigitNo;
		}

		private int ParseSign()
		{
			if (tokenType == TokenType.SignPositive)
			{
				ReadNextToken();
				return 1;
			}
			else if (tokenType == TokenType.SignNegative)
			{
				ReadNextToken();
				return -1;
			}

			return 0;
		}

		private static int CharToDigit(char c)
		{
			switch (c)
			{
				case '0':
					return 0;
				case '1':
					return 1;
				case '2':
					return 2;
				case '3':
					return 3;
				case '4':
					return 4;
				case '5':
					return 5;
				case '6':
					return 6;
				case '7':
					return 7;
				case '8':
					return 8;
				case '9':
					return 9;
			}

		    return NotADigit;
		}

		private static AtomMarkers ClassToAtomMarker(int value)
		{
			switch (value)
			{
				case 0:
					return AtomMarkers.Null;
				case 1:
					return AtomMarkers.NonHydrogen;
				case 2:
					return AtomMarkers.Hetero;
				case 3:
					return AtomMarkers.Halogen;
				case 4:
					return AtomMarkers.ElectronWithdrawing;
				case 5:
					return AtomMarkers.LonePair;
				default:
					throw new NotImplementedException("SmilesReader.ClassToAtomMarker: Cannot provide an atom marker for class value: "+value.ToString());
			}
		}

		/// <summary>
		/// The variable class allows to assign an integer to an aromatic atom (before the closing ']').
		/// </summary>
		/// <returns>The class number is returned or -1 if no valid class is specified.</returns>
		private int ParseClass()
		{
			var aromatic_class = -1;

			if (tokenType == TokenType.AromaticBond)
			{
				ReadNextToken();

				string s = null;
				while (tokenType == TokenType.Digit)
				{
					// Consecutive digits are concatenated, so ":12" yields class 12. A ':' with no
					// digits yields -1.
					s = s + token;
					ReadNextToken();
				}

				if (s != null)
				{
					aromatic_class = int.Parse(s);
				}
			}

			return aromatic_class;
		}

		/// <summary>
		/// A tetrahedral compound may have a chiral conformation or not. If a compound has such a conformation
		/// the conformation is either clock or counterclock.
		/// </summary>
		/// <returns>Returns true if a stereo token has been read, otherwise false is returned.</returns>
		private bool ParseStereo()
		{
			if (tokenType == TokenType.StereoRS)
			{
				ReadNextToken();
				return true;
			}

			return false;
		}

		/// <summary>
		/// Parse for a branch in the Smiles string.
		/// </summary>
		/// <param name="branchAtom"></param>
		/// <returns>True if the parse operation succeded otherwise false is returned. Note, that when no branch was
		/// is found 'false' is returned as well.</returns>
		private bool ParseBranch(Atom branchAtom)
		{
			if (ParseBranchBegin())
			{
				var branchEnd = false;

				while (!branchEnd)
				{
					// Each pass through the loop reads one chain hanging off branchAtom.
					// ParseNextAtom stops at ')', and ParseBranchEnd consumes it.
					var start = position;
					ParseNextAtom(branchAtom);
					branchEnd = ParseBranchEnd();
					// A pass that reads nothing, at the end of the string or at a token that no
					// atom takes, leaves the branch unclosed, so it ends here.
					if (!branchEnd && position == start)
						throw new Base.OperationFailedException("Expected token ')' not found", "SmilesReader.ParseBranch");
				}

				return true;
			}

			return false;
		}

		/// <summary>
		/// Reads atoms and bonds from a SMILES string recursively and adds them to a molecule.
		/// </summary>
		/// <param name="prevAtom">The atom which has already been read in.</param>
		/// <returns>True if there is still an atom to read in, otherwise false is returned.</returns>
		private bool ParseNextAtom(Atom prevAtom)
		{
			var next_atom_found = true;

			// This handles double and triple bonds. Correct atom chirality specifications imply this.
			// Therefore, it is possible that atoms will not be connected in the order SMILES specifies.
			var bond_type = ParseBondType();
			var cistrans_bond = ParseCisTransBond();

			// Handle ring closure digits before doing anything else. According to the SMILES manuals
			// the bond type should be specified at the opening bond of a ring.
			// Handle ring closure bonds. Note: Ring bonds are special since the specified
			// bond type of ring bonds is allowed at the ring opening bond and at the ring closing bond.
			var ring_closure_ids = new int[4];
			var closure_digits_no = ParseRingClosureIds(ring_closure_ids);
			for (var a = 0; a < closure_digits_no; a++)
			{
				// Stored for digit d at index d-1. The first time a digit appears it opens a ring,
				// the second time closes it and frees the slot for reuse.
				var atom = ringClosureAtoms[ring_closure_ids[a]-1];

				if (atom != null)
				{
					// Close ring since atom has been added already. A bond symbol given at either
					// end of the ring bond applies to it.
					var bond = (bond_type != BondType.None ? bond_type : ringClosureBondTypes[ring_closure_ids[a]-1]);
					if (bond == BondType.None) bond = BondType.Single;
					// A bond between two aromatic atoms is always written as aromatic, whatever
					// bond symbol was given.
					if (prevAtom.HasMark(AtomMarkers.Aromatic) && atom.HasMark(AtomMarkers.Aromatic))
						bond = BondType.Aromatic;
					connectionTable.AddBondEntryFast(prevAtom.Id, atom.Id, bond);

					// Set the atom to null so to free it again.
					ringClosureAtoms[ring_closure_ids[a]-1] = null;
				}
				else
				{
					// Open ring by storing the information where the ring has been opened.
					ringClosureAtoms[ring_closure_ids[a]-1] = prevAtom;
					ringClosureBondTypes[ring_closure_ids[a]-1] = bond_type;
				}
			}

			// We can skip all possible branch expressions here since Strict Molecule SMILES does
			// not allow branch expressions at the beginning of a SMILES string.
			while (ParseBranch(prevAtom));

			// A bond symbol read before branches applies to the next chain atom if no new symbol
			// follows; one read before ring digits belongs to the ring bond, as in "C=1CCCCC1".
			var bond_type2 = (bond_type != BondType.None && closure_digits_no == 0 ? bond_type : ParseBondType());
			var cistrans_bond2 = ParseCisTransBond();

			var atom2 = ParseAtom();
			if (atom2 != null)
			{
				if (bond_type2 == BondType.None)
					bond_type2 = BondType.Single;
				if (prevAtom.HasMark(AtomMarkers.Aromatic) && atom2.HasMark(AtomMarkers.Aromatic))
					bond_type2 = BondType.Aromatic;
				connectionTable.AddBondEntryFast(prevAtom.Id, atom2.Id, bond_type2);
				next_atom_found = ParseNextAtom(atom2);
			}
			else
			{
				next_atom_found = false;
			}

			return next_atom_found;
		}

		/// <summary>
		/// Reads the next token in the Smiles string. 
		/// </summary>
		/// <returns>False if the end of the Smiles string has been reached otherwise true.</returns>
		private bool ReadNextToken()
		{
			var old_token_type = tokenType;

			token.Length = 0;
			tokenType = TokenType.Unknown;
			element = PeriodicTable.Element.Unknown;

			if (position < smiles.Length)
			{
				// Only the character at position is consumed here; a second letter is consumed
				// only when it forms a two-letter element.
				var c1 = smiles[position++];

				if (char.IsLetter(c1) || c1 == '*')
				{
					// An asterisk is a wildcard token and indicates any valid element.

					if (char.IsLower(c1))
					{
						// A lowercase first letter marks the atom as aromatic; it is upper-cased
						// so that the element lookup works.
						c1 = char.ToUpper(c1);
						tokenType = TokenType.AtomAromatic;
					}
					else
						tokenType = TokenType.Atom;

					token.Append(c1);

					// When there is an unprocessed character in the Smiles string we instanciate an element if possible.
					if (position < smiles.Length)
					{
						var c2 = smiles[position];
						if (char.IsLower(c2))
						{
							element = PeriodicTable.GetElement(c1.ToString()+c2.ToString());
							if (element != PeriodicTable.Element.Unknown)
							{
								// Outside brackets a two-letter symbol is only taken for organic
								// subset elements, so "Cl" is chlorine but "Sc" becomes S followed
								// by c. Inside brackets, directly after '[', any known element is
								// accepted.
								if (SmilesRules.IsInOrganicSubset(element) || (old_token_type == TokenType.BracketOpen))
								{
									position++;
									token.Append(c2);
								}
								else
									element = PeriodicTable.Element.Unknown;
							}
						}
					}

					if (element == PeriodicTable.Element.Unknown)
						element = PeriodicTable.GetElement(c1.ToString());
				}
				else if (char.IsDigit(c1))
				{
					tokenType = TokenType.Digit;
					token.Append(c1);
				}
				else if (c1 == '(')
				{
					tokenType = TokenType.BranchBegin;
					token.Append(c1);
				}
				else if (c1 == ')')
				{
					tokenType = TokenType.BranchEnd;
					token.Append(c1);
				}
				else if (c1 == '=')
				{
					tokenType = TokenType.DoubleBond;
					token.Append(c1);
				}
				else if (c1 == '#')
				{
					tokenType = TokenType.TripleBond;
					token.Append(c1);
				}
				else if (c1 == ':')
				{
					tokenType = TokenType.AromaticBond;
					token.Append(c1);
				}
				else if (c1 == '[')
				{
					tokenType = TokenType.BracketOpen;
					token.Append(c1);
				}
				else if (c1 == ']')
				{
					tokenType = TokenType.BracketClose;
					token.Append(c1);
				}
				else if (c1 == '+')
				{
					tokenType = TokenType.SignPositive;
					token.Append(c1);
				}
				else if (c1 == '-')
				{
					tokenType = TokenType.SignNegative;
					token.Append(c1);
				}
				else if (c1 == '/')
				{
					tokenType = TokenType.Trans;
					token.Append(c1);
				}
				else if (c1 == '\\')
				{
					tokenType = TokenType.Cis;
					token.Append(c1);
				}
				else if (c1 == '@')
				{
					tokenType = TokenType.StereoRS;
					token.Append(c1);
				}
				else
				{
					tokenType = TokenType.Unknown;
					token.Append(c1);
				}
			}

			// Any character not listed above throws, so unexpected whitespace or '.' stops
			// parsing.
			if (token.Length > 0 && tokenType == TokenType.Unknown) 
				throw new Base.OperationFailedException("Unkown token: "+token.ToString(), "SmilesReader.ReadNextToken");

			return (token.Length > 0);
		}
	}
}
