/*
 * Supplies the current time as a double.
 */
namespace Evolution.Lorlavia
{
	public interface ITime
	{
		double Current { get; }
	}
}
