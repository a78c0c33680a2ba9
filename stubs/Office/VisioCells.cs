// Stands in for Visio's ShapeSheet (Microsoft.Office.Interop.Visio.Cell and the shape's sections and
// rows): cells by name (PinX, User.X, Prop.X, Char.Size...) or by section/row/cell index, each holding
// a formula that is worked out when read (numbers with units, strings, TRUE/FALSE, arithmetic,
// references to the shape's other cells, GUARD, RGB, IF, SQRT, ATAN2...). Lengths are kept in inches
// and angles in radians, as Visio's internal units.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Visio
{
    /// <summary>
    /// Something that holds ShapeSheet cells: a shape, a page sheet, a document sheet or a layer.
    /// </summary>
    internal interface ICellHost
    {
        CellStore CellStore { get; }
    }

    internal class CellStore
    {
        private static readonly Dictionary<string, string> Defaults = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["LocPinX"] = "Width*0.5", ["LocPinY"] = "Height*0.5", ["Angle"] = "0 deg", ["FlipX"] = "FALSE", ["FlipY"] = "FALSE",
            ["LineWeight"] = "0.75 pt", ["LineColor"] = "0", ["LinePattern"] = "1", ["LineCap"] = "0", ["Rounding"] = "0 in",
            ["BeginArrow"] = "0", ["EndArrow"] = "0", ["BeginArrowSize"] = "2", ["EndArrowSize"] = "2", ["LineColorTrans"] = "0%",
            ["FillForegnd"] = "1", ["FillBkgnd"] = "0", ["FillPattern"] = "1", ["FillForegndTrans"] = "0%", ["FillBkgndTrans"] = "0%",
            ["Char.Font"] = "0", ["Char.Color"] = "0", ["Char.Style"] = "0", ["Char.Case"] = "0", ["Char.Size"] = "12 pt",
            ["Char.Letterspace"] = "0 pt", ["Para.IndFirst"] = "0 in", ["Para.IndLeft"] = "0 in", ["Para.IndRight"] = "0 in", ["Para.HorzAlign"] = "1", ["Para.Bullet"] = "0",
            ["LeftMargin"] = "4 pt", ["RightMargin"] = "4 pt", ["TopMargin"] = "4 pt", ["BottomMargin"] = "4 pt", ["VerticalAlign"] = "1",
            ["LockWidth"] = "0", ["LockHeight"] = "0", ["LockMoveX"] = "0", ["LockMoveY"] = "0", ["LockAspect"] = "0", ["LockDelete"] = "0",
            ["LockRotate"] = "0", ["LockSelect"] = "0", ["LockGroup"] = "0", ["LockTextEdit"] = "0", ["LockFormat"] = "0",
            ["LayerMember"] = "\"\"", ["NonPrinting"] = "FALSE", ["HideText"] = "FALSE",
            ["ShapeRouteStyle"] = "0", ["ConFixedCode"] = "0", ["ShapeFixedCode"] = "0", ["ShapePlowCode"] = "0",
            ["TxtPinX"] = "Width*0.5", ["TxtPinY"] = "Height*0.5", ["TxtWidth"] = "Width", ["TxtHeight"] = "Height",
            ["TxtLocPinX"] = "TxtWidth*0.5", ["TxtLocPinY"] = "TxtHeight*0.5", ["TxtAngle"] = "0 deg",
        };

        /// <summary>
        /// Cells of the Object section by row (VisRowIndices) and cell (VisCellIndices).
        /// </summary>
        private static readonly Dictionary<int, string[]> ObjectRows = new Dictionary<int, string[]>
        {
            [1] = new[] { "PinX", "PinY", "Width", "Height", "LocPinX", "LocPinY", "Angle", "FlipX", "FlipY", "ResizeMode" },
            [2] = new[] { "LineWeight", "LineColor", "LinePattern", "Rounding", "EndArrowSize", "BeginArrow", "EndArrow", "LineCap", "BeginArrowSize", "LineColorTrans" },
            [3] = new[] { "FillForegnd", "FillForegndTrans", "FillBkgnd", "FillBkgndTrans", "FillPattern" },
            [4] = new[] { "BeginX", "BeginY", "EndX", "EndY" },
            [6] = new[] { "LayerMember" },
            [8] = new[] { "NoObjHandles", "NonPrinting", "NoCtlHandles", "NoAlignBox", "UpdateAlignBox", "HideText" },
            [9] = new[] { "TxtPinX", "TxtPinY", "TxtWidth", "TxtHeight", "TxtLocPinX", "TxtLocPinY", "TxtAngle" },
            [10] = new[] { "PageWidth", "PageHeight", "ShdwOffsetX", "ShdwOffsetY", "PageScale", "DrawingScale", "DrawingSizeType", "DrawingScaleType", "InhibitSnap" }
                .Concat(Enumerable.Range(9, 29).Select(i => "PageCell" + i)).Concat(new[] { "DrawingResizeType" }).ToArray(),
            [11] = new[] { "LeftMargin", "RightMargin", "TopMargin", "BottomMargin", "VerticalAlign", "TextBkgnd" },
            [25] = new[] { "PageLeftMargin", "PageRightMargin", "PageTopMargin", "PageBottomMargin", "ScaleX", "ScaleY", "PagesX", "PagesY",
                "CenterX", "CenterY", "OnPage", "PrintGrid", "PrintPageOrientation12", "PaperKind", "PaperSource", "PrintPageOrientation15", "PrintPageOrientation" },
            [15] = new[] { "LockWidth", "LockHeight", "LockMoveX", "LockMoveY", "LockAspect", "LockDelete", "LockBegin", "LockEnd", "LockRotate",
                "LockCrop", "LockVtxEdit", "LockTextEdit", "LockFormat", "LockGroup", "LockCalcWH", "LockSelect" },
            [16] = new[] { "ShapePermeableX", "ShapePermeableY", "ShapePermeablePlace", "ShapeFixedCode", "ShapePlowCode", "ShapeRouteStyle" },
        };

        private static readonly Dictionary<int, string> CharCells = new Dictionary<int, string>
        { [0] = "Font", [1] = "Color", [2] = "Style", [3] = "Case", [4] = "Pos", [5] = "FontScale", [7] = "Size", [16] = "Letterspace" };

        private static readonly string[] ParaCells = { "IndFirst", "IndLeft", "IndRight", "SpLine", "SpBefore", "SpAfter", "HorzAlign", "Bullet" };
        private static readonly string[] GeometryCells = { "X", "Y", "A", "B", "C", "D", "E" };
        private static readonly string[] ComponentCells = { "NoFill", "NoLine", "NoShow", "NoSnap" };

        internal readonly Dictionary<string, string> Formulas = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        internal readonly List<string> UserRows = new List<string>();
        internal readonly List<string> PropRows = new List<string>();
        internal readonly List<List<short>> Geometry = new List<List<short>>();
        internal int ControlRows, ConnectionRows, CharRows = 1;
        private readonly HashSet<string> _evaluating = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Standard cells of this kind of sheet that read their default until set.
        /// </summary>
        internal Func<string, string> Builtin = _ => null;

        internal Action<string> Changed = _ => { };

        /// <summary>
        /// Lets the sheet's owner take a formula itself (a 1-D shape's PinX moves its ends).
        /// </summary>
        internal Func<string, string, bool> Setting = (name, formula) => false;

        internal Func<string, string, string> Resolve = (sheet, cell) => null;

        public static string NameOf(CellStore store, int section, int row, int cell)
        {
            switch (section)
            {
                case 1:
                    if (ObjectRows.TryGetValue(row, out var cells) && cell < cells.Length) return cells[cell];
                    break;
                case 3:
                    if (CharCells.TryGetValue(cell, out var charCell)) return "Char." + charCell + (row > 0 ? $"[{row + 1}]" : "");
                    break;
                case 4:
                    if (cell < ParaCells.Length) return "Para." + ParaCells[cell] + (row > 0 ? $"[{row + 1}]" : "");
                    break;
                case 7:
                    return $"Connections.{(cell == 1 ? "Y" : "X")}{row + 1}";
                case 9:
                    return $"Controls.Row_{row + 1}" + (cell == 1 ? ".Y" : "");
                case 242:
                    if (row < store.UserRows.Count) return "User." + store.UserRows[row] + (cell == 1 ? ".Prompt" : "");
                    break;
                case 243:
                    if (row < store.PropRows.Count) return "Prop." + store.PropRows[row] + (cell == 2 ? ".Label" : cell == 1 ? ".Prompt" : cell == 5 ? ".Type" : "");
                    break;
                default:
                    if (section >= 10 && section <= 239)
                    {
                        string geometry = "Geometry" + (section - 9) + ".";
                        if (row == 0) return geometry + (cell < ComponentCells.Length ? ComponentCells[cell] : "C" + cell);
                        return geometry + (cell < GeometryCells.Length ? GeometryCells[cell] : "C" + cell) + row;
                    }
                    break;
            }
            // Where Visio would give a cell its real name, this stub falls back to a made-up
            // S{section}R{row}C{cell} key for any index it does not map. Such a key only matches a
            // formula that was stored under that same key.
            return $"S{section}R{row}C{cell}";
        }

        public bool Exists(string name)
        {
            if (Formulas.ContainsKey(name)) return true;
            int dot = name.IndexOf('.');
            if (dot > 0)
            {
                string section = name.Substring(0, dot), rest = name.Substring(dot + 1);
                string rowName = rest.Split('.')[0];
                if (section.Equals("User", StringComparison.OrdinalIgnoreCase)) return UserRows.Contains(rowName, StringComparer.OrdinalIgnoreCase);
                if (section.Equals("Prop", StringComparison.OrdinalIgnoreCase)) return PropRows.Contains(rowName, StringComparer.OrdinalIgnoreCase);
            }
            return Defaults.ContainsKey(name) || Builtin(name) != null;
        }

        public string GetFormula(string name)
        {
            if (Formulas.TryGetValue(name, out var formula)) return formula;
            var builtin = Builtin(name);
            if (builtin != null) return builtin;
            if (Defaults.TryGetValue(name, out formula)) return formula;
            if (Exists(name)) return "";
            throw new COMException($"Unexpected end of file. The cell {name} does not exist.");
        }

        /// <summary>
        /// Visio raises an error when it is given a formula it cannot parse. This stub stores any
        /// text without checking it, and a bad formula only shows up later, when reading it yields
        /// 0 because Parse catches the FormatException.
        /// </summary>
        public void SetFormula(string name, string formula)
        {
            if (Setting(name, formula)) return;
            int dot = name.IndexOf('.');
            if (dot > 0)
            {
                string section = name.Substring(0, dot), rowName = name.Substring(dot + 1).Split('.')[0];
                if (section.Equals("User", StringComparison.OrdinalIgnoreCase) && !UserRows.Contains(rowName, StringComparer.OrdinalIgnoreCase)) UserRows.Add(rowName);
                if (section.Equals("Prop", StringComparison.OrdinalIgnoreCase) && !PropRows.Contains(rowName, StringComparer.OrdinalIgnoreCase)) PropRows.Add(rowName);
            }
            Formulas[name] = formula ?? "";
            Changed(name);
        }

        public object Evaluate(string name)
        {
            if (!_evaluating.Add(name)) return 0.0;
            try
            {
                return new FormulaParser(GetFormula(name), this).Parse();
            }
            finally
            {
                _evaluating.Remove(name);
            }
        }

        public double Number(string name) => ToNumber(Evaluate(name));

        internal static double ToNumber(object value)
        {
            switch (value)
            {
                case double d: return d;
                case string s: return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var n) ? n : 0;
                default: return 0;
            }
        }

        internal static string Format(double value) => value.ToString("0.############", CultureInfo.InvariantCulture);

        internal static string Quote(string text) => "\"" + (text ?? "").Replace("\"", "\"\"") + "\"";

        public int RowIndex(string name)
        {
            var parts = name.Split('.');
            if (parts.Length < 2) throw new COMException($"{name} is not a row's cell name.");
            var rows = parts[0].Equals("User", StringComparison.OrdinalIgnoreCase) ? UserRows : PropRows;
            int index = rows.FindIndex(r => r.Equals(parts[1], StringComparison.OrdinalIgnoreCase));
            if (index < 0) throw new COMException($"The row of {name} does not exist.");
            return index;
        }

        public int RowCount(int section)
        {
            switch (section)
            {
                case 242: return UserRows.Count;
                case 243: return PropRows.Count;
                case 9: return ControlRows;
                case 7: return ConnectionRows;
                case 3: return CharRows;
                // Visio counts one row per paragraph run in the Paragraph section. This stub
                // always reports a fixed 1 row here, whatever text or formatting the shape holds,
                // unlike the Character section, which follows CharRows.
                case 4: return 1;
                // The Object section's count is fixed at 17 here. It does not follow how many rows
                // the sheet really has, and NameOf gives real names only for the rows listed in
                // ObjectRows.
                case 1: return 17;
                default:
                    int g = section - 10;
                    return g >= 0 && g < Geometry.Count ? Geometry[g].Count : 0;
            }
        }

        public short RowType(int section, int row)
        {
            int g = section - 10;
            if (g >= 0 && g < Geometry.Count && row < Geometry[g].Count) return Geometry[g][row];
            return (short)VisRowTags.visTagDefault;
        }

        public int AddNamedRow(int section, string name)
        {
            var rows = section == 242 ? UserRows : section == 243 ? PropRows : throw new COMException("Only the User and Prop sections have named rows.");
            if (rows.Contains(name, StringComparer.OrdinalIgnoreCase)) throw new COMException($"The row {name} already exists.");
            rows.Add(name);
            Changed((section == 242 ? "User." : "Prop.") + name);
            return rows.Count - 1;
        }

        public void DeleteRow(int section, int row)
        {
            string prefix;
            if (section == 242 && row < UserRows.Count) { prefix = "User." + UserRows[row]; UserRows.RemoveAt(row); }
            else if (section == 243 && row < PropRows.Count) { prefix = "Prop." + PropRows[row]; PropRows.RemoveAt(row); }
            else
            {
                int g = section - 10;
                if (g >= 0 && g < Geometry.Count && row < Geometry[g].Count) Geometry[g].RemoveAt(row);
                return;
            }
            foreach (var key in Formulas.Keys.Where(k => k.Equals(prefix, StringComparison.OrdinalIgnoreCase) || k.StartsWith(prefix + ".", StringComparison.OrdinalIgnoreCase)).ToList())
                Formulas.Remove(key);
            Changed(prefix);
        }

        public void DeleteSection(int section)
        {
            if (section == 242) while (UserRows.Count > 0) DeleteRow(242, 0);
            else if (section == 243) while (PropRows.Count > 0) DeleteRow(243, 0);
            else if (section == 9) ControlRows = 0;
            else if (section == 7) ConnectionRows = 0;
            else if (section >= 10 && section - 10 < Geometry.Count) Geometry.RemoveAt(section - 10);
        }

        internal void CopyTo(CellStore other)
        {
            foreach (var kv in Formulas) other.Formulas[kv.Key] = kv.Value;
            other.UserRows.Clear();
            other.UserRows.AddRange(UserRows);
            other.PropRows.Clear();
            other.PropRows.AddRange(PropRows);
            other.Geometry.Clear();
            other.Geometry.AddRange(Geometry.Select(g => g.ToList()));
            other.ControlRows = ControlRows;
            other.ConnectionRows = ConnectionRows;
            other.CharRows = CharRows;
        }

        /// <summary>
        /// Works out a ShapeSheet formula: numbers (with units), "strings", TRUE/FALSE, cell names,
        /// + - * / ^ &amp;, comparisons and the common functions. Unknown functions give 0.
        /// </summary>
        private class FormulaParser
        {
            private readonly string _text;
            private readonly CellStore _store;
            private int _pos;

            public FormulaParser(string text, CellStore store)
            {
                _text = (text ?? "").Trim();
                if (_text.StartsWith("=")) _text = _text.Substring(1);
                _store = store;
            }

            public object Parse()
            {
                if (_text.Length == 0) return 0.0;
                try
                {
                    return Comparison();
                }
                catch (FormatException)
                {
                    return 0.0;
                }
            }

            private void Skip()
            {
                while (_pos < _text.Length && char.IsWhiteSpace(_text[_pos])) _pos++;
            }

            private bool Eat(string token)
            {
                Skip();
                if (string.Compare(_text, _pos, token, 0, token.Length, StringComparison.Ordinal) != 0) return false;
                _pos += token.Length;
                return true;
            }

            private object Comparison()
            {
                var left = Concat();
                foreach (var op in new[] { "<=", ">=", "<>", "=", "<", ">" })
                {
                    if (!Eat(op)) continue;
                    var right = Concat();
                    int c = left is string || right is string
                        ? string.Compare(left?.ToString(), right?.ToString(), StringComparison.OrdinalIgnoreCase)
                        : ToNumber(left).CompareTo(ToNumber(right));
                    bool result = op == "<=" ? c <= 0 : op == ">=" ? c >= 0 : op == "<>" ? c != 0 : op == "=" ? c == 0 : op == "<" ? c < 0 : c > 0;
                    return result ? 1.0 : 0.0;
                }
                return left;
            }

            private object Concat()
            {
                var left = Sum();
                while (Eat("&")) left = Str(left) + Str(Sum());
                return left;
            }

            private static string Str(object value) => value is double d ? Format(d) : value?.ToString() ?? "";

            private object Sum()
            {
                var left = Product();
                while (true)
                {
                    if (Eat("+")) left = ToNumber(left) + ToNumber(Product());
                    else if (Eat("-")) left = ToNumber(left) - ToNumber(Product());
                    else return left;
                }
            }

            private object Product()
            {
                var left = Power();
                while (true)
                {
                    if (Eat("*")) left = ToNumber(left) * ToNumber(Power());
                    else if (Eat("/"))
                    {
                        double d = ToNumber(Power());
                        // Visio gives a #DIV/0! error when a formula divides by zero. This stub
                        // returns 0 instead, so for example "Width/0" reads as 0 and the error
                        // never reaches the caller.
                        left = d == 0 ? 0.0 : ToNumber(left) / d;
                    }
                    else return left;
                }
            }

            private object Power()
            {
                var left = Unary();
                if (Eat("^")) return Math.Pow(ToNumber(left), ToNumber(Power()));
                return left;
            }

            private object Unary()
            {
                if (Eat("-")) return -ToNumber(Unary());
                if (Eat("+")) return ToNumber(Unary());
                return Primary();
            }

            private object Primary()
            {
                Skip();
                if (_pos >= _text.Length) throw new FormatException();
                char c = _text[_pos];
                if (c == '(')
                {
                    _pos++;
                    var value = Comparison();
                    Eat(")");
                    return value;
                }
                if (c == '"')
                {
                    var sb = new System.Text.StringBuilder();
                    _pos++;
                    while (_pos < _text.Length)
                    {
                        if (_text[_pos] == '"')
                        {
                            if (_pos + 1 < _text.Length && _text[_pos + 1] == '"') { sb.Append('"'); _pos += 2; continue; }
                            _pos++;
                            break;
                        }
                        sb.Append(_text[_pos++]);
                    }
                    return sb.ToString();
                }
                if (char.IsDigit(c) || c == '.') return NumberWithUnit();
                int start = _pos;
                while (_pos < _text.Length && (char.IsLetterOrDigit(_text[_pos]) || _text[_pos] == '.' || _text[_pos] == '_' || _text[_pos] == '!' || _text[_pos] == '[' || _text[_pos] == ']'))
                    _pos++;
                string name = _text.Substring(start, _pos - start);
                if (name.Length == 0) throw new FormatException();
                if (Eat("(")) return Function(name.ToUpperInvariant());
                if (name.Equals("TRUE", StringComparison.OrdinalIgnoreCase)) return 1.0;
                if (name.Equals("FALSE", StringComparison.OrdinalIgnoreCase)) return 0.0;
                int bang = name.IndexOf('!');
                if (bang > 0)
                {
                    var formula = _store.Resolve(name.Substring(0, bang), name.Substring(bang + 1));
                    return formula == null ? 0.0 : new FormulaParser(formula, _store).Parse();
                }
                return _store.Exists(name) ? _store.Evaluate(name) : 0.0;
            }

            private object NumberWithUnit()
            {
                int start = _pos;
                while (_pos < _text.Length && (char.IsDigit(_text[_pos]) || _text[_pos] == '.' || ((_text[_pos] == 'E' || _text[_pos] == 'e') && _pos + 1 < _text.Length && (char.IsDigit(_text[_pos + 1]) || _text[_pos + 1] == '-' || _text[_pos + 1] == '+'))))
                {
                    if ((_text[_pos] == 'E' || _text[_pos] == 'e')) _pos++;
                    _pos++;
                }
                double value = double.Parse(_text.Substring(start, _pos - start), NumberStyles.Float, CultureInfo.InvariantCulture);
                Skip();
                int unitStart = _pos;
                while (_pos < _text.Length && (char.IsLetter(_text[_pos]) || _text[_pos] == '%' || _text[_pos] == '"' && _pos == unitStart)) _pos++;
                string unit = _text.Substring(unitStart, _pos - unitStart).ToLowerInvariant();
                if (unit.Length > 0 && unit != "%" && !Units.ContainsKey(unit)) { _pos = unitStart; return value; }
                return unit.Length == 0 ? value : value * Units[unit];
            }

            private object Function(string name)
            {
                var args = new List<object>();
                Skip();
                if (!Eat(")"))
                {
                    do args.Add(Comparison()); while (Eat(","));
                    Eat(")");
                }
                double N(int i) => i < args.Count ? ToNumber(args[i]) : 0;
                switch (name)
                {
                    case "GUARD": return args.Count > 0 ? args[0] : 0.0;
                    case "RGB": return (double)((int)N(0) + ((int)N(1) << 8) + ((int)N(2) << 16));
                    case "IF": return N(0) != 0 ? (args.Count > 1 ? args[1] : 0.0) : (args.Count > 2 ? args[2] : 0.0);
                    case "NOT": return N(0) == 0 ? 1.0 : 0.0;
                    case "AND": return args.All(a => ToNumber(a) != 0) ? 1.0 : 0.0;
                    case "OR": return args.Any(a => ToNumber(a) != 0) ? 1.0 : 0.0;
                    case "SQRT": return Math.Sqrt(N(0));
                    case "ABS": return Math.Abs(N(0));
                    case "INT": return Math.Floor(N(0));
                    case "ROUND": return Math.Round(N(0), (int)N(1));
                    case "MIN": return args.Count == 0 ? 0.0 : args.Min(a => ToNumber(a));
                    case "MAX": return args.Count == 0 ? 0.0 : args.Max(a => ToNumber(a));
                    case "ATAN2": return Math.Atan2(N(0), N(1));
                    case "SIN": return Math.Sin(N(0));
                    case "COS": return Math.Cos(N(0));
                    case "PI": return Math.PI;
                    case "STRSAME": return string.Equals(Str(args.ElementAtOrDefault(0)), Str(args.ElementAtOrDefault(1)), N(2) != 0 ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal) ? 1.0 : 0.0;
                    case "LEN": return (double)Str(args.ElementAtOrDefault(0)).Length;
                    default: return 0.0;
                }
            }
        }

        /// <summary>
        /// Internal units per unit: inches for lengths, radians for angles.
        /// </summary>
        internal static readonly Dictionary<string, double> Units = new Dictionary<string, double>
        {
            ["in"] = 1, ["in."] = 1, ["\""] = 1, ["inch"] = 1, ["pt"] = 1 / 72.0, ["mm"] = 1 / 25.4, ["cm"] = 1 / 2.54, ["ft"] = 12, ["m"] = 100 / 2.54,
            ["deg"] = Math.PI / 180, ["rad"] = 1, ["%"] = 0.01, ["u"] = 1, ["px"] = 1 / 96.0
        };

        internal static double UnitFactor(object units)
        {
            if (units is string s) return Units.TryGetValue(s.ToLowerInvariant(), out var f) ? f : 1;
            switch (units == null ? 0 : Convert.ToInt32(units))
            {
                case (int)VisUnitCodes.visPoints: return 1 / 72.0;
                case (int)VisUnitCodes.visCentimeters: return 1 / 2.54;
                case (int)VisUnitCodes.visMillimeters: return 1 / 25.4;
                case (int)VisUnitCodes.visFeet: return 12;
                case (int)VisUnitCodes.visDegrees: return Math.PI / 180;
                default: return 1;
            }
        }
    }

    /// <summary>
    /// One ShapeSheet cell of a shape, page, document or layer.
    /// </summary>
    public class Cell
    {
        private readonly ICellHost _host;

        internal Cell(ICellHost host, string name, short section = -1, short row = -1, short column = -1)
        {
            _host = host;
            Name = name;
            Section = section;
            Row = row;
            Column = column;
        }

        private CellStore Store => _host.CellStore;

        public string Name { get; }

        public short Section { get; }

        public short Row { get; }

        public short Column { get; }

        public Shape Shape => _host as Shape;

        /// <summary>
        /// In Visio every Cell has an Application, and a page's or document's sheet is itself a
        /// Shape. Here both Shape and Application are null unless the host is a Shape, so code that
        /// reads them from a page-sheet cell gets null.
        /// </summary>
        public Application Application => Shape?.Application;

        public string RowNameU
        {
            get
            {
                var parts = Name.Split('.');
                return parts.Length > 1 ? parts[1] : Name;
            }
        }

        public string LocalName => Name;

        public string Formula
        {
            get => Store.GetFormula(Name);
            set => Store.SetFormula(Name, value);
        }

        /// <summary>
        /// Visio reads and writes FormulaU in universal syntax and Formula in the user's local
        /// syntax, but this stub treats both as the same stored text, so names and list separators
        /// are never translated.
        /// </summary>
        public string FormulaU
        {
            get => Formula;
            set => Formula = value;
        }

        /// <summary>
        /// Visio's FormulaForce also replaces a formula protected by GUARD. In this stub it is the
        /// same as Formula, and Formula itself never checks GUARD, so both forced setters (this one
        /// and FormulaForceU) behave exactly like the plain setter.
        /// </summary>
        public string FormulaForce
        {
            get => Formula;
            set => Formula = value;
        }

        public string FormulaForceU
        {
            get => Formula;
            set => Formula = value;
        }

        public double ResultIU
        {
            get => Store.Number(Name);
            set => Store.SetFormula(Name, CellStore.Format(value));
        }

        /// <summary>
        /// Visio uses ResultIUForce to write through a GUARD-protected formula. Here it simply
        /// forwards to ResultIU, which writes the number as a plain formula whether or not the cell
        /// is guarded.
        /// </summary>
        public double ResultIUForce
        {
            get => ResultIU;
            set => ResultIU = value;
        }

        /// <summary>
        /// The cell's result as text in the given units; in visUnitsColor a colour reads as RGB(r,g,b),
        /// or as its index in the document's colour table when the formula is one.
        /// </summary>
        public string this[object UnitsNameOrCode] => get_ResultStr(UnitsNameOrCode);

        public string get_ResultStr(object UnitsNameOrCode)
        {
            if (UnitsNameOrCode is IConvertible code && !(UnitsNameOrCode is string) && Convert.ToInt32(code) == (int)VisUnitCodes.visUnitsColor)
            {
                if (int.TryParse(Store.GetFormula(Name).Trim(), out int index)) return index.ToString(CultureInfo.InvariantCulture);
                int rgb = (int)Store.Number(Name);
                return $"RGB({rgb & 0xFF},{(rgb >> 8) & 0xFF},{(rgb >> 16) & 0xFF})";
            }
            return CellStore.Format(get_Result(UnitsNameOrCode));
        }

        internal double get_Result(object UnitsNameOrCode) => Store.Number(Name) / CellStore.UnitFactor(UnitsNameOrCode);

        internal void set_Result(object UnitsNameOrCode, double value) => Store.SetFormula(Name, CellStore.Format(value * CellStore.UnitFactor(UnitsNameOrCode)));

    }
}
