/*
 * Holds one line of a Visio shape in page coordinates, along with its start and end points, dash
 * and arrow flags, and the shape's size and angle. The constructor converts every path point from
 * shape-local to page coordinates, so all later comparisons between lines use one shared
 * coordinate space. IsNear and Link match endpoints within the tolerance Range. Once an endpoint
 * is linked it stays linked, and IsNear and Link no longer offer it for matching.
 */
using MileNor.Core;
using MileNor.Visio.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using VisioInterop = Microsoft.Office.Interop.Visio;

namespace MileNor.Visio.Models
{
    /// <summary>
    /// 線のポイント情報を保持(ページ座標)
    /// <param name="shape">親図形</param>
    /// <param name="path">線</param>
    /// <param name="isDashed">線が点線かどうか</param>
    /// <param name="beginArrow">始点が矢印の時true</param>
    /// <param name="endArrow">終点が矢印の時true</param>
    /// </summary>
    class LinePoints
    {
        /// <summary>
        /// 2点の一致判定で使用
        /// </summary>
        const double Range = 0.01;

        /// <summary>
        /// 線のポイント情報を保持(ページ座標)
        /// <param name="shape">親図形</param>
        /// <param name="path">線</param>
        /// <param name="isDashed">線が点線かどうか</param>
        /// <param name="beginArrow">始点が矢印の時true</param>
        /// <param name="endArrow">終点が矢印の時true</param>
        /// </summary>
        public LinePoints(VisioInterop.Shape shape, List<System.Windows.Point> path, bool isDashed, bool beginArrow, bool endArrow)
        {
            // A new list is built so the caller's path is not changed, and Path holds only
            // converted page points.
            this.Path = new List<System.Windows.Point>();
            foreach (var p in path)
            {
                // XYToPage maps a point from the shape's local coordinates to page coordinates, so
                // endpoints of different shapes can be compared directly.
                shape.XYToPage(p.X, p.Y, out double x, out double y);
                this.Path.Add(new System.Windows.Point(x, y));
            }
            // The path must hold at least one point, or First and Last throw. With a single point,
            // Start and End are equal.
            this.Start = this.Path.First();
            this.End = this.Path.Last();
            this.IsDashed = isDashed;
            this.BeginArrow = beginArrow;
            this.EndArrow = endArrow;
            this.Size = ShapeHelper.GetShapeSize(shape);
            this.Angle = ShapeHelper.GetAngle(shape);
        }

        /// <summary>
        /// 線
        /// </summary>
        public List<System.Windows.Point> Path { get; private set; }

        /// <summary>
        /// 始点
        /// </summary>
        public System.Windows.Point Start { get; private set; }

        /// <summary>
        /// 終点
        /// </summary>
        public System.Windows.Point End { get; private set; }

        /// <summary>
        /// 図形の矩形サイズ
        /// </summary>
        public Size Size { get; private set; }

        /// <summary>
        /// 図形のX軸からの角度
        /// </summary>
        public double Angle { get; private set; }

        /// <summary>
        /// 線が点線かどうか
        /// </summary>
        public bool IsDashed { get; set; }

        /// <summary>
        /// 始点が矢印かどうか
        /// </summary>
        public bool BeginArrow { get; private set; }

        /// <summary>
        /// 終点が矢印かどうか
        /// </summary>
        public bool EndArrow { get; private set; }

        /// <summary>
        /// 始点あるいは終点が矢印かどうか
        /// </summary>
        public bool HasArrow { get { return this.BeginArrow || this.EndArrow; } }

        /// <summary>
        /// 一定の場所にある点を取得する
        /// </summary>
        /// <param name="top">最上部の点が取得出来る（falseなら最下部）</param>
        /// <returns></returns>
        public System.Windows.Point GetPathPoint(bool top)
        {
            // Visio page Y grows upward, so the largest Y is the top. Because ordering is stable,
            // ties go to the earlier point: for (0,1), (2,5), (3,5), top returns (2,5) and bottom
            // returns (0,1).
            return top
                ? this.Path.OrderByDescending((x) => x.Y).First()
                : this.Path.OrderBy((x) => x.Y).First();
        }

        /// <summary>
        /// 始点がどこかの線(Multi線)の点と一致しているかどうか
        /// </summary>
        public bool BeginLinked { get; private set; }

        /// <summary>
        /// 終点がどこかの線(Multi線)の点と一致しているかどうか
        /// </summary>
        public bool EndLinked { get; private set; }

        /// <summary>
        /// 始点/終点のどちらかと一致するかどうか
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        internal bool IsNear(System.Windows.Point point)
        {
            var ret = false;
            // A linked endpoint is skipped, so a point already joined to another line is not
            // matched again. If the start is linked or too far away, the end is still tried.
            if (!this.BeginLinked && this.Start.IsNear(point, Range))
            {
                ret = true;
            }
            else if (!this.EndLinked && this.End.IsNear(point, Range))
            {
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// 始点が矢印としてマーク
        /// </summary>
        internal void SetBeginBlock()
        {
            this.BeginArrow = true;
        }

        /// <summary>
        /// 終点が矢印としてマーク
        /// </summary>
        internal void SetEndBlock()
        {
            this.EndArrow = true;
        }

        /// <summary>
        /// 指定の線にlinkしていることをセット
        /// </summary>
        /// <param name="linkedLine"></param>
        internal void Link(LinePoints linkedLine)
        {
            // Records whether the start found a partner, so one call links at most one pair of
            // endpoints.
            var linked = false;

            if (!this.BeginLinked)
            {
                if (this.Start.IsNear(linkedLine.Start, Range))
                {
                    // Both lines are flagged in one step, which keeps the link symmetric without a
                    // reverse call.
                    this.BeginLinked = linkedLine.BeginLinked = true;
                    linked = true;
                }
                else if (this.Start.IsNear(linkedLine.End, Range))
                {
                    this.BeginLinked = linkedLine.EndLinked = true;
                    linked = true;
                }
            }

            // If the start has just linked, the end is not tried. For two lines that touch at both
            // ends, one call links only the start pair, and the other pair needs another call.
            if (!linked)
            {
                if (!this.EndLinked)
                {
                    if (this.End.IsNear(linkedLine.Start, Range))
                    {
                        // Setting the partner's flag here also takes that endpoint out of later
                        // IsNear checks.
                        this.EndLinked = linkedLine.BeginLinked = true;
                    }
                    else if (this.End.IsNear(linkedLine.End, Range))
                    {
                        this.EndLinked = linkedLine.EndLinked = true;
                    }
                }
            }
        }
    }
}
