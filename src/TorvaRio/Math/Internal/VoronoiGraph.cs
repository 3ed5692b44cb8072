using System;
using System.Collections.Generic;
using TorvaRio.UniMath;

namespace TorvaRio.Math.Internal
{
    /// <summary>
    /// A Voronoi diagram: its cells, and the edges and vertices that the cells index into.
    /// </summary>
    public class VoronoiGraph
    {
        public VoronoiCell[] Cells;

        public List<VoronoiEdge> Edges;

        public List<V2> Verts;
    }
}
