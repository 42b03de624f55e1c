using System;
using System.Text;
using Base;
using Mathematics;
using Space3D;

namespace Chemistry {
    /// <summary>
    /// Represents a tester which generates conformations of carbon chains while
    /// testing for ring clousure.
    /// </summary>
	public class RingClosureTester {
        /// <summary>
        /// Event that is raised when the test for ring closure is finished for the current
        /// iteration cycle.
        /// </summary>
        public EventHandler NextIterationCycleDone = null;

        /// <summary>
        /// Event that is raised when ring closure is detected.
        /// </summary>
        public EventHandler RingClosureDetected = null;

		/// <summary>
        /// Instance of the carbon chain that shall be tested for ring closure.
        /// </summary>
		private Molecule carbonChain = null;
        /// <summary>
        /// Randomizer module used for generating the conformations.
        /// </summary>
		private Randomizer randomizer = null;
        /// <summary>
        /// Seed value used to initialize the pseudorandom number generator. If the seed
        /// is zero, the generator is initialized without providing a seed.
        /// </summary>
		private int randomSeed = 0;
        /// <summary>
        /// Number of experimental iterations during which random conformations are generated.
        /// </summary>
		private int iterations = 0;

        /// <summary>
        /// Total number of ring closures found in the analysis.
        /// </summary>
		private int ringClosureCount = 0;

        /// <summary>
        /// Distance between the first and the last carbon atom that would lead to a close approach,
        /// which means ring closure.
        /// </summary>
        private double ringClosureDistance = 1.54;
        /// <summary>
        /// Tolerance used to test for close approach.
        /// </summary>
		private double ringClosureDeviationTolerance = 0.154;

        /// <summary>
        /// Array that stores the count of how often a close contact has been registered for
        /// every chain atom respectively.
        /// </summary>
		private int[] closeContactCount = null;
        /// <summary>
        /// Total number of close contacts found in the analysis.
        /// </summary>
		private int closeContactsCount = 0;

        /// <summary>
        /// Defines the maximum distance allowed between two carbon atoms without an approach
        /// being seen as too close.
        /// </summary>
		private double closeContactDistance = 2.0 * ChemicalData.GetAtomicRadius(PeriodicTable.Element.C, ChemicalData.AtomicRadiusSet.Bondi64);

        /// <summary>
        /// Total number of nonbonded atom pairs in the chain molecule.
        /// </summary>
		private int nonbondedPairs = 0;

        /// <summary>
        /// Flag which controls whether statistics shall be gathered or not.
        /// </summary>
        private bool enableStatistics = true;

        /// <summary>
        /// Stores the generations report if this option has been enabled.
        /// </summary>
		private StringBuilder report = null;
        /// <summary>
        /// Flag which controls whether to generate a report or not.
        /// </summary>
		private bool enableReport = true;

        /// <summary>
        /// Progress monitor that visualizes the progress of the generation and which allows
        /// cancelling of the generation.
        /// </summary>
		private IProgressMonitor progressMonitor = null;

        /// <summary>
        /// Initializes new instance of RingClosureTester class.
        /// </summary>
        /// <param name="carbonChainLength">Length of the carbon chain that is to be generated and
        /// analyzed.</param>
        public RingClosureTester(int carbonChainLength) {
            // Lengths below 3 are rejected here, although the message states n ≥ 4; a chain of
            // exactly 3 atoms passes this check.
            if (carbonChainLength < 3)
				throw new ArgumentOutOfRangeException("carbonChainLength", "The length of " +
                    "a flexible carbon chain must satisfy condition: n ≥ 4");

            // The chain is built in Cartesian form and then converted, so the internal coordinates
            // hold the starting bond lengths and angles. GenerateRandomConformation later
            // overwrites only the torsions.
            carbonChain = MolecularModeller.CreateCarbonChain(carbonChainLength);
            carbonChain.SetupInternalCoordinates();
            carbonChain.CartesianToInternal();

            // There is one histogram slot per chain atom, indexed from 0, while the report labels
            // atoms from 1.
            closeContactCount = new int[carbonChainLength];
       
            // Without a seed the randomizer is not reproducible, and randomSeed stays 0. That 0 is
            // what the report prints as σ.
            randomizer = new Randomizer();

            report = new StringBuilder();
        }

