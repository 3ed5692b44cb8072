using System;
using TorvaRio.UniMath;

namespace TorvaRio.Math.Internal
{
    /// <summary>
    /// An edge between two of the graph's vertices; an end flagged _inf is unbounded, and its
    /// vertex only gives the direction.
    /// </summary>
    public class VoronoiEdge
    {
        public int p0;

        public int p1;

        public bool p0_inf;

        public bool p1_inf;

        public V2 P0(VoronoiGraph g)
        {
            return g.Verts[p0];
        }

        public V2 P1(VoronoiGraph g)
        {
            return g.Verts[p1];
        }
    }
}
