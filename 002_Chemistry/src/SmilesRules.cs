/*
 * Tells whether an element is one of the ten in the SMILES organic subset (B, C, N, O, F, P, S,
 * Cl, Br, I), which SMILES allows to be written without brackets.
 */
namespace Chemistry
{
  internal static class SmilesRules
  {
    internal static bool IsInOrganicSubset(PeriodicTable.Element element)
    {
      switch (element)
      {
        case PeriodicTable.Element.B:
        case PeriodicTable.Element.C:
        case PeriodicTable.Element.N:
        case PeriodicTable.Element.O:
        case PeriodicTable.Element.F:
        case PeriodicTable.Element.P:
        case PeriodicTable.Element.S:
        case PeriodicTable.Element.Cl:
        case PeriodicTable.Element.Br:
        case PeriodicTable.Element.I:
          return true;
      }
      return false;
    }
  }
}