        /// <summary>
        /// Initializes new instance of RingClosureTester class.
        /// </summary>
        /// <param name="carbonChainLength">Length of the carbon chain that is to be generated and
        /// analyzed.</param>
        /// <param name="randomSeed">Seed value used to initialize the pseudorandom number genertor.
        /// The same seed will produce the same randomization setup.</param>
		public RingClosureTester(int carbonChainLength, int randomSeed) {
			// This is the same range rule as the unseeded constructor, with the same mismatch
			// against the message.
			if (carbonChainLength < 3)
				throw new ArgumentOutOfRangeException("carbonChainLength", "The length of " +
                    "a flexible carbon chain must satisfy condition: n ≥ 4");

			carbonChain = MolecularModeller.CreateCarbonChain(carbonChainLength);
			carbonChain.SetupInternalCoordinates();
			carbonChain.CartesianToInternal();

			closeContactCount = new int[carbonChainLength];

			// The seed is stored only so that it can be written into the report and statistics
			// files.
			this.randomSeed = randomSeed;
			randomizer = new Randomizer(randomSeed);

			report = new StringBuilder();
        }

        /// <summary>
        /// Gets or sets the a tolerance threshold which is used to check for ring closure. If
        /// the distance of the virtual bond length between the first and the last carbon atom,
        /// i.e. β(N), falls within this complementary range, i.e. β†, then the chain molecule
        /// is considered to have ring closed.
        /// </summary>
        public double RingClosureDeviationTolerance {
            get { return this.ringClosureDeviationTolerance; }
            set {
                // Zero is allowed. With a zero tolerance, a ring closure would need the end-to-end
                // distance to match 1.54 Å within IsEqual's own comparison.
                if (value < 0)
                    throw new ArgumentOutOfRangeException("RingClosureDeviationTolerance",
                        "The tolerance Δβ† used to check for ring closure must satisfy condition: Δβ† ≥ 0");

                this.ringClosureDeviationTolerance = value;
            }
        }


        /// <summary>
        /// Gets or sets the flag that controls whether to generate a report or not.
        /// </summary>
		public bool EnableReport {
			get { return this.enableReport; }
			set { this.enableReport = value; }
		}

        /// <summary>
        /// Gets or sets a flag whether statistics shall be gathered. A matter of performance
        /// troubleshooting.
        /// </summary>
        public bool EnableStatistics {
            get { return this.enableStatistics; }
            set { this.enableStatistics = value; }
        }

        /// <summary>
        /// Gets the number of iterations of the latest analysis.
        /// </summary>
        public int Iterations {
            get { return this.iterations; }
        }

        /// <summary>
        /// Gets the report of the latest analysis.
        /// </summary>
        public string Report {
			// This is empty until PerformTest has finished, and it also stays empty if
			// EnableReport was false at that point.
			get { return this.report.ToString(); }
		}

        /// <summary>
        /// Sets the progress visualizer and canceler.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public IProgressMonitor ProgressMonitor {
            set { this.progressMonitor = value; }
        }

		/// <summary>
        /// Gets the instance of the carbon chain which is being tested for ring closure.
        /// </summary>
		public Molecule CarbonChain {
			get { return this.carbonChain; }
		}

        /// <summary>
        /// Generates a random conformation by randomization of the deterministic
        /// torsions.
        /// </summary>
        public void GenerateRandomConformation() {
            // Only the deterministic torsions are randomized. Bond lengths and angles keep the
            // values taken from the initial chain.
            for (int i = 0; i < this.carbonChain.CountDeterministicBondTorsions; i++) {
                // Values lie in the range -180 to +180 degrees with a step argument of 1.0, and
                // are converted to radians before use.
                double rndTorsion = this.randomizer.NextDouble(-180, +180, 1.0);
                rndTorsion = MathExt.ToRadians(rndTorsion);
                this.carbonChain.SetValueBondTorsion(i, rndTorsion, false);
            }

            // Cartesian coordinates must be rebuilt after the torsions change. PerformStatistics
            // measures distances from atom positions, not from internal coordinates.
            this.carbonChain.InternalToCartesian();
        }

