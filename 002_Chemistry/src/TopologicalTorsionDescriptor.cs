using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

using Mathematics;

namespace Chemistry
{
    /// <summary>
    /// Implements the TOTO descriptor.
    /// </summary>
    public class TopologicalTorsionDescriptor : MolecularCalculator<double>
    {
        /// <summary>
        /// One store per descriptor. Calculate, Initialize and Load each clear it first, so results
        /// never pile up across calls.
        /// </summary>
        private TopologicalTorsionStore totoStore = new TopologicalTorsionStore();

        public TopologicalTorsionDescriptor()
            : base()
        {
        }

        /// <summary>
        /// [Overrides <see cref="Chemistry.IChemicalCalculator.Name"/>.]
        /// </summary>
        [Category("General"), Description("The name of the descriptor.")]
        public override string Name
        {
            get
            {
                return "Topological Torsion Descriptor (TOTO)";
            }
        }

        /// <summary>
        /// [Overrides <see cref="Chemistry.IChemicalCalculator{Number}.GetResultTypes"/>.]
        /// </summary>
        public override ResultType[] GetResultTypes()
        {
            return new ResultType[] { ResultType.Vector };
        }

        /// <summary>
        /// [Overrides <see cref="Chemistry.IChemicalCalculator{Number}.CreateNew"/>.]
        /// </summary>
        public override IChemicalCalculator<double> CreateNew()
        {
            return new TopologicalTorsionDescriptor();
        }

        /// <summary>
        /// [Overrides <see cref="Chemistry.ChemicalCalculator{Number}.Initialize"/>.]
        /// </summary>
        protected override void Initialize()
        {
            if (this.MolecularSystem == null)
                throw new InvalidOperationException("TopologicalTorsionDescriptor.Initialize: No molecular system was specified");

            Reset();
        }

        /// <summary>
        /// [Overrides <see cref="Chemistry.IChemicalCalculator{Number}.Calculate"/>.]
        /// </summary>
        public override void Calculate()
        {
            // The store is cleared even when no molecular system is set, so Calculate then leaves
            // an empty descriptor rather than stale torsions.
            Reset();

            if (this.MolecularSystem != null)
            {
                for (int mi = 0; mi < this.MolecularSystem.CountMolecules; mi++)
                    CreateTotos(this.MolecularSystem[mi]);
            }
        }

        /// <summary>
        /// [Overrides <see cref="Chemistry.IChemicalCalculator{Number}.GetResult"/>.]
        /// </summary>
        public override void GetResult(Vector<double> x)
        {
            throw new NotImplementedException("TopologicalTorsionDescriptor.GetResult");
        }

        private void Reset()
        {
            totoStore.Clear();
        }

