/*
 * Builds a Voronoi diagram incrementally: Generate starts with one edgeless cell for the first
 * point and inserts the rest one at a time. Each insertion finds the cell holding the new point
 * and cuts it along the perpendicular bisector of the two sites. It then walks to the neighbours
 * that cut crossed, cutting each from the crossing vertex and merging the pieces into the new
 * point's cell. Each split or merge works on a fresh copy of the previous graph, and intermediate
 * copies are pushed onto the static GenHistory list. Unbounded edges are stored as finite segments
 * whose far end lies inf_dist away and is flagged infinite.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TorvaRio.UniMath;
using TorvaRio.Math.Internal;
using Random = UnityEngine.Random;
using TorvaRio.Debug;
using System.Reflection;

namespace TorvaRio.Math
{
    public static class VoronoiGen
    {
        /// <summary>
        /// Distance tolerance: points closer than this count as the same vertex, crossing or
        /// endpoint.
        /// </summary>
        const double EPSILON = 0.001f;

        /// <summary>
        /// Distance from the point it is measured from at which the far end of an unbounded edge is
        /// placed.
        /// </summary>
        const double inf_dist = 50d;

        const bool DEBUG = true;

        static ILogger _log;

        /// <summary>
        /// Created on first use and named after the declaring type, VoronoiGen.
        /// </summary>
        static ILogger log
        {
            get
            {
                return _log ?? (_log = Dbg.GetLogger(MethodBase.GetCurrentMethod().DeclaringType.Name));
            }
        }

        /// <summary>
        /// Snapshots of intermediate graphs; each Generate call recreates it, and splits and merges
        /// append to it. Static, so it is shared across calls.
        /// </summary>
        public static List<VoronoiGraph> GenHistory;

        /// <summary>
        /// Requires at least one point: points[0] seeds the first cell, so an empty array throws.
        /// If adding a point fails, the diagram of the points before it is returned instead of a
        /// partial graph.
        /// </summary>
        public static VoronoiGraph Generate(Vector2[] _points)
        {
            // Copy the input into V2 values, which all the geometry below uses.
            V2[] points = new V2[_points.Length];

            for (int i = 0; i < _points.Length; i++)
                points[i] = new V2(_points[i].x, _points[i].y);

            V2 min = new V2(double.MaxValue, double.MaxValue);
            V2 max = new V2(double.MinValue, double.MinValue);

            foreach (var p in points)
            {
                min = p.Min(min);
                max = p.Max(max);
            }

            GenHistory = new List<VoronoiGraph>();

            min -= new V2(10, 10);
            max += new V2(10, 10);

            VoronoiGraph g = GetInitialVoronoi(points[0], min, max);
            GenHistory.Add(g);

            // Each iteration replaces g with a new graph, and a snapshot is kept only when the
            // point is added without throwing.
            for (int i = 1; i < points.Length; i++)
            {
                try
                {
                    log.Debug("Adding point #{0}: {1}", i, points[i].ToString());
                    g = AddPointToVoronoi(g, points[i], i);
                }
                catch (Exception ex)
                {
                    log.Error(ex.ToString());
                    return g;
                }

                GenHistory.Add(g);
            }

            return g;
        }

        /// <summary>
        /// Inserts p_n by splitting the cell that holds it, then visiting crossed neighbours
        /// breadth-first. Each neighbour is split along a bisector that starts at the shared
        /// crossing point, and its new piece is merged into the new point's cell, so the cell count
        /// grows by exactly one. The loop ends when the queue empties or after 50 iterations.
        /// </summary>
        private static VoronoiGraph AddPointToVoronoi(VoronoiGraph g0, V2 p_n, int i_n)
        {
            // Index of the first cell whose area holds p_n. If none does, it is -1, indexing Cells
            // in SplitCell throws, and Generate stops.
            int c = FindCell(g0, p_n);

            int max_iters = 50;

            // Origin of the next bisector: null for the first split, which then uses the midpoint
            // of the two sites, and the crossing vertex for each later neighbour.
            V2? line_o = null;

            // Cells already split or queued, so each neighbour is handled at most once per
            // insertion.
            HashSet<int> visited_cells = new HashSet<int>();
            Queue<Tuple<int, V2>> queue = new Queue<Tuple<int, V2>>();
            visited_cells.Add(c);

            bool isMerged = false;
            // Index of the new point's cell, into which every later piece is merged.
            int prevMergedA = -1;

            // Set to the new cell's index after the first split. A dequeued neighbour equal to it
            // is skipped, so the new point's own cell is never cut.
            int prevcell = -1;

            do
            {
                int ngb0 = -1, ngb1 = -1;

                if (c != prevcell)
                {
                    V2 q0, q1;

                    g0 = SplitCell(g0, c, p_n, line_o, out ngb0, out q0, out ngb1, out q1);

                    if (prevcell == -1)
                        prevcell = g0.Cells.Length - 1;

                    if (isMerged == false)
                        prevMergedA = g0.Cells.Length - 1;
                    else
                    {
                        // This snapshot shows the neighbour still cut into two pieces, before the
                        // merge.
                        GenHistory.Add(AllocateCopy(g0, g0.Cells.Length));

                        // The piece just created is the last cell, which MergeCells needs because
                        // its copy drops the final slot.
                        g0 = MergeCells(g0, prevMergedA, g0.Cells.Length - 1);
                    }

                    GenHistory.Add(AllocateCopy(g0, g0.Cells.Length));

                    // Queue each crossed neighbour with its crossing point, which becomes the
                    // origin of the next bisector.
                    if (ngb0 != -1 && !visited_cells.Contains(ngb0))
                    {
                        visited_cells.Add(ngb0);
                        queue.Enqueue(new Tuple<int, V2>(ngb0, q0));
                    }

                    if (ngb1 != -1 && !visited_cells.Contains(ngb1))
                    {
                        visited_cells.Add(ngb1);
                        queue.Enqueue(new Tuple<int, V2>(ngb1, q1));
                    }
                }

                if (queue.Count > 0)
                {
                    var t = queue.Dequeue();
                    c = t.Item1;
                    line_o = t.Item2;
                    // Every split after the first merges its new piece.
                    isMerged = true;
                }
                else
                    break;

                max_iters--;
            }
            while (max_iters > 0);

            return g0;
        }

        /// <summary>
        /// False when any edge of the cell has endpoints closer together than EPSILON.
        /// </summary>
        static bool ValidCell(VoronoiGraph g0, VoronoiCell c)
        {
            foreach (int e_i in c.Edges)
            {
                var e = g0.Edges[e_i];

                if ((e.P0(g0) - e.P1(g0)).magnitude < EPSILON)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Joins cell1 into cell0. Edges found in both cells are dropped, the rest keep their
        /// neighbours, and the result keeps cell0's index and site; e.g. edges {1,2,5} and {5,7}
        /// give {1,2,7}. cell1 must be the last cell because the copy is one slot shorter. Dropped
        /// edges stay in the edge list.
        /// </summary>
        static VoronoiGraph MergeCells(VoronoiGraph g0, int cell0, int cell1)
        {
            var c0 = g0.Cells[cell0];
            var c1 = g0.Cells[cell1];

            List<int> edges = new List<int>();
            List<int> adjacents = new List<int>();

            for (int i = 0; i < c0.Edges.Length; i++)
            {
                int e = c0.Edges[i];

                bool edge_shared_by_other_cell = false;

                for (int j = 0; j < c1.Edges.Length; j++)
                {
                    if (c1.Edges[j] == e)
                    {
                        edge_shared_by_other_cell = true;
                        break;
                    }
                }

                if (edge_shared_by_other_cell == false)
                {
                    edges.Add(e);
                    adjacents.Add(c0.AdjacentCells[i]);
                }
            }

            for (int j = 0; j < c1.Edges.Length; j++)
            {
                int e = c1.Edges[j];

                bool edge_shared_by_other_cell = false;

                for (int i = 0; i < c0.Edges.Length; i++)
                {
                    if (c0.Edges[i] == e)
                    {
                        edge_shared_by_other_cell = true;
                        break;
                    }
                }

                if (edge_shared_by_other_cell == false)
                {
                    edges.Add(e);
                    adjacents.Add(c1.AdjacentCells[j]);
                }
            }

            var nc = new VoronoiCell
            {
                AdjacentCells = adjacents.ToArray(),
                Edges = edges.ToArray(),
                I = cell0,
                Point = c0.Point
            };

            var g = AllocateCopy(g0, g0.Cells.Length - 1);
            g.Cells[cell0] = nc;

            // Neighbours that pointed at cell1 across a kept edge now point at cell0.
            FixNeighborAdjacencies(g, g.Cells[cell0]);

            return g;
        }

        /// <summary>
        /// Picks the split method by whether the cell has any edges yet; only the non-empty path
        /// reports the neighbours that were crossed.
        /// </summary>
        static VoronoiGraph SplitCell(VoronoiGraph g0, int split_cell_index, V2 new_point, V2? line_o, out int ngb0, out V2 isect0, out int ngb1, out V2 isect1)
        {
            ngb0 = ngb1 = -1;
            isect0 = isect1 = V2.zero;

            var split_cell = g0.Cells[split_cell_index];

            if (split_cell.Edges.Length == 0)
            {
                return SplitEmptyCell(g0, split_cell_index, new_point);
            }
            else
            {
                return SplitNonEmptyCell(g0, split_cell_index, new_point, line_o, out ngb0, out isect0, out ngb1, out isect1);
            }
        }

        /// <summary>
        /// Cuts the cell along the perpendicular bisector of its site and new_point, through line_o
        /// when given. Crossed edges are split at the crossing points, and the old edges are shared
        /// between the old site (keeping split_cell_index) and the new one (the appended last
        /// slot); both get the new edge. ngb0 and ngb1 name a neighbour only when its edge was
        /// really split, not when the cut passed through an existing endpoint.
        /// </summary>
        static VoronoiGraph SplitNonEmptyCell(VoronoiGraph g0, int split_cell_index, V2 new_point, V2? line_o, out int ngb0, out V2 isect0, out int ngb1, out V2 isect1)
        {
            ngb0 = ngb1 = -1;
            isect0 = isect1 = V2.zero;

            var g = AllocateCopy(g0, g0.Cells.Length + 1);
            int new_cell_index = g.Cells.Length - 1;

            var split_cell = g.Cells[split_cell_index];

            V2 p0, p1, midpoint;

            p0 = split_cell.Point.Value;
            p1 = new_point;

            var v = p1 - p0;

            midpoint = line_o != null
                ? line_o.Value
                : (p0 + p1) * 0.5;

            // Bisector direction is v turned by 90 degrees; e.g. v (2,0) gives (0,-2).
            var line_d = new V2(v.y, -v.x);

            var e0 = default(EdgeIntersection);
            var e1 = default(EdgeIntersection);

            // Starting from a crossing vertex, the line is turned toward this cell's site using
            // the edge that starts there. The far crossing then lands in e0, and the start vertex,
            // whose dot product is zero, lands in e1; its SplitEdge returns false.
            if (line_o != null)
            {
                var exp_normal = FindCellNormalForVertexPosition(g0, split_cell, line_o.Value);

                if (V2.Dot(exp_normal, line_d) < 0)
                {
                    line_d = -line_d;
                }
            }

            FindIntersections(g, split_cell, midpoint, line_d, out e0, out e1);

            // A missing crossing means the line leaves the cell unbounded on that side, so that
            // end is put inf_dist along the line and flagged infinite.
            int new_edge_i = AddEdgeToGraph(g, e0 == null ? midpoint + line_d.normalized * inf_dist : e0.intersection_pos, e1 == null ? midpoint - line_d.normalized * inf_dist : e1.intersection_pos, e0 == null, e1 == null);

            if (e0 != null)
            {
                // SplitEdge appends the second half to the end of each cell's edge list, so e1's
                // local index still holds after e0's split.
                if (SplitEdge(g, split_cell.Edges[e0.local_edge_index], e0.intersection_pos))
                {
                    ngb0 = split_cell.AdjacentCells[e0.local_edge_index];
                    isect0 = e0.intersection_pos;
                }
            }

            if (e1 != null)
            {
                if (SplitEdge(g, split_cell.Edges[e1.local_edge_index], e1.intersection_pos))
                {
                    ngb1 = split_cell.AdjacentCells[e1.local_edge_index];
                    isect1 = e1.intersection_pos;
                }
            }

            GenHistory.Add(AllocateCopy(g, g.Cells.Length));

            // Edges are split first so each half lies wholly on one side of the new edge when
            // CreateSplittedCell sorts edges by midpoint.
            var c0 = CreateSplittedCell(g, split_cell, new_edge_i, split_cell.Point.Value, new_cell_index, split_cell_index);
            var c1 = CreateSplittedCell(g, split_cell, new_edge_i, new_point, split_cell_index, new_cell_index);

            g.Cells[split_cell_index] = c0;
            g.Cells[new_cell_index] = c1;

            // Neighbours across kept edges are repointed to whichever half now owns that edge.
            FixNeighborAdjacencies(g, c0);
            FixNeighborAdjacencies(g, c1);

            return g;
        }

        /// <summary>
        /// Finds an edge of the cell whose P0 is within EPSILON of p and returns its normal,
        /// flipped to face the cell's site. Only P0 is compared, and it throws if no edge starts at
        /// p.
        /// </summary>
        static V2 FindCellNormalForVertexPosition(VoronoiGraph g, VoronoiCell c, V2 p)
        {
            foreach (int i in c.Edges)
            {
                var e = g.Edges[i];

                if ((p - e.P0(g)).magnitude < EPSILON)
                {
                    var d = e.P1(g) - e.P0(g);
                    var normal = new V2(d.y, -d.x);

                    var dp = c.Point.Value - e.P0(g);
                    if (V2.Dot(normal, dp) < 0)
                    {
                        return -normal;
                    }
                    else
                        return normal;
                }
            }

            throw new Exception("shite");
        }

        /// <summary>
        /// For each edge of c, finds that edge in the neighbour across it and sets the neighbour's
        /// adjacency there to c.I. Every AdjacentCells entry of c must be a valid cell index.
        /// </summary>
        static void FixNeighborAdjacencies(VoronoiGraph g, VoronoiCell c)
        {
            for (int i = 0; i < c.Edges.Length; i++)
            {
                int e = c.Edges[i];
                int ngb = c.AdjacentCells[i];

                var c1 = g.Cells[ngb];

                for (int j = 0; j < c1.Edges.Length; j++)
                {
                    if (c1.Edges[j] == e)
                    {
                        c1.AdjacentCells[j] = c.I;
                    }
                }
            }
        }

        /// <summary>
        /// Builds one half of a split cell. It keeps the old edges whose midpoint is on the same
        /// side of the new edge as point, with their neighbours, then adds the new edge facing
        /// other_cell_index.
        /// </summary>
        static VoronoiCell CreateSplittedCell(VoronoiGraph g, VoronoiCell ocell, int new_edge_i, V2 point, int other_cell_index, int this_cell_index)
        {
            List<int> edges = new List<int>();
            List<int> adjacent = new List<int>();

            var new_edge = g.Edges[new_edge_i];

            for (int i = 0; i < ocell.Edges.Length; i++)
            {
                int e_i = ocell.Edges[i];
                var e = g.Edges[e_i];

                var midpoint = (e.P0(g) + e.P1(g)) * 0.5;

                if (PointsOnSameSide(new_edge.P0(g), new_edge.P1(g) - new_edge.P0(g), midpoint, point))
                {
                    edges.Add(e_i);
                    adjacent.Add(ocell.AdjacentCells[i]);
                }
            }

            edges.Add(new_edge_i);
            adjacent.Add(other_cell_index);

            return new VoronoiCell
            {
                AdjacentCells = adjacent.ToArray(),
                Edges = edges.ToArray(),
                I = this_cell_index,
                Point = point
            };
        }

        /// <summary>
        /// Compares the signs of the 2D cross product of line_d with each point's offset from the
        /// segment midpoint. E.g. origin (0,0) and direction (2,0): (0,1) gives 2 and (3,-1) gives
        /// -2, so the result is false. A point on the line counts as the non-negative side.
        /// </summary>
        static bool PointsOnSameSide(V2 line_o, V2 line_d, V2 p0, V2 p1)
        {
            var far0 = p0 - (line_o + line_d * 0.5);
            var far1 = p1 - (line_o + line_d * 0.5);

            bool b0 = line_d.x * far0.y - line_d.y * far0.x >= 0;
            bool b1 = line_d.x * far1.y - line_d.y * far1.x >= 0;

            return b0 == b1;
        }

        /// <summary>
        /// Splits an edge at split_point, taken to lie on it. It returns false and changes nothing
        /// when split_point is within EPSILON of a finite endpoint.
        /// </summary>
        static bool SplitEdge(VoronoiGraph g0, int global_edge_index, V2 split_point)
        {
            var edge = g0.Edges[global_edge_index];

            if ((!edge.p0_inf && (split_point - edge.P0(g0)).magnitude < EPSILON) ||
                (!edge.p1_inf && (split_point - edge.P1(g0)).magnitude < EPSILON))
            {
                return false;
            }

            V2 p0 = edge.P0(g0);
            V2 p1 = edge.P1(g0);

            // An infinite end moves to inf_dist from the split point along the edge, so each half
            // keeps its far end at that distance.
            if (edge.p0_inf)
            {
                p0 = split_point + (p0 - p1).normalized * inf_dist;
            }

            if (edge.p1_inf)
            {
                p1 = split_point + (p1 - p0).normalized * inf_dist;
            }

            // The original index keeps the P0 half, so cells already listing it keep that half;
            // the P1 half is appended.
            ReplaceEdgeInGraph(g0, global_edge_index, p0, split_point, edge.p0_inf, false);
            var new_edge_i = AddEdgeToGraph(g0, split_point, p1, false, edge.p1_inf);

            {
                var cells = g0.Cells;

                for (int i = 0; i < cells.Length; i++)
                {
                    var cell = cells[i];

                    // A null slot is the reserved new cell that has not been filled yet.
                    if (cell == null)
                    {
                        continue;
                    }

                    for (int j = 0; j < cell.Edges.Length; j++)
                    {
                        var cell_edge_id = cell.Edges[j];

                        if (cell_edge_id == global_edge_index)
                        {
                            int[] es = cell.Edges;
                            int[] cs = cell.AdjacentCells;

                            cell.Edges = new int[es.Length + 1];
                            cell.AdjacentCells = new int[es.Length + 1];

                            Array.Copy(es, cell.Edges, es.Length);
                            Array.Copy(cs, cell.AdjacentCells, es.Length);

                            // Each cell that had the edge gets the new half with the same
                            // neighbour, added at the end so earlier positions stay valid.
                            cell.Edges[cell.Edges.Length - 1] = new_edge_i;
                            cell.AdjacentCells[cell.AdjacentCells.Length - 1] = cell.AdjacentCells[j];

                            break;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Collects where the line through p along d meets the cell's edges. A crossing within
        /// EPSILON of one already found is dropped, as when the line passes through a vertex shared
        /// by two edges. Crossings ahead of p along d go to i0, the rest to i1; later ones
        /// overwrite earlier ones, and either stays null if none is found.
        /// </summary>
        static void FindIntersections(VoronoiGraph g, VoronoiCell cell, V2 p, V2 d, out EdgeIntersection i0, out EdgeIntersection i1)
        {
            List<EdgeIntersection> ints = new List<EdgeIntersection>();

            i0 = i1 = null;

            for (int i = 0; i < cell.Edges.Length; i++)
            {
                int edge_index = cell.Edges[i];
                var e = g.Edges[edge_index];

                var ip = IntersectLineWithEdge(p, d, e, g);

                if (ip != null)
                {
                    bool discard = false;

                    foreach (var x in ints)
                    {
                        if ((x.intersection_pos - ip.Value).magnitude < EPSILON)
                        {
                            discard = true;
                            break;
                        }
                    }

                    if (discard == false)
                    {
                        EdgeIntersection eint = new EdgeIntersection
                        {
                            cell_index = cell.I,
                            intersection_pos = ip.Value,
                            local_edge_index = i
                        };
                        ints.Add(eint);
                    }
                }
            }

            foreach (var eint in ints)
            {
                var angle = V2.Dot(eint.intersection_pos - p, d);

                if (angle > EPSILON)
                {
                    i0 = eint;
                }
                else
                {
                    i1 = eint;
                }
            }
        }

        /// <summary>
        /// Solves for t where P0 + t·(P1−P0) meets the line, using w perpendicular to line_d. E.g.
        /// a line from (0,0) along (0,1) and an edge (−1,2)→(3,2) give w=(1,0), t2=4, t1=1/4 and
        /// the point (0,2). t must lie in [0,1], except past an infinite end.
        /// </summary>
        static V2? IntersectLineWithEdge(V2 line_o, V2 line_d, VoronoiEdge e, VoronoiGraph g)
        {
            var o2 = e.P0(g);
            var d2 = (e.P1(g) - e.P0(g));

            var w = new V2(
                line_d.y,
                -line_d.x
                );

            double t2 = V2.Dot(d2, w);

            // The edge is parallel to the line.
            if (t2 == 0d) return null;

            var Ad = line_o - o2;

            double t1 = V2.Dot(Ad, w) / t2;

            if (t1 < 0 && !e.p0_inf || t1 > 1 && !e.p1_inf)
            {
                return null;
            }

            return o2 + d2 * t1;
        }

        /// <summary>
        /// True when vp is within EPSILON of the line, found by projecting vp onto it.
        /// </summary>
        static bool IntersectLineWithVertex(V2 line_o, V2 line_d, V2 vp)
        {
            var t = V2.Dot(vp - line_o, line_d) / V2.Dot(line_d, line_d);
            var pt = line_o + line_d * t;

            return (pt - vp).magnitude < EPSILON;
        }

        /// <summary>
        /// The first split: one edge along the whole bisector, infinite at both ends and 2·inf_dist
        /// long, is the only edge of both cells, and each cell is adjacent to the other. split_cell
        /// belongs to the copy, so g0 is left unchanged.
        /// </summary>
        static VoronoiGraph SplitEmptyCell(VoronoiGraph g0, int split_cell_index, V2 new_point)
        {
            var g = AllocateCopy(g0, g0.Cells.Length + 1);
            int new_cell_index = g.Cells.Length - 1;

            var split_cell = g.Cells[split_cell_index];

            var p0 = split_cell.Point.Value;
            var p1 = new_point;

            var v = p1 - p0;

            var midpoint = (p0 + p1) * 0.5;

            var line_d = new V2(v.y, -v.x);

            int i0 = AddEdgeToGraph(g, midpoint + line_d.normalized * inf_dist, midpoint - line_d.normalized * inf_dist, true, true);

            split_cell.Edges = new[] { i0 };
            split_cell.AdjacentCells = new[] { new_cell_index };

            VoronoiCell new_cell = new VoronoiCell
            {
                I = new_cell_index,
                Point = new_point,
                AdjacentCells = new[] { split_cell_index },
                Edges = new[] { i0 }
            };

            g.Cells[new_cell_index] = new_cell;

            return g;
        }

        static int AddEdgeToGraph(VoronoiGraph g0, V2 p0, V2 p1, bool p0_inf, bool p1_inf)
        {
            var edge = CreateEdgeObj(g0, p0, p1, p0_inf, p1_inf);
            g0.Edges.Add(edge);
            return g0.Edges.Count - 1;
        }

        static void ReplaceEdgeInGraph(VoronoiGraph g0, int index, V2 p0, V2 p1, bool p0_inf, bool p1_inf)
        {
            g0.Edges[index] = CreateEdgeObj(g0, p0, p1, p0_inf, p1_inf);
        }

        /// <summary>
        /// Looks up each endpoint among existing vertices within EPSILON, reusing the last match or
        /// appending a new vertex, so edges that meet at a point share a vertex index.
        /// </summary>
        private static VoronoiEdge CreateEdgeObj(VoronoiGraph g0, V2 p0, V2 p1, bool p0_inf, bool p1_inf)
        {
            int i0 = -1, i1 = -1;

            for (int i = 0; i < g0.Verts.Count; i++)
            {
                if ((g0.Verts[i] - p0).magnitude < EPSILON)
                {
                    i0 = i;
                }

                if ((g0.Verts[i] - p1).magnitude < EPSILON)
                {
                    i1 = i;
                }
            }

            if (i0 == -1)
            {
                i0 = AddVert(g0, p0);
            }

            if (i1 == -1)
            {
                i1 = AddVert(g0, p1);
            }

            var e = new VoronoiEdge
            {
                p0 = i0,
                p0_inf = p0_inf,
                p1 = i1,
                p1_inf = p1_inf
            };
            return e;
        }

        static int AddVert(VoronoiGraph g0, V2 p)
        {
            g0.Verts.Add(p);

            return g0.Verts.Count - 1;
        }

        /// <summary>
        /// Returns the first cell whose area holds p, else -1.
        /// </summary>
        static int FindCell(VoronoiGraph g, V2 p)
        {
            for (int i = 0; i < g.Cells.Length; i++)
            {
                var c = g.Cells[i];

                if (PointOnCellArea(g, c, p))
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// A cell with no edges covers the whole plane. Otherwise p must be on the same side as the
        /// site for every edge's line, treating the cell as an intersection of half-planes.
        /// </summary>
        public static bool PointOnCellArea(VoronoiGraph g, VoronoiCell c, V2 p)
        {
            if (c.Edges.Length == 0)
            {
                return true;
            }

            foreach (int e in c.Edges)
            {
                var p0 = g.Edges[e].P0(g);
                var p1 = g.Edges[e].P1(g);

                if (PointsOnSameSide(p0, p1 - p0, p, c.Point.Value) == false)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Copies each cell's arrays and puts edges and vertices into new lists, so adding or
        /// replacing entries in the copy leaves g0's lists as they were. Slots past g0's count, or
        /// null in g0, stay null; a smaller count drops trailing cells.
        /// </summary>
        static VoronoiGraph AllocateCopy(VoronoiGraph g0, int nCellCount)
        {
            VoronoiGraph newg = new VoronoiGraph
            {
                Cells = new VoronoiCell[nCellCount],
                Edges = new List<VoronoiEdge>(g0.Edges),
                Verts = new List<V2>(g0.Verts)
            };

            for (int i = 0; i < newg.Cells.Length; i++)
            {
                if (i >= g0.Cells.Length || g0.Cells[i] == null)
                {
                }
                else
                {
                    newg.Cells[i] = new VoronoiCell()
                    {
                        I = g0.Cells[i].I,
                        Point = g0.Cells[i].Point,
                        Edges = new int[g0.Cells[i].Edges.Length],
                        AdjacentCells = new int[g0.Cells[i].AdjacentCells.Length]
                    };

                    Array.Copy(g0.Cells[i].Edges, newg.Cells[i].Edges, g0.Cells[i].Edges.Length);
                    Array.Copy(g0.Cells[i].AdjacentCells, newg.Cells[i].AdjacentCells, g0.Cells[i].AdjacentCells.Length);
                }
            }

            return newg;
        }

        /// <summary>
        /// A single cell for p0 with no edges and empty edge and vertex lists.
        /// </summary>
        private static VoronoiGraph GetInitialVoronoi(V2 p0, V2 min, V2 max)
        {
            return new VoronoiGraph
            {
                Cells = new[] { new VoronoiCell { Edges = new int[0], AdjacentCells = new int[0], Point = p0, I = 0 } },
                Edges = new List<VoronoiEdge>(),
                Verts = new List<V2>()
            };
        }

        /// <summary>
        /// One crossing of a line with a cell edge. local_edge_index is a position in that cell's
        /// Edges array, not a global edge index.
        /// </summary>
        class EdgeIntersection
        {
            public int cell_index;

            public int local_edge_index;

            public V2 intersection_pos;
        }
    }
}
