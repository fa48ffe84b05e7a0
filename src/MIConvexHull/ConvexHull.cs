/*
 * Entry points for computing a convex hull of a point set. The three static Create overloads
 * differ only in which vertex and face types they fix: caller-chosen types, a caller vertex with
 * the default face, or raw coordinate arrays wrapped as default vertices. All of them forward to
 * the generic ConvexHull<TVertex, TFace>.Create. That method rejects null data and hands the work
 * to ConvexHullInternal.GetConvexHull. The result exposes the hull's points and faces.
 */
using System.Collections.Generic;
using System.Linq;


namespace MIConvexHull
{
    /// <summary>
    /// A static class of factory methods for computing a convex hull.
    /// To aid default usage, default vertex and face types are used, but also custom-defined a supported.
    /// </summary>
    public static class ConvexHull
    {
        /// <summary>
        /// Computes a <see cref="ConvexHull{TVertex, TFace}"/> of a dataset.
        /// This overload should be used, if you want to use a custom vertex(<see cref="TVertex"/>) and/or
        /// a custom face (<see cref="TFace"/>) type.
        /// </summary>
        public static ConvexHull<TVertex, TFace> Create<TVertex, TFace>(IList<TVertex> data, ConvexHullComputationConfig config = null)
            where TFace : ConvexFace<TVertex, TFace>, new()
            where TVertex : IVertex
        {
            // Passes config through unchanged, including null.
            return ConvexHull<TVertex, TFace>.Create(data, config);
        }

        /// <summary>
        /// Computes a <see cref="ConvexHull{TVertex, TFace}"/> of a dataset.
        /// This overload should be used, if you want to use a custom vertex(<see cref="TVertex"/>) type with the built-in
        /// face type (<see cref="DefaultConvexFace{TVertex}"/>).
        /// </summary>
        public static ConvexHull<TVertex, DefaultConvexFace<TVertex>> Create<TVertex>(IList<TVertex> data, ConvexHullComputationConfig config = null)
            where TVertex : IVertex
        {
            // Same as above, with DefaultConvexFace fixed as the face type.
            return ConvexHull<TVertex, DefaultConvexFace<TVertex>>.Create(data, config);
        }

        /// <summary>
        /// Computes a <see cref="ConvexHull{TVertex, TFace}"/> of a dataset.
        /// This overload should be used, if you want to use the built-in vertex (<see cref="DefaultVertex"/>) and
        /// face type (<see cref="DefaultConvexFace{TVertex}"/>).
        /// </summary>
        public static ConvexHull<DefaultVertex, DefaultConvexFace<DefaultVertex>> Create(IList<double[]> data, ConvexHullComputationConfig config = null)
        {
            // Each input array becomes one DefaultVertex, in input order; ToList builds the IList
            // that the generic Create takes.
            var vertices = data.Select(p =>
            {
                var vertex = new DefaultVertex();
                // ToArray copies each coordinate array, so changing the caller's arrays after this
                // call does not move the vertices.
                vertex.Position = p.ToArray();
                return vertex;
            }).ToList();

            return ConvexHull<DefaultVertex, DefaultConvexFace<DefaultVertex>>.Create(vertices, config);
        }
    }

    /// <summary>
    /// Represents the convex hull of a dataset.
    /// </summary>
    /// <typeparam name="TVertex">The type of the vertex.</typeparam>
    /// <typeparam name="TFace">The type of the face.</typeparam>
    public class ConvexHull<TVertex, TFace>
        where TVertex : IVertex
        where TFace : ConvexFace<TVertex, TFace>, new()
    {
        /// <summary>
        /// With an internal constructor and internal setters, code outside the assembly gets hulls
        /// only through Create.
        /// </summary>
        internal ConvexHull() { }

        /// <summary>
        /// Gets the vertices on the hull.
        /// </summary>
        public IEnumerable<TVertex> Points { get; internal set; }

        /// <summary>
        /// Gets the faces of the hull.
        /// </summary>
        public IEnumerable<TFace> Faces { get; internal set; }

        /// <summary>
        /// Computes the convex hull of a dataset.
        /// </summary>
        /// <param name="data">The datasource to work with. NaN values might lead to unwanted results or the algorithm to hang.</param>
        /// <param name="config">Used to define configuration options for the computation: multithreading, cancellation, etc. If not given, the computation runs on a single thread.</param>
        /// <exception cref="System.ArgumentNullException"/>
        public static ConvexHull<TVertex, TFace> Create(IList<TVertex> data, ConvexHullComputationConfig config)
        {
            // Only data is checked here; a null config is passed on as it is.
            if (data == null)
                throw new System.ArgumentNullException("data");

            return ConvexHullInternal.GetConvexHull<TVertex, TFace>(data, config);
        }
    }
}
