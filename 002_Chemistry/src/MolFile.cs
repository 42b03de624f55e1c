/*
 * Reads and writes MOL records in the fixed-column layout whose counts line ends in V2000, with
 * several records in one stream separated by $$$$ lines. The molecule-level DoLoad and DoSave
 * parse and write one record; the system-level DoLoad and DoSave, DoAppend and DoNext loop over
 * them and handle the separators. With IgnoreHydrogens set, saving gives the non-hydrogen atoms
 * ids 1..n so that bond records match, and calls RecalcAtomNumbering after writing.
 */
using System;
using System.Globalization;
using Base;
using Space3D;

namespace Chemistry
{
    public class MolFile : ChemicalFile
    {
        #region Construction

        #region Construction Services

        public MolFile(string path)
            : base(path)
        { }

        #endregion

        #endregion

        #region Properties

        public static string FileFilter
        {
            get { return "MDL MOL-file (*.mol)|*.mol"; }
        }
        public override ChemicalFileFormat ChemicalFileFormat
        {
            get { return ChemicalFileFormat.Mol; }
        }

        /// <summary>
        /// Only saving uses it; loading always keeps every atom in the record.
        /// </summary>
        public bool IgnoreHydrogens
        {
            get { return ignoreHydrogens; }
            set { ignoreHydrogens = value; }
        }

        #endregion

        #region Operations

