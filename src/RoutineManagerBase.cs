/// <summary>
/// Contract for objects set up through Initialize and torn down through Destroy.
/// </summary>
public interface RoutineManagerBase
{
	void Initialize();

	void Destroy();
}
