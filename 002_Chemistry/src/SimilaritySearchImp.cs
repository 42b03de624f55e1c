using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using Mathematics;
using Evolution;

namespace Chemistry
{
	/// <summary>
	/// Base class of all similarity search implementations.
	/// </summary>
	public abstract class SimilaritySearchImp
	{
		protected SimilaritySearchImp()
		{
		}

		/// <summary>
		/// Releases all allocated resources
		/// </summary>
		public abstract void Close();

		/// <summary>
		/// Resets the similarity search to the initial conditions
		/// </summary>
		public abstract void Reset();

		
		/// <summary>
		/// Performs the next cycle of search.
		/// </summary>
		public abstract bool DoNextCycle();


		// attributes
		private SimilaritySearch similaritySearch = null;

		/// <summary>
		/// Provides/Gets the container object
		/// </summary>
		public SimilaritySearch SimilaritySearch
		{
			get { return similaritySearch; }
			set { similaritySearch = value; }
		}


		// PARAM SETS

		/// <summary>
		/// Indicates the number of available parameter sets
		/// </summary>
		[Browsable(false)]
		public virtual int CountParamSets
		{
			get { return 0; }
		}

		/// <summary>
		/// Gets the name of specified parameter set
		/// </summary>
		public virtual string GetParamSetName(int index)
		{
			return String.Empty;
		}


		/// <summary>
		/// Enables the specified parameter set.
		/// </summary>
		public virtual void EnableParamSet(int index)
		{
		}
	}

	/// <summary>
	/// Template method implementing basic similarity search behavior.
	/// </summary>
	public abstract class SimilaritySearchStdImp<TDescriptor> : SimilaritySearchImp where TDescriptor : MolecularCalculator<double>
	{
		#region Template Methods
		/// <summary>
		/// Creates a new descriptor calculator for a particular type of similarity search.
		/// </summary>
		/// <remarks>
		/// (Template method.)
		/// </remarks>
		protected abstract TDescriptor CreateDescriptor();
		#endregion

		#region Constructors
		protected SimilaritySearchStdImp()
		{
		}
		#endregion

		#region Methods and properties
		/// <summary>
		/// Releases all allocated resources
		/// </summary>
		public override void Close()
		{
			// Calling Close before Initialize throws, because the enumerators are still null.
			this.moleculeEnumerator.Close();
			this.moleculeEnumeratorRef.Close();
		}

		/// <summary>
		/// Initializes that search.
		/// </summary>
		public void Initialize(IMoleculeEnumerator theMoleculeEnumerator, IMoleculeEnumerator theMoleculeEnumeratorRef)
		{
			if(theMoleculeEnumerator == null)
				throw new ArgumentNullException("theMoleculeEnumerator");
			if(theMoleculeEnumeratorRef == null)
				throw new ArgumentNullException("theMoleculeEnumeratorRef");

			this.moleculeEnumerator = theMoleculeEnumerator;
			this.moleculeEnumeratorRef = theMoleculeEnumeratorRef;

			// Both enumerators are opened here and owned by this object until Close.
			this.moleculeEnumerator.Open();
			this.moleculeEnumeratorRef.Open();

			Initialize();
		}


		private void Initialize()
		{
			// Reference descriptors are computed once per initialization and reused for every
			// library molecule in DoNextCycle.
			this.moleculeDescriptorsRef = new List<TDescriptor>(5);
			while(this.moleculeEnumeratorRef.MoveNext())
			{ 
				TDescriptor moleculeDescriptorRef = CreateDescriptor();
				// The reference molecule is cloned because the enumerator may reuse or release its
				// current object on the next move.
				moleculeDescriptorRef.MolecularSystem = this.moleculeEnumeratorRef.Current.Clone();
				moleculeDescriptorRef.Calculate();
				this.moleculeDescriptorsRef.Add(moleculeDescriptorRef);
			}

			this.moleculeDescriptor = CreateDescriptor();;

			// Vectors start at length 1; GetResult is relied on to fill them to the descriptor
			// length.
			this.vRef = new Mathematics.Vector<double>(1);
			this.vMol = new Mathematics.Vector<double>(1);
			// One distance slot is kept per reference molecule; with no references the array is
			// empty and DoNextCycle fails at distances[0].
			this.distances = new double[this.moleculeDescriptorsRef.Count];
		}

		/// <summary>
		/// Resets the search so that it iterates through the same structures again
		/// </summary>
		public override void Reset()
		{
			this.moleculeEnumerator.Reset();
			this.moleculeEnumeratorRef.Reset();
			// Reset recomputes all reference descriptors, because the reference enumerator starts
			// over.
			Initialize();
		}

		/// <summary>
		/// Performs the next cycle of search.
		/// </summary>
		public override bool DoNextCycle()
		{
			if(this.moleculeEnumerator.MoveNext())
			{
				Molecule moleculeCur = this.moleculeEnumerator.Current;

				// setup descriptor for molecule
				this.moleculeDescriptor.MolecularSystem = moleculeCur;
				this.moleculeDescriptor.Calculate();
				this.moleculeDescriptor.GetResult(this.vMol);

				// iterate over reference molecules
				int countRef = this.moleculeDescriptorsRef.Count;
				for(int iref = 0; iref < countRef; ++iref)
				{ 
					TDescriptor moldescRef = this.moleculeDescriptorsRef[iref];
					moldescRef.GetResult(this.vRef);

					this.distances[iref] = this.SimilaritySearch.CalcDistance(this.vMol, this.vRef);
				}

				SimilarityRankingItem rankingItem = new SimilarityRankingItem();
				rankingItem.Molecule = moleculeCur;
				// A single reference skips the mean, so both slots hold its distance; for
				// distances 1 and 4 the arithmetic mean is 2.5 and the geometric mean is 2.
				rankingItem[0] = countRef > 1 ? Statistics.CalcArithmeticMean(this.distances) : this.distances[0];
				rankingItem[1] = countRef > 1 ? Statistics.CalcGeometricMean(this.distances) : this.distances[0];

				this.SimilaritySearch.TryStoreToRanking(rankingItem);

				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// The default descriptor configured and used with the first molecule (set via initialize).
		/// The descriptor configuration is kept up-to-date with the descriptor prototype of the derived class.
		/// </summary>
		protected TDescriptor MoleculeDescriptor
		{
			get { return this.moleculeDescriptor; }
		}

		/// <summary>
		/// The list of of default descriptors configured and used with the reference molecules.
		/// The descriptors' configurations are kept up-to-date with the descriptor prototype of the derived class.
		/// </summary>
		protected IList<TDescriptor> MoleculeDescriptorsRef
		{
			get { return this.moleculeDescriptorsRef; }
		}
		#endregion

		#region Privates/internal
		private IMoleculeEnumerator moleculeEnumerator = null;
		private IMoleculeEnumerator moleculeEnumeratorRef = null;
		#endregion

		#region members for fast access to molecular descriptors
		private TDescriptor							moleculeDescriptor			= default(TDescriptor);
		private List<TDescriptor>					moleculeDescriptorsRef		= null;
		private Vector<double>						vMol						= null;
		private Vector<double>						vRef						= null;
		private double[]		distances				= null;
		#endregion
	}
}
