/*
 * Checks that the library's five-, six- and seven-argument Func and Action delegates can be
 * declared and called. Each arity is chained onto the one below it, and the string that comes out
 * is compared. The extern alias picks the library's System types by name.
 */
extern alias lib;

using System;
using Xunit;

namespace TorvaRio.Tests
{
    /// <summary>
    /// The Func and Action overloads that src/System/ adds to .NET 3.5.
    /// </summary>
    public class BackportTests
    {
        [Fact]
        public void FuncAndActionTakeFiveToSevenArguments()
        {
            // The leading "" turns each + into string concatenation, so 1, 2, 3, 4, "5" gives
            // "12345" rather than a sum.
            lib::System.Func<int, long, byte, short, string, string> f5 = (a, b, c, d, e) => "" + a + b + c + d + e;
            lib::System.Func<int, long, byte, short, string, char, string> f6 = (a, b, c, d, e, f) => f5(a, b, c, d, e) + f;
            lib::System.Func<int, long, byte, short, string, char, double, string> f7 = (a, b, c, d, e, f, g) => f6(a, b, c, d, e, f) + g;
            Assert.Equal("12345f7", f7(1, 2, 3, 4, "5", 'f', 7d));

            string seen = null;
            lib::System.Action<int, long, byte, short, string> a5 = (a, b, c, d, e) => seen = f5(a, b, c, d, e);
            lib::System.Action<int, long, byte, short, string, char> a6 = (a, b, c, d, e, f) => a5(a, b, c, d, e + f);
            // The 7d is appended to e, and f is passed on as the sixth argument. So e becomes
            // "57", a6 appends 'f', and seen becomes "123457f", which proves the argument order.
            lib::System.Action<int, long, byte, short, string, char, double> a7 = (a, b, c, d, e, f, g) => a6(a, b, c, d, e + g, f);
            a7(1, 2, 3, 4, "5", 'f', 7d);
            Assert.Equal("123457f", seen);
        }
    }
}
