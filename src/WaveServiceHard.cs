/// <summary>
/// Starts the hard waves.
/// </summary>
public class WaveServiceHard : WaveService
{
}
