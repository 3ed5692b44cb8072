// Stand-in for the Unity engine's assembly, which is not rebuilt here: it holds only the type that
// TorvaRio names (VoronoiGen aliases UnityEngine.Random and calls none of its members).
namespace UnityEngine
{
    /// <summary>
    /// Stand-in for the engine's random number source.
    /// </summary>
    public static class Random
    {
    }
}
