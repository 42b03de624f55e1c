/*
 * Declares a graph that is read through node and edge counts, indexed lookups and a connectivity
 * matrix.
 */
namespace Mathematics
{
    public interface IGraph
    {
        int CountNodes { get; }
        int CountEdges { get; }
        IConnectivityMatrix ConnectivityMatrix { get; }
        INode GetNode(int index);
        IEdge GetEdge(int index);
    }
}
