/*
 * Runs one evolution with the given parameters and returns its results.
 */
namespace Evolution.Lorlavia
{
	public interface ISpace
	{
		EvolutionResults Evolute(EvolutionParameters evolutionParameters);
	}
}
