/*
 * Calls VoronoiGen.Generate on a three-site triangle and on a single site. These tests check the
 * cells, their edges and neighbours, the snapshots in GenHistory, and PointOnCellArea. They also
 * check that a site that cannot be added is logged as an error and left out of the result. The
 * class shares the backend collection because one test sets Dbg.Backend.
 */
using System;
using System.Linq;
using TorvaRio.Debug;
using TorvaRio.Math;
using TorvaRio.Math.Internal;
using TorvaRio.UniMath;
using Xunit;

namespace TorvaRio.Tests
{
    /// <summary>
    /// VoronoiGen as a game script calls it.
    /// </summary>
    [Collection("Dbg.Backend")]
    public class VoronoiGenTests
    {
        /// <summary>
        /// The perpendicular bisectors meet at the circumcentre (2, 5/6). The bisector of the first
        /// two sites is x = 2, and equal distance to (0, 0) and (2, 3) gives 4 + y² = (3 - y)², so
        /// y = 5/6.
        /// </summary>
        static readonly Vector2[] Triangle = { new Vector2(0, 0), new Vector2(4, 0), new Vector2(2, 3) };

        [Fact]
        public void GenerateGivesCellsMeetingAtTheCircumcentre()
        {
            var g = VoronoiGen.Generate(Triangle);

            Assert.Equal(3, g.Cells.Length);

            for (int i = 0; i < g.Cells.Length; i++)
            {
                var c = g.Cells[i];
                Assert.Equal(i, c.I);
                Assert.Equal(new V2(Triangle[i].x, Triangle[i].y), c.Point.Value);
                // With three sites, each cell is bounded by two rays from the circumcentre.
                Assert.Equal(2, c.Edges.Length);

                for (int j = 0; j < c.Edges.Length; j++)
                {
                    var e = g.Edges[c.Edges[j]];
                    var finite = e.p0_inf ? e.P1(g) : e.P0(g);
                    // Exactly one end of each ray is unbounded, and its finite end is the
                    // circumcentre.
                    Assert.True(e.p0_inf != e.p1_inf);
                    Assert.True((finite - new V2(2, 5d / 6)).magnitude < 1e-5);

                    var across = g.Cells[c.AdjacentCells[j]];
                    Assert.NotEqual(i, across.I);
                    // The neighbour finds the shared edge in its own Edges and must list this cell
                    // across it, so adjacency is symmetric.
                    Assert.Equal(i, across.AdjacentCells[Array.IndexOf(across.Edges, c.Edges[j])]);
                }
            }
        }

        [Fact]
        public void GenHistoryRecordsEverySplitAndMergeOfTheLastCall()
        {
            var g = VoronoiGen.Generate(Triangle);
            var history = VoronoiGen.GenHistory;

            // The first snapshot holds one cell and no edges, and the last snapshot is the
            // returned graph itself. The count must exceed the number of sites.
            Assert.Single(history[0].Cells);
            Assert.Empty(history[0].Edges);
            Assert.Same(g, history.Last());
            Assert.True(history.Count > Triangle.Length);

            VoronoiGen.Generate(new[] { new Vector2(1, 1) });
            // Each call replaces GenHistory with a new list, and a single site leaves one
            // snapshot.
            Assert.NotSame(history, VoronoiGen.GenHistory);
            Assert.Single(VoronoiGen.GenHistory);
        }

        [Fact]
        public void PointOnCellAreaHoldsPointsNearestTheSite()
        {
            var g = VoronoiGen.Generate(Triangle);
            // The squared distances from p are 2.5 to (0, 0), 6.5 to (4, 0) and 6.5 to (2, 3), so
            // only cell 0 holds p.
            var p = new V2(1.5, 0.5);

            Assert.True(VoronoiGen.PointOnCellArea(g, g.Cells[0], p));
            Assert.False(VoronoiGen.PointOnCellArea(g, g.Cells[1], p));
            Assert.False(VoronoiGen.PointOnCellArea(g, g.Cells[2], p));

            var lone = VoronoiGen.Generate(new[] { new Vector2(1, 1) });
            // A lone site's cell covers the whole plane, so even a far point lies in it.
            Assert.True(VoronoiGen.PointOnCellArea(lone, lone.Cells[0], new V2(100, -100)));
        }

        [Fact]
        public void GenerateLogsAPointThatCannotBeAddedAndReturnsTheDiagramBeforeIt()
        {
            var backend = new RecordingBackend();
            Dbg.Backend = backend;

            try
            {
                // Cells 0 to 3 are expected, so the result holds the first four sites and not the
                // fifth.
                var g = VoronoiGen.Generate(new[] { new Vector2(-1, -3), new Vector2(0, 1), new Vector2(0, 1), new Vector2(-1, -1), new Vector2(1, 0) });

                // RecordingBackend formats each message as "name LEVEL message", which gives the
                // logger name and level prefix matched here.
                Assert.Contains(backend.Messages, m => m.StartsWith("VoronoiGen ERROR "));
                Assert.Equal(new[] { 0, 1, 2, 3 }, g.Cells.Select(c => c.I));
            }
            finally
            {
                Dbg.Backend = null;
            }
        }
    }
}
