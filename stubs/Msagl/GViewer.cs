// Stand-in for MSAGL's Microsoft.Msagl.GraphViewerGdi package (not served here), a renderer: a
// control that places the nodes of a graph in layers along its LayerDirection and paints them.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Msagl.Drawing;
using DColor = System.Drawing.Color;

namespace Microsoft.Msagl.GraphViewerGdi
{
    public class GViewer : Control
    {
        const int Width0 = 120, Height0 = 40, Gap = 60, Margin0 = 20;
        Graph _graph;

        /// <summary>
        /// No toolbar is made here, while MSAGL's GViewer shows one by default for zooming and
        /// panning.
        /// </summary>
        public GViewer()
        {
            DoubleBuffered = true;
            OutsideAreaBrush = SystemBrushes.Control;
        }

        public Graph Graph
        {
            get { return _graph; }
            set { _graph = value; Invalidate(); }
        }

        /// <summary>Kept for callers; this viewer does not edit layouts.</summary>
        public bool LayoutEditingEnabled { get; set; }

        /// <summary>Paints the window around the graph.</summary>
        public Brush OutsideAreaBrush { get; set; }

        /// <summary>Each node's box: its layer is the longest chain of links leading to it (cycles cut), its place the
        /// order within the layer; layers follow each other along the LayerDirection.</summary>
        public Dictionary<Node, RectangleF> Layout()
        {
            // Every node gets one fixed box size and a longest-path layer, with no reordering to
            // cut crossings, while MSAGL's GViewer runs its own layered layout and sizes nodes to
            // their labels.
            var nodes = _graph.Nodes.ToList();
            var layer = nodes.ToDictionary(n => n, n => 0);
            for (var pass = 0; pass < nodes.Count; pass++)
            {
                foreach (var e in _graph.Edges.Where(e => e.Source != e.Target && layer[e.Target] <= layer[e.Source] && layer[e.Source] + 1 < nodes.Count))
                {
                    layer[e.Target] = layer[e.Source] + 1;
                }
            }
            var boxes = new Dictionary<Node, RectangleF>();
            var direction = _graph.Attr.LayerDirection;
            var layers = nodes.GroupBy(n => layer[n]).ToList();
            var last = layers.Count == 0 ? 0 : layers.Max(g => g.Key);
            foreach (var group in layers)
            {
                var along = direction == LayerDirection.BT || direction == LayerDirection.RL ? last - group.Key : group.Key;
                var across = 0;
                foreach (var node in group)
                {
                    var horizontal = direction == LayerDirection.LR || direction == LayerDirection.RL;
                    var x = horizontal ? along * (Width0 + Gap) : across * (Width0 + Gap / 2);
                    var y = horizontal ? across * (Height0 + Gap / 2) : along * (Height0 + Gap);
                    boxes[node] = new RectangleF(x + Margin0, y + Margin0, Width0, Height0);
                    across++;
                }
            }
            return boxes;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;
            g.FillRectangle(OutsideAreaBrush, ClientRectangle);
            if (_graph == null) return;
            var boxes = Layout();
            var size = new SizeF(boxes.Values.Select(b => b.Right).DefaultIfEmpty(0).Max() + Margin0, boxes.Values.Select(b => b.Bottom).DefaultIfEmpty(0).Max() + Margin0);
            // The drawing is only ever shrunk to fit, with scale at most 1 and no user zoom,
            // unlike MSAGL's viewer.
            var scale = Math.Min(1f, Math.Min(ClientSize.Width / size.Width, ClientSize.Height / size.Height));
            g.ScaleTransform(scale, scale);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            using (var background = new SolidBrush(ToColor(_graph.Attr.BackgroundColor)))
            using (var pen = new Pen(DColor.Black) { CustomEndCap = new AdjustableArrowCap(4, 6) })
            using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                g.FillRectangle(background, new RectangleF(PointF.Empty, size));
                // Self-loops are skipped and edges are straight segments between box borders,
                // whereas MSAGL's viewer draws self-loops and the curves its layout routes around
                // nodes.
                foreach (var edge in _graph.Edges.Where(x => x.Source != x.Target))
                {
                    RectangleF from = boxes[edge.Source], to = boxes[edge.Target];
                    var a = Centre(from);
                    var b = Centre(to);
                    g.DrawLine(pen, Border(from, b, a), Border(to, a, b));
                }
                foreach (var pair in boxes)
                {
                    var box = pair.Value;
                    using (var fill = new SolidBrush(ToColor(pair.Key.Attr.FillColor)))
                    {
                        switch (pair.Key.Attr.Shape)
                        {
                            case Shape.Ellipse:
                            case Shape.Circle:
                                g.FillEllipse(fill, box);
                                g.DrawEllipse(Pens.Black, box);
                                break;
                            case Shape.Diamond:
                                var c = Centre(box);
                                var points = new[] { new PointF(c.X, box.Top), new PointF(box.Right, c.Y), new PointF(c.X, box.Bottom), new PointF(box.Left, c.Y) };
                                g.FillPolygon(fill, points);
                                g.DrawPolygon(Pens.Black, points);
                                break;
                            case Shape.Plaintext:
                                break;
                            default:
                                g.FillRectangle(fill, box);
                                g.DrawRectangle(Pens.Black, box.X, box.Y, box.Width, box.Height);
                                break;
                        }
                    }
                    g.DrawString(pair.Key.LabelText, Font, Brushes.Black, box, format);
                }
            }
        }

        static PointF Centre(RectangleF box)
        {
            return new PointF(box.X + box.Width / 2, box.Y + box.Height / 2);
        }

        /// <summary>Where the line from the box's centre towards a point leaves the box.</summary>
        static PointF Border(RectangleF box, PointF towards, PointF centre)
        {
            float dx = towards.X - centre.X, dy = towards.Y - centre.Y;
            var t = Math.Min(dx == 0 ? float.MaxValue : box.Width / 2 / Math.Abs(dx), dy == 0 ? float.MaxValue : box.Height / 2 / Math.Abs(dy));
            return new PointF(centre.X + dx * t, centre.Y + dy * t);
        }

        static DColor ToColor(Microsoft.Msagl.Drawing.Color c)
        {
            return DColor.FromArgb(c.A, c.R, c.G, c.B);
        }
    }
}
