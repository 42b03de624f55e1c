using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;

using Mathematics;
using Base;

namespace Chemistry
{
	/// <summary>
	/// Similarity search utilities
	/// </summary>
	public static class SimilaritySearchUtils
	{
		/// <summary>
		/// Gets the name of the specified similarity search method 
		/// </summary>
		public static string SimilaritySearchMethodToString(SimilaritySearchMethod similaritySearchMethod)
		{
			return similaritySearchMethod.ToString();
		}

		/// <summary>
		/// Parses the specified string to get the similarity search method
		/// </summary>
		public static SimilaritySearchMethod StringToSimilaritySearchMethod(string value)
		{
			// The match ignores case, so "dpsm3d" and "Dpsm3D" both parse to the same method.
			foreach(SimilaritySearchMethod entry in Enum.GetValues(typeof(SimilaritySearchMethod)))
			{
				if(string.Compare(value, entry.ToString(), true) == 0)
					return entry;
			}

			// Thrown for null, empty or unknown names, because no enum name compares equal to
			// them.
			throw new ArgumentException("Unable to convert the specified string value into a similarity search method: " + value, "value");
		}

		/// <summary>
		/// Gets the descriptive name of the specified similarity search method
		/// </summary>
		public static string GetSimilaritySearchMethodName(SimilaritySearchMethod similaritySearchMethod)
		{
			switch(similaritySearchMethod)
			{
				case SimilaritySearchMethod.Toto2D:		return "TOTO 2D"; 
				case SimilaritySearchMethod.TotoBinary2D:		return "TOTO 2D (binary)";
				case SimilaritySearchMethod.Vib2D:		return "VIB 2D";
				case SimilaritySearchMethod.Ardf3D:		return "ARDF 3D";
				case SimilaritySearchMethod.Dpsm3D:		return "DPSM 3D";
				case SimilaritySearchMethod.Gap3D:		return "GAP 3D";
				case SimilaritySearchMethod.Usr3D:		return "USR 3D";

				// Unknown values yield an empty string rather than an exception, so callers must
				// handle a blank name.
				default:
					return String.Empty;
			}
		}

		/// <summary>
		/// Gets the name under that a similarity score is associated with the molecule object
		/// </summary>
		public static string GetSimilarityScoreName(SimilaritySearchMethod similaritySearchMethod)
		{
			// The property key follows the enum name, for example "Similarity_Dpsm3D"; renaming an
			// enum member changes the keys written to and read from files.
			return "Similarity_" + SimilaritySearchMethodToString(similaritySearchMethod);
		}

		/// <summary>
		/// Gets the name under that a distance score is associated with the molecule object
		/// </summary>
		public static string GetDistanceScoreName(SimilaritySearchMethod similaritySearchMethod)
		{
			return "Distance_" + SimilaritySearchMethodToString(similaritySearchMethod);
		}

		/// <summary>
		/// Gets the name of the combined similarity score
		/// </summary>
		public static string CombinedSimilarityScoreName
		{
			get { return "Similarity_Combined"; }
		}

		/// <summary>
		/// Calculates the specified mean similarity score
		/// </summary>
		public static double CalcMeanSimilarityScore(double[] scores, Mean mean)
		{
			return Statistics.CalcMean(scores, mean);
		}

		/// <summary>
		/// Retrieves the similarity score available for the given molecule object
		/// </summary>
		public static bool FindSimilarityScore(Molecule molecule, ref string key, ref string value)
		{
			if(molecule == null)
				throw new ArgumentNullException("molecule");

			bool foundScore = false;

			// Methods are tried in enum order and the first key present wins, so a molecule
			// carrying several scores reports only the earliest one.
			foreach(SimilaritySearchMethod entry in Enum.GetValues(typeof(SimilaritySearchMethod)))
			{
				string key_tmp = GetSimilarityScoreName(entry);
				string val_tmp = String.Empty;

				// The ref arguments stay unchanged when no score is found.
				if(molecule.Properties.TryGetValue(key_tmp, out val_tmp))
				{
					key = key_tmp;
					value = val_tmp;
					foundScore = true;
					break;
				}
			}

			return foundScore;
		}

		/// <summary>
		/// Retrieves the similarity scores available for the given molecule object
		/// </summary>
		public static double[] GetSimilarityScores(Molecule molecule)
		{
			if(molecule == null)
				throw new ArgumentNullException("molecule");

			// Scores come back in enum order, one for each method key present; a molecule with no
			// score keys gives an empty array.
			List<double> scores = new List<double>(5);

			foreach(SimilaritySearchMethod entry in Enum.GetValues(typeof(SimilaritySearchMethod)))
			{
				string key_tmp = GetSimilarityScoreName(entry);
				string val_tmp = String.Empty;

				if(molecule.Properties.TryGetValue(key_tmp, out val_tmp))
				{
					// Parsing uses the current culture, so a value written with a different
					// decimal separator throws FormatException here.
					scores.Add(double.Parse(val_tmp));
				}
			}

			return scores.ToArray();
		}
	}