		/// <summary>
        /// Generates detailed report.
        /// </summary>
        private void GenerateReport() {
            // The text is appended, not rebuilt. PerformTest clears the builder through Reset
            // first, so each run holds exactly one report.
            if (this.enableReport) {
                this.report.AppendLine("REPORT OF TESTING A FLEXIBLE CARBON CHAIN FOR RING CLOSURE");
			    this.report.AppendLine();

                this.report.AppendLine("Chain length: N = " + this.carbonChain.CountAtoms.ToString());
                this.report.AppendLine("Conformations generated: M = " + this.iterations.ToString());
			    this.report.AppendLine("Random seed: σ = " + this.randomSeed.ToString());
			    this.report.AppendLine("Tolerance used to check virtual bond length β(N) for ring " +
                    "closure: Δβ† = " + this.ringClosureDeviationTolerance.ToString("F3") + "Å");

                this.report.AppendLine();
                this.report.AppendLine("Total number of ring closures: ∑rc(|β(N) - β†| < Δβ†) = " + this.ringClosureCount.ToString());

                this.report.AppendLine();
                this.report.AppendLine("Number of nonbonded atom pairs: ∑nb(a[i,j]) = " + this.nonbondedPairs.ToString());

                this.report.AppendLine();
                this.report.AppendLine("Total number of close contacts: ∑cc(a[i,j]) = " + this.closeContactsCount.ToString());

                this.report.AppendLine();
                this.report.AppendLine("Frequency H(cc(a[i])) of close contacts cc(a[i]) for " +
                    "each chain atom a[i]:");
                string line;
                // The counts are per atom. Each close pair adds to two atoms, so the histogram
                // sums to twice the total number of close contacts.
                for (int i = 0; i < this.closeContactCount.Length; i++) {
                    line = "H(cc(a[" + (i + 1).ToString() + "])) = " + this.closeContactCount[i].ToString();
                    this.report.AppendLine(line);
                }
            }
		}