        /// <summary>
        /// Create all topological torsions present in the specified molecule.
        /// </summary>
        private void CreateTotos(Molecule molecule)
        {
            Bond bond = null;
            Atom atomB = null, atomC, atomD;

            // Each bond is the central B–C pair of the torsions built around it. Bonds to hydrogen
            // are skipped, so every torsion has four non-hydrogen atoms.
            for (int bi = 0; bi < molecule.CountBonds; bi++)
            {
                bond = molecule.GetBond(bi);

                if (bond.AtomA.Element == PeriodicTable.Element.H || bond.AtomB.Element == PeriodicTable.Element.H)
                    continue;

                // Every bond is visited once, in a single orientation. The store matches a torsion
                // against both its forward and reverse hash, so D-B-C-A and A-C-B-D count as the
                // same torsion.
                atomB = bond.AtomA;
                atomC = bond.AtomB;

                for (int bai = 0; bai < atomB.CountBonds; bai++)
                {
                    atomD = atomB.GetConnectedAtom(bai);

                    // The outer atom on B's side must not be C, or the chain would fold back along
                    // the central bond.
                    if (atomD.Element == PeriodicTable.Element.H || atomD == atomC)
                        continue;

                    for (int bbi = 0; bbi < atomC.CountBonds; bbi++)
                    {
                        Atom atomA = atomC.GetConnectedAtom(bbi);

                        // The same rule on C's side: the outer atom must not be B.
                        if (atomA.Element == PeriodicTable.Element.H || atomA == atomB)
                            continue;

                        totoStore.Add(atomD, atomB, atomC, atomA);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the TOTO distance (= 1 - TOTO similarity) between this descriptor and the specified TOTO descriptor.
        /// </summary>
        public double CalcDistance(TopologicalTorsionDescriptor totoDescriptor)
        {
            return (1.0 - CalcSimilarity(totoDescriptor));
        }

        /// <summary>
        /// Returns the TOTO similarity between this descriptor and the specified TOTO descriptor.
        /// </summary>
        public double CalcSimilarity(TopologicalTorsionDescriptor totoDescriptor)
        {
            if (totoDescriptor == null)
                throw new ArgumentNullException("totoDescriptor");

            double similarity = 0.0;

            // An empty store gives similarity 0 and skips the division. When this store has
            // torsions, the denominator is at least 1, so it cannot divide by zero.
            if (totoStore.Count > 0)
            {
                int totalMultiples = totoStore.SumMultiplicities;
                int totalMultiplesOfD = totoDescriptor.totoStore.SumMultiplicities;
                int commonMultiples = 0;

                for (int i = 0; i < totoStore.Count; i++)
                {
                    TopologicalTorsion totoA = totoStore[i];

                    for (int j = 0; j < totoDescriptor.totoStore.Count; j++)
                    {
                        TopologicalTorsion totoB = totoDescriptor.totoStore[j];

                        if (totoA.IsEqual(totoB))
                        {
                            // Repeated torsions share only their smaller count. For example,
                            // multiplicities 3 and 1 contribute 1.
                            commonMultiples += Math.Min(totoA.Multiplicity, totoB.Multiplicity);
                        }
                    }
                }
                
                // This is the Dice coefficient over multiplicities. For example, this store holds
                // x×2 and y×1, and the other holds x×1 and z×3. Then common = 1 and totals = 3 +
                // 4, so similarity = 2·1/7 ≈ 0.286, and CalcDistance gives ≈ 0.714.
                similarity = (2.0 * commonMultiples) / (totalMultiples + totalMultiplesOfD);
            }

            return similarity;
        }

        /// <summary>
        /// Load this descriptor with data in the specified stream.
        /// </summary>
        public void Load(BinaryReader stream)
        {
            // The loaded torsions no longer belong to any molecular system. A later Calculate
            // would therefore produce an empty store.
            this.MolecularSystem = null; // just to make sure not current molecular system is accessed while loading.
            totoStore.Load(stream);
        }

        /// <summary>
        /// Save this descriptor to the specified binary writer.
        /// </summary>
        public void Save(BinaryWriter stream)
        {
            totoStore.Save(stream);
        }

        /// <summary>
        /// Output this descriptor to the specified stream writer.
        /// </summary>
        public void DebugOut(StreamWriter outStream)
        {
            for (int i = 0; i < totoStore.Count; i++)
            {
                TopologicalTorsion totoA = totoStore[i];
                totoA.DebugOut(outStream);
            }
        }

        /// <summary>
        /// Output this descriptor to the specified file.
        /// </summary>
        public void DebugOut(string path)
        {
            using (StreamWriter writer = new StreamWriter(path))
            {
                DebugOut(writer);
            }
        }

        /// <summary>
        /// Get the topological torsions.
        /// </summary>
        public void GetTopologicalTorsions(IList<TopologicalTorsion> totos)
        {
            if (totos == null)
                throw new ArgumentNullException("totos");

            // Appends to the caller's list without clearing it. The items are the stored instances
            // themselves.
            for (int i = 0; i < totoStore.Count; i++)
                totos.Add(totoStore[i]);
        }
    }
}
