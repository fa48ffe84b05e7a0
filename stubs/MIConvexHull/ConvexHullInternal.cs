// Stand-in for MIConvexHull's ConvexHullInternal: a brute-force hull (every d-subset of points is tested as a facet), 2D and 3D.
using System;
using System.Collections.Generic;
using System.Linq;

namespace MIConvexHull
{
	internal static class ConvexHullInternal
	{
		internal static ConvexHull<TVertex, TFace> GetConvexHull<TVertex, TFace>(IList<TVertex> data, ConvexHullComputationConfig config)
			where TVertex : IVertex
			where TFace : ConvexFace<TVertex, TFace>, new()
		{
			int n = data.Count;
			int d = n > 0 ? data[0].Position.Length : 0;
			if (d != 2 && d != 3)
				throw new ArgumentException("Convex hull: needs points with 2 or 3 coordinates.", "data");
			if (n < d + 1)
				throw new ArgumentException("Convex hull: " + d + "D needs at least " + (d + 1) + " points.", "data");

			double[][] p = data.Select(v => v.Position).ToArray();
			var centroid = new double[d];
			double scale = 0;
			for (int c = 0; c < d; c++)
			{
				centroid[c] = p.Average(q => q[c]);
				scale = Math.Max(scale, p.Max(q => q[c]) - p.Min(q => q[c]));
			}
			double eps = 1e-9 * scale;

			var faces = new List<TFace>();
			var used = new bool[n];
			var idx = new int[d];
			for (int t = 0; t < d; t++)
				idx[t] = t;
			while (true)
			{
				double[] a = p[idx[0]], b = p[idx[1]];
				double[] normal;
				if (d == 2)
					normal = new[] { b[1] - a[1], a[0] - b[0] };
				else
				{
					double[] e = p[idx[2]];
					double[] u = { b[0] - a[0], b[1] - a[1], b[2] - a[2] }, w = { e[0] - a[0], e[1] - a[1], e[2] - a[2] };
					normal = new[] { u[1] * w[2] - u[2] * w[1], u[2] * w[0] - u[0] * w[2], u[0] * w[1] - u[1] * w[0] };
				}
				double len = Math.Sqrt(normal.Sum(x => x * x));
				if (len > 1e-12 * Math.Pow(scale, d - 1))
				{
					for (int c = 0; c < d; c++)
						normal[c] /= len;
					double offset = Dot(normal, a);
					bool above = false, below = false, onPlane = false;
					for (int i = 0; i < n && !(above && below); i++)
					{
						if (Array.IndexOf(idx, i) >= 0)
							continue;
						double s = Dot(normal, p[i]) - offset;
						above |= s > eps;
						below |= s < -eps;
						onPlane |= Math.Abs(s) <= eps;
					}
					double side = Dot(normal, centroid) - offset;
					if (!(above && below) && Math.Abs(side) > eps)
					{
						var verts = idx.ToArray();
						if (side > 0)
						{
							// Centroid is in front: flip the normal and the winding.
							for (int c = 0; c < d; c++)
								normal[c] = -normal[c];
							offset = -offset;
							(verts[0], verts[1]) = (verts[1], verts[0]);
						}
						// With more than d points on one hyperplane (not general position), keep only the faces that together cover that plane.
						if (!onPlane || Covers(p, idx, normal, offset, eps, scale))
						{
							faces.Add(new TFace { Vertices = verts.Select(i => data[i]).ToArray(), Normal = normal });
							foreach (int i in verts)
								used[i] = true;
						}
					}
				}
				int q = d - 1;
				while (q >= 0 && idx[q] == n - d + q)
					q--;
				if (q < 0)
					break;
				idx[q]++;
				for (int r = q + 1; r < d; r++)
					idx[r] = idx[r - 1] + 1;
			}
			if (faces.Count == 0)
				throw new ArgumentException("Convex hull: the points are flat (no full-dimensional hull).", "data");
			return new ConvexHull<TVertex, TFace>
			{
				Points = data.Where((v, i) => used[i]).ToList(),
				Faces = faces
			};
		}

		// A face on a plane that holds more points: in 2D the segment between the line's two end points; in 3D a triangle of
		// the fan from the plane's lowest point (lexicographically, so a corner) to an edge of the plane's polygon.
		static bool Covers(double[][] p, int[] idx, double[] normal, double offset, double eps, double scale)
		{
			var plane = Enumerable.Range(0, p.Length).Where(i => Math.Abs(Dot(normal, p[i]) - offset) <= eps).ToList();
			var edge = idx.ToList();
			var across = new double[normal.Length];
			if (normal.Length == 3)
			{
				int low = plane.OrderBy(i => p[i][0]).ThenBy(i => p[i][1]).ThenBy(i => p[i][2]).First();
				if (!edge.Remove(low))
					return false;
				double[] u = Diff(p[edge[1]], p[edge[0]]);
				across = new[] { normal[1] * u[2] - normal[2] * u[1], normal[2] * u[0] - normal[0] * u[2], normal[0] * u[1] - normal[1] * u[0] };
				if (Dot(across, Diff(p[low], p[edge[0]])) < 0)
					across = across.Select(x => -x).ToArray();
			}
			// Every point of the plane lies on the lowest point's side of the edge, or on the edge between its ends.
			double[] a = p[edge[0]], b = p[edge[1]], ab = Diff(b, a);
			double tol = eps * scale;
			return plane.All(i =>
			{
				double[] fromA = Diff(p[i], a);
				double side = Dot(across, fromA);
				return side > tol || side >= -tol && Dot(fromA, ab) >= -tol && Dot(Diff(p[i], b), ab) <= tol;
			});
		}

		static double[] Diff(double[] x, double[] y)
		{
			return x.Select((c, k) => c - y[k]).ToArray();
		}

		static double Dot(double[] x, double[] y)
		{
			double s = 0;
			for (int c = 0; c < x.Length; c++)
				s += x[c] * y[c];
			return s;
		}
	}
}
