/*
 * Collects the enumerations shared across the chemistry model. They cover bonds, file formats,
 * stereo descriptors, rendering, force-field calculations, marker bit flags, structure exploration
 * and export, and amino acid codes.
 */
using System;
using Space3D;

namespace Chemistry {
	/// <summary>
	/// Single, Double and Triple carry their bond order as their value, so a cast to int gives 1, 2
	/// or 3. Aromatic and HBridge follow as 4 and 5.
	/// </summary>
	public enum BondType {
		None        = 0,
		Single      = 1,
		Double      = 2,
		Triple      = 3,
		Aromatic    = 4,
		HBridge     = 5
	};

	/// <summary>
	/// Undefined sits last, after the six concrete formats.
	/// </summary>
	public enum ChemicalFileFormat {
		Smi,
		Mol,
		Sdf,
		Hin,
		Pdb,
		Csf,
		Undefined
	};

	public enum MoleculeType {
		Molecule,
		Solvent,
		Ligand,
		Target,
		Peptide,
		Reference
	}

	/// <summary>
	/// R and S are the CIP descriptors; Clock and CounterClock the SMILES order of the neighbours
	/// ("@@" and "@").
	/// </summary>
	public enum Chirality {
		R,
		S,
		None,
		Clock,
		CounterClock
	};

	public enum PolarityModel {
		Linear,
		Quadratic
	};

	public enum MolecularDescriptorType2D {
		ToTo,
		Vib
	};

	public enum MolecularDescriptorType3D {
		Torsions,
		Ardf,
		Usr
	};

	public enum ColorMode {
		Ghost,
		Constant,
		Cpk,
		Residue,
		DonorAcceptor,
		Charge,
		PiSystem
	};

	public enum RingCoordinatesType {
		None,
		FractalRecursive,
		LinearIterative
	};

	public enum SimilarityDescriptor {
		Toto2D,
		Vib2D,
		Ardf3D,
		Dpsm3D,
		Usr3D
	}

	public enum SimilaritySearchMethod {
		Toto2D,
		TotoBinary2D,
		Vib2D,
		Ardf3D,
		Dpsm3D,
		Gap3D,
		Usr3D
	}

	/// <summary>
	/// Explicit values run from 0 to 3 with None at zero, so a default-initialized field reads
	/// None.
	/// </summary>
	public enum MolecularSurfaceType {
		None            = 0,
		VanDerWaals     = 1,
		SolventAccessible = 2,
		Connolly        = 3
	};

	/// <summary>
	/// The last five values share one line but are ordinary members, numbered 6 through 10 after
	/// None at 5.
	/// </summary>
	public enum MolecularMechanicsCalculation {
		TotalEnergy,
		InterMolecularEnergy,
		LigandTargetEnergy,
		SinglePoint,
		Default,
		None,
		EnergyGradients, EnergyGradientsStressTensor, NormalModeAnalysis, CalcPotentialEnergy, CalcRmsGradient
	};

	public enum PartialChargeType {
		Sigma,
		Pi,
		Total
	};

	public enum RotationalDirection {
		Clockwise,
		CounterClockwise
	};

	public enum Hybridization {
		s,
		sp,
		sp2,
		sp25,
		sp3,
		sp3d,
		sp3d2,
		none
	}

	public enum Coordination { 
		Linear,
		TrigonalPlanar,
		Tetrahedral,
		TrigonalBipyramidal,
		Octahedral,
		Undefined
	}

	public enum AtomicProperty {
		None,
		AtomicNumber,
		Charge,
		ElectroNegativity,
		Mass,
		VanDerWaalsRadius
	}

	public enum ResidueLabel { Name, Sequence, NameAndSequence, None }

	public enum SelectLevel { Atoms, Bonds, Residues, Molecules }
	
