using System;
using System.Globalization;
using System.IO;

using Base;

#if (DEBUG)
#endif

namespace Chemistry
{
    /// <summary>
    /// Defines a class for easy input/output operation with CSF-files. 
    /// </summary>
    /// <remarks>
    /// <see cref="CsfFile"/> provides support for handling molecular systems structures
    /// exchange based on Chemical Space Format for chemical structure handling and molecular system management.
    /// It allows for writing and reading ASCII files to a portable text-format.
    /// </remarks>
    /// <example>
    /// <code>
    /// MolecularSystem ms = // ... get some value.
    ///
    /// CsfFile sf = new CsfFile("C:\\example.csf");
    /// sf.Open(OpenMode.Write);
    /// sf.Save(ms);
    /// sf.Close();
    /// </code>
    /// </example> 
    public class CsfFile : ChemicalFile
    {
        /// <summary>
        /// Gets a value that is used in <see cref="SaveFileDialog"/> and in <see cref="OpenFileDialog"/>.
        /// </summary>
        public static string FileFilter
        {
            get { return "ChemSpace CSF-file (*.csf)|*.csf"; }
        }

        /// <summary>
        /// Defines the input file handle. 
        /// </summary>
        private TextFileTokenizer inFile = null;

        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        /// <param name="path">
        /// The path is a string, usually containing an absolute path to a file, of the file of this chemical file format.
        /// </param>
        /// <exception cref="System.ArgumentNullException">Path is null.</exception>
        /// <exception cref="System.ArgumentException">File name refers to a device file.</exception>
        public CsfFile(string path) : base(path)
        {
        }

        /// <summary>
        /// Gets the chemical moleculesfile format.
        /// </summary>
        /// <remarks>
        /// <see cref="ChemicalFileFormat.Csf"/> is returned.
        /// </remarks>
        public override ChemicalFileFormat ChemicalFileFormat
        {
            get { return ChemicalFileFormat.Csf; }
        }

        /// <summary>
        /// Opens this file for I/O operations in the provided open mode.
        /// </summary>
        public override void Open(OpenMode mode)
        {
            base.Open(mode);

            if (mode == OpenMode.Read || mode == OpenMode.Browse)
            {
                inFile = new TextFileTokenizer(InStream, true);
            }
        }

        /// <summary>
        /// Implements the algorithm for loading the specified molecular system from this file.
        /// </summary>
        protected override void DoLoad(MolecularSystem molecularSystem)
        {
            if (molecularSystem == null)
            {
                throw new ArgumentNullException("molecularSystem");
            }

            while (inFile.ReadNextToken())
            {
                string tok = inFile.Token;

                if (String.Compare(tok, "<MOLECULE>") == 0)
                {
                    Molecule molecule = new Molecule();

                    molecule.MoleculeType = MoleculeType.Molecule;

                    DoLoad(molecule);

                    molecularSystem.Add(molecule);
                }

                if (String.Compare(tok, "<PEPTIDE>") == 0)
                {
                    Peptide peptide = new Peptide();

                    peptide.MoleculeType = MoleculeType.Peptide;

                    DoLoad(peptide);

                    molecularSystem.Add(peptide);
                }
            }
        }

