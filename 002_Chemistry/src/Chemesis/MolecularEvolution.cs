/*
 * Builds molecules by evolving a chemical space from a fragment distribution and a table of bond
 * data, then collects, tags, scores and sorts the results. The constructor prepares the fragment
 * distribution, the bond table and a shared randomizer, and hands the randomizer to the chemical
 * space. The settings properties pass straight through to that space. Run and RunX initialize the
 * space with the distribution and bond table before each evolution. Run gathers the molecules into
 * one list that later calls keep appending to, and AssignApproximateEnergies and the two comparers
 * work on the energy properties it writes.
 */
using System;
using System.Collections.Generic;

using Chemistry.Chemesis;
using Base;
using Evolution.Lorlavia;
using static Chemistry.PeriodicTable;
using Space3D;


namespace Chemistry.Chemesis
{
    /// <summary>
    /// A chemical space identified as an ensemble of all molecules composed from
    /// a given set of predefined fragments (nodes) by interconnecting each other
    /// through given bonds is a hyperbolic chemical space.
    /// </summary>
    public class MolecularEvolution
    {
        /// <summary>
        /// Created once in the constructor and shared with the chemical space, so every run draws
        /// from the same random sequence.
        /// </summary>
        private Randomizer randomizer = null;

        /// <summary>
        /// Evolution engine; it holds all the settings exposed by the properties below and is
        /// re-initialized by Run and RunX before evolving.
        /// </summary>
        private CChemicalXSpace chemicalSpace = null;

        /// <summary>
        /// Fragments and their multiplicity, passed to the chemical space on every Initialize call
        /// and read by Run to size the sub-space loop.
        /// </summary>
        private FragmentDistribution fragmentDistribution = null;

        /// <summary>
        /// Bond table built by the parameterless CreateBondInformation; it feeds the chemical space
        /// and SumUpBondEnergies.
        /// </summary>
        private BondInformation bondInformation = null;

        /// <summary>
        /// Molecules collected by Run. Only Run adds to it, and nothing here clears it, so calling
        /// Run twice keeps the first run's molecules.
        /// </summary>
        private List<CMolecule> molecules = new List<CMolecule>();


        /// <summary>
        /// Throws if fragmentInfos is null or multiplicity is below 1, so a multiplicity of 0 never
        /// reaches FragmentDistribution.
        /// </summary>
        public MolecularEvolution(FragmentInfo[] fragmentInfos, int multiplicity)
        {
            if (fragmentInfos == null)
                throw new ArgumentNullException("fragmentInfos");

            if (multiplicity < 1)
                throw new ArgumentOutOfRangeException("multiplicity", "A multiplicity must satisfy condition: m ≥ 1");

            this.fragmentDistribution = new FragmentDistribution(fragmentInfos, multiplicity);

            // Precalculation runs once here on the fixed table, before the table is passed to the
            // chemical space in Run or RunX.
            this.bondInformation = CreateBondInformation();

            this.bondInformation.PerformPrecalculations();


            this.randomizer = new Randomizer();

            this.chemicalSpace = new CChemicalXSpace();

            // The chemical space is only given its randomizer here; Initialize is not called until
            // Run or RunX.
            this.chemicalSpace.Randomizer = this.randomizer;
        }


        #region Properties

        /// <summary>
        /// Each property below stores nothing itself and reads or writes the matching setting on
        /// the chemical space.
        /// </summary>
        public EvolutionAlgorithm EvolutionAlgorithm
        {
            get { return this.chemicalSpace.EvolutionAlgorithm; }
            set { this.chemicalSpace.EvolutionAlgorithm = value; }
        }

        public double InteractionProbabilityScale
        {
            get { return this.chemicalSpace.InteractionProbabilityScale; }
            set { this.chemicalSpace.InteractionProbabilityScale = value; }
        }

        public PairBuildingMode PairBuildingMode
        {
            get { return this.chemicalSpace.PairBuildingMode; }
            set { this.chemicalSpace.PairBuildingMode = value; }
        }

