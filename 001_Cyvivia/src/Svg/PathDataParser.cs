/*
 * Builds one GDI+ path from SVG path data. Parse splits the data into tokens with a single regex,
 * then walks them with one cursor. It keeps the current point, the subpath start for Z, and the
 * last control point and command, so that S and T can mirror the previous control. Lines and cubic
 * Beziers are appended to one GraphicsPath, and AddArc turns each arc into centre form and then
 * into quarter-turn Bezier pieces. When a command has no number after it, parsing stops and
 * returns the figures built so far.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Text.RegularExpressions;

/// <summary>
/// Builds a GDI+ path from SVG path data (M, L, H, V, C, S, Q, T, A, Z and their relative forms).
/// Quadratic curves and arcs become cubic Beziers.
/// </summary>
internal static class PathDataParser
{
    /// <summary>
    /// Only the listed command letters and numbers match, so commas and spaces are dropped. A sign
    /// or a second dot starts a new number: "M10-5" gives "M", "10", "-5", and "1.5.5" gives "1.5",
    /// ".5".
    /// </summary>
    private static readonly Regex TokenRegex = new Regex(@"[MmLlHhVvCcSsQqTtAaZz]|[+-]?(?:\d+\.?\d*|\.\d+)(?:[eE][+-]?\d+)?", RegexOptions.Compiled);

    public static GraphicsPath Parse(string data)
    {
        var path = new GraphicsPath();
        if (string.IsNullOrEmpty(data))
            return path;

        var tokens = new List<string>();
        foreach (Match match in TokenRegex.Matches(data))
            tokens.Add(match.Value);

        int index = 0;
        // This stays ' ' until the first letter, so data that begins with a number reaches the
        // default case and returns an empty path.
        char command = ' ';
        var current = new PointF();
        var start = new PointF();
        // This is only read when lastCommand is a curve of the same family (C/S or Q/T).
        var lastControl = new PointF();
        char lastCommand = ' ';

        // Invariant culture makes "1.5" parse the same whatever the thread's culture.
        float Next() => float.Parse(tokens[index++], NumberStyles.Float, CultureInfo.InvariantCulture);
        // Number tokens always start with a digit, a sign or a dot, so a first character that is a
        // letter marks a command.
        bool HasNumber() => index < tokens.Count && !char.IsLetter(tokens[index][0]);

        while (index < tokens.Count)
        {
            // A number where a command is expected repeats the previous command, except that extra
            // pairs after a moveto become linetos: "M0 0 10 10" draws a line to (10,10).
            if (char.IsLetter(tokens[index][0]))
                command = tokens[index++][0];
            else if (command == 'M')
                command = 'L';
            else if (command == 'm')
                command = 'l';

            // For relative commands the offset is the current point before any of this command's
            // numbers are read; H uses only dx and V only dy.
            bool relative = char.IsLower(command);
            float dx = relative ? current.X : 0;
            float dy = relative ? current.Y : 0;

            switch (char.ToUpper(command))
            {
                case 'M':
                    if (!HasNumber()) return path;
                    current = new PointF(Next() + dx, Next() + dy);
                    // The subpath start is kept so that Z can return the current point to it.
                    start = current;
                    path.StartFigure();
                    break;
                case 'L':
                    if (!HasNumber()) return path;
                    var lineEnd = new PointF(Next() + dx, Next() + dy);
                    path.AddLine(current, lineEnd);
                    current = lineEnd;
                    break;
                case 'H':
                    if (!HasNumber()) return path;
                    var horizontalEnd = new PointF(Next() + dx, current.Y);
                    path.AddLine(current, horizontalEnd);
                    current = horizontalEnd;
                    break;
                case 'V':
                    if (!HasNumber()) return path;
                    var verticalEnd = new PointF(current.X, Next() + dy);
                    path.AddLine(current, verticalEnd);
                    current = verticalEnd;
                    break;
                case 'C':
                case 'S':
                {
                    if (!HasNumber()) return path;
                    PointF control1;
                    if (char.ToUpper(command) == 'C')
                        control1 = new PointF(Next() + dx, Next() + dy);
                    else
                        control1 = "CcSs".IndexOf(lastCommand) >= 0 ? Reflect(lastControl, current) : current;

                    var control2 = new PointF(Next() + dx, Next() + dy);
                    var end = new PointF(Next() + dx, Next() + dy);
                    path.AddBezier(current, control1, control2, end);
                    // The second control is saved so that a following S can reflect it.
                    lastControl = control2;
                    current = end;
                    break;
                }
                case 'Q':
                case 'T':
                {
                    if (!HasNumber()) return path;
                    PointF control;
                    if (char.ToUpper(command) == 'Q')
                        control = new PointF(Next() + dx, Next() + dy);
                    else
                        control = "QqTt".IndexOf(lastCommand) >= 0 ? Reflect(lastControl, current) : current;

                    var end = new PointF(Next() + dx, Next() + dy);
                    // A quadratic becomes a cubic whose controls lie two thirds of the way from
                    // each end toward the quadratic control. From (0,0) with control (3,3) to
                    // (6,0), this gives (2,2) and (4,2).
                    path.AddBezier(current, Lerp(current, control, 2f / 3), Lerp(end, control, 2f / 3), end);
                    // The quadratic control itself is saved, so that a following T reflects the
                    // right point.
                    lastControl = control;
                    current = end;
                    break;
                }
                case 'A':
                {
                    if (!HasNumber()) return path;
                    float rx = Math.Abs(Next()), ry = Math.Abs(Next()), angle = Next();
                    // The flags are read as numbers, and any nonzero value counts as set.
                    bool largeArc = Next() != 0, sweep = Next() != 0;
                    var end = new PointF(Next() + dx, Next() + dy);
                    AddArc(path, current, end, rx, ry, angle, largeArc, sweep);
                    current = end;
                    break;
                }
                case 'Z':
                    path.CloseFigure();
                    // After Z the current point returns to the subpath start, so relative commands
                    // that follow are measured from there.
                    current = start;
                    break;
                default:
                    // An unknown command or a number before any command ends the data.
                    return path;
            }

            // This records the letter actually in force, including the implicit L after M, so S
            // and T test the right predecessor.
            lastCommand = command;
        }

        return path;
    }

    private static PointF Reflect(PointF control, PointF about)
    {
        return new PointF(2 * about.X - control.X, 2 * about.Y - control.Y);
    }

    private static PointF Lerp(PointF from, PointF to, float t)
    {
        return new PointF(from.X + (to.X - from.X) * t, from.Y + (to.Y - from.Y) * t);
    }

    /// <summary>
    /// Endpoint arc to centre form (SVG implementation notes F.6.5), then one Bezier per quarter turn
    /// or less. A zero radius gives a straight line.
    /// </summary>
    private static void AddArc(GraphicsPath path, PointF from, PointF to, double rx, double ry, double angleDegrees, bool largeArc, bool sweep)
    {
        // Zero radii or coinciding endpoints give a straight (possibly zero-length) line, with no
        // ellipse to solve.
        if (rx == 0 || ry == 0 || (from.X == to.X && from.Y == to.Y))
        {
            path.AddLine(from, to);
            return;
        }

        double phi = angleDegrees * Math.PI / 180, cos = Math.Cos(phi), sin = Math.Sin(phi);
        // Half the endpoint difference, rotated by minus the ellipse angle, puts the chord into
        // the ellipse's own axes.
        double x1p = cos * (from.X - to.X) / 2 + sin * (from.Y - to.Y) / 2;
        double y1p = -sin * (from.X - to.X) / 2 + cos * (from.Y - to.Y) / 2;

        double lambda = x1p * x1p / (rx * rx) + y1p * y1p / (ry * ry);
        // A lambda above 1 means the radii cannot span the endpoints, so both are scaled up by
        // sqrt(lambda). For rx = ry = 1 from (0,0) to (4,0), x1p = -2 and lambda = 4, so the radii
        // become 2 and the centre lies at the midpoint.
        if (lambda > 1)
        {
            rx *= Math.Sqrt(lambda);
            ry *= Math.Sqrt(lambda);
        }

        double numerator = rx * rx * ry * ry - rx * rx * y1p * y1p - ry * ry * x1p * x1p;
        // Math.Max(0, …) keeps rounding after the scaling from feeding a small negative value into
        // Sqrt, which would give NaN.
        double factor = Math.Sqrt(Math.Max(0, numerator / (rx * rx * y1p * y1p + ry * ry * x1p * x1p)));
        // Of the two centres that fit, the sign picks the one that matches the large-arc and sweep
        // flags.
        if (largeArc == sweep)
            factor = -factor;

        double cxp = factor * rx * y1p / ry, cyp = -factor * ry * x1p / rx;
        double cx = cos * cxp - sin * cyp + (from.X + to.X) / 2;
        double cy = sin * cxp + cos * cyp + (from.Y + to.Y) / 2;

        // The angles are measured after dividing by the radii, so they are parameters on the unit
        // circle.
        double startAngle = Math.Atan2((y1p - cyp) / ry, (x1p - cxp) / rx);
        double delta = Math.Atan2((-y1p - cyp) / ry, (-x1p - cxp) / rx) - startAngle;
        // delta is pushed to the sign the sweep flag asks for, so its size can reach a full turn.
        if (sweep && delta < 0)
            delta += 2 * Math.PI;
        else if (!sweep && delta > 0)
            delta -= 2 * Math.PI;

        // Each piece spans at most a quarter turn. A half turn (delta = π) gives 2 pieces of π/2
        // each, and k = 4/3·tan(π/8) ≈ 0.552.
        int segments = (int)Math.Ceiling(Math.Abs(delta) / (Math.PI / 2));
        double step = delta / segments;
        double k = 4.0 / 3 * Math.Tan(step / 4);

        // Point maps a parameter through the scaled and rotated ellipse. Derivative gives the
        // tangent times k, which is the offset of a Bezier handle from its endpoint.
        PointF Point(double t) => new PointF((float)(cx + rx * Math.Cos(t) * cos - ry * Math.Sin(t) * sin), (float)(cy + rx * Math.Cos(t) * sin + ry * Math.Sin(t) * cos));
        PointF Derivative(double t, double scale) => new PointF((float)(scale * (-rx * Math.Sin(t) * cos - ry * Math.Cos(t) * sin)), (float)(scale * (-rx * Math.Sin(t) * sin + ry * Math.Cos(t) * cos)));

        PointF current = from;
        for (int i = 0; i < segments; i++)
        {
            double t1 = startAngle + i * step, t2 = t1 + step;
            // The last piece ends exactly on the given endpoint, so trigonometric rounding leaves
            // no gap.
            PointF end = i == segments - 1 ? to : Point(t2);
            PointF d1 = Derivative(t1, k), d2 = Derivative(t2, k);
            path.AddBezier(current, new PointF(current.X + d1.X, current.Y + d1.Y), new PointF(end.X - d2.X, end.Y - d2.Y), end);
            current = end;
        }
    }
}
