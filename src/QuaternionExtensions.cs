/*
 * Helper that returns a rotation about the Y axis only, with a random angle from 0 to 360 degrees.
 */
using System;
using UnityEngine;

/// <summary>
/// Методы расширений для кватерионов 
/// </summary>
public static class QuaternionExtensions
{
    /// <summary>
    /// Случайный кватерниона вращения по Y
    /// </summary>
    public static Quaternion RandomYRotation()
    {
        return Quaternion.Euler(0, UnityEngine.Random.value * 360, 0);
    }
}
