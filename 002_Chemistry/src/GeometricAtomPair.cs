using System;
using System.IO;
using static Chemistry.PeriodicTable;

namespace Chemistry
{
    /// <summary>
    /// Defines the type of an Atom Pair descriptor.
    /// </summary>
    public class GeometricAtomPair
    {
        /// <summary>
        /// The atom types of both atoms (as bit mask).
        /// <list type="bullet">
        /// <item><description><c>0000</c> = <see cref="Element.B"/>.</description></item>
        /// <item><description><c>0001</c> = <see cref="Element.C"/>.</description></item>
        /// <item><description><c>0010</c> = <see cref="Element.N"/>.</description></item>
        /// <item><description><c>0011</c> = <see cref="Element.O"/>.</description></item>
        /// <item><description><c>0100</c> = <see cref="Element.F"/>.</description></item>
        /// <item><description><c>0101</c> = <see cref="Element.Si"/>.</description></item>
        /// <item><description><c>0110</c> = <see cref="Element.P"/>.</description></item>
        /// <item><description><c>0111</c> = <see cref="Element.S"/>.</description></item>
        /// <item><description><c>1000</c> = <see cref="Element.Cl"/>.</description></item>
        /// <item><description><c>1001</c> = <see cref="Element.Se"/>.</description></item>
        /// <item><description><c>1010</c> = <see cref="Element.Br"/>.</description></item>
        /// <item><description><c>1011</c> = <see cref="Element.I"/>.</description></item>
        /// </list>
        /// </summary>
        private int[] atomType = new int[2];

        /// <summary>
        /// The number of pi-electrons of each atom.
        /// </summary>
        private int[] piElectrons = new int[2];

        /// <summary>
        /// The number of branching atoms for each atom.
        /// </summary>
        private int[] branches = new int[2];

        /// <summary>
        /// The distance bin of the atom pair.
        /// </summary>
        private int distanceBin = 0;

        /// <summary>
        /// The number of occurrences of this descriptor.
        /// </summary>
        private int multiplicity = 0;

        /// <summary>
        /// The hash index of this <see cref="GeometricAtomPair"/>.
        /// </summary>
        private int[] hashIndex = new int[2];

        /// <summary>
        /// Creates a new, empty <see cref="GeometricAtomPair"/>.
        /// </summary>
        public GeometricAtomPair() { }

        /// <summary>
        /// Creates a copy of the specified <see cref="GeometricAtomPair"/>.
        /// </summary>
        internal GeometricAtomPair(GeometricAtomPair toCopy)
        {
            atomType[0] = toCopy.atomType[0];
            atomType[1] = toCopy.atomType[1];
            piElectrons[0] = toCopy.piElectrons[0];
            piElectrons[1] = toCopy.piElectrons[1];
            branches[0] = toCopy.branches[0];
            branches[1] = toCopy.branches[1];
            distanceBin = toCopy.distanceBin;
            multiplicity = toCopy.multiplicity;
            hashIndex[0] = toCopy.hashIndex[0];
            hashIndex[1] = toCopy.hashIndex[1];
        }

        /// <summary>
        /// Gets the hash index of this <see cref="GeometricAtomPair"/>.
        /// </summary>
        public int HashIndex
        {
            get { return hashIndex[0]; }
        }

        /// <summary>
        /// Gets the reverse hash index of this <see cref="GeometricAtomPair"/>.
        /// This expresses the symmetry property of atoms in the <see cref="HashIndex"/> property.
        /// </summary>
        public int HashIndexReverse
        {
            get { return hashIndex[1]; }
        }

        /// <summary>
        /// Gets or sets the number of occurrences of this atom pair descriptor.
        /// </summary>
        public int Multiplicity
        {
            get { return multiplicity; }
            set {
                if (value < 0) throw new ArgumentOutOfRangeException("Multiplicity",
                    "The multiplicity must satisfy condition: m ≥ 0");
                multiplicity = value; }
        }

