/*
 * Declares a matrix read by column and row index, with a reduced flag and a canonicalizing step.
 */
namespace Mathematics
{
    public interface IConnectivityMatrix
    {
        int CountColumns { get; }
        int CountRows { get; }
        bool IsReduced { get; }
        void Canonicalize();
        int GetElement(int columnIndex, int rowIndex);
    }
}