        /// <summary>
        /// Writes the report and gathered statistics to files.
        /// </summary>
        /// <param name="directory">Directory in which the files shall be written.</param>
        /// <param name="createSubDirectory">Whether to create additional subdirectory or not.
        /// If true, the subdirectory will be created within the passed directory. The name of the
        /// subdirectory will be based on the length of the carbon chain.</param>
        public void WriteStatistics(string directory, bool createSubDirectory) {
            // The target directory must already exist. Only the optional per-chain subdirectory is
            // created here.
            if (directory == null)
                throw new ArgumentNullException("directory");

            if (!System.IO.Directory.Exists(directory))
                throw new System.IO.DirectoryNotFoundException(directory);

            // For example, a 17-atom chain gives the folder and file prefix "n-C17".
            string folderBasename = "n-C" + this.carbonChain.CountAtoms.ToString();

            string directoryPath = createSubDirectory ? System.IO.Path.Combine(directory, folderBasename) : directory;
            if (!System.IO.Directory.Exists(directoryPath))
                System.IO.Directory.CreateDirectory(directoryPath);

            // Write general report.
            string fileBasenameGeneral = folderBasename + "-Analysis-General.txt";
            // StreamWriter overwrites an existing file, so repeated runs on the same chain length
            // replace earlier results.
            using (System.IO.StreamWriter sw = new System.IO.StreamWriter(
                System.IO.Path.Combine(directoryPath, fileBasenameGeneral))) {

                sw.WriteLine("REPORT OF TESTING A FLEXIBLE CARBON CHAIN FOR RING CLOSURE");
                sw.WriteLine();

                sw.WriteLine("Chain length: N = " + this.carbonChain.CountAtoms.ToString());
                sw.WriteLine("Conformations generated: M = " + this.iterations.ToString());
                sw.WriteLine("Random seed: σ = " + this.randomSeed.ToString());
                sw.WriteLine("Tolerance used to check virtual bond length β(N) for ring " +
                    "closure: Δβ† = " + this.ringClosureDeviationTolerance.ToString("F3") + "Å");
            }

            // Write specific report about scalars.
            string fileBasenameScalar = folderBasename + "-Analysis-Scalars.txt";
            // These values come from the fields as they stand, so a run with statistics disabled
            // writes zeros.
            using (System.IO.StreamWriter sw = new System.IO.StreamWriter(
                System.IO.Path.Combine(directoryPath, fileBasenameScalar))) {

                sw.WriteLine("Total number of ring closures: ∑rc(|β(N) - β†| < Δβ†) = " + this.ringClosureCount.ToString());

                sw.WriteLine();
                sw.WriteLine("Total number of close contacts: ∑cc(a[i,j]) = " + this.closeContactsCount.ToString());

                sw.WriteLine();
                sw.WriteLine("Number of nonbonded atom pairs: ∑nb(a[i,j]) = " + this.nonbondedPairs.ToString());
            }

            // Write specific report about histograms.
            string fileBasenameHistorgrams = folderBasename + "-Analysis-Histograms.txt";
            using (System.IO.StreamWriter sw = new System.IO.StreamWriter(
                System.IO.Path.Combine(directoryPath, fileBasenameHistorgrams))) {

                sw.WriteLine("Frequency H(cc(a[i])) of close contacts cc(a[i]) for " +
                    "each chain atom a[i]:");
                sw.WriteLine();

                sw.WriteLine("a[i]" + "\t" + "H(cc(a[i])");
                string line;
                for (int i = 0; i < this.closeContactCount.Length; i++) {
                    line = (i + 1).ToString() + "\t" + this.closeContactCount[i].ToString();
                    sw.WriteLine(line);
                }
            }
        }

        /// <summary>
        /// Performs analysis based on currently generated conformation.
        /// </summary>
        private void PerformStatistics() {
            // When statistics are disabled, nothing is counted. In that case the ring closure
            // event is never raised either.
            if (this.enableStatistics) {
                Atom a1 = this.carbonChain.GetAtom(0);
                // Only the first and last atoms define ring closure. Intermediate atoms are not
                // considered for it.
                Atom aN = this.carbonChain.GetAtom(this.carbonChain.CountAtoms - 1);
                double distance = Vector3D.CalcDistance(a1, aN);

                // Closure means the end-to-end distance is within the tolerance of a C–C bond
                // length. With the defaults, 1.54 ± 0.154 gives roughly 1.386 to 1.694 Å.
                if (MathExt.IsEqual(distance, this.ringClosureDistance, this.ringClosureDeviationTolerance)) {
                    this.ringClosureCount++;
                    if (this.RingClosureDetected != null)
                        this.RingClosureDetected(this, new EventArgs());
                }

                // Each unordered pair i < j is visited once, so a single pair is never counted
                // twice in one conformation.
                for (int i = 0; i < this.carbonChain.CountAtoms - 1; i++) {
                    Atom ai = this.carbonChain.GetAtom(i);
                    
                    for (int j = i + 1; j < this.carbonChain.CountAtoms; j++) {
                        Atom aj = this.carbonChain.GetAtom(j);

                        // Only for nonbonded pairs we need to test for close contact.
                        if (!ai.IsConnectedTo(aj) && !ai.Is13ConnectedTo(aj) && !ai.Is14ConnectedTo(aj)) {

                            double distance2 = Vector3D.CalcDistance(ai, aj);
                            // The threshold is twice the Bondi carbon radius. This is a strict
                            // less-than test, so an exact touch is not counted.
                            if (distance2 < this.closeContactDistance) {
                                this.closeContactCount[i]++;
                                this.closeContactCount[j]++;
                                this.closeContactsCount++;
                            }
                        }
                    }  // Inner loop.
                } // Outer loop.
            }
        }

