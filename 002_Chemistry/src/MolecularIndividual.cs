using System;
using System.ComponentModel;

using Mathematics;
using Evolution;

namespace Chemistry
{
  /// <summary>
  /// An individual encoding a molecular structure.
  /// </summary>
  public class MolecularIndividual : Individual
  {
    #region Members

    /// <summary>
    /// The parameters encoding bond torsions.
    /// </summary>
    internal Vector<double> torsionParams = null;


    /// <summary>
    /// The parameters encoding ring conformations.
    /// </summary>
    internal Vector<double> ringParams = null;


    /// <summary>
    /// The parameters encoding rotations.
    /// </summary>
    internal Vector<double> rotationParams = null;


    /// <summary>
    /// The parameters encoding translations.
    /// </summary>
    internal Vector<double> translationParams = null;


    /// <summary>
    /// The torsion angles.
    /// </summary>
    internal Vector<double> torsionAngles = null;


    /// <summary>
    /// The Cartesian coordinates.
    /// </summary>
    internal Vector<double> xyz = null;

    #endregion


    #region Constructors & Destructor

    /// <summary>
    /// Constructor.
    /// </summary>
    public MolecularIndividual()
    {
    }


    /// <summary>
    /// Copy constructor.
    /// </summary>
    /// <param name="toCopy">The individual to copy from.</param>
    public MolecularIndividual(MolecularIndividual toCopy)
      : base(toCopy)
    {
      // The base constructor has already run with the argument, so this check comes after the base
      // class saw it.
      if (toCopy == null)
        throw new ArgumentNullException("toCopy");

      // Only vectors present on the source are allocated, with the same dimension, so CopyFrom
      // below fills matching vectors and leaves absent ones null.
      torsionParams = toCopy.torsionParams != null ? new Vector<double>(toCopy.torsionParams.Dimension) : null;
      ringParams = toCopy.ringParams != null ? new Vector<double>(toCopy.ringParams.Dimension) : null;
      rotationParams = toCopy.rotationParams != null ? new Vector<double>(toCopy.rotationParams.Dimension) : null;
      translationParams = toCopy.translationParams != null ? new Vector<double>(toCopy.translationParams.Dimension) : null;
      torsionAngles = toCopy.torsionAngles != null ? new Vector<double>(toCopy.torsionAngles.Dimension) : null;
      xyz = toCopy.xyz != null ? new Vector<double>(toCopy.xyz.Dimension) : null;

      // Vectors are allocated first because the copy routine only fills vectors that already
      // exist.
      CopyFrom(toCopy);
    }

    #endregion


    #region Properties

    /// <summary>
    /// The name of the individual.
    /// </summary>
    [Browsable(false)]
    public override string Name
    {
      get
      {
        return "Individual for molecular structure";
      }
    }

    #endregion


    #region Methods

    /// <summary>
    /// Creates a copy of this individual.
    /// </summary>
    /// <returns>The copy.</returns>
    public override EvolutionObject Clone()
    {
      // The clone gets its own vectors, so mutating it does not change this individual's
      // parameters.
      return new MolecularIndividual(this);
    }


    /// <summary>
    /// Copies the content of another individual into this one.
    /// </summary>
    /// <param name="other">The individual to copy from.</param>
    public override void CopyFrom(Individual other)
    {
      base.CopyFrom(other);
      // The cast yields null for a non-molecular individual; the base part is copied first in
      // either case.
      CopyFrom(other as MolecularIndividual);
    }


    /// <summary>
    /// Copies the molecular parameters of another individual into this one.
    /// </summary>
    /// <param name="molecularIndividual">The individual to copy from.</param>
    private void CopyFrom(MolecularIndividual molecularIndividual)
    {
      // Each vector is copied only if this individual owns one, so the two individuals must have
      // been built with the same encoding.
      if (torsionParams != null)
        torsionParams.CopyFrom(molecularIndividual.torsionParams);
      if (ringParams != null)
        ringParams.CopyFrom(molecularIndividual.ringParams);
      if (rotationParams != null)
        rotationParams.CopyFrom(molecularIndividual.rotationParams);
      if (translationParams != null)
        translationParams.CopyFrom(molecularIndividual.translationParams);
      if (torsionAngles != null)
        torsionAngles.CopyFrom(molecularIndividual.torsionAngles);
      if (xyz != null)
        xyz.CopyFrom(molecularIndividual.xyz);
    }

    #endregion
  }
}
