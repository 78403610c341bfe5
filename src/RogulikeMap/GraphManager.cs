/*
 * Builds an adjacency map from grid map points, linking each point to its non-null up, down, left
 * and right neighbours with weight 1. Shortest paths use Dijkstra's algorithm, re-sorting the
 * remaining nodes by distance at every step. Length is the number of steps on that path.
 */
using System.Collections.Generic;

namespace RogulikeMap
{
    public class GraphManager
    {
        Dictionary<MapPoint, Dictionary<MapPoint, int>> vertices = new Dictionary<MapPoint, Dictionary<MapPoint, int>>();

        public static GraphManager Create(Dictionary<UnityEngine.Vector2, MapPoint> map)
        {
            GraphManager manager = new GraphManager();

            foreach (var mp in map)
            {
                var point = mp.Value;
                Dictionary<MapPoint, int> neighbours = new Dictionary<MapPoint, int>();
                if (point.up != null)
                    neighbours.Add(point.up, 1);
                if (point.down != null)
                    neighbours.Add(point.down, 1);
                if (point.left != null)
                    neighbours.Add(point.left, 1);
                if (point.right != null)
                    neighbours.Add(point.right, 1);

                manager.add_vertex(point, neighbours);
            }


            return manager;
        }

        void add_vertex(MapPoint point, Dictionary<MapPoint, int> edges)
        {
            // Assigning by key means a point added twice keeps only its last edge set.
            vertices[point] = edges;
        }

        /// <summary>
        /// The start is not counted, so adjacent points give 1 and start equal to finish gives 0.
        /// </summary>
        public int Length(MapPoint start, MapPoint finish)
        {
            var path = shortest_path(start, finish);

            return path.Count;
        }

        public List<MapPoint> shortest_path(MapPoint start, MapPoint finish)
        {
            var previous = new Dictionary<MapPoint, MapPoint>();
            var distances = new Dictionary<MapPoint, int>();
            var nodes = new List<MapPoint>();

            List<MapPoint> path = null;

            foreach (var vertex in vertices)
            {
                if (vertex.Key == start)
                {
                    distances[vertex.Key] = 0;
                }
                else
                {
                    distances[vertex.Key] = int.MaxValue;
                }

                nodes.Add(vertex.Key);
            }

            while (nodes.Count != 0)
            {
                // Both distances are non-negative, at most int.MaxValue, so their difference
                // cannot overflow.
                nodes.Sort((x, y) => distances[x] - distances[y]);

                var smallest = nodes[0];
                nodes.Remove(smallest);

                // The path is walked back from finish through previous; the start has no entry and
                // is left out, so the list runs from finish toward start.
                if (smallest == finish && distances[smallest] != int.MaxValue)
                {
                    path = new List<MapPoint>();

                    while (previous.ContainsKey(smallest))
                    {
                        path.Add(smallest);
                        smallest = previous[smallest];
                    }

                    break;
                }

                // When the smallest remaining distance is unreachable, every other remaining node
                // is too, so the search stops and returns a null path.
                if (distances[smallest] == int.MaxValue)
                {
                    break;
                }

                foreach (var neighbor in vertices[smallest])
                {
                    // alt cannot overflow, because nodes at int.MaxValue stop the loop above
                    // before any relaxing.
                    var alt = distances[smallest] + neighbor.Value;
                    if (alt < distances[neighbor.Key])
                    {
                        distances[neighbor.Key] = alt;
                        previous[neighbor.Key] = smallest;
                    }
                }
            }

            return path;
        }
    }
}