        /// <summary>
        /// Called by <see cref="DoLoad(MolecularSystem molecularSystem)"/> to load the molecule
        /// from this file or when the file is opened with mode <see cref="OpenMode.Browse"/>.
        /// </summary>
        private void DoLoad(Molecule molecule)
        {
            string tok = inFile.Token;

            if (String.Compare(tok, "<MOLECULE>") == 0 || String.Compare(tok, "<PEPTIDE>") == 0)
            {
                //
                // [0]<ATOMS count>	[1]<BONDS count>	[2]<NAME>
                //
                inFile.ReadNextToken(); int atomC = inFile.TokenAsInt;
                inFile.ReadNextToken(); int bondC = inFile.TokenAsInt;
                inFile.ReadNextToken(); molecule.Name = inFile.Token;

                while (inFile.ReadNextToken())
                {
                    tok = inFile.Token;

                    if (String.Compare(tok, "<ATOMS>") == 0)
                    {
                        for (int i = 0; i < atomC; i++)
                        {
                            Atom atom = new Atom();
                            //
                            // Line format: 	
                            // [0]ID		[1]ATOM	        [2]CHARGE	[3]MECHANICS TYPE	[4]ATOM_MARKERS 	[5]FORMAL_CHARGE	
                            //
                            inFile.ReadNextToken(); atom.Id = inFile.TokenAsInt;
                            inFile.ReadNextToken(); atom.Element = PeriodicTable.GetElement(inFile.Token);
                            inFile.ReadNextToken(); atom.Charge = inFile.TokenAsDouble;
                            inFile.ReadNextToken(); atom.MechanicsType = inFile.Token;
                            inFile.ReadNextToken(); AtomMarkers atommarkers = (AtomMarkers)inFile.TokenAsLong; atom.Mark(atommarkers);
                            inFile.ReadNextToken(); atom.FormalCharge = inFile.TokenAsInt;

                            molecule.Add(atom);
                        }

                        inFile.ReadNextToken();

                        tok = inFile.Token;

                        if (String.Compare(tok, "</ATOMS>") != 0) throw new FileFormatException("Expected token </ATOMS> not found");
                    }
                    else if (String.Compare(tok, "<BONDS>") == 0)
                    {
                        ConnectionTable ctab = new ConnectionTable();

                        //          
                        // Line format: 	
                        // <Atom id>	<Atom id>	<Bond type>
                        //
                        for (int i = 0; i < bondC; i++)
                        {
                            inFile.ReadNextToken();
                            int u = inFile.TokenAsInt;
                            inFile.ReadNextToken();
                            int v = inFile.TokenAsInt;
                            inFile.ReadNextToken();
                            BondType bt = (BondType)inFile.TokenAsInt;

                            ctab.AddBondEntry(u, v, bt);
                        }

                        molecule.ConnectAtoms(ctab);

                        inFile.ReadNextToken();

                        tok = inFile.Token;

                        if (String.Compare(tok, "</BONDS>") != 0) throw new FileFormatException("Expected token </BONDS> not found");
                    }
                    else if (String.Compare(tok, "<COORD3D>") == 0)
                    {
                        for (int i = 0; i < molecule.CountAtoms; i++)
                        {
                            //
                            // [0]X	[1]Y	[2]Z
                            //
                            inFile.ReadNextToken();
                            double d1 = inFile.TokenAsDouble;
                            inFile.ReadNextToken();
                            double d2 = inFile.TokenAsDouble;
                            inFile.ReadNextToken();
                            double d3 = inFile.TokenAsDouble;

                            molecule.GetAtom(i).Set(d1, d2, d3);
                        }

                        inFile.ReadNextToken();

                        tok = inFile.Token;

                        if (String.Compare(tok, "</COORD3D>") != 0) throw new FileFormatException("Expected token </COORD3D> not found");
                    }
                    else if (String.Compare(tok, "<RESIDUES>") == 0)
                    {
                        if (molecule is Peptide)
                        {
                            Peptide peptide = molecule as Peptide;
                            //
                            // 	[0]<NUMBER OF RESIDUES>	
                            //
                            inFile.ReadNextToken();

                            int rC = inFile.TokenAsInt;

                            for (int i = 0; i < rC; i++)
                            {
                                inFile.ReadNextLine();
                                inFile.ReadNextLineToken();

                                string aa3 = inFile.Token;

                                AminoAcidCode aac = AminoAcid.GetAminoAcidCode(aa3);

                                inFile.ReadNextLineToken();

                                int resId = inFile.TokenAsInt;

                                AminoAcid residue = peptide.AppendEmptyAminoAcid(aac);

                                residue.Id = resId;

                                inFile.ReadNextLineToken();

                                residue.Chain = inFile.Token;

                                while (inFile.ReadNextLineToken())
                                {
                                    int atomId = inFile.TokenAsInt;

                                    Atom atom = peptide.FindAtom(atomId);

                                    atom.ResidueIndex = peptide.IndexOf(residue);

                                    residue.Add(atom);
                                }
                            }

                            peptide.CompletePrimaryStructure();

                            inFile.ReadNextToken();

                            tok = inFile.Token;

                            if (String.Compare(tok, "</RESIDUES>") != 0)
                            {
                                throw new FileFormatException("Expected token </RESIDUES> not found");
                            }
                        }
                        else throw new ArgumentException("Molecule is not of required type [Peptide]", "molecule");
                    }
                    else if ((String.Compare(tok, "</MOLECULE>") == 0) || (String.Compare(tok, "</PEPTIDE>") == 0))
                    {
                        break;
                    }
                    else throw new FileFormatException("Unexpected token: " + tok);
                }
            }
            else throw new FileFormatException("Expected token <MOLECULE> or <PEPTIDE> not found");
        }

        /// <summary>
        /// Implements the algorithm for saving the specified molecular system to this file.
        /// </summary>
        protected override void DoSave(MolecularSystem molecularSystem)
        {
            if (molecularSystem == null)
            {
                throw new ArgumentNullException("molecularSystem");
            }

            for (int i = 0; i < molecularSystem.CountMolecules; ++i) DoSave(molecularSystem[i]);
        }