	/// <summary>
	/// CLASS: SimilaritySearch
	/// Defines a search method to search for molecules the are similar to
	/// a given query structure. 
	/// </summary>
	public class SimilaritySearch : IStructureProcessor, Base.IIterativeProcessor
	{
		// PRIVATE SECTION
		// To specify the similarity search method and the corresponding implementation
		private SimilaritySearchMethod		method					= SimilaritySearchMethod.Dpsm3D;
		/// <summary>
		/// This default implementation must match the default method above, because the Method
		/// setter swaps the implementation only when the value changes.
		/// </summary>
		private SimilaritySearchImp			similaritySearchImp		= new SimilaritySearchDpsm();

		// to store the ranking of matching structures
		private Base.Ranking<SimilarityRankingItem> ranking			= new Ranking<SimilarityRankingItem>(500, Base.SortOrder.Ascending);

		// to specify which basic distance measure to use in multiple distance/similarity measurements
		private Mean						rankingScoreMean		= Mean.Arithmetic;
		private Metric						metric					= Metric.Manhattan;

		// initialization
		private int							countCycles				= 0;
		private bool						initialized				= false;


		// PUBLIC SECTION
		/// <summary>
		/// Standard-CTOR
		/// </summary>
		public SimilaritySearch()
		{
			// The implementation calls back into this object for distances and ranking, so the
			// back reference must be set before any search runs.
			similaritySearchImp.SimilaritySearch = this;
		}


		// PROPERTIES


		/// <summary>
		/// Indicates whether it is safe to call DoNextCycle (test immediately after 
		/// initialization!)
		/// </summary>
		[Browsable(false)]
		public bool IsInitialized
		{
			get { return (initialized); }
		}

		/// <summary>
		/// Indicates the similarity search method to use
		/// Setting a value does not initialize similarity search.
		/// </summary>
		[Browsable(false)]
		public SimilaritySearchMethod Method
		{
			get { return method; }
			set	
			{ 
				// Setting the same method again keeps the current implementation and its settings;
				// a new method drops all implementation settings and the previous initialization.
				if(method != value)
				{
					method = value;
					switch(method)
					{
						case SimilaritySearchMethod.Toto2D:		similaritySearchImp = new SimilaritySearchToto();						break;
						case SimilaritySearchMethod.TotoBinary2D:		similaritySearchImp = new SimilaritySearchTotoBinary();						break;
						case SimilaritySearchMethod.Vib2D:		similaritySearchImp = new SimilaritySearchVib();						break;
						case SimilaritySearchMethod.Ardf3D:		similaritySearchImp = new SimilaritySearchArdf();						break;
						case SimilaritySearchMethod.Dpsm3D:		similaritySearchImp = new SimilaritySearchDpsm();						break;
						case SimilaritySearchMethod.Gap3D:		similaritySearchImp = new SimilaritySearchGap();						break;
						case SimilaritySearchMethod.Usr3D:		similaritySearchImp = new SimilaritySearchUsr();						break;

						default:
							throw new NotImplementedException("SimilaritySearch.Method: Search method unknown or not implemented");
					}
					// A new implementation needs the back reference again, or its DoNextCycle
					// would fail on a null container.
					similaritySearchImp.SimilaritySearch = this;
				}
			}
		}


		internal SimilaritySearchImp SimilaritySearchImp
		{
			get { return similaritySearchImp; }
		}