        /// <summary>
        /// After each record, lines up to and including the next $$$$ are skipped, so anything
        /// after the bond block of a record is not read.
        /// </summary>
        protected override void DoLoad(MolecularSystem molecularSystem)
        {
            if (molecularSystem == null)
                throw new ArgumentNullException("molecularSystem");

            while (!InStream.EndOfStream)
            {
                Molecule molecule = new Molecule();
                DoLoad(molecule);
                molecularSystem.Add(molecule);

                while (!InStream.EndOfStream)
                {
                    string line = InStream.ReadLine();

                    if (string.Compare(line, "$$$$") == 0)
                    {
                        break;
                    }
                }
            }
        }
        protected override void DoSave(MolecularSystem molecularSystem)
        {
            if (molecularSystem == null)
                throw new ArgumentNullException("molecularSystem");

            for (int i = 0; i < molecularSystem.CountMolecules; i++)
            {
                DoSave(molecularSystem[i]);
                OutStream.WriteLine("$$$$");
            }
        }
        /// <summary>
        /// The header has three lines: the name, then two lines that are skipped. The counts line
        /// holds the atom and bond counts in its first two 3-character columns, e.g. "  5  4" gives
        /// 5 atoms and 4 bonds.
        /// </summary>
        protected void DoLoad(Molecule molecule)
        {
            if (molecule == null)
                throw new ArgumentNullException("molecule");

            ConnectionTable connectionTable = new ConnectionTable();

            string line = InStream.ReadLine(); // Molecule name

            molecule.Name = line;

            InStream.ReadLine();
            InStream.ReadLine();

            line = InStream.ReadLine(); // Molecule counts record

            int atomCount = int.Parse(line.Substring(0, 3));
            int bondCount = int.Parse(line.Substring(3, 3));

            for (int i = 0; i < atomCount; i++)
            {
                line = InStream.ReadLine(); // Atom record

                Atom atom = new Atom();

                // X, Y and Z are 10-character columns starting at 0, 10 and 20; the symbol is in
                // columns 30-33 and the charge field in columns 36-38.
                atom.X = double.Parse(line.Substring(0, 10), CultureInfo.InvariantCulture);
                atom.Y = double.Parse(line.Substring(10, 10), CultureInfo.InvariantCulture);
                atom.Z = double.Parse(line.Substring(20, 10), CultureInfo.InvariantCulture);

                string elementSymbol = line.Substring(30, 4).Trim();
                atom.Element = PeriodicTable.GetElement(elementSymbol);

                // Ids are 1-based record positions, which is how bond records refer to atoms.
                atom.Id = i + 1;

                atom.FormalCharge = int.Parse(line.Substring(36, 3));

                molecule.AddFast(atom);
            }

            for (int i = 0; i < bondCount; i++)
            {
                line = InStream.ReadLine(); // Bond record

                int idA = int.Parse(line.Substring(0, 3));
                int idB = int.Parse(line.Substring(3, 3));
                int bondTypeCode = int.Parse(line.Substring(6, 3));

                // The file code is cast directly to BondType, and DoSave writes (int)BondType
                // back, so the enum values are used as the codes.
                BondType bondType = (BondType)bondTypeCode;

                connectionTable.AddBondEntryFast(idA, idB, bondType);
            }

            // Connects the bonds only after every atom of the record has been added.
            molecule.ConnectAtoms(connectionTable);
        }
        protected void DoSave(Molecule molecule)
        {
            if (molecule == null)
                throw new ArgumentNullException("molecule");

            // Counts are computed first because the counts line comes before the atom and bond
            // blocks.
            int atomCount = 0;
            int bondCount = 0;

            if (ignoreHydrogens)
            {
                for (int i = 0; i < molecule.CountAtoms; i++)
                {
                    Atom atom = molecule.GetAtom(i);

                    if (atom.Element != PeriodicTable.Element.H)
                    {
                        atomCount++;
                        // Hydrogens get ids above CountAtoms, e.g. with 10 atoms the hydrogen at
                        // index 3 gets 14, so they cannot collide with the 1..n ids that bond
                        // records use.
                        atom.Id = atomCount;
                    }
                    else
                        atom.Id = molecule.CountAtoms + i + 1;
                }

                for (int i = 0; i < molecule.CountBonds; i++)
                {
                    Bond bond = molecule.GetBond(i);

                    if (bond.AtomA.Element != PeriodicTable.Element.H &&
                        bond.AtomB.Element != PeriodicTable.Element.H)
                        bondCount++;
                }
            }
            else
            {
                atomCount = molecule.CountAtoms;
                bondCount = molecule.CountBonds;
            }

            OutStream.WriteLine((string.IsNullOrEmpty(molecule.Name)) ? string.Empty : molecule.Name);

            // Skip a line
            OutStream.WriteLine(string.Empty);

            // Skip a line. The line is intentionally left blank
            OutStream.WriteLine(string.Empty);

            // Counts line: atom and bond counts, four zero fields, four blank fields, then "999
            // V2000", ended by a bare '\n'.
            OutStream.Write(FormatInt3(atomCount));
            OutStream.Write(FormatInt3(bondCount));
            OutStream.Write(FormatInt3(0));
            OutStream.Write(FormatInt3(0));
            OutStream.Write(FormatInt3(0));
            OutStream.Write(FormatInt3(0));
            OutStream.Write("   ");
            OutStream.Write("   ");
            OutStream.Write("   ");
            OutStream.Write("   ");
            OutStream.Write("999");
            OutStream.Write(" V2000");

            OutStream.Write('\n');

            //////////////////////////////
            // Atom Block
            //////////////////////////////
            for (int i = 0; i < molecule.CountAtoms; i++)
            {
                Atom atom = molecule.GetAtom(i);

                bool save = (ignoreHydrogens) ? (atom.Element != PeriodicTable.Element.H) : true;

                if (save)
                {
                    OutStream.Write(FormatDouble10(atom.X));
                    OutStream.Write(FormatDouble10(atom.Y));
                    OutStream.Write(FormatDouble10(atom.Z));

                    OutStream.Write(" ");

                    string atomicSymbol = PeriodicTable.GetAtomicSymbol(atom.Element);

                    // Pads the symbol to three characters so the columns after it stay aligned.
                    if (atomicSymbol.Length == 1)
                        atomicSymbol = atomicSymbol + "  ";
                    else if (atomicSymbol.Length == 2)
                        atomicSymbol = atomicSymbol + " ";

                    OutStream.Write(atomicSymbol);
                    OutStream.Write(" 0");

                    OutStream.Write(FormatInt3(atom.FormalCharge));

                    OutStream.Write(FormatInt3(0));
                    OutStream.Write(FormatInt3(0));
                    OutStream.Write(FormatInt3(0));
                    OutStream.Write(FormatInt3(0));
                    OutStream.Write(FormatInt3(0));
                    OutStream.Write(FormatInt3(0));
                    OutStream.Write(FormatInt3(0));
                    OutStream.Write(FormatInt3(0));
                    OutStream.Write(FormatInt3(0));
                    OutStream.Write(FormatInt3(0));
                    OutStream.Write('\n');
                }
            }

            //////////////////////////////
            // Bond Block
            //////////////////////////////
            for (int i = 0; i < molecule.CountBonds; i++)
            {
                Bond bond = molecule.GetBond(i);

                bool save = (ignoreHydrogens) 
                    ? ((bond.AtomA.Element != PeriodicTable.Element.H) && (bond.AtomB.Element != PeriodicTable.Element.H)) 
                    : true;

                if (save)
                {
                    OutStream.Write(FormatInt3(bond.AtomA.Id));
                    OutStream.Write(FormatInt3(bond.AtomB.Id));
                    OutStream.Write(FormatInt3((int)bond.BondType));
                    OutStream.Write(FormatInt3(0));
                    OutStream.Write(FormatInt3(0));
                    OutStream.Write(FormatInt3(0));
                    OutStream.Write(FormatInt3(0));
                    OutStream.Write('\n');
                }
            }

            // Hydrogens were given ids outside 1..n above, so the numbering is recomputed after
            // writing.
            if (ignoreHydrogens)
                molecule.RecalcAtomNumbering();

            OutStream.WriteLine("M  END");
        }

        protected override void DoAppend(Molecule molecule)
        {
            if (molecule == null)
                throw new ArgumentNullException("molecule");

            DoSave(molecule);
            OutStream.WriteLine("$$$$");
        }
        /// <summary>
        /// Returns false only when the stream is already at its end; otherwise reads one record and
        /// skips past its $$$$ line.
        /// </summary>
        protected override bool DoNext(Molecule molecule)
        {
            if (molecule == null)
                throw new ArgumentNullException("molecule");
                
            if (!InStream.EndOfStream)
            {
                DoLoad(molecule);

                while (!InStream.EndOfStream)
                {
                    string line = InStream.ReadLine();

                    if (string.Compare(line, "$$$$") == 0)
                    {
                        break;
                    }
                }

                return true;
            }
            return false;
        }

        private static string FormatInt3(int value)
        {
            // Right-aligns in three characters, e.g. 5 gives "  5"; a value with more digits is
            // written in full and widens the field.
            return string.Format("{0,3}", value);
        }
        /// <summary>
        /// Ten characters with four decimals, for example "    1.2346" for 1.23456; the decimal
        /// separator is always a dot.
        /// </summary>
        private static string FormatDouble10(double value)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0,10:0.0000}", value);
        }

        #endregion

        #region Attributes

        private bool ignoreHydrogens = false;

        #endregion
    }
}