        /// <summary>
        /// Called by <see cref="DoSave(MolecularSystem molecularSystem)"/> to save the molecule to this file.
        /// </summary>
        private void DoSave(Molecule molecule)
        {
            //-----------------------------------------------------------------------
            // Format:                      K1 , K2
            //
            // <MOLECULE>		CAC , CBC	   NAME
            //
            // <ATOMS>			[0] ATOMS
            // [1]ID		[2]ATOM	   [3]CHARGE	[4]MECHANICS TYPE	[5]ATOM_MARKERS [6]FORMAL_CHARGE
            // </ATOMS>
            //
            // <BONDS>			[0] BONDS
            // [0]ATOM ID	[1]ATOM ID	   [1]BONDTYPE
            // </BONDS>
            //
            // <COORD3D>		[0] ATOMS
            // [0]X2	    [1]Y2	   [2]Z2
            // </COORD3D>
            //
            // </MOLECULE>
            //------------------------------------------------------------------------  

            string name = String.IsNullOrEmpty(molecule.Name) ? "\" \"" : ("\"" + molecule.Name + "\"");

            Peptide peptide = molecule is Peptide ? molecule as Peptide : null;

            if (peptide != null) OutStream.WriteLine("<PEPTIDE>\t" + molecule.CountAtoms + "\t" + molecule.CountBonds + "\t" + name);
            else OutStream.WriteLine("<MOLECULE>\t" + molecule.CountAtoms + "\t" + molecule.CountBonds + "\t" + name);

            OutStream.WriteLine("<ATOMS>");

            for (int i = 0; i < molecule.CountAtoms; i++)
            {
                Atom atom = molecule.GetAtom(i);

                long am = (long)atom.AtomMarkers;

                OutStream.WriteLine(
                    (atom.Id).ToString() + "\t" + PeriodicTable.GetAtomicSymbol(atom.Element) + "\t" + (atom.Charge).ToString("F6", CultureInfo.InvariantCulture) + "\t" +
                    (string.IsNullOrEmpty(atom.MechanicsType) ? "**" : atom.MechanicsType) + "\t" + (am).ToString() + "\t" + (atom.FormalCharge).ToString());
            }

            OutStream.WriteLine("</ATOMS>");

            OutStream.WriteLine("<BONDS>");

            for (int i = 0; i < molecule.CountBonds; i++)
            {
                Bond entry = molecule.GetBond(i);

                OutStream.WriteLine((entry.AtomA).Id.ToString() + "\t" + (entry.AtomB).Id.ToString() + "\t" + ((int)entry.BondType).ToString());
            }

            OutStream.WriteLine("</BONDS>");
            OutStream.WriteLine("<COORD3D>");

            for (int i = 0; i < molecule.CountAtoms; i++)
            {
                Atom atom = molecule.GetAtom(i);

                OutStream.WriteLine((atom.X).ToString("F6", CultureInfo.InvariantCulture) + "\t" + (atom.Y).ToString("F6", CultureInfo.InvariantCulture) + "\t" + (atom.Z).ToString("F6", CultureInfo.InvariantCulture));
            }

            OutStream.WriteLine("</COORD3D>");

            if (peptide != null)
            {
                if (peptide.CountAminoAcids > 0)
                {
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();

                    OutStream.WriteLine("<RESIDUES>\t" + peptide.CountAminoAcids);

                    for (int i = 0; i < peptide.CountAminoAcids; i++)
                    {
                        AminoAcid r = peptide[i];

                        sb.Length = 0;

                        sb.Append(AminoAcid.GetThreeLetterCode(r.AminoAcidCode) + "\t" + r.Id + "\t" + r.Chain);

                        for (int j = 0; j < r.CountAtoms; j++)
                        {
                            Atom atom = r[j];

                            sb.Append(" " + (atom.Id).ToString());
                        }

                        OutStream.WriteLine(sb.ToString());
                    }

                    OutStream.WriteLine("</RESIDUES>");
                }
            }

            if (peptide != null) OutStream.WriteLine("</PEPTIDE>");
            else OutStream.WriteLine("</MOLECULE>");
        }

        /// <summary>
        /// Implements the algorithm for appending the specified molecule to the end of the sequence <see cref="ChemicalObjectStore"/>.
        /// </summary>
        protected override void DoAppend(Molecule molecule)
        {
            if (molecule == null)
            {
                throw new ArgumentNullException("molecule");
            }

            DoSave(molecule);
        }

        /// <summary>
        /// Implements the algorithm for iterating to next molecule in the sequence <see cref="ChemicalObjectStore"/>.
        /// </summary>
        protected override bool DoNext(Molecule molecule)
        {
            if (molecule == null)
            {
                throw new ArgumentNullException("molecule");
            }

            while (inFile.ReadNextToken())
            {
                string tok = inFile.Token;

                if (String.Compare(tok, "<MOLECULE>") == 0)
                {
                    DoLoad(molecule);
                    return true;
                }

                if (String.Compare(tok, "<PEPTIDE>") == 0)
                {
                    Peptide peptide = new Peptide();
                    DoLoad(peptide);
                    molecule.Name = peptide.Name;
                    molecule.Merge(peptide, true);
                    return true;
                }
            }

            return false;
        }
    }
}