		/// <summary>
		/// Initializes the search.
		/// </summary>
		public void Initialize(string[] pathsMolecules, string[] pathsMoleculesRef)
		{
			if(pathsMolecules == null)
				throw new ArgumentNullException("pathsMolecules");
			if(pathsMoleculesRef == null)
				throw new ArgumentNullException("pathsMoleculesRef");


            // The binary TOTO method reads descriptor files through TotoFileBrowser rather than
            // chemical files, so it needs a different enumerator for the library.
            if(method == SimilaritySearchMethod.TotoBinary2D)
            {
                TotoFileBrowser descriptorEnumerator = new TotoFileBrowser(pathsMolecules);
                MultiChemicalFileBrowser moleculeEnumeratorRef = new MultiChemicalFileBrowser(pathsMoleculesRef);
                (similaritySearchImp as SimilaritySearchTotoBinary).Initialize(descriptorEnumerator, moleculeEnumeratorRef);
            }
            else
            {
                MultiChemicalFileBrowser moleculeEnumerator = new MultiChemicalFileBrowser(pathsMolecules);
                MultiChemicalFileBrowser moleculeEnumeratorRef = new MultiChemicalFileBrowser(pathsMoleculesRef);

                // The cast relies on the implementation type matching the method; the Method
                // setter keeps both in step.
                switch(method)
                {
                    case SimilaritySearchMethod.Toto2D: (similaritySearchImp as SimilaritySearchToto).Initialize(moleculeEnumerator, moleculeEnumeratorRef); break;
                    case SimilaritySearchMethod.Vib2D: (similaritySearchImp as SimilaritySearchVib).Initialize(moleculeEnumerator, moleculeEnumeratorRef); break;
                    case SimilaritySearchMethod.Ardf3D: (similaritySearchImp as SimilaritySearchArdf).Initialize(moleculeEnumerator, moleculeEnumeratorRef); break;
                    case SimilaritySearchMethod.Dpsm3D: (similaritySearchImp as SimilaritySearchDpsm).Initialize(moleculeEnumerator, moleculeEnumeratorRef); break;
                    case SimilaritySearchMethod.Gap3D: (similaritySearchImp as SimilaritySearchGap).Initialize(moleculeEnumerator, moleculeEnumeratorRef); break;
                    case SimilaritySearchMethod.Usr3D: (similaritySearchImp as SimilaritySearchUsr).Initialize(moleculeEnumerator, moleculeEnumeratorRef); break;
                }
            }

			// reset ranking, prepare for similarity search
			ranking.Reset();
			countCycles = 0;
			initialized = true;
		}

		internal void Initialize(IMoleculeEnumerator moleculeEnumerator, IMoleculeEnumerator moleculeEnumeratorRef)
		{
			if(moleculeEnumerator == null)
				throw new ArgumentNullException("moleculeEnumerator");
			if(moleculeEnumeratorRef == null)
				throw new ArgumentNullException("moleculeEnumeratorRef");
			// The binary TOTO implementation cannot be fed from plain molecule enumerators, so
			// this path refuses it.
			if(method == SimilaritySearchMethod.TotoBinary2D)
				throw new InvalidOperationException("SimilaritySearch.Initialize: Initialization of a binary TOTO similarity search needs a TotoFileBrowser-object");

			switch(method)
			{
				case SimilaritySearchMethod.Toto2D:		(similaritySearchImp as SimilaritySearchToto).Initialize(moleculeEnumerator, moleculeEnumeratorRef);		break;
				case SimilaritySearchMethod.Vib2D:		(similaritySearchImp as SimilaritySearchVib).Initialize(moleculeEnumerator, moleculeEnumeratorRef);		break;
				case SimilaritySearchMethod.Ardf3D:		(similaritySearchImp as SimilaritySearchArdf).Initialize(moleculeEnumerator, moleculeEnumeratorRef);		break;
				case SimilaritySearchMethod.Dpsm3D:		(similaritySearchImp as SimilaritySearchDpsm).Initialize(moleculeEnumerator, moleculeEnumeratorRef);		break;
				case SimilaritySearchMethod.Gap3D:		(similaritySearchImp as SimilaritySearchGap).Initialize(moleculeEnumerator, moleculeEnumeratorRef);		break;
				case SimilaritySearchMethod.Usr3D:		(similaritySearchImp as SimilaritySearchUsr).Initialize(moleculeEnumerator, moleculeEnumeratorRef);		break;
			}

			// reset ranking, prepare for similarity search
			ranking.Reset();
			countCycles = 0;
			initialized = true;
		}


		/// <summary>
		/// Resets the search so that it iterates through the same structures again
		/// </summary>
		public void Reset()
		{
			// Before Initialize there are no enumerators, so resetting is skipped rather than
			// failing.
			if(initialized == true)
			{
				similaritySearchImp.Reset();
				ranking.Reset();
				countCycles = 0;
			}
		}

		/// <summary>
		/// Closes the search
		/// </summary>
		public void Close()
		{
			if(initialized == true)
			{
				// Releases the enumerators; DoNextCycle throws until Initialize is called again.
				similaritySearchImp.Close();
				initialized = false;
			}
		}

		/// <summary>
		/// Indicates the number of available parameter sets
		/// </summary>
		[Browsable(false)]
		public int CountParamSets
		{
			get { return similaritySearchImp.CountParamSets; }
		}

