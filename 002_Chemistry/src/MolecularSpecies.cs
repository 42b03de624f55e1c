using System;
using System.ComponentModel;
using System.Collections.Generic;
using Base;
using Mathematics;
using Space3D;
using Evolution;

namespace Chemistry
{

	/// <summary>
	/// Class for representing molecular structures as an optimization problem
	/// </summary>
	/// <remarks>
	/// In general, a molecular structure is defined by a molecular system.
	/// The molecular system is described by a molecular model, which also defines the methods 
	/// for evaluating variations in its conformation. Here, we treat the computation of the 
	/// fitness value of a molecular structure as an optimization problem, which is solved 
	/// with specific evolutionary algorithms.
	/// </remarks>
	public class MolecularSpecies : Species
	{
		#region Constructors

		/// <summary>
		/// Constructs a molecular species
		/// </summary>
		/// <param name="molecularModel"></param>
		/// <param name="structureExplorationType"></param>
		public MolecularSpecies(MolecularModel molecularModel, StructureExplorationType structureExplorationType) : base(OptimizationType.Minimization)
		{
			if (molecularModel == null) throw new ArgumentNullException("molecularModel");
			this.molecularModel = molecularModel;
            this.structureExplorationType = structureExplorationType;
		}

        /// <summary>
        /// The current version does not support cloning of molecular species
        /// </summary>
        /// <returns></returns>
        public override EvolutionObject Clone()
        {
            throw new InvalidOperationException("MolecularSpecies.Clone: This object cannot be cloned");
        }

        #endregion Constructors

        #region Properties

        #region Molecular structures

        /// <summary>
        /// Returns associated molecular system
        /// </summary>
        [Browsable(false)]
        public Chemistry.MolecularSystem MolecularSystem
        { 
            get
            {
                return molecularModel.MolecularSystem;
            }
        }

		#endregion Molecular structures

		#region Evolutionary algorithms

        /// <summary>
        /// Returns the default name of molecular species
        /// </summary>
        [Browsable(false)]
		public override string Name
		{
			get 
			{
                return "Molecular Structure Optimization";
			}
        }

        /// <summary>
        /// Determines whether the structure optimization calculations should incorporate bond torsion angles (Set/Get)
        /// </summary>
        [Browsable(false)]
        internal bool EncodeTorsions
        {
            get
            {
                return encodeTorsions;
            }
            set
            {
                if (value != encodeTorsions)
                {
                    encodeTorsions = value;
                    InitializeArraysAndGenome();
                }
            }
        }

        /// <summary>
        /// Determines whether the structure optimization calculations should incorporate ring coordinates (Get)
        /// </summary>
        [Browsable(false)]
        internal bool EncodeRings
        {
            get
            {
                return encodeRings;
            }
        }

        /// <summary>
        /// Determines whether the structure optimization calculations should incorporate rotational coordinates (Get)
        /// </summary>
        [Browsable(false)]
        internal bool EncodeRotations
        {
            get
            {
                return encodeRotations;
            }
        }

        /// <summary>
        /// Determines whether the structure optimization calculations should incorporate translational coordinates (Get)
        /// </summary>
        [Browsable(false)]
        internal bool EncodeTranslations
        {
            get
            {
                return encodeTranslations;
            }
        }
                

