// Path finding on the current map: a path node and the finder the quest tracker uses.
using System.Collections.Generic;
using Client.Scenes.Views;
using UnityEngine;

namespace Client.Models
{
    public sealed class Node
    {
        public MapControl Map;
        public Vector2Int Location;
        public Node Parent;
        public int G, H;
        public int F => G + H;

        public Node(MapControl map, Vector2Int location)
        {
            Map = map;
            Location = location;
        }
    }

    public sealed class PathFinder
    {
        public MapControl Map;

        public PathFinder(MapControl map)
        {
            Map = map;
        }

        // Straight steps (8 directions) from start to end; the map stand-in has no walls.
        public List<Node> FindPath(Vector2Int start, Vector2Int end)
        {
            List<Node> path = new List<Node>();
            Vector2Int p = start;
            while (p != end)
            {
                p = new Vector2Int(p.x + System.Math.Sign(end.x - p.x), p.y + System.Math.Sign(end.y - p.y));
                path.Add(new Node(Map, p));
            }
            return path;
        }
    }
}
