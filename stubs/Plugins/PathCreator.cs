// Stand-in for Path Creator's PathCreator and VertexPath: a polyline through world-space points.
using UnityEngine;

namespace PathCreation
{
    /// <summary>
    /// Holds the path's points, set by the host through the serialized field.
    /// </summary>
    public class PathCreator : MonoBehaviour
    {
        [SerializeField] private Vector3[] points = { };

        private VertexPath _path;

        public VertexPath path
        {
            get
            {
                if (_path == null || _path.points != points)
                    _path = new VertexPath(points);
                return _path;
            }
        }
    }

    /// <summary>
    /// A polyline; distances along it are clamped to its ends.
    /// </summary>
    public class VertexPath
    {
        internal readonly Vector3[] points;
        private readonly float[] _distances;

        internal VertexPath(Vector3[] points)
        {
            this.points = points;
            var count = points?.Length ?? 0;
            _distances = new float[count];
            for (var i = 1; i < count; i++)
                _distances[i] = _distances[i - 1] + Vector3.Distance(points[i - 1], points[i]);
        }

        public float length => _distances.Length > 0 ? _distances[_distances.Length - 1] : 0f;

        public Vector3 GetPointAtDistance(float dst)
        {
            if (_distances.Length < 2)
                return _distances.Length == 1 ? points[0] : Vector3.zero;
            var i = Segment(dst, out var d);
            var span = _distances[i + 1] - _distances[i];
            return span > 0f ? Vector3.Lerp(points[i], points[i + 1], (d - _distances[i]) / span) : points[i];
        }

        /// <summary>
        /// Faces along the segment at that distance.
        /// </summary>
        public Quaternion GetRotationAtDistance(float dst)
        {
            if (_distances.Length < 2)
                return Quaternion.identity;
            var i = Segment(dst, out _);
            return Quaternion.LookRotation(points[i + 1] - points[i]);
        }

        /// <summary>
        /// The first segment of non-zero length that ends at or beyond the clamped distance.
        /// </summary>
        private int Segment(float dst, out float clamped)
        {
            clamped = Mathf.Clamp(dst, 0f, length);
            var last = _distances.Length - 2;
            for (var i = 0; i < last; i++)
            {
                if (_distances[i + 1] > _distances[i] && clamped <= _distances[i + 1])
                    return i;
            }
            return last;
        }
    }
}