        /// <summary>
        /// Gets or sets the type of the distance function 
        /// </summary>
        [Browsable(false)]
        internal DistanceCalculationMode DistanceCalculationMode
        {
            get
            {
                return distanceCalculationMode;
            }
            set
            {
                if (value != distanceCalculationMode)
                {
                    distanceCalculationMode = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a factor used for scaling the internal ligand energy in the scoring function (Set/Get)
        /// </summary>
        [Browsable(false)]
        internal double LigandEnergyScale
        {
            get
            {
                return ligandEnergyScale;
            }
            set
            {
                if (value <= 0.0) throw new ArgumentOutOfRangeException("LigandEnergyScale", "The factor for scaling the energy of the ligand must satisfy condition: f > 0");
                ligandEnergyScale = value;
            }
        }

        /// <summary>
        /// Gets or sets the range over which translation of a molecule will be allowed (Set/Get)
        /// </summary>
        [Browsable(false)]
        internal double TranslationalRange
        {
            get
	        {
                return translationalRange;
	        }
	        set
	        {
                if (value < 0.0) throw new ArgumentOutOfRangeException("TranslationalRange", "The range for translational degrees of freedom must satisfy condition: dx ≥ 0.0");
                if (value != translationalRange)
                {
                    translationalRange = value;
                    InitializeArraysAndGenome();
                }
	        }
        }

        /// <summary>
        /// Gets or sets the angular spacing with which they genes determine the rotational coordinates of a molecule (Set/Get)
        /// </summary>
        [Browsable(false)]
        internal double RotationalIncrement
        {
            get
            {
                return incrementRotations;
            }
            set
            {
                if (value < 0.1 || value > 180) throw new ArgumentOutOfRangeException("RotationalIncrement", "The increment for rotational degrees of freedom must satisfy condition: dr ϵ [0.1, 180]");
                if (value != incrementRotations)
                {
                    incrementRotations = value;
                    InitializeArraysAndGenome();
                }
            }
        }

        /// <summary>
        /// Gets or sets the spacing with which they genes determine the translational coordinates of a molecule (Set/Get)
        /// </summary>
        [Browsable(false)]
        internal double TranslationalIncrement
        {
            get
            {
                return incrementTranslations;
            }
            set
            {
                if (value < 0.0 || value > translationalRange / 2.0) throw new ArgumentOutOfRangeException("TranslationalIncrement", "The increment for translational degrees of freedom must satisfy condition: dx ϵ [0, dxTrans / 2]");
                if (value != incrementTranslations)
                {
                    incrementTranslations = value;
                    InitializeArraysAndGenome();
                }
            }
        }

        /// <summary>
        /// Gets or sets the angular spacing with which they genes determine the torsional coordinates of a molecule (Set/Get)
        /// </summary>
        [Browsable(false)]
        internal double TorsionalIncrement
        {
            get
            {
                return incrementTorsions;
            }
            set
            {
                if (value < 0.1 || value > 180) throw new ArgumentOutOfRangeException("TorsionalIncrement", "The increment for torisonal angles must satisfy condition: dt ϵ [0.1, 180]");
                if (value != incrementTorsions)
                {
                    incrementTorsions = value;
                    InitializeArraysAndGenome();
                }
            }
        }

        /// <summary>
        /// Gets or sets the raster Δf used to subdivide the range of ring folding coordinates: qf ϵ [0, 1] (Set/Get)
        /// </summary>
        [Browsable(false)]
        public int FoldingCoordinateRaster
        {
            get
            {
                return foldingCoordinateRaster;
            }
	        set
	        {
                if (value <= 0) throw new ArgumentOutOfRangeException("FoldingCoordinateRaster", "The raster Δf used to subdivide the range of ring folding coordinates qf ϵ [0, 1] must satisfy condition: Δf > 0");
                foldingCoordinateRaster = value;
                InitializeArraysAndGenome();
	        }
        }

        /// <summary>
        /// Gets or sets the raster Δs used to subdivide the range of ring stretching coordinates: qs ϵ [0, 1] (Set/Get)
        /// </summary>
        [Browsable(false)]
        public int StretchingCoordinateRaster
        {
            get
            {
                return stretchingCoordinateRaster;
            }
	        set
	        {
                if (value <= 0) throw new ArgumentOutOfRangeException("StretchingCoordinateRaster", "The raster Δs used to subdivide the range of ring stretching coordinates qs ϵ [0, 1] must satisfy condition: Δs > 0");
                stretchingCoordinateRaster = value;
                InitializeArraysAndGenome();
	        }
        }

        /// <summary>
        /// Gets or sets the raster Δt used to subdivide the range of ring torsion coordinates: qt ϵ [0, 1] (Set/Get)
        /// </summary>
        [Browsable(false)]
        public int TorsionCoordinateRaster
        {
            get
            {
                return torsionCoordinateRaster;
            }
	        set
	        {
                if (value <= 0) throw new ArgumentOutOfRangeException("TorsionCoordinateRaster", "The raster Δt used to subdivide the range of ring torsion coordinates qt ϵ [0, 1] must satisfy condition: Δt > 0");
                torsionCoordinateRaster = value;
                InitializeArraysAndGenome();
	        }
        }

        #endregion Evolutionary algorithms

        #endregion Properties

        #region Methods

        /// <summary>
        /// Determines the number of rotational states
        /// </summary>
        /// <param name="minAngle"></param>
        /// <param name="maxAngle"></param>
        /// <param name="dAngle"></param>
        /// <returns></returns>
        private static int CalcCountRotationalStates(double minAngle, double maxAngle, double dAngle)
        {
            if (dAngle > 0)
            {
                double countStates = Math.Abs(maxAngle - minAngle);
                countStates /= dAngle;
                return (int)countStates + 1;
            }
            else return 0;
        }

        /// <summary>
        /// Determines the number of translation states
        /// </summary>
        /// <param name="minQ"></param>
        /// <param name="maxQ"></param>
        /// <param name="dQ"></param>
        /// <returns></returns>
        private static int CalcCountTranslationalStates(double minQ, double maxQ, double dQ)
        {
            if (dQ > 0)
            {
                double countStates = Math.Abs(maxQ - minQ);
                countStates /= dQ;
                return (int)countStates + 1;
            }
            else return 0;
        }

        /// <summary>
        /// Defines default settings for evolutionary parameters based on encoding scheme
        /// </summary>
        private void CalcDefaultSettings()
        {
            switch (structureExplorationType)
            {
                case StructureExplorationType.ConformationalSearch:
                    if (molecularModel.MolecularSystem.CountMolecules > 1)
                    {
                        encodeTorsions = true;
                        encodeRotations = true;
                        encodeTranslations = true;
                        incrementTorsions = 15.0;
                        incrementRotations = 1.0;
                        incrementTranslations = 0.5;
                        translationalRange = 10.0;
                    }
                    else
                    {
                        encodeTorsions = true;
                        encodeRotations = false;
                        encodeTranslations = false;
                        incrementTorsions = 15.0;
                        incrementRotations = 1.0;
                        incrementTranslations = 1.0;
                        translationalRange = 10.0;
                    }
                    break;
                case StructureExplorationType.DockingRigidLigand:
                    encodeTorsions = false;
                    encodeRings = false;
                    encodeRotations = true;
                    encodeTranslations = true;
                    incrementTorsions = 0.0;
                    incrementRotations = 0.5;
                    incrementTranslations = 0.05;
                    translationalRange = 2.0;
                    useLigandPivotAtom = false;
                    useDoubleEulerTheta = false;
                    break;
                case StructureExplorationType.DockingFlexibleLigand:
                    encodeTorsions = true;
                    encodeRotations = true;
                    encodeTranslations = true;
                    incrementTorsions = 5.0;
                    incrementRotations = 1.0;
                    incrementTranslations = 0.1;
                    translationalRange = 2.0;
                    useLigandPivotAtom = false;
                    useDoubleEulerTheta = false;
                    break;
                case StructureExplorationType.DockingFlexibleLigandFixed:
                    encodeTorsions = true;
                    encodeRotations = false;
                    encodeTranslations = false;
                    incrementTorsions = 1.0;
                    incrementRotations = 0.0;
                    incrementTranslations = 0.0;
                    translationalRange = 0.0;
                    break;
            }
        }

        private Vector3D FindCenterOfBindingSite()
        {
            Molecule target = MolecularSystem.GetTarget(0);
            if (target != null)
            {
                if (target is Peptide)
                {
                    Peptide peptide = target as Peptide;
                    if (peptide.ActiveSite != null)
                    {
                        return new Vector3D(peptide.ActiveSite.Center);
                    }
                }
            }

            Molecule ligand = MolecularSystem.GetLigand(0);
            if (ligand != null)
            {
                return new Vector3D(ligand.Center);
            }

            return null;
        }

        public override bool Initialize(Individuals individuals)
        {
            return true;
        }

        /// <summary>
        /// Initializes molecular species
        /// </summary>
        /// <remarks>
        /// Evolutionary parameters are determined in accordance with the settings of a variation schema, the molecular model and the molecular structures must be defined first
        /// </remarks>
        public void Initialize()
        {
            if (molecularModel.MolecularSystem.CountMolecules == 0) throw new InvalidOperationException("MolecularSpecies.Initialize: The molecular model does not provide any molecules");
            switch (structureExplorationType) 
            {
                case StructureExplorationType.DockingRigidLigand:
                    if (!molecularModel.MolecularSystem.IsLigandTargetSystem(true)) throw new InvalidOperationException("MolecularSpecies.Initialize: Can perform a rigid docking only with a ligand/target system");
                    break;
                case StructureExplorationType.DockingFlexibleLigand:
                    if (!molecularModel.MolecularSystem.IsLigandTargetSystem(true)) throw new InvalidOperationException("MolecularSpecies.Initialize: Can perform a flexible docking only with a ligand/target system");
                    break;
                case StructureExplorationType.DockingFlexibleLigandFixed:
                    if (!molecularModel.MolecularSystem.IsLigandTargetSystem(true)) throw new InvalidOperationException("MolecularSpecies.Initialize: Can perform a flexible docking with a fixed ligand only with a ligand/target system");
                    break;
            }

            CalcDefaultSettings();
            InitializeArraysAndGenome();

            if (structureExplorationType == StructureExplorationType.DockingRigidLigand || 
                structureExplorationType == StructureExplorationType.DockingFlexibleLigand)
            {
                molecularModel.PrepareLigandTargetCalculations(centerOfBindingSite, 30.0, 0.2);
            }
        }

        /// <summary>
        /// Initializes the arrays and the prototype for genome based on the current settings of the evolutionary parameters
        /// </summary>
        /// <remarks>
        /// Should be called after any change in the evolutionary settings
        /// </remarks>
        private void InitializeArraysAndGenome()
        {
            InitializeArrays();
            InitializeGenome();
        }

        /// <summary>
        /// Initializes the arrays for a specific variation schema
        /// </summary>
        private void InitializeArrays()
        {
            torsionIndex = new List<int>[MolecularSystem.CountMolecules];
            rings = new List<Ring>[MolecularSystem.CountMolecules];
            for (int iMol = 0; iMol < MolecularSystem.CountMolecules; iMol++)
            {
                Molecule mol = MolecularSystem[iMol];
                switch (structureExplorationType)
                {
                    case StructureExplorationType.ConformationalSearch:
                        torsionIndex[iMol] = new List<int>(mol.CountDeterministicBondTorsions);
                        rings[iMol] = new List<Ring>(mol.CountRings);
                        break;
                    case StructureExplorationType.DockingRigidLigand:
                        break;
                    case StructureExplorationType.DockingFlexibleLigand:
                        if (mol.MoleculeType == MoleculeType.Ligand) torsionIndex[iMol] = new List<int>(mol.CountDeterministicBondTorsions);
                        if (mol.MoleculeType == MoleculeType.Ligand) rings[iMol] = new List<Ring>(mol.CountRings);
                        break;
                    case StructureExplorationType.DockingFlexibleLigandFixed:
                        torsionIndex[iMol] = new List<int>(mol.CountDeterministicBondTorsions);
                        rings[iMol] = new List<Ring>(mol.CountRings);
                        break;    
                }
            }
        }

        /// <summary>
        /// Initializes the prototype for a genome of the typical individual
        /// </summary>
        /// <remarks>
        /// This method should be called after defining the evolutionary parameters, the molecular structures and the associated molecular model
        /// </remarks>
        private void InitializeGenome()
        {
            Genome genome = new Genome();

            int countTorsionStates = CalcCountRotationalStates(-180.0, +180.0, incrementTorsions);
            int countStretchingNumbers = stretchingCoordinateRaster;
            int countFoldingNumbers = foldingCoordinateRaster;
            int countTorsionNumbers = torsionCoordinateRaster;
            int countPseudoTorsionNumbers = 2;
            int countRotationalStates = CalcCountRotationalStates(-180.0, +180.0, incrementRotations);
            int countEulerThetaRadians = CalcCountRotationalStates(0.0, 180.0, incrementRotations);
            int countTranslationalStates = CalcCountTranslationalStates(-translationalRange, +translationalRange, incrementTranslations);

            countTorsionParams = 0;
            countRingParams = 0;
            countRotationParams = 0;
            countTranslationParams = 0;
            countTorsionAngles = 0;
            countCartesians = 0;
            storeCartesians = new bool[MolecularSystem.CountMolecules];
            pivotAtoms.Clear();
            for (int iMol = 0; iMol < MolecularSystem.CountMolecules; iMol++)
            {
                Molecule mol = MolecularSystem[iMol];

                // Encode torsion coordinates
                bool encodeTorsions = structureExplorationType == StructureExplorationType.DockingFlexibleLigand || 
                                      structureExplorationType == StructureExplorationType.DockingFlexibleLigandFixed ? 
                                      this.encodeTorsions && mol.MoleculeType == MoleculeType.Ligand : this.encodeTorsions;
                if (encodeTorsions)
                {
                    bool selected = mol.HasSelectedBonds();
                    for (int iTorsion = 0; iTorsion < mol.CountDeterministicBondTorsions; iTorsion++)
                    {
                        bool freeTorsion = mol.IsRotatableBondTorsion(iTorsion);
                        if (freeTorsion)
                        {
                            if (selected)
                            {
                                BondTorsion t = mol.GetBondTorsion(iTorsion);
                                Bond b = t.BondB;
                                if (b.HasMark(BondMarkers.Selected))
                                {
                                    torsionIndex[iMol].Add(iTorsion);

                                    genome.AddGenomeElement(countTorsionStates);
                                    genome.AddGene(1);
                                    countTorsionParams++;
                                }
                            }
                            else
                            {
                                torsionIndex[iMol].Add(iTorsion);

                                genome.AddGenomeElement(countTorsionStates);
                                genome.AddGene(1);
                                countTorsionParams++;
                            }   
                        }
                    }
                    storeCartesians[iMol] = true;
                }

                /// <summary>
                /// Encodes ring coordinates
                /// </summary>
                bool encodeRings = structureExplorationType == StructureExplorationType.DockingFlexibleLigand ||
                                   structureExplorationType == StructureExplorationType.DockingFlexibleLigandFixed ?
                                   this.encodeTorsions && mol.MoleculeType == MoleculeType.Ligand : this.encodeRings;
                if (encodeRings)
                {
                    for (int iRing = 0; iRing < mol.CountRings; iRing++)
                    {
                        Ring ring = mol.GetRing(iRing);
                        if (!ring.IsAromatic() && ring.Size > 6 && ring.HasRingCoordinates)
                        {
                            rings[iMol].Add(ring);
                            for (int iCoord = 0; iCoord < ring.CountRingCoordinates; iCoord++)
                            {
                                RingCoordinateType rt = ring.GetRingCoordinateType(iCoord);
                                switch (rt)
                                {
                                    case RingCoordinateType.Stretching:
                                        genome.AddGenomeElement(countStretchingNumbers);
                                        break;
                                    case RingCoordinateType.Folding:
                                        genome.AddGenomeElement(countFoldingNumbers);
                                        break;
                                    case RingCoordinateType.Torsion:
                                        genome.AddGenomeElement(countTorsionNumbers);
                                        break;
                                    default:
                                        throw new NotImplementedException("MolecularSpecies.InitializeGenome: The current version does not support encoding of ring coordinates of type: " + rt.ToString());
                                }
                                genome.AddGene(1);
                                countRingParams++;
                            }
                            for (int iCoord = 0; iCoord < ring.CountPseudoRingCoordinates; iCoord++)
                            {
                                genome.AddGenomeElement(countPseudoTorsionNumbers);
                                genome.AddGene(1);
                                countRingParams++;
                            }
                        }
                    }
                    storeCartesians[iMol] = true;
                }

                /// <summary>
                /// Encodes rotation and translation for ligand molecules
                /// </summary>
                /// <remarks>
                /// This version uses three pivot atoms and Euler angles for calculating rotation matrix
                /// </remarks>
                if (structureExplorationType == StructureExplorationType.DockingRigidLigand ||
                    structureExplorationType == StructureExplorationType.DockingFlexibleLigand)
                {
                    if (mol.MoleculeType == MoleculeType.Ligand)
                    {
                        if (!MolecularAligner.FindPivotAtoms(mol, pivotAtomsLigand, false))
                        {
                            throw new OperationFailedException("Cannot identify geometric pivot atoms for the ligand molecule", "MolecularSpecies.InitGenome");
                        }
                        pivotAtomsLigand[0].Mark(AtomMarkers.Pivot);
                        pivotAtomsLigand[1].Mark(AtomMarkers.Pivot);
                        pivotAtomsLigand[2].Mark(AtomMarkers.Pivot);
                        centerOfBindingSite = FindCenterOfBindingSite();
                        if (centerOfBindingSite == null)
                        {
                            throw new OperationFailedException("Cannot identify a center of the binding site", "MolecularSpecies.InitGenome");
                        }

                        // Encode rotational coordinates for ligand molecule
                        if (encodeRotations)
                        {
                            for (int i = 0; i < 3; i++)
                            {
                                if (i == 1)
                                {
                                    if (useDoubleEulerTheta) genome.AddGenomeElement(countRotationalStates);
                                    else genome.AddGenomeElement(countEulerThetaRadians);
                                }
                                else genome.AddGenomeElement(countRotationalStates);
                                genome.AddGene(1);
                                countRotationParams++;
                            }
                            storeCartesians[iMol] = true;
                        }

                        // Encode translational coordinates for ligand molecule
                        if (encodeTranslations)
                        {
                            for (int i = 0; i < 3; i++)
                            {
                                genome.AddGenomeElement(countTranslationalStates);
                                genome.AddGene(1);
                                countTranslationParams++;
                            }
                        }
                        storeCartesians[iMol] = true;
                    }
                }

                /// <summary>
                /// Encodes rotation and translation for free molecule
                /// </summary>
                /// <remarks>
                /// This version uses three pivot atoms and Euler angles for calculating rotation matrix
                /// </remarks>
                if (structureExplorationType == StructureExplorationType.ConformationalSearch)
                {
                    if (MolecularSystem.CountMolecules > 1)
                    {
                        // Encode rotational coordinates
                        if (encodeRotations)
                        {
                            for (int i = 0; i < 3; i++)
                            {
                                if (i == 1)
                                {
                                    if (useDoubleEulerTheta) genome.AddGenomeElement(countRotationalStates);
                                    else genome.AddGenomeElement(countEulerThetaRadians);
                                }
                                else genome.AddGenomeElement(countRotationalStates);
                                genome.AddGene(1);
                                countRotationParams++;
                            }
                            Atom[] pa = new Atom[3];
                            MolecularAligner.FindPivotAtoms(mol, pa, false);
                            pivotAtoms.Add(pa);

                            storeCartesians[iMol] = true;
                        }

                        // Encode translational coordinates
                        if (encodeTranslations)
                        {
                            for (int i = 0; i < 3; i++)
                            {
                                genome.AddGenomeElement(countTranslationalStates);
                                genome.AddGene(1);
                                countTranslationParams++;
                            }
                        }
                        storeCartesians[iMol] = true;
                    }
                }

                if (encodeTorsions || encodeRings) countTorsionAngles += mol.CountDeterministicBondTorsions;
                storeCartesians[iMol] = false;
            }

            GenomePrototype = genome;
        }

        private static MolecularIndividual AsMolecularIndividual(Individual individual)
        {
            return individual as MolecularIndividual;
        }

        /// <summary>
        /// Creates a molecular individual conforming to the current specification of the molecular species
        /// </summary>
        /// <returns></returns>
        public override Individual CreateIndividual()
        {
            MolecularIndividual individual = new MolecularIndividual();

            individual.Genome = GenomePrototype.CreateClone();
            individual.torsionParams = new Vector<double>(countTorsionParams);
            individual.ringParams = new Vector<double>(countRingParams);
            individual.rotationParams = new Vector<double>(countRotationParams);
            individual.translationParams = new Vector<double>(countTranslationParams);
            individual.torsionAngles = new Vector<double>(countTorsionAngles);
            individual.xyz = new Vector<double>(countCartesians);

            return individual;
        }

        /// <summary>
        /// Calculates the fitness of a molecular structure that is decoded from the evolutionary state vector
        /// </summary>
        /// <remarks>
        /// This method can be used as a direct implementation of a scoring function
        /// </remarks>
        /// <param name="individual"></param>
        /// <returns></returns>
        public override double CalcFitness(Individual individual)
        {
            ExpressToMolecularSystem(individual);
            return CalcFitnessOfMolecularSystem();
        }

        /// <summary>
        /// Calculates the fitness of the molecular structures conforming to a specific molecular model
        /// </summary>
        private double CalcFitnessOfMolecularSystem()
        {
            double fitness = 0.0;
            switch (structureExplorationType)
            {
                case StructureExplorationType.ConformationalSearch:
                    fitness = molecularModel.CalcEnergy();
                    break;
                case StructureExplorationType.DockingRigidLigand:
                    fitness = molecularModel.CalcLigandTargetEnergy();
                    break;
                case StructureExplorationType.DockingFlexibleLigand:
                    fitness = molecularModel.CalcLigandTargetEnergy() + ligandEnergyScale * molecularModel.CalcLigandEnergy();
                    break;
                case StructureExplorationType.DockingFlexibleLigandFixed:
                    fitness = molecularModel.CalcLigandTargetEnergy() + ligandEnergyScale * molecularModel.CalcLigandEnergy();
                    break;
            }
            return fitness;
        }

        /// <summary>
        /// Expresses the properties of a molecular system according to values coded in a molecular individual
        /// </summary>
        private void ExpressToMolecularSystem(Individual individual)
        {
            MolecularIndividual molecularIndividual = AsMolecularIndividual(individual);
            // Get the pointer to the array of the decoded evolutionary states
            IGenome state = molecularIndividual.Genome;
            int k = 0;

            // Expresses bond torsion coordinates
            int countTorsionParams = 0;
            int countRingParams = 0;
            int countRotationParams = 0;
            int countTranslationParams = 0;
            int countTorsionAngles = 0;
            for (int iMol = 0; iMol < MolecularSystem.CountMolecules; iMol++)
            {
                Molecule molecule = MolecularSystem[iMol];

                #region Set torsion angles

                bool encodeTorsions = structureExplorationType == StructureExplorationType.DockingFlexibleLigand ||
                                      structureExplorationType == StructureExplorationType.DockingFlexibleLigandFixed ?
                                      this.encodeTorsions && molecule.MoleculeType == MoleculeType.Ligand : this.encodeTorsions;
                if (encodeTorsions)
                {
                    for (int iTorsion = 0; iTorsion < torsionIndex[iMol].Count; iTorsion++)
                    {
                        double t = state.GetGenomeElementValue(k++);
                        double angle = BondTorsion.ConfParamToTorsion(t);
                        int iT = torsionIndex[iMol][iTorsion];
                        molecule.SetValueBondTorsion(iT, angle, false);

                        molecularIndividual.torsionParams[countTorsionParams++] = angle;
                    }
                }

                #endregion

                #region Set ring coordinates

                bool encodeRings = structureExplorationType == StructureExplorationType.DockingFlexibleLigand ||
                                   structureExplorationType == StructureExplorationType.DockingFlexibleLigandFixed ? 
                                   this.encodeTorsions && molecule.MoleculeType == MoleculeType.Ligand : this.encodeRings;
                if (encodeRings)
                {
                    for (int iRing = 0; iRing < rings[iMol].Count; iRing++)
                    {
                        Ring ring = rings[iMol][iRing];
                        for (int i = 0; i < ring.CountRingCoordinates; i++)
                        {
                            double q = state.GetGenomeElementValue(k++);
                            double p = q;
                            ring.SetRingCoordinate(i, q);
                            molecularIndividual.ringParams[countRingParams++] = p;
                        }
                        for (int i = 0; i < ring.CountPseudoRingCoordinates; i++)
                        {
                            int q = state.GetGenomeElementState(k++);
                            double qi = q == 1 ? -1.0 : +1.0;
                            ring.SetPseudoRingCoordinate(i, qi);
                            molecularIndividual.ringParams[countRingParams++] = qi;
                        }
                    }
                }

                #endregion

                // Variations of torsions and rings require re-calcualtion of Cartesian coordinates
                if (encodeTorsions || encodeRings)
                {
                    molecule.InternalToCartesian();
                    molecule.CartesianToInternal();
                }

                /// <summary>
                /// Decode and calculate rotational and translational parameters for ligand
                /// </summary>
                /// <remarks>
                /// This version uses three pivot atoms and Euler angles for calculating rotation matrix
                /// </remarks>
                if (structureExplorationType == StructureExplorationType.DockingRigidLigand ||
                    structureExplorationType == StructureExplorationType.DockingFlexibleLigand)
                {
                    if (molecule.MoleculeType == MoleculeType.Ligand)
                    {
                        if (encodeRotations)
                        {
                            MolecularAligner.AlignToOrigin(molecule, pivotAtomsLigand[0], pivotAtomsLigand[1], pivotAtomsLigand[2]);
                            double r = state.GetGenomeElementValue(k++);
                            double theta = BondTorsion.ConfParamToTorsion(r);
                            r = state.GetGenomeElementValue(k++);
                            double phi = !useDoubleEulerTheta ? 
                                         r * Math.PI : 
                                         BondTorsion.ConfParamToTorsion(r);
                            r = state.GetGenomeElementValue(k++);
                            double psi = BondTorsion.ConfParamToTorsion(r);
                            if (useLigandPivotAtom)
                            {
                                molecule.RotateEuler(pivotAtomsLigand[1], theta, phi, psi);
                                // Following assertion is valid, because the molecule was aligned to origin beforehand
                                System.Diagnostics.Debug.Assert(pivotAtomsLigand[1].IsEqual(Vector3D.Null, 1e-6));
                            }
                            else
                            {
                                molecule.RotateEuler(theta, phi, psi);
                            }

                            molecularIndividual.rotationParams[countRotationParams++] = theta;
                            molecularIndividual.rotationParams[countRotationParams++] = phi;
                            molecularIndividual.rotationParams[countRotationParams++] = psi;
                        }

                        if (encodeTranslations)
                        {
                            if (!useLigandPivotAtom)
                            {
                                molecule.SetCenter(Vector3D.Null);
                            }
                            double dx = translationalRange;
                            double offsetX = -dx;
                            double rangeX = 2.0 * dx;
                            double x = offsetX + rangeX * state.GetGenomeElementValue(k++);
                            double dy = translationalRange;
                            double offsetY = -dy;
                            double rangeY = 2.0 * dy;
                            double y = offsetY + rangeY * state.GetGenomeElementValue(k++);
                            double dz = translationalRange;
                            double offsetZ = -dz;
                            double rangeZ = 2.0 * dz;
                            double z = offsetZ + rangeZ * state.GetGenomeElementValue(k++);
                            vR.Set(centerOfBindingSite);
                            vR.Add(x, y, z);
                            molecule.Translate(vR);
#if DEBUG
                            if (useLigandPivotAtom)
                            {
                                
                                x = Math.Abs(pivotAtomsLigand[1].X - centerOfBindingSite.X);
                                y = Math.Abs(pivotAtomsLigand[1].Y - centerOfBindingSite.Y);
                                z = Math.Abs(pivotAtomsLigand[1].Z - centerOfBindingSite.Z);
                                if (MathExt.IsGreater(x, translationalRange, 1e-3) ||
                                    MathExt.IsGreater(y, translationalRange, 1e-3) ||
                                    MathExt.IsGreater(z, translationalRange, 1e-3))
                                {
                                    throw new InvalidOperationException("MolecularSpecies.ExpressToMolecularSystem: Invalid translation");
                                }
                            }
#endif
                            molecularIndividual.translationParams[countTranslationParams++] = vR.X;
                            molecularIndividual.translationParams[countTranslationParams++] = vR.Y;
                            molecularIndividual.translationParams[countTranslationParams++] = vR.Z;

                        }
                    }
                }

                /// <summary>
                /// Decode and calculate rotational and translational parameters for a free molecule
                /// </summary>
                /// <remarks>
                /// This version uses three pivot atoms and Euler angles for calculating rotation matrix
                /// </remarks>
                if (structureExplorationType == StructureExplorationType.ConformationalSearch)
                {
                    if (MolecularSystem.CountMolecules > 1)
                    {
                        // Decode rotational parameters
                        if (encodeRotations)
                        {

                            MolecularAligner.AlignToOrigin(molecule, pivotAtoms[iMol][0], pivotAtoms[iMol][1], pivotAtoms[iMol][2]);
                            double r = state.GetGenomeElementValue(k++);
                            double theta = BondTorsion.ConfParamToTorsion(r);
                            r = state.GetGenomeElementValue(k++);
                            double phi = !useDoubleEulerTheta ?
                                         r * Math.PI :
                                         BondTorsion.ConfParamToTorsion(r);
                            r = state.GetGenomeElementValue(k++);
                            double psi = BondTorsion.ConfParamToTorsion(r);
                            molecule.RotateEuler(theta, phi, psi);

                            molecularIndividual.rotationParams[countRotationParams++] = theta;
                            molecularIndividual.rotationParams[countRotationParams++] = phi;
                            molecularIndividual.rotationParams[countRotationParams++] = psi;
                        }

                        // Decode translational parameters
                        if (encodeTranslations)
                        {
                            // Move back to origin
                            vR.Set(pivotAtoms[iMol][1]);
                            vR.Invert();
                            molecule.Translate(vR);

                            double dx = translationalRange;
                            double offsetX = -dx;
                            double rangeX = 2.0 * dx;
                            double x = offsetX + rangeX * state.GetGenomeElementValue(k++);
                            double dy = translationalRange;
                            double offsetY = -dy;
                            double rangeY = 2.0 * dy;
                            double y = offsetY + rangeY * state.GetGenomeElementValue(k++);
                            double dz = translationalRange;
                            double offsetZ = -dz;
                            double rangeZ = 2.0 * dz;
                            double z = offsetZ + rangeZ * state.GetGenomeElementValue(k++);
                            vR.Set(x, y, z);
                            molecule.Translate(vR);

	                        molecularIndividual.translationParams[countTranslationParams++] = vR.X;
                            molecularIndividual.translationParams[countTranslationParams++] = vR.Y;
                            molecularIndividual.translationParams[countTranslationParams++] = vR.Z;
                        }
                    }
                }

                #region Register torsion angles

                if (encodeTorsions || encodeRings)
                {
                    for (int iTorsion = 0; iTorsion < molecule.CountDeterministicBondTorsions; iTorsion++)
                    {
                        molecularIndividual.torsionAngles[countTorsionAngles++] = molecule.GetValueBondTorsion(iTorsion);
                    }
                }

                #endregion

                /// <summary>
                /// Copy Cartesian coordinates of heavy atoms to individual
                /// </summary>
                if (storeCartesians[iMol])
                {
                    int ixyzCount = 0;
                    for (int iAtom = 0; iAtom < molecule.CountAtoms; iAtom++)
                    {
                        Atom at = molecule.GetAtom(iAtom);

                        if (at.Element != PeriodicTable.Element.H)
                        {
                            molecularIndividual.xyz[ixyzCount++] = at.X;
                            molecularIndividual.xyz[ixyzCount++] = at.Y;
                            molecularIndividual.xyz[ixyzCount++] = at.Z;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Determines and sets the values of parameters for a molecule conformation that conforms to a given molecular individual
        /// </summary>
        /// <remarks>
        /// This method is used mainly for co-clustering analysis
        /// </remarks>
        public void ExpressToMolecularStructure(Individual individual)
        {
            if (individual == null) throw new ArgumentNullException("individual");
            ExpressToMolecularSystem(individual);
            
        }

        #region Distance metrics

        private double CalcRotationalDistance(MolecularIndividual a, MolecularIndividual b)
        {
            switch (distanceCalculationMode)
            {
                case DistanceCalculationMode.MeanDeviation:
                    return ChemicalDistanceFunctions.CalculateTorsionalManhattanDistance(a.rotationParams, b.rotationParams, true) / Math.PI;
                case DistanceCalculationMode.RmsDeviation:
                    return ChemicalDistanceFunctions.CalculateTorsionalEuclideanDistance(a.rotationParams, b.rotationParams, true) / Math.PI;
                default:
                    return 0.0;
            }
        }

        private double CalcTorsionParamDistance(MolecularIndividual a, MolecularIndividual b)
        {
            switch (distanceCalculationMode)
            {
                case DistanceCalculationMode.MeanDeviation:
                    return ChemicalDistanceFunctions.CalculateTorsionalManhattanDistance(a.torsionParams, b.torsionParams, true) / Math.PI;
                case DistanceCalculationMode.RmsDeviation:
                    return ChemicalDistanceFunctions.CalculateTorsionalEuclideanDistance(a.torsionParams, b.torsionParams, true) / Math.PI;
                default:
                    return 0.0;
            }
        }

        private double CalcTorsionAngleDistance(MolecularIndividual a, MolecularIndividual b)
        {
            switch (distanceCalculationMode)
            {
                case DistanceCalculationMode.MeanDeviation:
                    return ChemicalDistanceFunctions.CalculateTorsionalManhattanDistance(a.torsionAngles, b.torsionAngles, true) / Math.PI;
                case DistanceCalculationMode.RmsDeviation:
                    return ChemicalDistanceFunctions.CalculateTorsionalEuclideanDistance(a.torsionAngles, b.torsionAngles, true) / Math.PI;
                default:
                    return 0.0;
            }
        }

        private double CalcRingCoordianteDistance(MolecularIndividual a, MolecularIndividual b)
        {
            switch (distanceCalculationMode)
            {
                case DistanceCalculationMode.MeanDeviation:
                    return DistanceFunctions.CalculateDistance(Metric.Manhattan, a.ringParams, b.ringParams);
                case DistanceCalculationMode.RmsDeviation:
                    return DistanceFunctions.CalculateDistance(Metric.Euclidean, a.ringParams, b.ringParams);
                default:
                    return 0.0;
            }
        }

        private double CalcTranslationalDistance(MolecularIndividual a, MolecularIndividual b)
        {
            switch (distanceCalculationMode)
            {
                case DistanceCalculationMode.MeanDeviation:
                    return DistanceFunctions.CalculateDistance(Metric.Manhattan, a.translationParams, b.translationParams) / (2.0 * translationalRange);
                case DistanceCalculationMode.RmsDeviation:
                    return DistanceFunctions.CalculateDistance(Metric.Euclidean, a.translationParams, b.translationParams) / (2.0 * translationalRange);
                default:
                    return 0.0;
            }
        }

        /// <summary>
        /// Calculates a mean distance beteen pairs of molecular individuals
        /// </summary>
        public override double CalcDistance(Individual individualA, Individual individualB)
        {
            double distance = 0.0;

            MolecularIndividual a = AsMolecularIndividual(individualA);
            MolecularIndividual b = AsMolecularIndividual(individualB);

            switch (structureExplorationType)
            {
                case StructureExplorationType.ConformationalSearch:
                    if (MolecularSystem.CountMolecules > 1)
                    {
                        distance += CalcRotationalDistance(a, b);
                        distance += CalcTranslationalDistance(a, b);
                        distance += CalcTorsionAngleDistance(a, b);
                    }
                    else
                    {
                        distance += CalcTorsionAngleDistance(a, b);
                    }
                    break;
                case StructureExplorationType.DockingRigidLigand:
                    distance += CalcRotationalDistance(a, b);
                    distance += CalcTranslationalDistance(a, b);
                    break;
                case StructureExplorationType.DockingFlexibleLigand:
                    distance += 0.5 * CalcRotationalDistance(a, b);
                    distance += 0.5 * CalcTranslationalDistance(a, b);
                    distance += CalcTorsionAngleDistance(a, b);
                    break;
                case StructureExplorationType.DockingFlexibleLigandFixed:
                    distance += CalcTorsionAngleDistance(a, b);
                    break;
            }
            return distance;
        }

        #endregion Distance metrics

        #endregion Methods

        #region Fields

        #region Molecules

        private MolecularModel molecularModel = null;
        private StructureExplorationType structureExplorationType = StructureExplorationType.ConformationalSearch;
        private List<int>[] torsionIndex = null;
        private List<Ring>[] rings = null;

        // Pivot atoms for 3D transformations
        private List<Atom[]> pivotAtoms = new List<Atom[]>();
        // Extent of translation
        private double translationalRange = 10.0;
        // for docking we need to store the pivot atom and center of binding site
        private Atom[] pivotAtomsLigand = new Atom[3];
        private Vector3D centerOfBindingSite = new Vector3D();
        // Specify the sites of pivot atoms
        private bool useLigandPivotAtom = true;

        #endregion Molecules

        #region Evolutionary algorithms

        private bool useDoubleEulerTheta = false;
        
        private bool encodeTorsions = true;
        private bool encodeRings = true;
        private bool encodeRotations = false;
        private bool encodeTranslations = false;

        private int countTorsionParams = 0;
        private int countRingParams = 0;
        private int countRotationParams = 0;
        private int countTranslationParams = 0;

        // init from evolutionary state
        private double incrementTorsions = 1.0;
        private double incrementRotations = 1.0;
        private double incrementTranslations = 0.1;
        private int stretchingCoordinateRaster = 54;
        private int foldingCoordinateRaster = 72;
        private int torsionCoordinateRaster = 24;

        // Fitness evaluation
        private DistanceCalculationMode distanceCalculationMode = DistanceCalculationMode.MeanDeviation;

        // For distance analysis
        private int countTorsionAngles = 0;
        private int countCartesians = 0;
        private bool[] storeCartesians = null;
 

        #endregion Evolutionary algorithms

        #region Utilities

        // Factor for scaling the variation of the ligand energy
        private double ligandEnergyScale = 1.0;

        private Vector3D vR = new Vector3D();

        #endregion

        #endregion Fields


    }
}
