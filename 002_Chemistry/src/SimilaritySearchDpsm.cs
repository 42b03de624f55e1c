/*
 * Runs DPSM-based similarity searches through the shared cycle in SimilaritySearchStdImp, which
 * builds one descriptor per reference molecule plus a working descriptor for each tested molecule,
 * all through CreateDescriptor. Settings live on a prototype descriptor. Weighting and switch
 * properties, as well as EnableParamSet, change the prototype and then call
 * UpdateDescriptorSettings, which copies the settings onward and recalculates the reference
 * descriptors. Named parameter sets come from static members of DpsmMolecularDescriptor, and
 * SimilaritySearch forwards its own parameter-set calls to this class.
 */
using System.ComponentModel;

using Mathematics;
using Evolution;

namespace Chemistry
{
	/// <summary>
	/// Implements the similarity search using the Distance Pair Shape Measure (DPSM) algorithm
	/// </summary>
	public class SimilaritySearchDpsm : SimilaritySearchStdImp<DpsmMolecularDescriptor>
	{
		#region Constructors and destructor
		public SimilaritySearchDpsm()
		{
		}
		#endregion

		#region Methods and properties
		protected override DpsmMolecularDescriptor CreateDescriptor()
		{
			DpsmMolecularDescriptor descriptor = new DpsmMolecularDescriptor();
			// Every descriptor copies its settings from the prototype, so all current weightings
			// apply to both reference and tested molecules.
			descriptor.CopySettingsFrom(this.descriptorPrototype);
			return descriptor;
		}

		/// <summary>
		/// Indicates the number of available parameter sets
		/// </summary>
		[Browsable(false)]
		public override int CountParamSets
		{
			// Read from static members of the descriptor type, so the count and names do not
			// depend on this instance's prototype.
			get { return DpsmMolecularDescriptor.CountParamSets; }
		}

		/// <summary>
		/// Gets the name of specified parameter set
		/// </summary>
		public override string GetParamSetName(int index)
		{
			return Chemistry.DpsmMolecularDescriptor.GetParamSetName(index);
		}


		/// <summary>
		/// Enables the specified parameter set.
		/// </summary>
		public override void EnableParamSet(int index)
		{
			// Enabling a set changes the prototype's settings, and the following update spreads
			// them to the working descriptor and to every reference descriptor, recalculating the
			// reference descriptors.
			this.descriptorPrototype.EnableParamSet(index);
			UpdateDescriptorSettings();
		}


		[Description("The weighting for the total number of shape vectors.")]
		[Category("1D Parameters")]
		public double WeightingCount
		{
			// Exposed as WeightingCount but stored in the descriptor's WeightingP1; the next two
			// properties map likewise to WeightingP2 and WeightingP3.
			get { return this.descriptorPrototype.WeightingP1; }
			set
			{ 
				this.descriptorPrototype.WeightingP1 = value;
				// Each setter recalculates every reference descriptor, so the cost grows with the
				// number of reference molecules. Ranking entries already stored keep the scores
				// computed under the old settings.
				UpdateDescriptorSettings();
			}
		}

		[Description("The weighting for the total number of atoms.")]
		[Category("1D Parameters")]
		public double WeightingCountAtoms
		{
			get { return this.descriptorPrototype.WeightingP2; }
			set
			{ 
				this.descriptorPrototype.WeightingP2 = value;
				UpdateDescriptorSettings();
			}
		}

		[Description("The weighting for the sum of lengths of all shape vectors.")]
		[Category("1D Parameters")]
		public double WeightingSumOfLengths
		{
			get { return this.descriptorPrototype.WeightingP3; }
			set
			{ 
				this.descriptorPrototype.WeightingP3 = value;
				UpdateDescriptorSettings();
			}
		}

		[Description("Indicates whether to use masses of hetero atoms instead of their number.")]
		[Category("Switches")]
		public bool UseHeteroMasses
		{
			get { return this.descriptorPrototype.UseHeteroMasses; }
			set
			{ 
				this.descriptorPrototype.UseHeteroMasses = value;
				UpdateDescriptorSettings();
			}
		}

		[Description("The weighting for the length associated with a shape vector.")]
		[Category("Geometric Parameters")]
		public double WeightingLength
		{
			get { return this.descriptorPrototype.WeightingLength; }
			set
			{ 
				this.descriptorPrototype.WeightingLength = value;
				UpdateDescriptorSettings();
			}
		}

