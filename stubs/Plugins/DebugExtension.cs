// Stand-in for the DebugExtension plug-in's gizmo capsule: drawn through Gizmos, so it is recorded.
using UnityEngine;

public static class DebugExtension
{
	// The outline: a wire sphere at each end (pulled in by the radius) and four lines along the sides.
	public static void DrawCapsule(Vector3 start, Vector3 end, Color color, float radius = 1f)
	{
		Vector3 axis = end - start;
		Vector3 dir = axis.magnitude > 0f ? axis.normalized : Vector3.up;
		float side = Mathf.Max(0f, axis.magnitude * 0.5f - radius);
		Vector3 middle = (start + end) * 0.5f;
		Vector3 a = middle - dir * side;
		Vector3 b = middle + dir * side;
		Vector3 right = Vector3.Cross(dir, Mathf.Abs(dir.y) < 0.99f ? Vector3.up : Vector3.forward).normalized * radius;
		Vector3 forward = Vector3.Cross(right, dir).normalized * radius;

		Color oldColor = Gizmos.color;
		Gizmos.color = color;
		Gizmos.DrawWireSphere(a, radius);
		Gizmos.DrawWireSphere(b, radius);
		Gizmos.DrawLine(a + right, b + right);
		Gizmos.DrawLine(a - right, b - right);
		Gizmos.DrawLine(a + forward, b + forward);
		Gizmos.DrawLine(a - forward, b - forward);
		Gizmos.color = oldColor;
	}
}
