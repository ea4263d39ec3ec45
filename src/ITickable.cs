/// <summary>
/// Implemented by objects that are stepped forward through Tick with a float delta.
/// </summary>
public interface ITickable
{
	void Tick(float delta);
}
