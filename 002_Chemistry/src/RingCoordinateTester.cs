/*
 * Measures how well FractalRingCoordinates3D keeps preset bond angles and avoids close contacts
 * over many random conformations. PerformTest clears the counters and counts nonbonded pairs once.
 * Each iteration then draws every ring and pseudo ring coordinate from its domain, has the ring
 * coordinates compute Cartesian positions, and adds that conformation's angle deviations and close
 * contacts to arrays sized by ring size. When the loop ends, or is canceled through the progress
 * monitor, the totals are formatted into Report. WriteStatistics writes the same figures into four
 * text files. RingCoordinateTester only stores an IRingCoordinates.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using Base;
using Space3D;
using Mathematics;

namespace Chemistry
{
	/// <summary>
	/// Holds the given IRingCoordinates without a null check and has no other members.
	/// </summary>
	public class RingCoordinateTester
	{
		private IRingCoordinates			ringCoordinates			= null;

		public RingCoordinateTester(IRingCoordinates ringCoordinates)
		{
			this.ringCoordinates = ringCoordinates;
		}
	}

	public class FractalRingCoordinates3DTester
	{
		//Ring coordinates
		private FractalRingCoordinates3D	ringCoordinates			= null;
		//Random number generator
		private Randomizer					randomizer				= null;
		/// <summary>
		/// This stays 0 with the seedless constructor, so reports then show a seed of 0.
		/// </summary>
		private int							randomSeed				= 0;

		/// <summary>
		/// Set by PerformTest and lowered to the number actually generated on cancel. It is the
		/// divisor of the mean deviations.
		/// </summary>
		private int							iterations				= 0;

		//Statistics
		private double[]					bondAngleDeviation		= null;
		/// <summary>
		/// Minimum and maximum are taken only over deviations beyond the tolerance. If angle i
		/// never exceeds it, they keep their reset values of double.MaxValue and double.MinValue.
		/// </summary>
		private double[]					bondAngleMinDeviation	= null;
		private double[]					bondAngleMaxDeviation	= null;
		private int[]						bondAngleDeviationCount = null;
		/// <summary>
		/// Indexed by how many of one conformation's angles exceeded the tolerance, from 0 to ring
		/// size, hence ringSize + 1 entries. For example, a conformation with two deviating angles
		/// adds one to entry 2.
		/// </summary>
		private int[]						bondAngleDeviationsHistogram = null;
		/// <summary>
		/// In radians; compared with the absolute difference of real and preset angles.
		/// </summary>
		private double						bondAngleDeviationTolerance = MathExt.ToRadians(0.1);
		private int							bondAngleDeviationsCount = 0;

		/// <summary>
		/// Per-atom counts, in which each close pair adds to both atoms, so their sum is twice
		/// closeContactsCount.
		/// </summary>
		private int[]						closeContactCount		= null;
		private int							closeContactsCount		= 0;
		/// <summary>
		/// Twice the Bondi carbon radius. Nonbonded pairs closer than this count as close contacts.
		/// </summary>
		private double						closeContactDistance	= 2.0*ChemicalData.GetAtomicRadius(PeriodicTable.Element.C, ChemicalData.AtomicRadiusSet.Bondi64);
		/// <summary>
		/// Counted once per test, before any random conformation, not per conformation.
		/// </summary>
		private int							nonbondedPairs			= 0;

		/// <summary>
		/// When false, the counters stay at their reset values but the report is still generated.
		/// </summary>
		private bool						enableStatistics		= true;

		private StringBuilder				report					= null;
		private bool						enableReport			= true;

		private IProgressMonitor			progressMonitor			= null;

		/// <summary>
		/// The statistic arrays are sized here from RingSize and never reallocated. Later loops
		/// index them with RingSize as read at that time.
		/// </summary>
		public FractalRingCoordinates3DTester(FractalRingCoordinates3D ringCoordinates)
		{
			if(ringCoordinates == null)
				throw new ArgumentNullException("ringCoordinates");

			this.ringCoordinates = ringCoordinates;

			randomizer = new Randomizer();

			int		ringSize = ringCoordinates.RingSize;

			bondAngleDeviation = new double[ringSize];
			bondAngleMinDeviation = new double[ringSize];
			bondAngleMaxDeviation = new double[ringSize];
			bondAngleDeviationCount = new int[ringSize];
			bondAngleDeviationsHistogram = new int[ringSize + 1];
			closeContactCount = new int[ringSize];

			report = new StringBuilder();
		}

		public FractalRingCoordinates3DTester(FractalRingCoordinates3D ringCoordinates, int randomSeed)
		{
			if(ringCoordinates == null)
				throw new ArgumentNullException("ringCoordinates");

			this.ringCoordinates = ringCoordinates;
			this.randomSeed = randomSeed;

			// The seed is also kept so reports and files can print it.
			randomizer = new Randomizer(randomSeed);

			int		ringSize = ringCoordinates.RingSize;

			bondAngleDeviation = new double[ringSize];
			bondAngleMinDeviation = new double[ringSize];
			bondAngleMaxDeviation = new double[ringSize];
			bondAngleDeviationCount = new int[ringSize];
			bondAngleDeviationsHistogram = new int[ringSize + 1];
			closeContactCount = new int[ringSize];

			report = new StringBuilder();
		}

		public double BondAngleDeviationTolerance
		{
			get
			{
				return bondAngleDeviationTolerance;
			}
			set
			{
				// Zero is allowed and counts every nonzero difference as a deviation; negative
				// values throw.
				if(value < 0.0)
					throw new ArgumentOutOfRangeException("BondAngleDeviationTolerance", "The tolerance Δα† used to compare bond angles for equality must satisfy condition: Δα† ≥ 0");
				else
					bondAngleDeviationTolerance = value;
			}
		}

		/// <summary>
		/// When false, Report stays empty after PerformTest, because Reset clears it first.
		/// </summary>
		public bool EnableReport
		{
			get
			{
				return enableReport;
			}
			set
			{
				enableReport = value;
			}
		}

		public bool EnableStatistics
		{
			get
			{
				return enableStatistics;
			}
			set
			{
				enableStatistics = value;
			}
		}

		public int Iterations
		{
			get
			{
				return iterations;
			}
		}

		/// <summary>
		/// Returns the text built by the last PerformTest.
		/// </summary>
		public string Report
		{
			get
			{
				return report.ToString();
			}
		}

		/// <summary>
		/// Passes through to the ring coordinates. The report and files print elements 0 and 1 of
		/// this array and of both stretching-scale arrays, so each needs at least two entries.
		/// </summary>
		[Browsable(false)]
		public double[] MaxFoldingAngles
		{
			get
			{
				return ringCoordinates.MaxFoldingAngles;
			}
			set
			{
				ringCoordinates.MaxFoldingAngles = value;
			}
		}

		/// <summary>
		/// Write-only. When it is null, neither progress nor cancellation is checked.
		/// </summary>
		[Browsable(false)]
		public IProgressMonitor ProgressMonitor
		{
			set
			{
				progressMonitor = value;
			}
		}

		[Browsable(false)]
		public double[] StretchingScalesMax
		{
			get
			{
				return ringCoordinates.StretchingScalesMax;
			}
			set
			{
				ringCoordinates.StretchingScalesMax = value;
			}
		}

		[Browsable(false)]
		public double[] StretchingScalesMin
		{
			get
			{
				return ringCoordinates.StretchingScalesMin;
			}
			set
			{
				ringCoordinates.StretchingScalesMin = value;
			}
		}

		/// <summary>
		/// Appends to report, which Reset emptied at the start of PerformTest.
		/// </summary>
		private void GenerateReport()
		{
			if(enableReport)
			{
				int	ringSize = ringCoordinates.RingSize;
				string	line;
				int		i;

				report.AppendLine("REPORT OF TESTING FractalRingCoordinates3D");
				report.AppendLine("Ring size: N = " + ringSize.ToString());
				report.AppendLine("Conformations generated: M = " + iterations.ToString());
				report.AppendLine("Random seed: σ = " + randomSeed.ToString());
				report.AppendLine("Scaling factors for the upper boundary of ring stretching coordinates: sf(qsMax*) = {" + StretchingScalesMax[0].ToString("F2") + "," + StretchingScalesMax[1].ToString("F2") + "}");
				report.AppendLine("Scaling factors for the lower boundary of ring stretching coordinates: sf(qsMin*) = {" + StretchingScalesMin[0].ToString("F2") + "," + StretchingScalesMin[1].ToString("F2") + "}");
				report.AppendLine("Maximum values for ring folding angles: qfMax* = {" + MathExt.ToDegrees(MaxFoldingAngles[0]).ToString("F2") + "°," + MathExt.ToDegrees(MaxFoldingAngles[1]).ToString("F2") + "°}");
				report.AppendLine("Tolerance used to compare bond angles: Δα† = " + MathExt.ToDegrees(bondAngleDeviationTolerance).ToString("F2") + "°");
				report.AppendLine();

				report.AppendLine("Mean deviation (∑Δα[i])/N of each bond angle α[i]:");
				for(i = 0; i < bondAngleDeviation.Length; i++)
				{
					// The mean divides by the number of conformations actually sampled, which is
					// less than the configured count if the run was canceled early.
					line = "(∑Δα[" + (i + 1).ToString() + "])/N = " + MathExt.ToDegrees(bondAngleDeviation[i]/iterations).ToString("F2") + "°";
					report.AppendLine(line);
				}
				report.AppendLine();

				// These values cover only deviations beyond the tolerance.
				report.AppendLine("Minimum deviation Δαmin[i] of each bond angle α[i]:");
				for(i = 0; i < bondAngleMinDeviation.Length; i++)
				{
					line = "Δαmin[" + (i + 1).ToString() + "] = " + MathExt.ToDegrees(bondAngleMinDeviation[i]).ToString("F2") + "°";
					report.AppendLine(line);
				}
				report.AppendLine();

				report.AppendLine("Maximum deviation Δαmax[i] of bond angle α[i]:");
				for(i = 0; i < bondAngleMaxDeviation.Length; i++)
				{
					line = "Δαmax[" + (i + 1).ToString() + "] = " + MathExt.ToDegrees(bondAngleMaxDeviation[i]).ToString("F2") + "°";
					report.AppendLine(line);
				}
				report.AppendLine();

				// Each count is the number of conformations in which angle i exceeded the
				// tolerance.
				report.AppendLine("Frequency H(#(Δα[i])) of deviations #(Δα[i]) for each bond angle α[i]:");
				for(i = 0; i < bondAngleDeviationCount.Length; i++)
				{
					line = "H(#Δα[" + (i + 1).ToString() + "])) = " + bondAngleDeviationCount[i].ToString();
					report.AppendLine(line);
				}
				report.AppendLine();

				report.AppendLine("Total number of bond angle deviations: ∑∑#(Δα[i]) = " + bondAngleDeviationsCount.ToString());
				report.AppendLine();

				// Rows run from 0 to N deviating angles per conformation.
				report.AppendLine("Frequency H(∑#(Δα[i])) of total numbers ∑#(Δα[i]) of bond angle deviations #(Δα[i]):");
				for(i = 0; i < bondAngleDeviationsHistogram.Length; i++)
				{
					line = "∑#(Δα[i]) = " + i.ToString() + "  H(∑#(Δα[i])) = " + bondAngleDeviationsHistogram[i].ToString();
					report.AppendLine(line);
				}
				report.AppendLine();

				report.AppendLine("Number of nonbonded atom pairs: ∑nb(a[i,j]) = " + nonbondedPairs.ToString());
				report.AppendLine();

				report.AppendLine("Total number of close contacts: ∑cc(a[i,j]) = " + closeContactsCount.ToString());
				report.AppendLine();

				// Each close pair is counted once for each of its two atoms.
				report.AppendLine("Frequency H(cc(a[i])) of close contacts cc(a[i]) for each ring atom a[i]:");
				for(i = 0; i < closeContactCount.Length; i++)
				{
					line = "H(cc(a[" + (i + 1).ToString() + "])) = " + closeContactCount[i].ToString();
					report.AppendLine(line);
				}
			}
		}

		//If createSubDirectory is true, then an extra subdirectory is created in the output directory for each ring size
		//In such case output directory corresponds to the parent directory of individual subdirectories with statistics
		//of a specified ring size.
		//If createSubDirectory is false the specified output directory is used only.
		public void WriteStatistics(string directory, bool createSubDirectory)
		{
			// Writes the current counters without recomputing them, and StreamWriter overwrites
			// existing files. If no test has run, iterations is 0 and the mean deviations come out
			// as NaN.
			if(directory == null)
				throw new ArgumentNullException("directory");

			if( !Directory.Exists(directory) )
				Directory.CreateDirectory(directory);

			// With ring size 6 the base is "c-C6", which gives files such as
			// c-C6-Analysis-General.txt, inside a c-C6 subdirectory when createSubDirectory is
			// true.
			string		filenameBase = "c-C" + ringCoordinates.RingSize.ToString();
			string		subdirectory = (createSubDirectory ? Path.Combine(directory, filenameBase) : directory);

			// When createSubDirectory is false this is the directory made above, so the check does
			// nothing.
			if( !Directory.Exists(subdirectory) )
				Directory.CreateDirectory(subdirectory);

			string		filename = filenameBase + "-Analysis-General.txt";

			// Settings header, matching the top of the report.
			using(StreamWriter	outStream = new StreamWriter(Path.Combine(subdirectory, filename)))
			{
				outStream.WriteLine("REPORT OF TESTING FractalRingCoordinates3D");
				outStream.WriteLine("Ring size: N = " + ringCoordinates.RingSize.ToString());
				outStream.WriteLine("Conformations generated: M = " + iterations.ToString());
				outStream.WriteLine("Random seed: σ = " + randomSeed.ToString());
				outStream.WriteLine("Scaling factors for the upper boundary of ring stretching coordinates: sf(qsMax*) = {"
									+ StretchingScalesMax[0].ToString("F2") + "," + StretchingScalesMax[1].ToString("F2") + "}");
				outStream.WriteLine("Scaling factors for the lower boundary of ring stretching coordinates: sf(qsMin*) = {"
									+ StretchingScalesMin[0].ToString("F2") + "," + StretchingScalesMin[1].ToString("F2") + "}");
				outStream.WriteLine("Maximum values for ring folding angles: qfMax* = {" + MathExt.ToDegrees(MaxFoldingAngles[0]).ToString("F2")
									+ "°," + MathExt.ToDegrees(MaxFoldingAngles[1]).ToString("F2") + "°}");
				outStream.WriteLine("Tolerance used to compare bond angles: Δα† = " + MathExt.ToDegrees(bondAngleDeviationTolerance).ToString("F2") + "°");
			}

			// Total counts of deviations, close contacts and nonbonded pairs.
			filename = filenameBase + "-Analysis-Scalars.txt";

			using(StreamWriter	outStream = new StreamWriter(Path.Combine(subdirectory, filename)))
			{
				outStream.WriteLine("Total number of bond angle deviations: ∑∑#(Δα[i]) = " + bondAngleDeviationsCount.ToString());
				outStream.WriteLine();

				outStream.WriteLine("Total number of close contacts: ∑cc(a[i,j]) = " + closeContactsCount.ToString());
				outStream.WriteLine();

				outStream.WriteLine("Number of nonbonded atom pairs: ∑nb(a[i,j]) = " + nonbondedPairs.ToString());
			}

			// Tab-separated per-angle mean, minimum and maximum deviation in degrees.
			filename = filenameBase + "-Analysis-Tables.txt";

			using(StreamWriter	outStream = new StreamWriter(Path.Combine(subdirectory, filename)))
			{
				string	line;
				int		i;

				outStream.WriteLine("Mean deviation Δα[i]/N of each bond angle α[i]:");
				outStream.WriteLine();
				outStream.WriteLine("α[i]\tΔα[i]/N");
				for(i = 0; i < bondAngleDeviation.Length; i++)
				{
					line = (i + 1).ToString() + "\t" + MathExt.ToDegrees(bondAngleDeviation[i]/iterations).ToString("F2");
					outStream.WriteLine(line);
				}
				outStream.WriteLine();

				outStream.WriteLine("Minimum deviation Δαmin[i] of each bond angle α[i]:");
				outStream.WriteLine();
				outStream.WriteLine("α[i]\tΔαmin[i]");
				for(i = 0; i < bondAngleMinDeviation.Length; i++)
				{
					line = (i + 1).ToString() + "\t" + MathExt.ToDegrees(bondAngleMinDeviation[i]).ToString("F2");
					outStream.WriteLine(line);
				}
				outStream.WriteLine();

				outStream.WriteLine("Maximum deviation Δαmax[i] of bond angle α[i]:");
				outStream.WriteLine();
				outStream.WriteLine("α[i]\tΔαmax[i]");
				for(i = 0; i < bondAngleMaxDeviation.Length; i++)
				{
					line = (i + 1).ToString() + "\t" + MathExt.ToDegrees(bondAngleMaxDeviation[i]).ToString("F2");
					outStream.WriteLine(line);
				}
			}

			// Tab-separated per-angle deviation counts, the per-conformation histogram and the
			// per-atom close-contact counts.
			filename = filenameBase + "-Analysis-Histograms.txt";

			using(StreamWriter	outStream = new StreamWriter(Path.Combine(subdirectory, filename)))
			{
				string	line;
				int		i;

				outStream.WriteLine("Frequency H(#(Δα[i])) of deviations #(Δα[i]) for each bond angle α[i]:");
				outStream.WriteLine();
				outStream.WriteLine("α[i]\tH(#(Δα[i]))");
				for(i = 0; i < bondAngleDeviationCount.Length; i++)
				{
					line = (i + 1).ToString() + "\t" + bondAngleDeviationCount[i].ToString();
					outStream.WriteLine(line);
				}
				outStream.WriteLine();

				outStream.WriteLine("Frequency H(∑#(Δα[i])) of total numbers ∑#(Δα[i]) of bond angle deviations #(Δα[i]):");
				outStream.WriteLine();
				outStream.WriteLine("∑#(Δα[i])\tH(∑#(Δα[i]))");
				for(i = 0; i < bondAngleDeviationsHistogram.Length; i++)
				{
					line = i.ToString() + "\t" + bondAngleDeviationsHistogram[i].ToString();
					outStream.WriteLine(line);
				}
				outStream.WriteLine();

				outStream.WriteLine("Frequency H(cc(a[i])) of close contacts cc(a[i]) for each ring atom a[i]:");
				outStream.WriteLine();
				outStream.WriteLine("a[i]\tH(cc(a[i])");
				for(i = 0; i < closeContactCount.Length; i++)
				{
					line = (i + 1).ToString() + "\t" + closeContactCount[i].ToString();
					outStream.WriteLine(line);
				}
			}
		}

		/// <summary>
		/// Adds one conformation's figures to the running totals. It must follow
		/// CalculateCartesianCoordinates so the real angles and vertices belong to that
		/// conformation.
		/// </summary>
		private void PerformStatistics()
		{
			if(enableStatistics)
			{
				int		ringSize = ringCoordinates.RingSize;
				int		junctionDeviationsCount = 0;
			
				//Calculate bond angle deviations
				for(int i = 0; i < ringSize; i++)
				{
					double		realAngle = ringCoordinates.GetRealBondAngle(i);
					double		presetAngle = ringCoordinates.GetPresetBondAngle(i);
					// The absolute value ignores the sign. Every delta adds to the mean, even
					// those within tolerance.
					double		delta = Math.Abs(realAngle - presetAngle);

					bondAngleDeviation[i] += delta;		//Cumulative value of deviation of bond angle alpha[i], iterated NRNDTC times

					// The comparison is strict, so a delta exactly equal to the tolerance is not
					// counted.
					if(delta > bondAngleDeviationTolerance)
					{
						bondAngleDeviationCount[i]++;	//Cumulative value of deviations of bond angle alpha[i], iterated NRNDTC times
						bondAngleDeviationsCount++;	//Cumulative value of all bond angle deviations within one conformation, iterated NRNDTC times
						junctionDeviationsCount++;

						if(delta > bondAngleMaxDeviation[i])
							bondAngleMaxDeviation[i] = delta;

						if(delta < bondAngleMinDeviation[i])
							bondAngleMinDeviation[i] = delta;
					}
				}

				// For example, if 2 of 6 angles deviate, entry 2 grows by one. A conformation with
				// none adds to entry 0.
				bondAngleDeviationsHistogram[junctionDeviationsCount]++;

				//Calculate close nonbonded contacts
				for(int i = 0; i < ringSize - 1; i++)
				{
					// Visits each unordered pair i < j once. IsNonBondedPair decides which pairs
					// are checked.
					Point3D	vertexi = ringCoordinates.GetVertex(i);

					for(int j = i + 1; j < ringSize; j++)
					{
						Point3D	vertexj = ringCoordinates.GetVertex(j);

						if(ringCoordinates.IsNonBondedPair(vertexi, vertexj))
						{
							double	distance = Vector3D.CalcDistance(vertexi, vertexj);
		
							// The comparison is strict, so a distance equal to
							// closeContactDistance is not a contact.
							if(distance < closeContactDistance)
							{
								closeContactCount[i]++;
								closeContactCount[j]++;
								closeContactsCount++;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Call order: reset, count pairs, then generate and measure each conformation, then build
		/// the report. Zero or negative counts throw before anything is cleared.
		/// </summary>
		public void PerformTest(int iterations)
		{
			if( !(iterations > 0) )
				throw new ArgumentOutOfRangeException("iterations", "The specified number of iterations must satisfy condition: i > 0");

			Reset();
			// Nonbonded pairs are counted from the vertices as they stand before the first random
			// conformation.
			PrepareStatistics();

			int		percentage = 0;

			this.iterations = iterations;

			for(int i = 0; i < iterations; i++)
			{
				GenerateRandomConformation();
				PerformStatistics();

				if(progressMonitor != null)
				{
					// Within the loop this is always below 1. With 200 iterations, i = 2 gives 1%.
					double	progress = ((double)i)/((double)iterations);
					int		valuePercentage = (int)Math.Floor(100.0*progress);

					//Dispatching the progress notification in 1% intervals (not for each conformation)
					if(valuePercentage >= percentage)
					{
						// The threshold rises by one per notification. When iterations < 100 each
						// step jumps several percent, so every iteration notifies.
						progressMonitor.Progress = progress;
						percentage++;
					}

					//Assuming that after calculating all conformations, the progress value will be less than 100% (because of 
					//the count shifted from 0), then the completion notification is dispatched [ie, i = iterations-1 is at the end of calculation]
					if(i == iterations - 1)
						progressMonitor.Progress = 1.0;

					// Conformation i is already counted, so iterations becomes i + 1 and the means
					// divide by the number actually sampled.
					if(progressMonitor.Canceled)
					{
						this.iterations = i + 1;
						break;
					}
				}
			}

			// The report is built after a cancel as well.
			GenerateReport();
		}

		/// <summary>
		/// Counts nonbonded pairs over unordered pairs i &lt; j, using the same test as
		/// PerformStatistics.
		/// </summary>
		private void PrepareStatistics()
		{
			if(enableStatistics)
			{
				int		ringSize = ringCoordinates.RingSize;

				//Calculate nonbonded atom pairs
				for(int i = 0; i < ringSize - 1; i++)
				{
					Point3D	vertexi = ringCoordinates.GetVertex(i);

					for(int j = i + 1; j < ringSize; j++)
					{
						Point3D	vertexj = ringCoordinates.GetVertex(j);

						if(ringCoordinates.IsNonBondedPair(vertexi, vertexj))
						{
							nonbondedPairs++;
						}
					}
				}
			}
		}

		/// <summary>
		/// Clears the counters and the report but not iterations.
		/// </summary>
		public void Reset()
		{
			ResetStatistics();
			ResetReport();
		}

		private void ResetReport()
		{
			report.Clear();
		}

		/// <summary>
		/// The minimum and maximum start at the extreme doubles so that the first value beyond
		/// tolerance replaces them.
		/// </summary>
		private void ResetStatistics()
		{
			for(int i = 0; i < bondAngleDeviation.Length; i++)
				bondAngleDeviation[i] = 0.0;

			for(int i = 0; i < bondAngleMinDeviation.Length; i++)
				bondAngleMinDeviation[i] = double.MaxValue;

			for(int i = 0; i < bondAngleMaxDeviation.Length; i++)
				bondAngleMaxDeviation[i] = double.MinValue;

			for(int i = 0; i < bondAngleDeviationCount.Length; i++)
				bondAngleDeviationCount[i] = 0;
		
			for(int i = 0; i < bondAngleDeviationsHistogram.Length; i++)
				bondAngleDeviationsHistogram[i] = 0;

			bondAngleDeviationsCount = 0;

			for(int i = 0; i < closeContactCount.Length; i++)
				closeContactCount[i] = 0;

			closeContactsCount = 0;

			nonbondedPairs = 0;
		}

		/// <summary>
		/// Sets each ring coordinate and then each pseudo ring coordinate independently to a value
		/// drawn between its domain's elements 0 and 1.
		/// </summary>
		private void GenerateRandomConformation()
		{
			int		count;
			double	min, max;
			double	value;

			count = ringCoordinates.CountRingCoordinates;
			for(int i = 0; i < count; i++)
			{
				double[]	domain = ringCoordinates.GetRingCoordinateDomain(i);

				min = domain[0];
				max = domain[1];
				
				value = randomizer.NextDouble(min, max, 100);

				ringCoordinates.SetRingCoordinate(i, value);
			}

			count = ringCoordinates.CountPseudoRingCoordinates;
			for(int i = 0; i < count; i++)
			{
				double[]	domain = ringCoordinates.GetPseudoRingCoordinateDomain(i);

				min = domain[0];
				max = domain[1];

				value = randomizer.NextDouble(min, max, 1);

				ringCoordinates.SetPseudoRingCoordinate(i, value);
			}

			// Recomputes the vertices, so that PerformStatistics reads this conformation's
			// geometry.
			ringCoordinates.CalculateCartesianCoordinates();
		}
	}
}