        /// <summary>
        /// Gets the weight of this atom pair descriptor.
        /// </summary>
        public double Weight
        {
            get
            {
                // The weights are defined accordingly to the formula:
                // w = 1, iff i and j atoms are hetero atoms
                // w = 1/2, iff either i or j atom is a hetero atom
                // w = 1/4, otherwise (i.e. both atoms are non-hetero)
                bool isHeteroA = IsHeteroAtom(atomType[0]);
                bool isHeteroB = IsHeteroAtom(atomType[1]);
                if (isHeteroA && isHeteroB) return 1.00;
                else if (isHeteroA || isHeteroB) return 0.50;
                else return 0.25;
            }
        }

        /// <summary>
        /// Calculates atom pair descriptor parameters for the specified atoms.
        /// </summary>
        public void Calculate(Atom atomA, Atom atomB, int binDistance)
        {
            if (atomA == null) throw new ArgumentNullException("atomA");
            if (atomB == null) throw new ArgumentNullException("atomB");

            atomType[0] = GetBitMask(atomA.Element);
            atomType[1] = GetBitMask(atomB.Element);
            piElectrons[0] = atomA.CountPiElectrons;
            piElectrons[1] = atomB.CountPiElectrons;
            // Branch counts are always zero here, so bits 12-15 of both hashes are always zero
            // after Calculate.
            branches[0] = 0;
            branches[1] = 0;
            distanceBin = binDistance;
            // A freshly calculated descriptor counts as one occurrence.
            multiplicity = 1;

            // Layout of the hash: bits 0-3 and 4-7 hold the element codes, 8-9 and 10-11 the
            // pi-electron counts, 12-13 and 14-15 the branch counts, and bits 16 and up the
            // distance bin. Pi-electron counts above 3 overlap the next field.
            hashIndex[0] = atomType[0];
            // Example: C (1) and O (3), one and zero pi electrons, bin 5 give 1 | 3<<4 | 1<<8 |
            // 5<<16 = 327985.
            hashIndex[0] |= atomType[1] << 4;
            hashIndex[0] |= piElectrons[0] << 8;
            hashIndex[0] |= piElectrons[1] << 10;
            hashIndex[0] |= branches[0] << 12;
            hashIndex[0] |= branches[1] << 14;
            hashIndex[0] |= distanceBin << 16;

            // The reverse hash swaps the two atoms, so the pair A-B and the pair B-A produce the
            // same two values in opposite slots.
            hashIndex[1] = atomType[1];
            hashIndex[1] |= atomType[0] << 4;
            hashIndex[1] |= piElectrons[1] << 8;
            hashIndex[1] |= piElectrons[0] << 10;
            hashIndex[1] |= branches[1] << 12;
            hashIndex[1] |= branches[0] << 14;
            hashIndex[1] |= distanceBin << 16;
        }

        /// <summary>
        /// Indicates whether the specified geometric atom pair represent the same information as this one.
        /// </summary>
        public bool IsEqual(GeometricAtomPair gap)
        {
            // Get the descriptor hash values from both atom pairs.
            if (gap == null) throw new ArgumentNullException("gap");
            // Comparing this forward hash against both hashes of the other pair makes equality
            // independent of atom order.
            if (hashIndex[0] == gap.hashIndex[0]) return true;
            return (hashIndex[0] == gap.hashIndex[1]);
        }

        /// <summary>
        /// Gets the bit mask for an element type.
        /// </summary>
        private static int GetBitMask(Element element)
        {
            int bitMask = 0;
            switch (element)
            {
                case Element.B: bitMask = 0; break;
                case Element.C: bitMask = 1; break;
                case Element.N: bitMask = 2; break;
                case Element.O: bitMask = 3; break;
                case Element.F: bitMask = 4; break;
                case Element.Si: bitMask = 5; break;
                case Element.P: bitMask = 6; break;
                case Element.S: bitMask = 7; break;
                case Element.Cl: bitMask = 8; break;
                case Element.Se: bitMask = 9; break;
                case Element.Br: bitMask = 10; break;
                case Element.I: bitMask = 11; break;
                // Elements outside the twelve listed, including hydrogen, throw, so Calculate
                // fails for such atoms.
                default: throw new NotImplementedException(
                    "GeometricAtomPair.GetBitMask: No bitmask is available for element: " + element);
            }
            return bitMask;
        }

