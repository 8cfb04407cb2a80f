/// <summary>
/// Starts the easy waves.
/// </summary>
public class WaveServiceEasy : WaveService
{
}
