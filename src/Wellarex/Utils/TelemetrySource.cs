namespace Wellarex.Utils
{
    // Where a smell status change comes from: the Visual Studio extension or the standalone Wellarex application.
    public enum TelemetrySource
    {
        Wellarex,
        VisualStudio
    }
}
