/*
 * Declares Func delegates with five, six and seven contravariant parameters, each returning a
 * covariant TR result.
 */
using System;

namespace System
{
    public delegate TR Func<in T1, in T2, in T3, in T4, in T5, out TR>(T1 a1, T2 a2, T3 a3, T4 a4, T5 a5);
    public delegate TR Func<in T1, in T2, in T3, in T4, in T5, in T6, out TR>(T1 a1, T2 a2, T3 a3, T4 a4, T5 a5, T6 a6);
    public delegate TR Func<in T1, in T2, in T3, in T4, in T5, in T6, in T7, out TR>(T1 a1, T2 a2, T3 a3, T4 a4, T5 a5, T6 a6, T7 a7);
}
