/*
 * Float interval whose Contains includes both ends: 2 lies in [2, 5].
 */
using System;

[Serializable]
public struct Range
{
  public float min;
  public float max;

  public bool Contains(float value)
  {
    return value >= min && value <= max;
  }
}
