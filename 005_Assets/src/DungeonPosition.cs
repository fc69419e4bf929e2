/*
 * Mutable integer pair used as a dungeon grid coordinate. It supports component-wise + and -,
 * value comparison through IsEqualTo, inclusive range checks and list lookup. The operators always
 * return new instances.
 */
using UnityEngine;

[System.Serializable]
public class IntPair
{
    public int First, Second;

    public IntPair(int first, int second)
    {
        this.First = first;
        this.Second = second;
    }

    public int Sum
    {
        get { return First + Second; }
    }

    public IntPair IncrementNonZeroValues() 
    {
        // Moves each non-zero component one step away from zero and keeps its sign; for example,
        // (-2, 0) becomes (-3, 0).
        int first = First == 0 ? 0 : First / Mathf.Abs(First) * (Mathf.Abs(First) + 1);
        int second = Second == 0 ? 0 : Second / Mathf.Abs(Second) * (Mathf.Abs(Second) + 1);
        return new IntPair(first, second);
    }

    public bool IsEqualTo(IntPair other)
    {
        return First == other.First && Second == other.Second;
    }

    /// <summary>
    /// Each limit is an inclusive (min, max) range: firstLimit bounds First and secondLimit bounds
    /// Second.
    /// </summary>
    public bool IsInside(IntPair firstLimit, IntPair secondLimit)
    {
        return First >= firstLimit.First && First <= firstLimit.Second
            && Second >= secondLimit.First && Second <= secondLimit.Second;
    }

    /// <summary>
    /// Matches by value rather than by reference and returns the first matching index, or -1.
    /// </summary>
    public int FindInList(System.Collections.Generic.List<IntPair> list)
    {
        for (int i = 0; i < list.Count; ++i)
        {
            if (IsEqualTo(list[i]))
                return i;
        }
        return -1;
    }

    public override string ToString()
    {
        return string.Format("[IntPair]: (" + First + ", " + Second + ")");
    }

    // Operators
    public static IntPair operator + (IntPair pair1, IntPair pair2)
    {
        return new IntPair(pair1.First + pair2.First, pair1.Second + pair2.Second);
    }

    public static IntPair operator - (IntPair pair1, IntPair pair2)
    {
        return new IntPair(pair1.First - pair2.First, pair1.Second - pair2.Second);
    }
}
