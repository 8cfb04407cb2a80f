/// <summary>
/// Starts the medium waves.
/// </summary>
public class WaveServiceMedium : WaveService
{
}
