/*
 * Declares an edge as a pair of node references, NodeA and NodeB.
 */
namespace Mathematics
{
    public interface IEdge
    {
        INode NodeA { get; }
        INode NodeB { get; }
    }
}
