// Stand-in for MIConvexHull's ConvexHullComputationConfig: no settings here, only the base TriangulationComputationConfig extends.
namespace MIConvexHull
{
	public class ConvexHullComputationConfig
	{
		public ConvexHullComputationConfig()
		{
		}
	}
}