		/// <summary>
		/// Gets the name of specified parameter set
		/// </summary>
		public string GetParamSetName(int index)
		{
			return similaritySearchImp.GetParamSetName(index);
		}


		/// <summary>
		/// Enables the specified parameter set.
		/// </summary>
		public void EnableParamSet(int index)
		{
			similaritySearchImp.EnableParamSet(index);
		}


		/// <summary>
		/// Provides read access to the number of the actually performed search cycle
		/// </summary>
		[Browsable(false)]
		public int CountCycles
		{
			get { return countCycles; }
		}


		/// <summary>
		/// Performs the next cycle of search.
		/// </summary>
		public bool DoNextCycle()
		{
			if(initialized == false)
				throw new InvalidOperationException("SimilaritySearch.DoNextCylce: Similarity search is not initialized");

			// The cycle count rises only when a library molecule was processed; false means the
			// library is exhausted.
			if(similaritySearchImp.DoNextCycle() == true)
			{
				++countCycles;
				return true;
			}
			else
				return false;
		}

		internal void TryStoreToRanking(SimilarityRankingItem rankingItem, double rankingScore)
		{
			// Checking membership first avoids inserting items whose score would not enter the
			// ranking.
			if(ranking.WouldBeMember(rankingScore) == true)
				ranking.TryInsert(rankingItem, rankingScore);
		}

		internal void TryStoreToRanking(SimilarityRankingItem rankingItem)
		{
			double rankingScore = 0.0;
			// The item carries both means; this setting chooses which one orders the ranking.
			switch(rankingScoreMean)
			{
				case Mean.Arithmetic:	rankingScore = rankingItem[0];		break;
				case Mean.Geometric:	rankingScore = rankingItem[1];		break;

				default:
					throw new NotImplementedException("SimilaritySearch.TryStoreToRanking: Ranking score is not available: " + rankingScoreMean.ToString());
			}

			TryStoreToRanking(rankingItem, rankingScore);
		}

		[DescriptionAttribute("The metric (distance function) used for similarity calculations.")]
		[CategoryAttribute("Parameters")]
		public Mathematics.Metric Metric
		{
			get { return metric; }
			// Changing the metric restarts the search, because scores computed with different
			// metrics cannot be compared within one ranking.
			set { if(metric != value) { metric = value; Reset(); } }
		}

		[DescriptionAttribute("The method used to calculate a mean ranking score from multiple distances/similarities.")]
		[CategoryAttribute("Parameters")]
		public Mathematics.Mean RankingScoreMean
		{
			get { return rankingScoreMean; }
			// Changing the mean restarts the search, so every ranked item is ordered by the same
			// score.
			set { if(rankingScoreMean != value) { rankingScoreMean = value; Reset(); } }
		}

		[DescriptionAttribute("The capacity of the ranking that stores the best matches of the similarity search.")]
		[CategoryAttribute("Parameters")]
		public int RankingCapacity
		{
			get { return ranking.Capacity; }
			set
			{
				// A capacity of zero or less would keep no results, so it is rejected.
				if(value < 1)
					throw new ArgumentOutOfRangeException("RankingCapacity", "The capacity of the ranking of best matches must satisfy condition: c > 0");
				ranking.Capacity = value;
			}
		}

		/// <summary>
		/// Gets the tree of described objects
		/// </summary>
		public void GetObjectTree(TreeNode rootNode)
		{
			if(rootNode == null)
				throw new ArgumentNullException("rootNode");

			// create main node and add to tree
			TreeNode mainNode = new TreeNode("Similarity Search");
			mainNode.Tag = this;
			rootNode.Nodes.Add(mainNode);

			// add sub-node
			TreeNode similaritySearchNode = new TreeNode(method.ToString());
			similaritySearchNode.Tag = similaritySearchImp;
			mainNode.Nodes.Add(similaritySearchNode);
		}


		// ACCESS TO SEARCH RESULTS

		/// <summary>
		/// Provides read access to the smallest distance found so far by this search
		/// </summary>
		[Browsable(false)]
		public double SmallestDistanceFound
		{
			// Returns the score at rank 0, or 0.0 when the ranking is empty, so 0.0 alone does not
			// mean a perfect match was found.
			get { return ranking.CountItems > 0 ? ranking.GetScore(0) : 0.0; }
		}



		// HELPing methods

		/// <summary>
		/// Calculates the distance between given two feature vectors using the specified
		/// metric
		/// </summary>
		internal static double CalcDistance(Vector<double> vA, Vector<double> vB, Metric metric)
		{
			return DistanceFunctions.CalculateDistance(metric, vA, vB);
		}

