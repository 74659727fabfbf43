/*
 * Holds a tile's grid position and optional specialization. On first access it finds and caches
 * its Edges component and six child PathPart objects found by name. The static size values are
 * shared by every tile. Reset sets the position back to 0:0, resets the edges and drops the
 * reference to the specialization.
 */
using Scripts.Level.TileSpecializations;
using UnityEngine;

namespace Scripts.Level.Tile
{
    public class Tile : MonoBehaviour, IResetable
    {
        public static readonly float Radius = 0.35f;
        public static readonly float Height = 0.7f;
        public static readonly float Width = 0.8f;
        public static readonly float ColumnOffset = 0.6f;

        public TilePosition Position;
        public TileSpecialization Specialization;
        private Edges _edges;
        private PathPart _pathPart1;
        private PathPart _pathPart2;
        private PathPart _pathPart3;
        private PathPart _pathPart4;
        private PathPart _pathPart5;
        private PathPart _pathPart6;

        public Edges Edges
        {
            get { return _edges ?? (_edges = GetComponent<Edges>()); }
        }

        public PathPart PathPart1
        {
            // Each part is found by child name; if no child has that name, Find returns null and
            // the GetComponent call throws.
            get { return _pathPart1 ?? (_pathPart1 = transform.Find("PathPart1").GetComponent<PathPart>()); }
        }

        public PathPart PathPart2
        {
            get { return _pathPart2 ?? (_pathPart2 = transform.Find("PathPart2").GetComponent<PathPart>()); }
        }

        public PathPart PathPart3
        {
            get { return _pathPart3 ?? (_pathPart3 = transform.Find("PathPart3").GetComponent<PathPart>()); }
        }

        public PathPart PathPart4
        {
            get { return _pathPart4 ?? (_pathPart4 = transform.Find("PathPart4").GetComponent<PathPart>()); }
        }

        public PathPart PathPart5
        {
            get { return _pathPart5 ?? (_pathPart5 = transform.Find("PathPart5").GetComponent<PathPart>()); }
        }

        public PathPart PathPart6
        {
            get { return _pathPart6 ?? (_pathPart6 = transform.Find("PathPart6").GetComponent<PathPart>()); }
        }

        public void Reset()
        {
            Position = new TilePosition(0, 0);
            Edges.Reset();
            // Only the reference is cleared here; the specialization component itself is neither
            // reset nor removed.
            Specialization = null;
        }
    }
}