		[Description("The weighting for the width associated with a shape vector.")]
		[Category("Geometric Parameters")]
		public double WeightingWidth
		{
			get { return this.descriptorPrototype.WeightingWidth; }
			set
			{ 
				this.descriptorPrototype.WeightingWidth = value;
				UpdateDescriptorSettings();
			}
		}

		[Description("The weighting for the height associated with a shape vector.")]
		[Category("Geometric Parameters")]
		public double WeightingHeight
		{
			get { return this.descriptorPrototype.WeightingHeight; }
			set
			{ 
				this.descriptorPrototype.WeightingHeight = value;
				UpdateDescriptorSettings();
			}
		}

		[Description("The weighting for the relative spatial orientation associated with a shape vector.")]
		[Category("Geometric Parameters")]
		public double WeightingOrientation
		{
			get { return this.descriptorPrototype.WeightingOrientation; }
			set
			{ 
				this.descriptorPrototype.WeightingOrientation = value;
				UpdateDescriptorSettings();
			}
		}

		[Description("The weighting for the volume associated with a shape vector.")]
		[Category("Chemical Parameters")]
		public double WeightingVolume
		{
			get { return this.descriptorPrototype.WeightingVolume; }
			set
			{ 
				this.descriptorPrototype.WeightingVolume = value;
				UpdateDescriptorSettings();
			}
		}

		[Description("The weighting for the number of pi electrons associated with a shape vector.")]
		[Category("Chemical Parameters")]
		public double WeightingPiElectrons
		{
			get { return this.descriptorPrototype.WeightingPiElectrons; }
			set
			{ 
				this.descriptorPrototype.WeightingPiElectrons = value;
				UpdateDescriptorSettings();
			}
		}

		[Description("The weighting for the number of topological branches associated with a shape vector.")]
		[Category("Chemical Parameters")]
		public double WeightingBranches
		{
			get { return this.descriptorPrototype.WeightingBranches; }
			set
			{ 
				this.descriptorPrototype.WeightingBranches = value;
				UpdateDescriptorSettings();
			}
		}

		[Description("The weighting for the number of nitrogens associated with a shape vector.")]
		[Category("Chemical Parameters")]
		public double WeightingNitrogens
		{
			get { return this.descriptorPrototype.WeightingNitrogens; }
			set
			{ 
				this.descriptorPrototype.WeightingNitrogens = value;
				UpdateDescriptorSettings();
			}
		}

		[Description("The weighting for the number of chalcogens associated with a shape vector.")]
		[Category("Chemical Parameters")]
		public double WeightingChalcogens
		{
			get { return this.descriptorPrototype.WeightingChalcogens; }
			set
			{ 
				this.descriptorPrototype.WeightingChalcogens = value;
				UpdateDescriptorSettings();
			}
		}

		[Description("The weighting for the number of halogens associated with a shape vector.")]
		[Category("Chemical Parameters")]
		public double WeightingHalogens
		{
			get { return this.descriptorPrototype.WeightingHalogens; }
			set
			{ 
				this.descriptorPrototype.WeightingHalogens = value;
				UpdateDescriptorSettings();
			}
		}
		#endregion

		#region Privates/internal
		/// <summary>
		/// Keeps the default descriptor configuration up-to-date.
		/// </summary>
		private void UpdateDescriptorSettings()
		{
			// Null until the base class is initialized; before that only the prototype changes,
			// and Initialize later builds descriptors from it.
			if(base.MoleculeDescriptor != null)
			{
				// No Calculate call is made here, since DoNextCycle recalculates the working
				// descriptor for every molecule it reads.
				base.MoleculeDescriptor.CopySettingsFrom(this.descriptorPrototype);
			}

			if(base.MoleculeDescriptorsRef != null)
			{
				// iterate over reference molecules
				int countRef = base.MoleculeDescriptorsRef.Count;
				for(int iref = 0; iref < countRef; ++iref)
				{ 
					DpsmMolecularDescriptor descriptor = base.MoleculeDescriptorsRef[iref];
					descriptor.CopySettingsFrom(this.descriptorPrototype);
					// Reference descriptors are read only through GetResult during the search, so
					// without this recalculation distances would use results from the previous
					// settings.
					descriptor.Calculate();
				}
			}
		}


		/// <summary>
		/// The field initializer runs before any constructor body, so the prototype exists before
		/// the first property access or CreateDescriptor call.
		/// </summary>
		DpsmMolecularDescriptor descriptorPrototype = new DpsmMolecularDescriptor();
		#endregion
	}
}