		/// <summary>
		/// Calculates the similarity from the given distance using the specified metric
		/// </summary>
		internal static double CalcSimilarity(double distance, Metric metric)
		{
			switch(metric)
			{
				// Both supported metrics use the same conversion; any other metric throws, so
				// GetRankingSimilarity fails for it.
				case Metric.Euclidean:			return DistanceFunctions.CalcSimilarity(distance, false);
				case Metric.Manhattan: return DistanceFunctions.CalcSimilarity(distance, false);
				
				default:
					throw new NotImplementedException("SimilaritySearch.CalcSimilarity: Metric is not available: " + metric.ToString());
			}
		}

		/// <summary>
		/// Calculates the distance between given two feature vectors using the specified
		/// metric
		/// </summary>
		internal double CalcDistance(Vector<double> vA, Vector<double> vB)
		{
			return CalcDistance(vA, vB, metric);
		}

		/// <summary>
		/// Gets the similatiry value stored under the specified ranking index
		/// </summary>
		internal double GetRankingSimilarity(int index)
		{
			double similarity = 0.0;
			double val = ranking.GetScore(index);

			// TOTO and GAP scores are turned into similarity as 1 - score, for example 0.25 gives
			// 0.75; the other methods convert through the metric.
			switch(method)
			{
				// similarity search measurements
				case SimilaritySearchMethod.Toto2D:		similarity = 1.0 - val;										break;
				case SimilaritySearchMethod.TotoBinary2D:		similarity = 1.0 - val;										break;
                case SimilaritySearchMethod.Vib2D:		similarity = CalcSimilarity(val, metric);					break;
				case SimilaritySearchMethod.Ardf3D:		similarity = CalcSimilarity(val, metric);					break;
				case SimilaritySearchMethod.Dpsm3D:		similarity = CalcSimilarity(val, metric);					break;
				case SimilaritySearchMethod.Gap3D:		similarity = 1.0 - val;										break;
				case SimilaritySearchMethod.Usr3D:		similarity = CalcSimilarity(val, metric);					break;
			}
			return similarity;
		}



		// RANKING ITEM ACCESS

		/// <summary>
		/// Gets the ranking of matches.
		/// </summary>
		[Browsable(false)]
		public Ranking<SimilarityRankingItem> Ranking
		{
			get { return ranking; }
		}


		/// <summary>
		/// Writes the similarity search results into the given chemical file
		/// </summary>
		public void WriteResults(ChemicalFile chemicalFile)
		{
			if(chemicalFile == null)
				throw new ArgumentNullException("chemicalFile");

			// Only SDF output gets the ID and similarity properties; every other file type
			// receives the bare structures.
			SdfFile sdfFile = chemicalFile is SdfFile ? chemicalFile as SdfFile : null;

			if(sdfFile != null)
				sdfFile.ProcessAssociatedData = true;

			bool missingMolNames = false;

			// iterate over rank indices (from first to last rank)
			for(int ipos = 0; ipos < ranking.CountItems; ++ipos)
			{
				// get ranking item
				SimilarityRankingItem rankingItem = ranking[ipos];

				// get molecular structure information
				Molecule mol = null;
				// A stored molecule is preferred; otherwise the structure is rebuilt from SMILES,
				// and an item with neither aborts the whole write.
				if(rankingItem.Molecule != null)
					mol = rankingItem.Molecule;
				else if(!string.IsNullOrEmpty(rankingItem.Smiles))
				{
					mol = new Molecule();
					SmilesReader smilesReader = new SmilesReader();
					smilesReader.Smiles = rankingItem.Smiles;

					smilesReader.Read(mol);
				}
				else
					throw new Base.OperationFailedException("There is no molecular structure information available", "SimilaritySearch.WriteResults");


				// Auto-generate molecule names, if not available
				if(missingMolNames && string.IsNullOrEmpty(mol.Name))
					mol.Name = "Mol_" + (ipos + 1).ToString();

				if(sdfFile != null)
				{
					// get the similarity
					double similarity = GetRankingSimilarity(ipos);

					// An existing "ID" or score property, for example one carried over from
					// its input file, is overwritten.
					mol.Properties["ID"] = mol.Name;
					mol.Properties[SimilaritySearchUtils.GetSimilarityScoreName(method)] = similarity.ToString("F5");
					sdfFile.Append(mol);
					// Properties are cleared after writing so the ranked molecule is not left
					// holding the added keys; this also removes any properties it had before.
					mol.Properties.Clear();
				}
				else
				{
					// in case of SMILES save internal coordinates
					if(chemicalFile is SmiFile)
						mol.SetupInternalCoordinates();

					chemicalFile.Append(mol);
				}
			}
		}
	}
}
