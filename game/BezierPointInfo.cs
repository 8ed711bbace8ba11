/*
 * Serializable holder for three Vector3 positions: starting, intermediate and end.
 */
using System;
using UnityEngine;

[Serializable]
public class BezierPointInfo
{
    public Vector3 starting;
    public Vector3 intermediate;
    public Vector3 end;
}
