/// <summary>
/// One maze scan of ControllerPuzzle12: the steps counted before the scan stopped, and whether the
/// entrance or the exit stopped it.
/// </summary>
public class Result
{
    public int steps;
    public bool isEntrada;
    public bool isSalida;
}
