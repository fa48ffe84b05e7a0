// Stand-in for MIConvexHull's IVertex and DefaultVertex: a point given by its coordinates.
namespace MIConvexHull
{
	public interface IVertex
	{
		double[] Position { get; }
	}

	public class DefaultVertex : IVertex
	{
		public double[] Position { get; set; }
	}
}
