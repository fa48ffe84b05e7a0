/*
 * Extends the convex hull settings with one extra value for triangulation: the volume threshold
 * for treating a cell as flat.
 */
namespace MIConvexHull
{
    /// <summary>
    /// Represents a configuration for a computation. Can be used to control hull-computation, thread-usage, verbosity, etc.
    /// Properties in this class influence how triangulation algorithms work.
    /// </summary>
    public class TriangulationComputationConfig : ConvexHullComputationConfig
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TriangulationComputationConfig"/> class.
        /// </summary>
        public TriangulationComputationConfig() : base()
        {
            // Defaults to 1e-5; since the property is public, callers can change it after
            // construction.
            ZeroCellVolumeTolerance = 1e-5;
        }

        /// <summary>
        /// Gets or sets the volume below which cells are considered to have zero volume.
        /// </summary>
        public double ZeroCellVolumeTolerance { get; set; }
    }
}
