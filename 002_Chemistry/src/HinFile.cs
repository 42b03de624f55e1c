/*
 * Reads and writes HIN text files by dispatching on the first token of each line. DoLoad builds
 * one Molecule per mol ... endmol block and turns it into a Peptide when its first residue record
 * gives an amino acid code that GetAminoAcidCode recognises. Bonds listed on atom lines are
 * collected in a connection table, which is applied and cleared at each endmol, so bond ids only
 * have to match within one block. A [Conformation N] block clones the first loaded molecule with
 * new coordinates. DoSave writes a forcefield line and then numbered blocks; DoAppend and DoNext
 * use the appendCount and browsing fields to write or read one molecule per call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.IO;
using Base;
using Space3D;

namespace Chemistry
{
    public class HinFile : ChemicalFile
    {
        #region Construction

        #region Construction Services

        public HinFile(string path)
            : base(path)
        { }

        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// Filter in the description|pattern form that file dialogs take.
        /// </summary>
        public static string FileFilter
        {
            get { return "HyperChem HIN-file (*.hin)|*.hin"; }
        }
        public override ChemicalFileFormat ChemicalFileFormat
        {
            get { return ChemicalFileFormat.Hin; }
        }

        #endregion

        #region Operations

        /// <summary>
        /// Each line passes through two separate if-chains on the same keyword: first the record
        /// keywords (forcefield, mol, res, atom, formalcharge), then the closing and block keywords
        /// (endres, endmol, selection, [Conformation). A line whose keyword matches neither chain
        /// is skipped.
        /// </summary>
        protected override void DoLoad(MolecularSystem molecularSystem)
        {
            if (molecularSystem == null)
                throw new ArgumentNullException("molecularSystem");

            TextFileTokenizer tokenizer = new TextFileTokenizer(InStream, true);

            // Keyed by atom ids of the current mol block only; endmol applies it and then clears
            // it.
            ConnectionTable connectionTablePerMolecule = new ConnectionTable();

            Molecule molecule = null;
            Peptide peptide = null;
            AminoAcid aminoAcid = null;

            int countResidueRecords = 0;

            // Set when the conformation parser has already read the line after its coordinates, so
            // the loop processes that line instead of reading past it.
            bool lineAlreadyRead = false;

            while (lineAlreadyRead || tokenizer.ReadNextLine())
            {
                lineAlreadyRead = false;

                // The first token is the record keyword; each branch then reads the remaining
                // tokens in the fixed order of its record.
                tokenizer.ReadNextLineToken();

                string keyword = tokenizer.Token;

                if (string.Compare(keyword, "forcefield") == 0)
                {
                    // The force field name is read and discarded; DoSave always writes its own.
                    tokenizer.ReadNextLineToken();
                }
                else if (string.Compare(keyword, "mol") == 0)
                {
                    // Layout "mol <id> <name>": the id is skipped, and the name is optional.
                    molecule = new Molecule();
                    molecule.MoleculeType = MoleculeType.Molecule;

                    tokenizer.ReadNextLineToken();

                    if (tokenizer.ReadNextLineToken())
                    {
                        molecule.Name = tokenizer.Token;
                    }
                }
                else if (string.Compare(keyword, "res") == 0)
                {
                    // Layout "res <index> <code> <id> - <chain>": the index is skipped, the code
                    // is kept, and the third field becomes the residue id.
                    tokenizer.ReadNextLineToken();
                    tokenizer.ReadNextLineToken();

                    string codeInText = tokenizer.Token;

                    tokenizer.ReadNextLineToken();
                    int idResidue = tokenizer.TokenAsInt;

                    // Water residues mark the whole molecule as solvent; their "-" and chain
                    // tokens are consumed, but no residue object is created.
                    if (string.Compare(codeInText, "HOH") == 0 ||
                        string.Compare(codeInText, "WAT") == 0)
                    {
                        molecule.MoleculeType = MoleculeType.Solvent;

                        tokenizer.ReadNextLineToken();

                        if (tokenizer.Token != "-")
                            throw new Exception(
                                "HinFile.DoLoad.molecularSystem: Expected token [-] not found while parsing residue record");

                        tokenizer.ReadNextLineToken();
                        countResidueRecords++;
                    }
                    else
                    {
                        // Only the first residue record of a molecule with no atoms can turn it
                        // into a peptide. Example: "res 1 ALA 1 - A" as the first record makes a
                        // Peptide, while the same record after a LIG residue only renames the
                        // molecule to ALA.
                        if (countResidueRecords == 0 && molecule.CountAtoms == 0)
                        {
                            AminoAcidCode aminoAcidCode1 = AminoAcid.GetAminoAcidCode(codeInText);
                            if (aminoAcidCode1 != AminoAcidCode.Unknown)
                            {
                                // The mol-line name carries over; the plain Molecule is dropped,
                                // and it has no atoms at this point.
                                peptide = new Peptide();
                                peptide.Name = molecule.Name;
                                molecule = peptide;
                                molecule.MoleculeType = MoleculeType.Peptide;
                            }
                        }

                        if (peptide != null)
                        {
                            // Once the molecule is a peptide, every later non-water residue
                            // becomes an amino acid, even one with an Unknown code.
                            AminoAcidCode aminoAcidCode1 = AminoAcid.GetAminoAcidCode(codeInText);
                            aminoAcid = peptide.AppendEmptyAminoAcid(aminoAcidCode1);
                            aminoAcid.Id = idResidue;

                            tokenizer.ReadNextLineToken();

                            if (tokenizer.Token != "-")
                                throw new Exception(
                                    "HinFile.DoLoad.molecularSystem: Expected token [-] not found while parsing residue record");

                            // The chain token is optional; for the first residue it also names a
                            // peptide that has no name, e.g. chain A gives "Chain A".
                            if (tokenizer.ReadNextLineToken())
                            {
                                aminoAcid.Chain = tokenizer.Token;

                                if (countResidueRecords == 0)
                                {
                                    if (string.IsNullOrWhiteSpace(peptide.Name))
                                    {
                                        peptide.Name = "Chain " + aminoAcid.Chain;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // In a non-peptide molecule the residue code becomes the name, so the
                            // code of the last non-water residue is the one that stays.
                            molecule.Name = codeInText;
                        }

                        countResidueRecords++;
                    }
                }
                else if (string.Compare(keyword, "atom") == 0)
                {
                    // Layout "atom <id> <name> <element> <type> <marker> <charge> <x> <y> <z>
                    // <n>", followed by n pairs of partner id and bond type.
                    Atom atom = new Atom();

                    tokenizer.ReadNextLineToken();

                    atom.Id = tokenizer.TokenAsInt;

                    tokenizer.ReadNextLineToken();

                    atom.Name = tokenizer.Token;

                    tokenizer.ReadNextLineToken();

                    atom.Element = PeriodicTable.GetElement(tokenizer.Token);

                    tokenizer.ReadNextLineToken();

                    atom.MechanicsType = tokenizer.Token;

                    tokenizer.ReadNextLineToken();

                    // Only "i" marks an improper torsion; any other marker, such as "-", leaves
                    // the atom unmarked.
                    if (tokenizer.Token == "i")
                        atom.Mark(AtomMarkers.ImproperTorsion);

                    tokenizer.ReadNextLineToken();

                    atom.Charge = tokenizer.TokenAsDouble;

                    tokenizer.ReadNextLineToken();

                    atom.X = tokenizer.TokenAsDouble;

                    tokenizer.ReadNextLineToken();

                    atom.Y = tokenizer.TokenAsDouble;

                    tokenizer.ReadNextLineToken();

                    atom.Z = tokenizer.TokenAsDouble;

                    // The atom is added before any of its bonds exist; bonds are connected only at
                    // endmol, once every partner id can be resolved.
                    molecule.AddFast(atom);

                    // Within a res ... endres span of a peptide, the atom also joins the current
                    // amino acid and records that residue's index.
                    if (peptide != null && aminoAcid != null)
                    {
                        atom.ResidueIndex = peptide.IndexOf(aminoAcid);
                        aminoAcid.Add(atom);
                    }

                    tokenizer.ReadNextLineToken();

                    int countBonds = tokenizer.TokenAsInt;
                    for (int i = 0; i < countBonds; i++)
                    {
                        tokenizer.ReadNextLineToken();

                        int idAtomB = tokenizer.TokenAsInt;

                        tokenizer.ReadNextLineToken();

                        string hyperChemBondType = tokenizer.Token;

                        BondType bondType = HyperChem.HyperChemBondTypeToBondType(hyperChemBondType);

                        // Write emits each bond from both of its atoms, so entries the table
                        // already reports for this pair are not added a second time.
                        if (!connectionTablePerMolecule.ContainsBondEntry(atom.Id, idAtomB))
                            connectionTablePerMolecule.AddBondEntryFast(atom.Id, idAtomB, bondType);
                    }
                }
                else if (string.Compare(keyword, "formalcharge", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // The keyword comparison ignores case, so the "formalCharge" lines from DoSave
                    // match; the atom is looked up by id in the current molecule.
                    tokenizer.ReadNextLineToken();
                    int idAtom = tokenizer.TokenAsInt;

                    tokenizer.ReadNextLineToken();
                    int formalCharge = tokenizer.TokenAsInt;

                    Atom atom = molecule.FindAtom(idAtom);
                    atom.FormalCharge = formalCharge;
                }

                if (string.Compare(keyword, "endres") == 0)
                {
                    // Clearing the residue stops later atoms from being attached to it.
                    aminoAcid = null;
                }
                else if (string.Compare(keyword, "endmol") == 0)
                {
                    // Bonds are connected only now that all atoms of the block exist; clearing the
                    // table keeps the next block's ids separate.
                    molecule.ConnectAtomsFast(connectionTablePerMolecule);
                    molecularSystem.Add(molecule);

                    connectionTablePerMolecule.Clear();

                    // The primary structure is completed after all residues and atoms of the block
                    // are in place.
                    if (peptide != null)
                        peptide.CompletePrimaryStructure();

                    molecule = null;
                    peptide = null;
                    // Resetting here lets the next mol block start as a plain molecule with its
                    // residue counting at zero.
                    countResidueRecords = 0;

                    // Browsing reads one molecule a call.
                    if (browsing)
                        break;
                }
                else if (string.Compare(keyword, "selection") == 0)
                {
                    bool processSelectionProxiesByConvention = true;

                    // Layout "selection <model> <count>", then count selectatom lines, each
                    // possibly preceded by a selectrestraint line, then endselection; a missing
                    // keyword throws FileFormatException.
                    tokenizer.ReadNextLineToken();

                    string modelType = tokenizer.Token;

                    tokenizer.ReadNextLineToken();

                    int countSelectionProxies = tokenizer.TokenAsInt;

                    if (!processSelectionProxiesByConvention)
                    {
                        tokenizer.ReadNextLine();
                        tokenizer.ReadNextLineToken();
                        keyword = tokenizer.Token;

                        if (string.Compare(keyword, "selectrestraint") != 0)
                            throw new FileFormatException(
                                "Expected keyword [selectrestraint] not found while parsing selection record");
                    }

                    for (int i = 0; i < countSelectionProxies; i++)
                    {
                        tokenizer.ReadNextLine();
                        tokenizer.ReadNextLineToken();

                        // A selectrestraint line is skipped by reading one more line, so the check
                        // below sees the selectatom line.
                        if (processSelectionProxiesByConvention)
                        {
                            keyword = tokenizer.Token;

                            if (string.Compare(keyword, "selectrestraint") == 0)
                            {
                                tokenizer.ReadNextLine();
                                tokenizer.ReadNextLineToken();
                            }
                        }

                        keyword = tokenizer.Token;

                        if (string.Compare(keyword, "selectatom") != 0)
                            throw new FileFormatException(
                                "Expected keyword [selectatom] not found while parsing selection record");

                        // Each selectatom line reads "selectatom <atom id> molecule <molecule
                        // id>".
                        tokenizer.ReadNextLineToken();

                        int atomId = tokenizer.TokenAsInt;

                        tokenizer.ReadNextLineToken();

                        keyword = tokenizer.Token;

                        if (string.Compare(keyword, "molecule") != 0)
                            throw new FileFormatException(
                                "Expected keyword [molecule] not found while parsing selection record");

                        tokenizer.ReadNextLineToken();

                        int moleculeId = tokenizer.TokenAsInt;
                    }

                    tokenizer.ReadNextLine();
                    tokenizer.ReadNextLineToken();
                    keyword = tokenizer.Token;

                    if (string.Compare(keyword, "endselection") != 0)
                        throw new FileFormatException(
                            "Expected keyword [endselection] not found while parsing selection record");
                }
                else if (keyword.StartsWith("[Conformation", StringComparison.OrdinalIgnoreCase))
                {
                    // A conformation copies the first molecule of the system and overwrites
                    // coordinates, so at least one molecule must already have been loaded.
                    if (molecularSystem.CountMolecules < 1)
                        throw new System.IO.FileFormatException(@"Missing molecule expected to be previously defined in the [HIN System Description] block");

                    Molecule conformation = molecularSystem[0].Clone() as Molecule;

                    tokenizer.ReadNextLineToken();

                    char[] closingBracket = { ']' };
                    // For "[Conformation 3]" the next token is "3]", and splitting on ']' leaves
                    // "3" in words[0].
                    string[] words = tokenizer.Token.Split(closingBracket);

                    int id = int.Parse(words[0]);

                    // Lines are skipped up to the first coordinate line. An Energy= line appends
                    // its value after the 7-character prefix, e.g. "Energy=-12.5" turns name M
                    // into "M_Conformation3_-12.5".
                    do
                    {
                        tokenizer.ReadNextLine();

                        if (tokenizer.Line.StartsWith("Energy=", StringComparison.OrdinalIgnoreCase))
                            conformation.Name = conformation.Name + "_Conformation" + id + "_" + tokenizer.Line.Substring(7);

                    } while (!tokenizer.Line.StartsWith("X(", StringComparison.OrdinalIgnoreCase));

                    char[] coordinateSeparators = { ' ', '(', ')', '=' };

                    Atom atom;

                    do
                    {
                        // A line like "X(3)= 1.0 2.0 3.0" splits, without empty entries, into "X", "3",
                        // "1.0", "2.0", "3.0", so the id is at index 1 and x, y, z are at 2 to 4.
                        string[] words2 = tokenizer.Line.Split(coordinateSeparators, StringSplitOptions.RemoveEmptyEntries);

                        id = int.Parse(words2[1]);
                        double x = double.Parse(words2[2], CultureInfo.InvariantCulture);
                        double y = double.Parse(words2[3], CultureInfo.InvariantCulture);
                        double z = double.Parse(words2[4], CultureInfo.InvariantCulture);

                        // Only atoms listed on X( lines move; every other atom keeps the
                        // coordinates of the cloned molecule.
                        atom = conformation.FindAtom(id);
                        atom.Set(x, y, z);

                        // At end of stream the loop stops without another pass.
                        if (!tokenizer.ReadNextLine())
                        {
                            break;
                        }
                    } while (tokenizer.Line.StartsWith("X(", StringComparison.OrdinalIgnoreCase));

                    // The conformer is added as a separate molecule after the line that ends the
                    // coordinates; that line is processed as a keyword in the next pass.
                    molecularSystem.Add(conformation);

                    // If the loop stopped on a line that does not start with X(, that line has not
                    // been processed yet, so the flag makes the outer loop handle it as a keyword.
                    lineAlreadyRead = !tokenizer.Line.StartsWith("X(", StringComparison.OrdinalIgnoreCase);
                }
            }
        }
        /// <summary>
        /// Writes one fixed force field line, then each molecule in system order, numbered from 1.
        /// </summary>
        protected override void DoSave(MolecularSystem molecularSystem)
        {
            if (molecularSystem == null)
                throw new ArgumentNullException("molecularSystem");

            OutStream.WriteLine("forcefield amber94");

            for (int i = 0; i < molecularSystem.CountMolecules; i++)
                DoSave(molecularSystem[i], i + 1);
        }
        /// <summary>
        /// A peptide with at least one amino acid is written residue by residue, with atoms nested
        /// between res and endres and all formalCharge lines after the last residue. Any other
        /// molecule is written as a flat atom list, with each formalCharge line right after its
        /// atom.
        /// </summary>
        private void DoSave(Molecule molecule, int moleculeId)
        {
            List<Atom> selectionProxies = new List<Atom>(10);

            string res = "mol " + moleculeId.ToString();

            // A non-empty name is wrapped in double quotes after the molecule number.
            if (string.IsNullOrEmpty(molecule.Name))
                OutStream.WriteLine(res);
            else
                OutStream.WriteLine(res + " \"" + molecule.Name + "\"");

            StringBuilder line = new StringBuilder();

            bool everythingSaved = false;

            if (molecule is Peptide)
            {
                Peptide peptide = (molecule as Peptide);

                if (peptide.CountAminoAcids > 0)
                {
                    // Atom ids must run 1, 2, 3 ... in residue order, because bond entries and
                    // formalCharge lines refer to atoms by id; the debug assertion checks this.
                    int idAtom = 1;
                    for (int i = 0; i < peptide.CountAminoAcids; i++)
                    {
                        AminoAcid aminoAcid = peptide[i];

                        // Residues are renumbered from 1, while the amino acid's own Id goes in
                        // the third field, which is where the loader reads aminoAcid.Id from.
                        int idResidue = (i + 1);

                        line.Length = 0;
                        line.Append("res " + idResidue + " " + AminoAcid.GetThreeLetterCode(aminoAcid.AminoAcidCode) + " " + aminoAcid.Id + " - " + aminoAcid.Chain);

                        OutStream.WriteLine(line);

                        for (int j = 0; j < aminoAcid.CountAtoms; j++)
                        {
                            Atom atom = aminoAcid[j];

                            System.Diagnostics.Debug.Assert(
                                atom.Id == idAtom,
                                "HinFile.DoSave: Atom identification number violates requirement: idNext = idPrev + 1: " +
                                atom.ToString());

                            line.Length = 0;
                            Write(atom, line);
                            OutStream.WriteLine(line);

                            idAtom++;
                        }

                        OutStream.WriteLine("endres " + idResidue);
                    }

                    for (int i = 0; i < peptide.CountAtoms; i++)
                        if (peptide.GetAtom(i).FormalCharge != 0)
                            OutStream.WriteLine("formalCharge " + peptide.GetAtom(i).Id + " " + peptide.GetAtom(i).FormalCharge);

                    // Prevents the flat output below; a peptide with no amino acids falls through
                    // to it instead.
                    everythingSaved = true;
                }
            }

            if (!everythingSaved)
            {
                for (int i = 0; i < molecule.CountAtoms; i++)
                {
                    Atom atom = molecule.GetAtom(i);

                    line.Length = 0;
                    Write(atom, line);
                    OutStream.WriteLine(line.ToString());

                    if (atom.FormalCharge != 0)
                        OutStream.WriteLine("formalCharge " + atom.Id + " " + atom.FormalCharge);
                }
            }

            OutStream.WriteLine("endmol " + moleculeId);

            if (selectionProxies.Count > 0)
            {
                OutStream.WriteLine("selection proxy " + (selectionProxies.Count));
                OutStream.WriteLine("selectrestraint 1 0.000000 0.000000 0.000000 0.000000 0.000000");

                for (int i = 0; i < selectionProxies.Count; i++)
                {
                    OutStream.WriteLine("selectatom " + selectionProxies[i].Id + " molecule " + moleculeId);
                }
                OutStream.WriteLine("endselection proxy");
            }
        }
        private static string GetAtomMarker(Atom atom)
        {
            // Inverse of the loader's check: "i" for an improper torsion, otherwise "-".
            if (atom.HasMark(AtomMarkers.ImproperTorsion))
                return "i";

            return "-";
        }
        /// <summary>
        /// Charge uses default number formatting while coordinates always use six decimals; both
        /// use the invariant culture.
        /// </summary>
        private static void Write(Atom atom, StringBuilder line)
        {
            // An empty atom name is written as "-" and an empty mechanics type as the untyped mark "**",
            // so the token count on the line stays fixed.
            line.Append("atom " +
                        atom.Id + " " +
                        ((string.IsNullOrEmpty(atom.Name)) ? "-" : atom.Name) + " " +
                        PeriodicTable.GetAtomicSymbol(atom.Element) + " " +
                        ((string.IsNullOrEmpty(atom.MechanicsType)) ? "**" : atom.MechanicsType) + " " +
                        GetAtomMarker(atom) + " " +
                        atom.Charge.ToString(CultureInfo.InvariantCulture) + " " +
                        atom.X.ToString("F6", CultureInfo.InvariantCulture) + " " + atom.Y.ToString("F6", CultureInfo.InvariantCulture) + " " + atom.Z.ToString("F6", CultureInfo.InvariantCulture) + " ");

            // Writes the bond count, then one "partner-id type" pair per bond with single spaces
            // between pairs and none after the last, e.g. "2 5 <type> 7 <type>", which is the
            // order the loader reads back.
            line.Append(atom.CountBonds + " ");

            for (int i = 0; i < atom.CountBonds; i++)
            {
                Bond bond = atom.GetBond(i);
                string hyperChemBondType = HyperChem.BondTypeToHyperChemBondType(bond.BondType);
                // Bond i and connected atom i are read at the same index, so each partner id is
                // written next to its bond's type.
                Atom otherAtom = atom.GetConnectedAtom(i);

                line.Append(otherAtom.Id + " " + hyperChemBondType);

                if (i < atom.CountBonds - 1)
                    line.Append(" ");
            }
        }
        /// <summary>
        /// Numbers each appended molecule one higher than the last, starting at 1; no forcefield
        /// line is written on this path.
        /// </summary>
        protected override void DoAppend(Molecule molecule)
        {
            if (molecule == null)
                throw new ArgumentNullException("molecule");

            appendCount++;
            DoSave(molecule, appendCount);
        }
        protected override bool DoNext(Molecule molecule)
        {
            if (molecule == null)
                throw new ArgumentNullException("molecule");

            // The next mol ... endmol block is read into a system of its own, and its molecule
            // is merged into the given one.
            browsing = true;
            MolecularSystem molecularSystem = new MolecularSystem();
            DoLoad(molecularSystem);

            // A call that finds no further mol ... endmol block leaves the temporary system empty
            // and returns false.
            if (molecularSystem.CountMolecules == 0)
                return false;

            molecule.Name = molecularSystem[0].Name;
            molecule.Merge(molecularSystem[0], true);
            return true;
        }

        #endregion

        #region Attributes

        /// <summary>
        /// Number of the last block written by DoAppend; 0 means none yet.
        /// </summary>
        private int appendCount = 0;

        /// <summary>
        /// Set by DoNext and not reset anywhere in this class, so after the first DoNext every
        /// DoLoad on this instance stops after one endmol.
        /// </summary>
        private bool browsing = false;

        #endregion
    }
}
