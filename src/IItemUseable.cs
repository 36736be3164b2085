/// <summary>
/// A contract to start the earthquake and black ink effects, and one call to stop them.
/// </summary>
public interface IItemUseable
{
	void EarthQuake();

	void BlackInk();

	void StopItemEffect();
}
