// Stand-in for MIConvexHull's ConvexFace and DefaultConvexFace: a hull facet (its vertices and unit outward normal).
namespace MIConvexHull
{
	public abstract class ConvexFace<TVertex, TFace>
		where TVertex : IVertex
		where TFace : ConvexFace<TVertex, TFace>
	{
		// 3D: counter-clockwise seen from outside; 2D: the edge in counter-clockwise hull order.
		public TVertex[] Vertices { get; set; }
		public double[] Normal { get; set; }
	}

	public class DefaultConvexFace<TVertex> : ConvexFace<TVertex, DefaultConvexFace<TVertex>>
		where TVertex : IVertex
	{
	}
}