        /// <summary>
        /// Performs the test on the carbon chain by generating conformations and testing
        /// these for ring closure.
        /// </summary>
        /// <param name="iterations">Number of iterations.</param>
        public void PerformTest(int iterations) {
            // Zero or negative iterations are rejected before any state is reset, so the previous
            // results survive a bad call.
            if (!(iterations > 0))
                throw new ArgumentOutOfRangeException("iterations", "The specified number of " +
                    "iterations must satisfy condition: i > 0");

            // The reset must come before PrepareStatistics. Otherwise nonbondedPairs would keep
            // adding to the value from the previous run.
            this.Reset();

			// Prepare statistics.
			this.PrepareStatistics();

            EventArgs eventArgsOnNextIteration = new EventArgs();
            int lastProgressMade = 0;
            // This stores the requested count; a cancelled run lowers it to the conformations
            // actually generated.
            this.iterations = iterations;
            for (int i = 0; i < this.iterations; i++) {
                // Generate a conformation by randomization.
                this.GenerateRandomConformation();
                
                // Run the analysis on the generated conformation.
                this.PerformStatistics();

                if (this.NextIterationCycleDone != null)
                    this.NextIterationCycleDone(this, eventArgsOnNextIteration);

                if (this.progressMonitor != null) {
                    // Progress uses i before increment, so it reaches at most (M-1)/M in the loop.
                    // The last iteration then forces 1.0.
                    double progress = (double)i / (double)iterations;
                    int nextProgress = (int)Math.Floor(100.0 * progress);
                    // The monitor is updated at most about once per whole percent. For example,
                    // with M = 1000, roughly every 10th iteration reports progress.
                    if (nextProgress >= lastProgressMade) {
                        this.progressMonitor.Progress = progress;
                        lastProgressMade++;
                    }
                    if (i == (iterations - 1))
                        this.progressMonitor.Progress = 1.0;

                    // Cancelling stops the loop but still falls through to GenerateReport, so
                    // partial counts get reported.
                    if (this.progressMonitor.Canceled)
                    {
                        this.iterations = i + 1;
                        break;
                    }
                }
            }

			// Generate a report.
			this.GenerateReport();
        }

        /// <summary>
        /// Prepares gathering of statistics.
        /// </summary>
		private void PrepareStatistics() {
			if (this.enableStatistics) {
				// The nonbonded pair count depends only on connectivity, not on the conformation.
				// It is therefore computed once per run instead of once per iteration.
				for (int i = 0; i < this.carbonChain.CountAtoms-1; i++) { 
					Atom ai = this.carbonChain.GetAtom(i);

					for (int j = i+1; j < this.carbonChain.CountAtoms; j++) {
						Atom aj = this.carbonChain.GetAtom(j);

						// Only for nonbonded pairs we need to test for close contact.
						if (!ai.IsConnectedTo(aj) && !ai.Is13ConnectedTo(aj) && !ai.Is14ConnectedTo(aj)) {
							this.nonbondedPairs++;
						}
					}  // Inner loop.
				} // Outer loop.			
			}
		}

        /// <summary>
        /// Resets the last analysis.
        /// </summary>
        public void Reset() {
            this.ResetStatistics();
            this.ResetReport();
        }

        /// <summary>
        /// Resets the last report.
        /// </summary>
        private void ResetReport() {
            this.report.Clear();
        }

        /// <summary>
        /// Resets the statistics.
        /// </summary>
		private void ResetStatistics() {
            // The array is zeroed in place instead of reallocated, so its length stays equal to
            // the chain length.
            this.ringClosureCount = 0;

            this.closeContactsCount = 0;
            for (int i = 0; i < this.closeContactCount.Length; i++)
                this.closeContactCount[i] = 0;

            this.nonbondedPairs = 0;
        }
    }
}
