using System;
using UnityEngine;

/// <summary>
/// Shared seeded random source. SetSeed must be called before any Next, otherwise rnd is null. The
/// same seed gives the same sequence.
/// </summary>
public class RNGenerator
{
    private static System.Random rnd;

    public static void SetSeed(int seed)
    {
        rnd = new System.Random(seed); // creates a new system random class with the set seed inserted
    }
    public static int Next() // return a non-negative int
    {
        return rnd.Next();
    }
    public static int Next(int max) // return a int with a int size of max value
    {
        return rnd.Next(max);
    }
    /// <summary>
    /// Follows System.Random: min is inclusive and max exclusive, so Next(0, 3) returns 0, 1 or 2.
    /// </summary>
    public static int Next(int min,int max) // return a int with a int size of min till max
    {
        return rnd.Next(min, max);
    }
}
