using System;
using TorvaRio.UniMath;

namespace TorvaRio.Math.Internal
{
    /// <summary>
    /// One site's cell. Edges index the graph's edges; AdjacentCells names the cell across each of
    /// them, in the same order.
    /// </summary>
    public class VoronoiCell
    {
        public int I;

        public V2? Point;

        public int[] Edges;

        public int[] AdjacentCells;
    }
}
