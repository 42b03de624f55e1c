/*
 * Supplies USR shape descriptors to the standard similarity search implementation.
 */
namespace Chemistry
{
	public class SimilaritySearchUsr : SimilaritySearchStdImp<UsrShapeDescriptor>
	{
	    public SimilaritySearchUsr()
		{
		}

		protected override UsrShapeDescriptor CreateDescriptor()
		{
			return new UsrShapeDescriptor();
		}
	}
}
