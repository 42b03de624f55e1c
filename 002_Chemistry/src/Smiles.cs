namespace Chemistry
{
  /// <summary>
  /// Represents a chemical structure description via Simplified Molecular Input Line Entry Specification (SMILES).
  /// </summary>
  public class Smiles
  {
    private static char[] moleculeSeparator = new char[] { '.' };

    private string complexSmiles = string.Empty;
    private string[] moleculeSmiles = null;

    public Smiles()
    {
    }

    /// <summary>
    /// Throws until ComplexSmiles has been set, because the array is null before the first parse.
    /// </summary>
    public string this[int index]
    {
      get
      {
        return this.moleculeSmiles[index];
      }
    }

    /// <summary>
    /// Gets or sets a value representing the SMILES for the complex.
    /// </summary>
    public string ComplexSmiles
    {
      get
      {
        return this.complexSmiles;
      }
      set
      {
        this.complexSmiles = value;
        this.Parse();
      }
    }

    public int CountMolecules
    {
      get
      {
        return moleculeSmiles.Length;
      }
    }

    /// <summary>
    /// Drops everything from the first whitespace on, then splits on '.' into the single molecules;
    /// e.g. "CCO.O name" gives "CCO" and "O". Empty input yields one empty entry, and a leading,
    /// trailing or doubled dot yields empty entries as well.
    /// </summary>
    private void Parse()
    {
      string molecularSmilesComplex = Smiles.RemoveAssociatedData(complexSmiles);
      moleculeSmiles = molecularSmilesComplex.Split(Smiles.moleculeSeparator);
    }

    private static string RemoveAssociatedData(string smiles)
    {
      for (int i = 0; i < smiles.Length; i++)
      {
        if (char.IsWhiteSpace(smiles[i]))
          return smiles.Remove(i);
      }
      return smiles;
    }
  }
}
