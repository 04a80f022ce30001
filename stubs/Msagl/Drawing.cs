// Stand-in for MSAGL's Microsoft.Msagl.Drawing package (not served here): the graph model that
// GraphForm builds, with only the members it uses and those the viewer stand-in reads.
using System.Collections.Generic;

namespace Microsoft.Msagl.Drawing
{
    public struct Color
    {
        public Color(byte a, byte r, byte g, byte b) : this()
        {
            A = a; R = r; G = g; B = b;
        }

        public Color(byte r, byte g, byte b) : this(255, r, g, b) { }

        public byte A { get; private set; }
        public byte R { get; private set; }
        public byte G { get; private set; }
        public byte B { get; private set; }

        public static readonly Color White = new Color(255, 255, 255);
    }

    public enum Shape { Box, Ellipse, Circle, Diamond, Plaintext }

    /// <summary>The direction in which the layers of a graph follow each other.</summary>
    public enum LayerDirection { TB, LR, BT, RL }

    public class NodeAttr
    {
        public NodeAttr()
        {
            FillColor = Color.White;
        }

        public Color FillColor { get; set; }
        public Shape Shape { get; set; }
    }

    public class Node
    {
        public Node(string id)
        {
            Id = id;
            LabelText = id;
            Attr = new NodeAttr();
        }

        public string Id { get; private set; }
        public string LabelText { get; set; }
        public NodeAttr Attr { get; private set; }
    }

    public class Edge
    {
        public Edge(Node source, Node target)
        {
            Source = source;
            Target = target;
        }

        public Node Source { get; private set; }
        public Node Target { get; private set; }
    }

    public class GraphAttr
    {
        public GraphAttr()
        {
            BackgroundColor = Color.White;
        }

        public LayerDirection LayerDirection { get; set; }
        public Color BackgroundColor { get; set; }
    }

    public class Graph
    {
        readonly Dictionary<string, Node> _nodes = new Dictionary<string, Node>();
        readonly List<Edge> _edges = new List<Edge>();

        public Graph()
        {
            Attr = new GraphAttr();
        }

        public GraphAttr Attr { get; private set; }
        public IEnumerable<Node> Nodes { get { return _nodes.Values; } }
        public IEnumerable<Edge> Edges { get { return _edges; } }

        /// <summary>The node with this id, made when there is none yet.</summary>
        public Node AddNode(string id)
        {
            Node node;
            if (!_nodes.TryGetValue(id, out node))
            {
                node = new Node(id);
                _nodes.Add(id, node);
            }
            return node;
        }

        /// <summary>Links two nodes by id, making those that are missing.</summary>
        public Edge AddEdge(string source, string target)
        {
            var edge = new Edge(AddNode(source), AddNode(target));
            _edges.Add(edge);
            return edge;
        }
    }
}
