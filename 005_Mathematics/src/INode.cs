/*
 * Declares a node that is identified by an integer Id.
 */
namespace Mathematics
{
    public interface INode
    {
        int Id { get; }
    }
}
