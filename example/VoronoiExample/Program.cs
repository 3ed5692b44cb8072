/*
 * Parses each argument as an "x,y" site, builds the Voronoi diagram of those sites with
 * VoronoiGen.Generate, and prints every cell with its edges. Each edge is looked up in the graph's
 * edge list by the index the cell holds, and its endpoints come from the graph's vertex list. The
 * cell across each edge is read from AdjacentCells at the same index. The program exits with 1
 * after printing usage when there are no arguments, and with 0 otherwise.
 */
using System;
using System.Globalization;
using TorvaRio.Debug;
using TorvaRio.Math;
using TorvaRio.UniMath;

namespace VoronoiExample
{
    /// <summary>
    /// Builds the Voronoi diagram of the sites given as x,y arguments and prints its cells.
    /// </summary>
    public static class Program
    {
        public static int Main(String[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("usage: VoronoiExample x,y [x,y ...]");
                return 1;
            }

            // Set before Generate so that anything the generator logs reaches the console, since
            // Logger reads Dbg.Backend on every call.
            Dbg.Backend = new ConsoleBackend();

            var sites = new Vector2[args.Length];

            for (int i = 0; i < args.Length; i++)
            {
                var xy = args[i].Split(',');
                // The invariant culture keeps "." as the decimal separator on any locale, so
                // "1.5,2" gives (1.5, 2).
                sites[i] = new Vector2(Single.Parse(xy[0], CultureInfo.InvariantCulture), Single.Parse(xy[1], CultureInfo.InvariantCulture));
            }

            var g = VoronoiGen.Generate(sites);

            foreach (var cell in g.Cells)
            {
                Console.WriteLine("Cell {0} at {1}", cell.I, Format(cell.Point.Value, false));

                // Edges and AdjacentCells run in parallel, so j indexes both.
                for (int j = 0; j < cell.Edges.Length; j++)
                {
                    var e = g.Edges[cell.Edges[j]];
                    // An unbounded end still prints its vertex, which then only gives the edge's
                    // direction.
                    Console.WriteLine("  edge {0} - {1}, across: cell {2}", Format(e.P0(g), e.p0_inf), Format(e.P1(g), e.p1_inf), cell.AdjacentCells[j]);
                }
            }

            Console.WriteLine("GenHistory holds {0} snapshots", VoronoiGen.GenHistory.Count);
            return 0;
        }

        static String Format(V2 p, bool unbounded)
        {
            // "0.##" keeps at most two decimals, so 0.8333 prints as 0.83 and 2.0 prints as 2.
            return String.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}){2}", p.x, p.y, unbounded ? " unbounded" : "");
        }
    }
}
