/// <summary>
/// A manager that GameManager initialises when the game starts.
/// </summary>
public interface IManager
{
    void Init();
}