        public PairSelectionMode PairSelectionMode
        {
            get { return this.chemicalSpace.PairSelectionMode; }
            set { this.chemicalSpace.PairSelectionMode = value; }
        }

        public PairSelectionStrategy PairSelectionStrategy
        {
            get { return this.chemicalSpace.PairSelectionStrategy; }
            set { this.chemicalSpace.PairSelectionStrategy = value; }
        }

        public bool UseInteractionProbabilityScale
        {
            get { return this.chemicalSpace.UseInteractionProbabilityScale; }
            set { this.chemicalSpace.UseInteractionProbabilityScale = value; }
        }

        public bool UseMultiSetupOfInteractions
        {
            get { return this.chemicalSpace.UseMultiSetupOfInteractions; }
            set { this.chemicalSpace.UseMultiSetupOfInteractions = value; }
        }

        public bool UseMultiTriggerOfInteractions
        {
            get { return this.chemicalSpace.UseMultiTriggerOfInteractions; }
            set { this.chemicalSpace.UseMultiTriggerOfInteractions = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns a new array each call, so callers can't change the internal list, though the
        /// molecule objects themselves are shared.
        /// </summary>
        public CMolecule[] GetMolecules()
        {
            return this.molecules.ToArray();
        }

        /// <summary>
        /// Evolves once and writes each resulting pool to its own SDF file.
        /// </summary>
        public void RunX(IProgressMonitor progressMonitor)
        {
            // Initialize comes first so the evolution starts from the fragment distribution rather
            // than from any earlier run's state.
            this.chemicalSpace.Initialize(this.fragmentDistribution, this.bondInformation);

            EvolutionParameters parameters = new EvolutionParameters(1, true);
            this.chemicalSpace.Evolute(parameters);

            for (int i = 0; i < this.chemicalSpace.CountPools; i++)
            {
                Pool pool = this.chemicalSpace.GetPool(i);

                // Pool files are numbered from 1: pool index 0 goes to Pool_1.sdf, index 2 to
                // Pool_3.sdf.
                string poolFilePath = @"C:\Temp\SelfOrganisation\Pool_" + (i + 1).ToString() + ".sdf";

                SdfFile file = new SdfFile(poolFilePath);

                try
                {
                    file.ProcessAssociatedData = true;

                    // Append mode adds to any existing file instead of replacing it, so running
                    // again adds the new molecules after the old ones.
                    file.Open(ChemicalObjectStore.OpenMode.Append);

                    IList<IAbstract> abstracta = pool.GetAbstracta();

                    for (int j = 0; j < abstracta.Count; j++)
                    {
                        // Abstracta that are not CMolecule instances give null here and are
                        // skipped, not written.
                        CMolecule molecule = abstracta[j] as CMolecule;

                        if (molecule != null)
                        {
                            file.Append(molecule);
                        }
                    }
                }
                catch (Exception e)
                {
                    throw e;
                }
                finally
                {
                    // Close runs whether or not Open or Append threw, so each pool's file is
                    // released before the next pool or before the exception leaves the method.
                    file.Close();
                }
            }
        }

        /// <summary>
        /// Chooses between evolving one space in repeated sub-space steps and evolving a fresh
        /// space many times. Each non-terminated run adds its molecules, tagged with the run
        /// number, to the shared list.
        /// </summary>
        public void Run(int meanCountBonds, bool useSubSpaces, IProgressMonitor progressMonitor)
        {
            // Non-hydrogen atom count of the fragment distribution; it limits how many sub-space
            // runs fit.
            int countNonHydrogenAtoms = this.fragmentDistribution.GetCountNonHydrogenAtoms(true);
            EvolutionParameters parameters;

            if (useSubSpaces)
            {
                // Here meanCountBonds must be greater than 1. At 1 the value is 0 and the integer
                // division below throws DivideByZeroException.
                int countBonds = meanCountBonds - 1;

                // For example, 60 non-hydrogen atoms with meanCountBonds 4 give countBonds 3 and
                // 60 / 3 = 20 runs. The integer division drops any remainder.
                int countRuns = countNonHydrogenAtoms / countBonds;

                parameters = new EvolutionParameters(countBonds, meanCountBonds);
               
                // The space is initialized once, before the loop, so each Evolute call continues
                // from what the previous call left.
                this.chemicalSpace.Initialize(this.fragmentDistribution, this.bondInformation);

                for (int runNumber = 1; runNumber <= countRuns; runNumber++)
                {
                    EvolutionResults results = this.chemicalSpace.Evolute(parameters);

                    // A terminated result ends the whole loop, so the runs after it are not
                    // attempted.
                    if (!results.Terminated)
                    {
                        // Only the molecules of the returned sub-space are taken, not those of the
                        // whole space.
                        CMolecule[] molecules = (results.SubSpace as CChemicalSpace).GetMolecules();

                        AssignEvolutionId(molecules, runNumber);

                        // With this flag false, every molecule is appended, including ones equal
                        // to molecules already held.
                        bool removeDublets = false;

                        if (removeDublets)
                            AddWithoutDuplicates(molecules, this.molecules);
                        else
                            this.molecules.AddRange(molecules);

                        if (progressMonitor != null)
                        {
                            // Progress is reported only on every tenth run. With 20 runs it
                            // reports 0.5 at run 10 and 1.0 at run 20, but with 25 runs the last
                            // report is 0.8.
                            if (runNumber % 10 == 0)
                            {
                                double progress = (double)runNumber / (double)countRuns;
                                progressMonitor.Progress = progress;
                            }
                        }
                    }
                    else
                        break;
                }
            }
            else
            {
                parameters = new EvolutionParameters(meanCountBonds);

                // The run count grows with the square of meanCountBonds and is capped at 1000.
                // meanCountBonds 4 gives 80 runs, and 15 gives 1125, which is cut to 1000.
                int countRuns = Math.Min(5 * meanCountBonds * meanCountBonds, 1000);

                for (int runNumber = 1; runNumber <= countRuns; runNumber++)
                {
                    // Re-initializing on every pass makes each run independent and starts it from
                    // the full fragment distribution.
                    this.chemicalSpace.Initialize(this.fragmentDistribution, this.bondInformation);

                    EvolutionResults results = this.chemicalSpace.Evolute(parameters);

                    if (!results.Terminated)
                    {
                        // The whole space's molecules are taken here, unlike the sub-space branch.
                        CMolecule[] molecules = this.chemicalSpace.GetMolecules();

                        AssignEvolutionId(molecules, runNumber);

                        bool removeDublets = false;

                        if (removeDublets)
                            AddWithoutDuplicates(molecules, this.molecules);
                        else
                            this.molecules.AddRange(molecules);

                        if (progressMonitor != null)
                        {
                            if (runNumber % 10 == 0)
                            {
                                double progress = (double)runNumber / (double)countRuns;
                                progressMonitor.Progress = progress;
                            }
                        }
                    }
                    else
                        break;
                }
            }
        }

        /// <summary>
        /// Adds each new molecule whose Molecule.IsEqual check fails against every molecule in
        /// existingMolecules. The list grows while the loop runs, so two equal molecules in
        /// newMolecules are also kept only once. The cost is one comparison per pair.
        /// </summary>
        private static void AddWithoutDuplicates(CMolecule[] newMolecules, IList<CMolecule> existingMolecules)
        {
            for (int i = 0; i < newMolecules.Length; i++)
            {
                CMolecule newMolecule = newMolecules[i];

                bool isNew = true;

                for (int j = 0; j < existingMolecules.Count; j++)
                {
                    CMolecule existingMolecule = existingMolecules[j];

                    if (Molecule.IsEqual(newMolecule, existingMolecule))
                    {
                        isNew = false;

                        break;
                    }
                }

                if (isNew)
                    existingMolecules.Add(newMolecule);
            }
        }

        /// <summary>
        /// Writes the run number as text under the "Evolution ID" property of each molecule, so
        /// molecules from the same run can be grouped later.
        /// </summary>
        private static void AssignEvolutionId(Molecule[] molecules, int id)
        {
            for (int i = 0; i < molecules.Length; i++)
                molecules[i].Properties.Add("Evolution ID", id.ToString());
        }

        /// <summary>
        /// Stores each molecule's summed bond energy and that sum divided by its bond count, both
        /// as text with two decimals.
        /// </summary>
        public void AssignApproximateEnergies(Molecule[] molecules)
        {
            if (molecules == null)
            	throw new ArgumentNullException("molecules");

            for (int i = 0; i < molecules.Length; i++)
            {
                Molecule molecule = molecules[i];

                double energy = SumUpBondEnergies(molecule);

                // A molecule with no bonds has a sum of 0 and a bond count of 0. The double
                // division then gives NaN, which is written as that text.
                double relativeEnergy = energy / molecule.CountBonds;

                // Properties are written with two decimals, so the comparers below work on values
                // rounded to 0.01.
                molecule.Properties.Add("E[kJ/mol]", energy.ToString("F2"));
                molecule.Properties.Add("E[kJ/mol]/#bonds", relativeEnergy.ToString("F2"));
            }
        }

        /// <summary>
        /// Orders molecules by ascending "E[kJ/mol]" and matches Comparison&lt;Molecule&gt;, so it
        /// can be passed to List.Sort. Both molecules must already carry the property from
        /// AssignApproximateEnergies, or an ArgumentException names the one that lacks it.
        /// </summary>
        public static int CompareMoleculesByPropertyEnergy(Molecule x, Molecule y)
        {
            if (x == null)
                throw new ArgumentNullException("x");

            if (y == null)
                throw new ArgumentNullException("y");

            if (!x.Properties.ContainsKey("E[kJ/mol]"))
                throw new ArgumentException("The specified molecule does not provide an additonal property E[kJ/mol]", "x");

            if (!y.Properties.ContainsKey("E[kJ/mol]"))
                throw new ArgumentException("The specified molecule does not provide an additonal property E[kJ/mol]", "y");

            // Parsing uses the current culture, the same one ToString("F2") used when writing, so
            // the text reads back as the stored number.
            double energyX = Double.Parse(x.Properties["E[kJ/mol]"]);
            double energyY = Double.Parse(y.Properties["E[kJ/mol]"]);

            // Values equal after two-decimal rounding compare as 0. A NaN fails both tests and
            // also gives 0.
            if (energyX < energyY) return -1;
            else if (energyX > energyY) return 1;

            return 0;
        }

        /// <summary>
        /// Same as CompareMoleculesByPropertyEnergy but on the per-bond value "E[kJ/mol]/#bonds",
        /// and with the same need for AssignApproximateEnergies to have run first.
        /// </summary>
        public static int CompareMoleculesByPropertyRelativeEnergy(Molecule x, Molecule y)
        {
            if (x == null)
                throw new ArgumentNullException("x");

            if (y == null)
                throw new ArgumentNullException("y");

            if (!x.Properties.ContainsKey("E[kJ/mol]/#bonds"))
                throw new ArgumentException("The specified molecule does not provide an additonal property E[kJ/mol]/#bonds", "x");

            if (!y.Properties.ContainsKey("E[kJ/mol]/#bonds"))
                throw new ArgumentException("The specified molecule does not provide an additonal property E[kJ/mol]/#bonds", "y");

            double energyX = Double.Parse(x.Properties["E[kJ/mol]/#bonds"]);
            double energyY = Double.Parse(y.Properties["E[kJ/mol]/#bonds"]);

            if (energyX < energyY) return -1;
            else if (energyX > energyY) return 1;

            return 0;
        }

        #endregion


        #region Initialization and finalization

        /// <summary>
        /// Builds the fixed bond table used by the constructor. Each entry pairs two elements and a
        /// bond type with two numeric values.
        /// </summary>
        public static BondInformation CreateBondInformation()
        {
            BondInformation bondInfo = new BondInformation();

            #region Binding energies for homonuclear and heteronuclear bonds

            bondInfo.Add(new BondInfo(Element.F, Element.F, BondType.Single, 159d, 142d));
            bondInfo.Add(new BondInfo(Element.Cl, Element.Cl, BondType.Single, 242d, 199d));
            bondInfo.Add(new BondInfo(Element.Br, Element.Br, BondType.Single, 193d, 228d));
            bondInfo.Add(new BondInfo(Element.I, Element.I, BondType.Single, 151d, 267d));
            bondInfo.Add(new BondInfo(Element.Br, Element.Cl, BondType.Single, 219d, 214d));
            bondInfo.Add(new BondInfo(Element.Br, Element.Cl, BondType.Single, 249d, 176d));
            bondInfo.Add(new BondInfo(Element.Cl, Element.F, BondType.Single, 253d, 163d));
            bondInfo.Add(new BondInfo(Element.Cl, Element.I, BondType.Single, 211d, 232d));

            // Entries with hydrogen listed first. The hydrogen–carbon pair is also entered below
            // with carbon first, so both element orders have an entry.
            bondInfo.Add(new BondInfo(Element.H, Element.C, BondType.Single, 413d, 108d));
            bondInfo.Add(new BondInfo(Element.H, Element.O, BondType.Single, 463d, 97d));
            bondInfo.Add(new BondInfo(Element.H, Element.N, BondType.Single, 391d, 101d));
            bondInfo.Add(new BondInfo(Element.H, Element.P, BondType.Single, 322d, 142d));
            bondInfo.Add(new BondInfo(Element.H, Element.S, BondType.Single, 367d, 134d));
            bondInfo.Add(new BondInfo(Element.H, Element.F, BondType.Single, 567d, 92d));
            bondInfo.Add(new BondInfo(Element.H, Element.Cl, BondType.Single, 431d, 128d));
            bondInfo.Add(new BondInfo(Element.H, Element.Br, BondType.Single, 366d, 141d));
            bondInfo.Add(new BondInfo(Element.H, Element.I, BondType.Single, 298d, 160d));

            // Carbon with the other elements, including double and triple entries where the table
            // gives them.
            bondInfo.Add(new BondInfo(Element.C, Element.H, BondType.Single, 413d, 108d));
            bondInfo.Add(new BondInfo(Element.C, Element.O, BondType.Single, 358d, 143d));
            bondInfo.Add(new BondInfo(Element.C, Element.O, BondType.Double, 745d, 122d));
            bondInfo.Add(new BondInfo(Element.C, Element.N, BondType.Single, 305d, 147d));
            bondInfo.Add(new BondInfo(Element.C, Element.N, BondType.Double, 615d, 130d));
            bondInfo.Add(new BondInfo(Element.C, Element.N, BondType.Triple, 891d, 116d));
            bondInfo.Add(new BondInfo(Element.C, Element.P, BondType.Single, 264d, 184d));
            bondInfo.Add(new BondInfo(Element.C, Element.S, BondType.Single, 272d, 182d));
            bondInfo.Add(new BondInfo(Element.C, Element.S, BondType.Double, 536d, 189d));
            bondInfo.Add(new BondInfo(Element.C, Element.F, BondType.Single, 489d, 138d));
            bondInfo.Add(new BondInfo(Element.C, Element.Cl, BondType.Single, 339d, 177d));
            bondInfo.Add(new BondInfo(Element.C, Element.Br, BondType.Single, 285d, 194d));
            bondInfo.Add(new BondInfo(Element.C, Element.I, BondType.Single, 218d, 214d));

            bondInfo.Add(new BondInfo(Element.O, Element.N, BondType.Double, 607d, 120d));
            bondInfo.Add(new BondInfo(Element.O, Element.N, BondType.Single, 201d, 136d));
            bondInfo.Add(new BondInfo(Element.O, Element.P, BondType.Single, 335d, 154d));
            bondInfo.Add(new BondInfo(Element.O, Element.S, BondType.Double, 420d, 143d));
            bondInfo.Add(new BondInfo(Element.O, Element.F, BondType.Single, 193d, 142d));
            bondInfo.Add(new BondInfo(Element.O, Element.N, BondType.Single, 208d, 170d));
            #endregion

            #region Binding energies for homonuclear bonds


            // Create bond for different bind types between carbon atoms
            bondInfo.Add(new BondInfo(Element.C, Element.C, BondType.Single, 348d, 154d));
            bondInfo.Add(new BondInfo(Element.C, Element.C, BondType.Double, 614d, 134d));
            bondInfo.Add(new BondInfo(Element.C, Element.C, BondType.Triple, 839d, 120d));

            // Create bonds for different bind types between hydrogen atoms
            bondInfo.Add(new BondInfo(Element.H, Element.H, BondType.Single, 436d, 74d));

            // Create bonds for different bind types between nitrogen atoms
            bondInfo.Add(new BondInfo(Element.N, Element.N, BondType.Single, 136d, 74d));
            bondInfo.Add(new BondInfo(Element.N, Element.N, BondType.Double, 418d, 125d));
            bondInfo.Add(new BondInfo(Element.N, Element.N, BondType.Triple, 945d, 110d));

            // Create bonds for different bind types between oxygen atoms
            bondInfo.Add(new BondInfo(Element.O, Element.O, BondType.Single, 146d, 148d));
            bondInfo.Add(new BondInfo(Element.O, Element.O, BondType.Double, 489d, 121d));

            // Create bonds for different bind types between phosphor atoms;
            bondInfo.Add(new BondInfo(Element.P, Element.P, BondType.Single, 172d, 211d));

            // Create bonds for different bind types between sulfur atoms
            bondInfo.Add(new BondInfo(Element.S, Element.S, BondType.Single, 255d, 205d));
            #endregion

            return bondInfo;
        }

        /// <summary>
        /// Builds a bond table from statistics. It reads the SMILES file for each compound class
        /// and counts how often each combination of two elements and a bond type occurs. Unlike the
        /// fixed table, entries start with no energy values and a source of Statistics.
        /// </summary>
        public static BondInformation CreateBondInformation(CompoundClass[] compoundClasses)
        {
            if (compoundClasses == null)
            	throw new ArgumentNullException("compoundClasses");

            BondInformation bondInformation = new BondInformation();

            // GetCompoundFilePaths adds exactly one path per class in the same order, or throws,
            // so index i here matches compoundClasses[i].
            string[] compoundFilePaths = GetCompoundFilePaths(compoundClasses);

            for (int i = 0; i < compoundClasses.Length; i++)
            {
                // The using block disposes each file even when reading throws, before the next
                // class's file is opened.
                using (SmiFile file = new SmiFile(compoundFilePaths[i]))
                {
                    file.Open(ChemicalObjectStore.OpenMode.Browse);

                    // One Molecule instance is filled by every Next call. Clearing it after each
                    // record stops atoms and bonds from piling up across records.
                    Molecule molecule = new Molecule();

                    while (file.Next(molecule))
                    {
                        for (int j = 0; j < molecule.CountBonds; j++)
                        {
                            Bond bond = molecule.GetBond(j);

                            // The key is AtomA's element, AtomB's element and the bond type in
                            // that order. The first bond seen with a key creates its entry, and
                            // later bonds increase its count.
                            BondInfo bondInfo = bondInformation.FindBondInfo(bond.AtomA.Element, bond.AtomB.Element, bond.BondType);

                            if (bondInfo == null)
                            {
                                bondInfo = new BondInfo(bond.AtomA.Element, bond.AtomB.Element, bond.BondType, BondDataSource.Statistics);

                                bondInformation.Add(bondInfo);
                            }

                            bondInfo.IncrementFrequency();             
                        }

                        molecule.Clear();
                    }
                }
            }

            return bondInformation;
        }

        /// <summary>
        /// Adds up the Energy of the table entry for each bond. A bond whose element pair and type
        /// have no entry adds nothing, so a molecule with no matching bonds sums to 0.
        /// </summary>
        private double SumUpBondEnergies(Molecule molecule)
        {          
            double sum = 0d;

            for (int i = 0; i < molecule.CountBonds; i++)
            {
                Bond bond = molecule.GetBond(i);

                BondInfo bondInfo = this.bondInformation.FindBondInfo(bond.AtomA.Element, bond.AtomB.Element, bond.BondType);

                if (bondInfo != null)
                    sum += bondInfo.Energy;
            }

            return sum;
        }

        /// <summary>
        /// Builds a distribution from fragment infos without a multiplicity, unlike the
        /// constructor.
        /// </summary>
        private static FragmentDistribution CreateFragmentDistribution(FragmentInfo[] fragmentInfos)
        {
            if (fragmentInfos == null)
        	    throw new ArgumentNullException("fragmentInfos");

            return new FragmentDistribution(fragmentInfos);
        }

        /// <summary>
        /// Opens each compound class's SMILES file in browse mode and steps through every molecule
        /// and its atoms. One Molecule instance is reused and cleared after each record.
        /// </summary>
        private static FragmentDistribution CreaterFragmentDistribution(CompoundClass[] compoundClasses)
        {
            if (compoundClasses == null)
            	throw new ArgumentNullException("compoundClasses");

            FragmentDistribution distribution = null;

            string[] compoundFilePaths = GetCompoundFilePaths(compoundClasses);

            for (int i = 0; i < compoundFilePaths.Length; i++)
            {
                using (SmiFile file = new SmiFile(compoundFilePaths[i]))
                {
                    file.Open(ChemicalObjectStore.OpenMode.Browse);

                    Molecule molecule = new Molecule();

                    while (file.Next(molecule))
                    {
                        for (int k = 0; k < molecule.CountAtoms; k++)
                        {
                            Atom atom = molecule.GetAtom(k);
                        }

                        molecule.Clear();
                    }
                }
            }

            return distribution;
        }

        /// <summary>
        /// Maps each compound class to a fixed SMILES file path, keeping the input order and
        /// repeating paths for repeated classes.
        /// </summary>
        private static string[] GetCompoundFilePaths(CompoundClass[] compoundClasses)
        {
            if (compoundClasses == null)
                throw new ArgumentNullException("compoundClasses");

            List<string> filePaths = new List<string>(compoundClasses.Length);

            for (int i = 0; i < compoundClasses.Length; i++)
            {
                CompoundClass compoundClass = compoundClasses[i];

                switch (compoundClass)
                {
                    case CompoundClass.AminoAcids:
                        filePaths.Add(@"C:\Chemistry\Research\SelfOrganisation\AminoAcids.smiles");
                        break;
                    case CompoundClass.NucleoBases:
                        filePaths.Add(@"C:\Chemistry\Research\SelfOrganisation\NucleoBases.smiles");
                        break;
                    case CompoundClass.DesoxyNucleosides:
                        filePaths.Add(@"C:\Chemistry\Research\SelfOrganisation\DesoxyNucleosides.smiles");
                        break;
                    // Any other class throws NotSupportedException, so callers never get back a
                    // partial list of paths.
                    default:
                        throw new NotSupportedException("Unable to provide bond information for compound class [" + compoundClass.ToString() + "] : no compound file availalbe");
                }
            }

            return filePaths.ToArray();
        }
        #endregion
    }
}
