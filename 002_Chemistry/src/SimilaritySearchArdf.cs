/*
 * Configures ARDF descriptors for the shared search loop in SimilaritySearchStdImp, which asks
 * CreateDescriptor for each reference molecule and for the molecule under test. Every setting is
 * held in one prototype descriptor: each property setter writes to the prototype and then calls
 * UpdateDescriptorSettings. That call pushes the new settings into the working descriptor and
 * recalculates every reference descriptor, so descriptors created before and after a change are
 * configured alike.
 */
using System.ComponentModel;

using Mathematics;
using Evolution;

namespace Chemistry
{
	/// <summary>
	/// Similarity Search tool using the Autocorrelation of Radial Distribution Functions (ARDF)
	/// measures
	/// </summary>
	public class SimilaritySearchArdf : SimilaritySearchStdImp<ArdfDescriptor>
	{
		#region Constructors and destructor
		public SimilaritySearchArdf()
		{
			// The prototype field is initialised before this body runs, so these defaults apply to
			// every descriptor that CreateDescriptor later produces.
			this.descriptorPrototype.MaxDistance = 15.0;
			double dstRange = this.descriptorPrototype.MaxDistance - this.descriptorPrototype.MinDistance;
			// One sample per 0.1 distance units over [MinDistance, MaxDistance], truncated by the
			// int cast; if MinDistance were 0, 15.0 / 0.1 gives 150 samples.
			this.descriptorPrototype.Resolution = (int)(dstRange / 0.1);
			this.descriptorPrototype.AtomicProperty = AtomicProperty.Mass;
			this.descriptorPrototype.Normalize = false;
		}


		#endregion

		#region Methods/Properties
		protected override ArdfDescriptor CreateDescriptor()
		{
			ArdfDescriptor descriptor = new ArdfDescriptor();
			// A fresh descriptor per call keeps each reference molecule's calculated result
			// separate, while settings still come from the single prototype.
			descriptor.CopySettingsFrom(this.descriptorPrototype);
			return descriptor;
		}


		[Description("Indicates whether to include hydrogen atoms.")]
		[Category("Switches")]
		public bool IncludeHydrogens
		{
			get { return this.descriptorPrototype.IncludeHydrogens; }
			set
			{ 
				this.descriptorPrototype.IncludeHydrogens = value; 
				UpdateDescriptorSettings();
			}
		}

		[Description("The atomic property to include into ARDF calculations.")]
		[Category("Parameters")]
		public AtomicProperty AtomicProperty
		{
			get { return this.descriptorPrototype.AtomicProperty; }
			set
			{ 
				this.descriptorPrototype.AtomicProperty = value;
				UpdateDescriptorSettings();
			}
		}

		[Description("The resolution of ARDF calculation, i.e. the number of distance values x for which to calculate ardf(x).")]
		[Category("Parameters")]
		public int Resolution
		{
			get { return this.descriptorPrototype.Resolution; }
			set
			{ 
				this.descriptorPrototype.Resolution = value;
				UpdateDescriptorSettings();
			}
		}

		[Description("The upper boundary of the calculation intervall x e [dMin, dMax].")]
		[Category("Parameters")]
		public double MaxDistance
		{
			get { return this.descriptorPrototype.MaxDistance; }
			set
			{ 
				this.descriptorPrototype.MaxDistance = value;
				double dstRange = this.descriptorPrototype.MaxDistance - this.descriptorPrototype.MinDistance;
				// Changing either bound recomputes Resolution and discards any value set earlier
				// through the Resolution property; for example, MinDistance 2 and MaxDistance 12
				// give (int)(10 / 0.1) = 100.
				this.descriptorPrototype.Resolution = (int)(dstRange / 0.1);
				UpdateDescriptorSettings();
			}
		}

		[Description("The lower boundary of the calculation intervall x e [dMin, dMax].")]
		[Category("Parameters")]
		public double MinDistance
		{
			get { return this.descriptorPrototype.MinDistance; }
			set
			{ 
				this.descriptorPrototype.MinDistance = value;
				double dstRange = this.descriptorPrototype.MaxDistance - this.descriptorPrototype.MinDistance;
				this.descriptorPrototype.Resolution = (int)(dstRange / 0.1);
				UpdateDescriptorSettings();
			}
		}

		[Description("The scaling factor of the ARDF function.")]
		[Category("Parameters")]
		public double ScalingFactor
		{
			get { return this.descriptorPrototype.ScalingFactor; }
			set
			{ 
				this.descriptorPrototype.ScalingFactor = value;
				UpdateDescriptorSettings();
			}
		}

		[Description("The resolution factor of the ARDF function.")]
		[Category("Parameters")]
		public double ResolutionFactor
		{
			get { return this.descriptorPrototype.ResolutionFactor; }
			set
			{ 
				this.descriptorPrototype.ResolutionFactor = value;
				UpdateDescriptorSettings();
			}
		}

		[Description("Indicates whether to normalize calculation results.")]
		[Category("Switches")]
		public bool Normalize
		{
			get { return this.descriptorPrototype.Normalize; }
			set
			{ 
				this.descriptorPrototype.Normalize = value;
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
			// Stays null until the base class has been initialized, so settings changed before
			// then only reach the prototype and are picked up through CreateDescriptor.
			if(base.MoleculeDescriptor != null)
			{
				// The working descriptor only receives settings here, because DoNextCycle calls
				// Calculate on it for each new molecule anyway.
				base.MoleculeDescriptor.CopySettingsFrom(this.descriptorPrototype);
			}

			if(base.MoleculeDescriptorsRef != null)
			{
				// iterate over reference molecules
				int countRef = base.MoleculeDescriptorsRef.Count;
				for(int iref = 0; iref < countRef; ++iref)
				{ 
					ArdfDescriptor descriptor = base.MoleculeDescriptorsRef[iref];
					descriptor.CopySettingsFrom(this.descriptorPrototype);
					// Reference results are calculated once and only read through GetResult in
					// DoNextCycle, so they must be recomputed now or they keep the old settings.
					descriptor.Calculate();
				}
			}
		}


		/// <summary>
		/// Single source of truth for descriptor settings; it is never assigned to a molecule and
		/// is never calculated itself.
		/// </summary>
		ArdfDescriptor descriptorPrototype = new ArdfDescriptor();
		#endregion
	}
}