	/// <summary>
	/// Each marker is a single bit, so markers combine with | and are tested with &amp;. Null is
	/// zero, so HasFlag(Null) is true for any value. Bit 0x400 is left unassigned between LonePair
	/// and Stationary.
	/// </summary>
	[Flags]
	public enum AtomMarkers : long {
		Null                = 0x00000000,
		Aromatic            = 0x00000001,
		HydrogenDonor       = 0x00000002,
		HydrogenAcceptor    = 0x00000004,
		Ring                = 0x00000008,
		Pivot               = 0x00000010,

		NonHydrogen         = 0x00000020,
		Hetero              = 0x00000040,
		Halogen             = 0x00000080,
		ElectronWithdrawing = 0x00000100,
		LonePair            = 0x00000200,
		Stationary          = 0x00000800,
		ImproperTorsion		= 0x00001000,

		Ligand				= 0x00002000,
		Target				= 0x00004000,
		Selected            = 0x00008000,
		Hidden              = 0x00010000,
		Ghost               = 0x00020000,
		Highlighted			= 0x00040000,
		Processed           = 0x00080000,
		Protected			= 0x00100000
	};

	/// <summary>
	/// Aromatic, Ring and Selected use the same bits as in AtomMarkers. RingClosure takes 0x10, the
	/// bit that AtomMarkers uses for Pivot.
	/// </summary>
	[Flags]
	public enum BondMarkers : long { 
		Null                = 0x00000000,
		Aromatic            = 0x00000001,
		Ring                = 0x00000008,
		RingClosure         = 0x00000010,
		Selected            = 0x00008000
	};

	public enum StructureExplorerType {
		RandomSearch,
		GeneticAlgorithm
	}

	public enum TorsionSelectMode { ByProbability, ByPercentage };

	public enum StructureExportFormat {
		Csf,
		Hin,
        Sdf
	};

	public enum StructureExportMode {
		Natives,
		Optimizeds,
		NativesAndOptimizeds
	}

	public enum StructureExportStorage {
		SeparateStructureFiles,
		MergedStructureFiles,
		CombinedStructureFiles
	}

    public enum StructureExplorationType {
        ConformationalSearch,
        DockingRigidLigand,
        DockingFlexibleLigand,
        DockingFlexibleLigandFixed
    }

	public enum StructureAcceptanceCriterion {
		None,
		Energy,
		Gradient,
		Converged
	}

	public enum StructureDuplicationTest { 
		None,
		ByTorsionalMeanDeviation,
		ByTorsionalRms,
		ByCartesianRms,
		ByArdf3D,
        ByUsr3D,
        ByGap3D
	}

	public enum StructureSetCleanMode { EliminateDuplicates }

	public enum MolecularRendering {
		WireFrameCommon,
		WireFrameSpecial,
		Stick,
		BallAndStick
	}

	public enum BallRendering {
		SingleColored,
		LightReflex
	}

	public enum StickRendering {
		SingleColored,
		LightReflex
	}

	public enum PeptideRendering {
		Backbone,
		ActiveSite,
		None
	}

	public enum DesolvationFunction {
		Gaussian1,
		Gaussian2
	}

	/// <summary>
	/// Twenty residue codes fill values 0 to 19, so Any is 20 and Unknown is 21.
	/// </summary>
	public enum AminoAcidCode { 
		Gly, Ala, Val, Leu, Ile, Phe,
		Pro, Ser, Thr, Tyr, Asn, Gln,
		Lys, Arg, Trp, His, Cys, Met,
		Asp, Glu, Any, Unknown
	}

	/// <summary>
	/// Right and Left are 0 and 1, with Middle as 2 in TernaryBranch. Root is placed one past the
	/// last child value, so the child values form a contiguous range from zero.
	/// </summary>
	public enum BinaryBranch { Root = 2, Right = 0, Left = 1 }
	public enum TernaryBranch { Root = 3, Right = 0, Left = 1, Middle = 2 }
	public enum FlexibleTriangleType { Base, Left, Right }
	public enum FlexibleTriangleParameter { t1, t2, t3 }

	public enum RingCoordinateSelectMode { ByProbability, ByPercentage }
}
