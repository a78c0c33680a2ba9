using System;
using System.Collections.Generic;
using System.Linq;

namespace MileNor.Core.Indexing;

/// <summary>
/// Analyzes the spatial layout/style of a PowerPoint or Visio page
/// to extract traits that can be matched against vague criteria
/// like "spread apart", "organized", "lots of routes", etc.
/// </summary>
public static class PlayLayoutAnalyzer
{
    /// <summary>
    /// Analyze a page's shapes to extract layout traits.
    /// </summary>
    public static PlayLayoutTraits Analyze(PlayPageIndex page)
    {
        var traits = new PlayLayoutTraits();
        var shapes = page.Shapes;

        if (shapes == null || shapes.Count == 0)
            return traits;

        // Only consider shapes with a size
        var positioned = shapes.Where(s => s.Width > 0 || s.Height > 0).ToList();
        if (positioned.Count == 0)
            return traits;

        traits.ShapeCount = positioned.Count;

        // ── Spread Analysis ──
        // How spread out are the shapes?
        double minX = positioned.Min(s => s.X);
        double maxX = positioned.Max(s => s.X + s.Width);
        double minY = positioned.Min(s => s.Y);
        double maxY = positioned.Max(s => s.Y + s.Height);

        double spanX = maxX - minX;
        double spanY = maxY - minY;

        // Spread classification
        if (spanY > 0)
        {
            // This is the width-to-height ratio of the bounding box. For example, 600 by 300 gives
            // 2.0, which is "wide", and 200 by 400 gives 0.5, which is "tight".
            double aspectRatio = spanX / spanY;
            if (aspectRatio > 1.5)
                traits.Spread = "wide";
            else if (aspectRatio < 0.67)
                traits.Spread = "tight";
            else
                traits.Spread = "balanced";
        }
        else
        {
            traits.Spread = "wide"; // single row
        }

        // ── Vertical Distribution ──
        double midY = (minY + maxY) / 2;
        int topCount = positioned.Count(s => s.Y > midY); // Visio Y is bottom-up
        int bottomCount = positioned.Count(s => s.Y <= midY);

        // A lone shape is always "balanced".
        if (positioned.Count > 1)
        {
            double ratio = (double)topCount / positioned.Count;
            if (ratio > 0.65)
                traits.VerticalDistribution = "top-heavy";
            else if (ratio < 0.35)
                traits.VerticalDistribution = "bottom-heavy";
            else
                traits.VerticalDistribution = "balanced";
        }
        else
        {
            traits.VerticalDistribution = "balanced";
        }

        // ── Route/Geometry Analysis ──
        var withGeometry = positioned.Where(s => s.HasGeometry && s.GeometryPointCount > 0).ToList();
        traits.RouteCount = withGeometry.Count;

        if (withGeometry.Count > 0)
        {
            // The average is taken over route shapes only. Point counts 2 and 6 average 4, which
            // is still "simple".
            double avgPoints = withGeometry.Average(s => s.GeometryPointCount);
            if (avgPoints <= 4)
                traits.RouteComplexity = "simple";
            else if (avgPoints <= 10)
                traits.RouteComplexity = "moderate";
            else
                traits.RouteComplexity = "complex";
        }
        else
        {
            traits.RouteComplexity = "simple";
        }

        // ── Symmetry Check ──
        double centerX = (minX + maxX) / 2;
        int leftCount = positioned.Count(s => s.X + s.Width / 2 < centerX);
        int rightCount = positioned.Count(s => s.X + s.Width / 2 >= centerX);

        double symmetryScore = 0;
        if (leftCount > 0 && rightCount > 0)
        {
            int maxCount = Math.Max(leftCount, rightCount);
            int minCount = Math.Min(leftCount, rightCount);
            // The score is the smaller side over the larger: 3 left and 5 right gives 0.6, which
            // is under the 0.7 needed for IsSymmetric. A layout with every centre on one side
            // scores 0.
            symmetryScore = (double)minCount / maxCount;
        }
        else if (leftCount == 0 && rightCount == 0)
        {
            symmetryScore = 1;
        }

        traits.SymmetryScore = symmetryScore;
        traits.IsSymmetric = symmetryScore >= 0.7;

        // ── Cluster Detection ──
        // Basic left/right clustering
        double clusterThreshold = spanX > 0 ? spanX * 0.15 : 50;
        traits.Clusters = DetectClusters(positioned, centerX, clusterThreshold);

        return traits;
    }

    /// <summary>
    /// This is a greedy single pass in list order. Each unused shape seeds a cluster and claims
    /// every later unused shape whose centre lies within the threshold of the seed's centre, not of
    /// the cluster's. The result depends on shape order.
    /// </summary>
    private static List<ShapeCluster> DetectClusters(List<ShapeInfo> shapes, double centerX, double threshold)
    {
        var clusters = new List<ShapeCluster>();
        var used = new bool[shapes.Count];

        for (int i = 0; i < shapes.Count; i++)
        {
            if (used[i]) continue;

            var cluster = new ShapeCluster();
            cluster.ShapeNames.Add(shapes[i].Name);
            used[i] = true;

            double avgCenter = shapes[i].X + shapes[i].Width / 2;

            for (int j = i + 1; j < shapes.Count; j++)
            {
                if (used[j]) continue;

                double centerJ = shapes[j].X + shapes[j].Width / 2;
                double dx = centerJ - (shapes[i].X + shapes[i].Width / 2);
                double dy = (shapes[j].Y + shapes[j].Height / 2) - (shapes[i].Y + shapes[i].Height / 2);
                double dist = Math.Sqrt(dx * dx + dy * dy);

                if (dist <= threshold)
                {
                    cluster.ShapeNames.Add(shapes[j].Name);
                    used[j] = true;
                    avgCenter = (avgCenter + centerJ) / 2;
                }
            }

            cluster.Count = cluster.ShapeNames.Count;
            // A cluster counts as "center" when its centre is within half a threshold of the
            // page's horizontal middle.
            if (avgCenter < centerX - threshold / 2)
                cluster.Side = "left";
            else if (avgCenter > centerX + threshold / 2)
                cluster.Side = "right";
            else
                cluster.Side = "center";

            clusters.Add(cluster);
        }

        return clusters;
    }
}

/// <summary>
/// Extracted layout/style traits for a page.
/// </summary>
public class PlayLayoutTraits
{
    public int ShapeCount { get; set; }

    /// <summary>"wide", "tight", "balanced"</summary>
    public string Spread { get; set; }

    /// <summary>"top-heavy", "bottom-heavy", "balanced"</summary>
    public string VerticalDistribution { get; set; }

    /// <summary>"simple", "moderate", "complex" — based on geometry point counts.</summary>
    public string RouteComplexity { get; set; }

    /// <summary>Number of shapes with geometry (routes/connections).</summary>
    public int RouteCount { get; set; }

    /// <summary>0.0 = asymmetric, 1.0 = perfectly symmetric.</summary>
    public double SymmetryScore { get; set; }
    public bool IsSymmetric { get; set; }

    /// <summary>Detected clusters of nearby shapes.</summary>
    public List<ShapeCluster> Clusters { get; set; } = new();
}

/// <summary>
/// A cluster of shapes that are spatially near each other.
/// </summary>
public class ShapeCluster
{
    public string Side { get; set; } // "left", "right", "center"
    public int Count { get; set; }
    public List<string> ShapeNames { get; set; } = new();
}
