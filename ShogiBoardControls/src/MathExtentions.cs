/*
 * Adds a Clamp extension that returns val limited to the inclusive range min to max.
 */
using System;

namespace ShogiBoard.Controls
{
  public static class MathExtentions
  {
    public static T Clamp<T>(this T val, T min, T max) where T : IComparable<T>
    {
      if (val.CompareTo(min) < 0) return min;
      else if (val.CompareTo(max) > 0) return max;
      else return val;
    }
  }
}
