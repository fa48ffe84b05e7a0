using System.Globalization;
using UnityEngine;

/// <summary>
/// Vector helpers: the named axes are kept and the argument fills the others.
/// </summary>
public static class VectorExtensions
{
	public static Vector3 XZ(this Vector3 v, Vector3 other)
	{
		return new Vector3(v.x, other.y, v.z);
	}

	public static Vector3 Y(this Vector3 v)
	{
		return new Vector3(0, v.y, 0);
	}

	public static Vector3 XY(this Vector3 v)
	{
		return new Vector3(v.x, v.y, 0);
	}

	public static Vector3 XY(this Vector3 v, float z)
	{
		return new Vector3(v.x, v.y, z);
	}

	public static Vector3 YZ(this Vector3 v, float x)
	{
		return new Vector3(x, v.y, v.z);
	}

	/// <summary>
	/// Moves x and z each by a random amount in [-r, r].
	/// </summary>
	public static Vector3 RandomizeXZ(this Vector3 v, float r)
	{
		return new Vector3(v.x + Random.Range(-r, r), v.y, v.z + Random.Range(-r, r));
	}

	/// <summary>
	/// Reads back what Vector3.ToString() writes, e.g. "(1.0, 2.5, -3.0)".
	/// </summary>
	public static Vector3 Vector3FromString(this string s)
	{
		string[] parts = s.Trim().TrimStart('(').TrimEnd(')').Split(',');
		return new Vector3(
			float.Parse(parts[0], CultureInfo.InvariantCulture),
			float.Parse(parts[1], CultureInfo.InvariantCulture),
			float.Parse(parts[2], CultureInfo.InvariantCulture));
	}
}