        /// <summary>
        /// Gets the element for a bit mask.
        /// </summary>
        private static Element GetElement(int bitMask)
        {
            // Codes outside 0-11 map to Unknown rather than throwing, so ToString still works for
            // values from a stream.
            Element element = Element.Unknown;
            switch (bitMask)
            {
                case 0: element = Element.B; break;
                case 1: element = Element.C; break;
                case 2: element = Element.N; break;
                case 3: element = Element.O; break;
                case 4: element = Element.F; break;
                case 5: element = Element.Si; break;
                case 6: element = Element.P; break;
                case 7: element = Element.S; break;
                case 8: element = Element.Cl; break;
                case 9: element = Element.Se; break;
                case 10: element = Element.Br; break;
                case 11: element = Element.I; break;
            }
            return element;
        }

        /// <summary>
        /// Indicates whether an atom with the specified bit mask is a hetero atom.
        /// </summary>
        private static bool IsHeteroAtom(int bitMask)
        {
            // All elements counted in this algorithm, but carbon are considered hetero atoms.
            return (bitMask != 1);
        }

        #region Input/output methods

        /// <summary>
        /// Reads this <see cref="GeometricAtomPair"/> from an unformatted input stream.
        /// </summary>
        public void Load(BinaryReader stream)
        {
            if (stream == null) throw new ArgumentNullException("stream");
            // Fields are read in the same order Save writes them; changing either order breaks
            // files written by the other.
            atomType[0] = stream.ReadInt32();
            atomType[1] = stream.ReadInt32();
            piElectrons[0] = stream.ReadInt32();
            piElectrons[1] = stream.ReadInt32();
            branches[0] = stream.ReadInt32();
            branches[1] = stream.ReadInt32();
            distanceBin = stream.ReadInt32();
            multiplicity = stream.ReadInt32();
            // The hashes are read back as stored, not recomputed from the fields.
            hashIndex[0] = stream.ReadInt32();
            hashIndex[1] = stream.ReadInt32();
        }

        /// <summary>
        /// Writes this <see cref="GeometricAtomPair"/> to an unformatted output stream.
        /// </summary>
        public void Save(BinaryWriter stream)
        {
            if (stream == null) throw new ArgumentNullException("stream");
            stream.Write(atomType[0]);
            stream.Write(atomType[1]);
            stream.Write(piElectrons[0]);
            stream.Write(piElectrons[1]);
            stream.Write(branches[0]);
            stream.Write(branches[1]);
            stream.Write(distanceBin);
            stream.Write(multiplicity);
            stream.Write(hashIndex[0]);
            stream.Write(hashIndex[1]);
        }

        /// <summary>
        /// Returns a string representation of this atom pair descriptor.
        /// </summary>
        public override string ToString()
        {
            // Format: GAP[element1,piElectrons1,branches1]-[element2,piElectrons2,branches2] - d - m
            return "GAP[" + GetElement(atomType[0]) + "," + piElectrons[0] + "," + branches[0] +
                "]-[" + GetElement(atomType[1]) + "," + piElectrons[1] + "," + branches[1] + "] - " +
                distanceBin + " - " + multiplicity;
        }
        #endregion

        #region Debugging method handlers

        /// <summary>
        /// Writes debug output from this <see cref="GeometricAtomPair"/> to the specified stream.
        /// </summary>
        public void DebugOut(TextWriter outStream)
        {
            if (outStream == null) throw new ArgumentNullException("outStream");
            outStream.WriteLine(ToString());
        }
        #endregion
    }
}
