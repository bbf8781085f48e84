// Stand-in for DevExpress.Data.Filtering: the criteria language (filter strings and unbound-column
// expressions) parsed, printed back in the same text format and evaluated against rows; custom functions.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace DevExpress.Data.Filtering
{
    /// <summary>
    /// Parse runs a recursive-descent CriteriaParser into a tree of CriteriaOperator nodes. Each
    /// node prints itself with ToString, using Precedence to decide which children need
    /// parentheses. Each node also evaluates against a row through a getter that maps a column name
    /// to its value, with CriteriaEval doing the comparisons, arithmetic and built-in functions.
    /// Custom functions live in one static registry, keyed case-insensitively and shared by all
    /// parsing and evaluation; registering a name again replaces the earlier function.
    /// </summary>
    public interface ICustomFunctionOperator
    {
        string Name { get; }
        object Evaluate(params object[] operands);
        Type ResultType(params Type[] operands);
    }

    public interface ICustomFunctionOperatorFormattable : ICustomFunctionOperator
    {
        /// <summary>
        /// Nothing in this stub calls Format; DevExpress calls it when it turns criteria into a
        /// data store's query text.
        /// </summary>
        string Format(Type providerType, params string[] operands);
    }

    /// <summary>A parsed criteria expression. ToString() prints the criteria text format.</summary>
    public abstract partial class CriteriaOperator
    {
        private static readonly Dictionary<string, ICustomFunctionOperator> CustomFunctions =
            new Dictionary<string, ICustomFunctionOperator>(StringComparer.OrdinalIgnoreCase);

        public static void RegisterCustomFunction(ICustomFunctionOperator customFunction)
        {
            CustomFunctions[customFunction.Name] = customFunction;
        }


        public static ICustomFunctionOperator GetCustomFunction(string name)
        {
            return name != null && CustomFunctions.TryGetValue(name, out var f) ? f : null;
        }

        public static string ToString(CriteriaOperator criteria) => ReferenceEquals(criteria, null) ? string.Empty : criteria.ToString();
    }
}

namespace DevExpress.Data.Filtering
{
    /// <summary>Prints values as criteria literals.</summary>
    internal static class CriteriaText
    {
        public static string Literal(object value)
        {
            switch (value)
            {
                case null: return "null";
                case DBNull _: return "null";
                case string s: return "'" + s.Replace("'", "''") + "'";
                case bool b: return b ? "True" : "False";
                case DateTime d: return d.TimeOfDay == TimeSpan.Zero ? "#" + d.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture) + "#"
                        : "#" + d.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) + "#";
                case decimal m: return m.ToString(System.Globalization.CultureInfo.InvariantCulture) + "m";
                case short sh: return sh.ToString(System.Globalization.CultureInfo.InvariantCulture) + "s";
                case long l: return l.ToString(System.Globalization.CultureInfo.InvariantCulture) + "L";
                case double db: return db.ToString("R", System.Globalization.CultureInfo.InvariantCulture);
                case IFormattable fm: return fm.ToString(null, System.Globalization.CultureInfo.InvariantCulture);
                default: return "'" + value.ToString().Replace("'", "''") + "'";
            }
        }
    }
}

namespace DevExpress.Data.Filtering
{
    public abstract partial class CriteriaOperator
    {
        /// <summary>Parses criteria text ("[Col] = 'x' And Contains([Name], 'a')"); null for empty text.</summary>
        public static CriteriaOperator Parse(string criteria)
        {
            if (string.IsNullOrWhiteSpace(criteria)) return null;
            // DevExpress's Parse throws CriteriaParserException on text it cannot read, but this
            // stub catches the parser's FormatException, ArgumentException and OverflowException
            // instead. For example, "[A] = (1" fails in Expect and is returned as a RawCriteria
            // rather than thrown.
            try { return new CriteriaParser(criteria).ParseAll(); }
            catch (Exception ex) when (ex is FormatException || ex is ArgumentException || ex is OverflowException)
            {
                // Text this parser does not understand is kept as written and does not filter rows.
                return new RawCriteria(criteria.Trim());
            }
        }

        /// <summary>Combines operands with And (null operands skipped).</summary>
        public static CriteriaOperator And(IEnumerable<CriteriaOperator> operands)
        {
            var list = operands.Where(o => !ReferenceEquals(o, null)).ToList();
            return list.Count == 0 ? null : list.Count == 1 ? list[0] : new GroupOperator(GroupOperatorType.And, list);
        }

        internal virtual IEnumerable<CriteriaOperator> AndOperands() { yield return this; }
        internal abstract IEnumerable<string> Properties();
        internal abstract object Evaluate(Func<string, object> getter);
        /// <summary>Binding strength when printed (higher binds tighter).</summary>
        internal virtual int Precedence => 10;
        internal string Wrap(CriteriaOperator child) => child.Precedence < Precedence ? "(" + child + ")" : child.ToString();
        internal string WrapStrict(CriteriaOperator child) => child.Precedence <= Precedence ? "(" + child + ")" : child.ToString();
    }

    public enum GroupOperatorType { And, Or }
    public enum BinaryOperatorType { Equal, NotEqual, Greater, Less, LessOrEqual, GreaterOrEqual, Like, Plus, Minus, Multiply, Divide, Modulo }
    public enum UnaryOperatorType { Not, Minus, Plus, IsNull }

    internal sealed class RawCriteria : CriteriaOperator
    {
        private readonly string _text;
        public RawCriteria(string text) { _text = text; }
        internal override IEnumerable<string> Properties() => Regex.Matches(_text, @"\[([^\]]+)\]").Cast<Match>().Select(m => m.Groups[1].Value);
        internal override object Evaluate(Func<string, object> getter) => true;
        public override string ToString() => _text;
    }

    public sealed class OperandProperty : CriteriaOperator
    {
        public OperandProperty(string name) { PropertyName = name; }
        public string PropertyName { get; }
        internal override IEnumerable<string> Properties() { yield return PropertyName; }
        internal override object Evaluate(Func<string, object> getter) => CriteriaEval.Norm(getter(PropertyName));
        public override string ToString() => "[" + PropertyName.Replace("]", "\\]") + "]";
    }

    public class OperandValue : CriteriaOperator
    {
        public OperandValue(object value) { Value = value; }
        public object Value { get; set; }
        internal override IEnumerable<string> Properties() { yield break; }
        internal override object Evaluate(Func<string, object> getter) => CriteriaEval.Norm(Value);
        public override string ToString() => CriteriaText.Literal(Value);
    }

    public sealed class GroupOperator : CriteriaOperator
    {
        public GroupOperator(GroupOperatorType type, IEnumerable<CriteriaOperator> operands) { OperatorType = type; Operands = operands.ToList(); }
        public GroupOperatorType OperatorType { get; }
        public List<CriteriaOperator> Operands { get; }
        internal override int Precedence => OperatorType == GroupOperatorType.Or ? 1 : 2;
        internal override IEnumerable<CriteriaOperator> AndOperands() =>
            OperatorType == GroupOperatorType.And ? Operands.SelectMany(o => o.AndOperands()) : base.AndOperands();
        internal override IEnumerable<string> Properties() => Operands.SelectMany(o => o.Properties());
        internal override object Evaluate(Func<string, object> getter)
        {
            if (OperatorType == GroupOperatorType.And) return Operands.All(o => CriteriaEval.True(o.Evaluate(getter)));
            return Operands.Any(o => CriteriaEval.True(o.Evaluate(getter)));
        }
        public override string ToString() =>
            string.Join(OperatorType == GroupOperatorType.And ? " And " : " Or ", Operands.Select(o => o is GroupOperator ? WrapStrict(o) : Wrap(o)));
    }

    public sealed class BinaryOperator : CriteriaOperator
    {
        public BinaryOperator(CriteriaOperator left, CriteriaOperator right, BinaryOperatorType type) { LeftOperand = left; RightOperand = right; OperatorType = type; }
        public CriteriaOperator LeftOperand { get; }
        public CriteriaOperator RightOperand { get; }
        public BinaryOperatorType OperatorType { get; }
        internal override int Precedence
        {
            get
            {
                switch (OperatorType)
                {
                    case BinaryOperatorType.Plus: case BinaryOperatorType.Minus: return 5;
                    case BinaryOperatorType.Multiply: case BinaryOperatorType.Divide: case BinaryOperatorType.Modulo: return 6;
                    default: return 4;
                }
            }
        }
        internal override IEnumerable<string> Properties() => LeftOperand.Properties().Concat(RightOperand.Properties());
        internal override object Evaluate(Func<string, object> getter) =>
            CriteriaEval.Binary(OperatorType, LeftOperand.Evaluate(getter), RightOperand.Evaluate(getter));
        private static readonly string[] Symbols = { "=", "<>", ">", "<", "<=", ">=", "Like", "+", "-", "*", "/", "%" };
        public override string ToString() => Wrap(LeftOperand) + " " + Symbols[(int)OperatorType] + " " + WrapStrict(RightOperand);
    }

    public sealed class UnaryOperator : CriteriaOperator
    {
        public UnaryOperator(UnaryOperatorType type, CriteriaOperator operand) { OperatorType = type; Operand = operand; }
        public UnaryOperatorType OperatorType { get; }
        public CriteriaOperator Operand { get; }
        internal override int Precedence => OperatorType == UnaryOperatorType.Not ? 3 : OperatorType == UnaryOperatorType.IsNull ? 4 : 7;
        internal override IEnumerable<string> Properties() => Operand.Properties();
        internal override object Evaluate(Func<string, object> getter)
        {
            var v = Operand.Evaluate(getter);
            switch (OperatorType)
            {
                case UnaryOperatorType.Not: return !CriteriaEval.True(v);
                case UnaryOperatorType.IsNull: return v == null;
                case UnaryOperatorType.Minus: return v == null ? null : CriteriaEval.Binary(BinaryOperatorType.Minus, 0, v);
                default: return v;
            }
        }
        public override string ToString()
        {
            switch (OperatorType)
            {
                case UnaryOperatorType.Not: return "Not " + (Operand is GroupOperator || Operand is BinaryOperator ? "(" + Operand + ")" : Wrap(Operand));
                case UnaryOperatorType.IsNull: return Wrap(Operand) + " Is Null";
                case UnaryOperatorType.Minus: return "-" + WrapStrict(Operand);
                default: return "+" + WrapStrict(Operand);
            }
        }
    }

    public sealed class BetweenOperator : CriteriaOperator
    {
        public BetweenOperator(CriteriaOperator test, CriteriaOperator begin, CriteriaOperator end) { TestExpression = test; BeginExpression = begin; EndExpression = end; }
        public CriteriaOperator TestExpression { get; }
        public CriteriaOperator BeginExpression { get; }
        public CriteriaOperator EndExpression { get; }
        internal override int Precedence => 4;
        internal override IEnumerable<string> Properties() => TestExpression.Properties().Concat(BeginExpression.Properties()).Concat(EndExpression.Properties());
        internal override object Evaluate(Func<string, object> getter)
        {
            var v = TestExpression.Evaluate(getter);
            return CriteriaEval.True(CriteriaEval.Binary(BinaryOperatorType.GreaterOrEqual, v, BeginExpression.Evaluate(getter)))
                && CriteriaEval.True(CriteriaEval.Binary(BinaryOperatorType.LessOrEqual, v, EndExpression.Evaluate(getter)));
        }
        public override string ToString() => Wrap(TestExpression) + " Between(" + BeginExpression + ", " + EndExpression + ")";
    }

    public sealed class InOperator : CriteriaOperator
    {
        public InOperator(CriteriaOperator left, IEnumerable<CriteriaOperator> operands) { LeftOperand = left; Operands = operands.ToList(); }
        public CriteriaOperator LeftOperand { get; }
        public List<CriteriaOperator> Operands { get; }
        internal override int Precedence => 4;
        internal override IEnumerable<string> Properties() => LeftOperand.Properties().Concat(Operands.SelectMany(o => o.Properties()));
        internal override object Evaluate(Func<string, object> getter)
        {
            var v = LeftOperand.Evaluate(getter);
            return Operands.Any(o => CriteriaEval.True(CriteriaEval.Binary(BinaryOperatorType.Equal, v, o.Evaluate(getter))));
        }
        public override string ToString() => Wrap(LeftOperand) + " In (" + string.Join(", ", Operands.Select(o => o.ToString())) + ")";
    }

    /// <summary>A function call: built-in (Contains, Iif, IsOutlookInterval*, LocalDateTime*...) or registered custom function.</summary>
    public sealed class FunctionOperator : CriteriaOperator
    {
        /// <summary>
        /// Functions are kept only by name, with no FunctionOperatorType. DevExpress's
        /// FunctionOperator carries an OperatorType and stores a registered function as Custom,
        /// with its name as the first operand, so code that reads OperatorType or Operands[0] sees
        /// different data here.
        /// </summary>
        public FunctionOperator(string name, IEnumerable<CriteriaOperator> operands) { Name = name; Operands = operands.ToList(); }
        public string Name { get; }
        public List<CriteriaOperator> Operands { get; }
        internal override IEnumerable<string> Properties() => Operands.SelectMany(o => o.Properties());
        internal override object Evaluate(Func<string, object> getter) => CriteriaEval.Function(Name, Operands.Select(o => o.Evaluate(getter)).ToArray());
        public override string ToString() => Name + "(" + string.Join(", ", Operands.Select(o => o.ToString())) + ")";
    }

    internal static class CriteriaEval
    {
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public static object Norm(object v) => v is DBNull ? null : v;
        public static bool True(object v) => v is bool b && b;

        private static bool IsNum(object o) => o is int || o is long || o is short || o is decimal || o is double || o is float || o is byte || o is uint || o is ulong || o is ushort || o is sbyte;

        public static int? Compare(object a, object b)
        {
            if (a == null || b == null) return null;
            if (IsNum(a) && IsNum(b)) return Convert.ToDecimal(a, Inv).CompareTo(Convert.ToDecimal(b, Inv));
            if (a is DateTime da) { if (b is DateTime db) return da.CompareTo(db); if (DateTime.TryParse(b.ToString(), Inv, DateTimeStyles.None, out db)) return da.CompareTo(db); }
            if (IsNum(a) && b is string sb && decimal.TryParse(sb, NumberStyles.Any, Inv, out var nb)) return Convert.ToDecimal(a, Inv).CompareTo(nb);
            if (a is string sa && IsNum(b) && decimal.TryParse(sa, NumberStyles.Any, Inv, out var na)) return na.CompareTo(Convert.ToDecimal(b, Inv));
            if (a is bool ba && b is bool bb) return ba.CompareTo(bb);
            return string.Compare(Convert.ToString(a, CultureInfo.CurrentCulture).TrimEnd(), Convert.ToString(b, CultureInfo.CurrentCulture).TrimEnd(), StringComparison.CurrentCultureIgnoreCase);
        }

        public static object Binary(BinaryOperatorType op, object a, object b)
        {
            switch (op)
            {
                case BinaryOperatorType.Equal: return a == null || b == null ? a == null && b == null : Compare(a, b) == 0;
                case BinaryOperatorType.NotEqual: return a == null || b == null ? !(a == null && b == null) : Compare(a, b) != 0;
                case BinaryOperatorType.Greater: return Compare(a, b) > 0;
                case BinaryOperatorType.Less: return Compare(a, b) < 0;
                case BinaryOperatorType.GreaterOrEqual: return Compare(a, b) >= 0;
                case BinaryOperatorType.LessOrEqual: return Compare(a, b) <= 0;
                case BinaryOperatorType.Like:
                    if (a == null || b == null) return false;
                    var pattern = "^" + Regex.Escape(b.ToString()).Replace("%", ".*").Replace("_", ".") + "$";
                    return Regex.IsMatch(a.ToString(), pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);
            }
            if (a == null || b == null) return null;
            if (op == BinaryOperatorType.Plus && (a is string || b is string)) return Convert.ToString(a, CultureInfo.CurrentCulture) + Convert.ToString(b, CultureInfo.CurrentCulture);
            if (a is DateTime d1 && b is DateTime d2 && op == BinaryOperatorType.Minus) return d1 - d2;
            if (a is DateTime d && b is TimeSpan ts) return op == BinaryOperatorType.Minus ? d - ts : d + ts;
            bool dbl = a is double || b is double || a is float || b is float;
            if (dbl)
            {
                double x = Convert.ToDouble(a, Inv), y = Convert.ToDouble(b, Inv);
                switch (op)
                {
                    case BinaryOperatorType.Plus: return x + y;
                    case BinaryOperatorType.Minus: return x - y;
                    case BinaryOperatorType.Multiply: return x * y;
                    case BinaryOperatorType.Divide: return y == 0 ? (object)null : x / y;
                    default: return y == 0 ? (object)null : x % y;
                }
            }
            decimal m = Convert.ToDecimal(a, Inv), n = Convert.ToDecimal(b, Inv);
            bool ints = !(a is decimal) && !(b is decimal);
            switch (op)
            {
                case BinaryOperatorType.Plus: return ints ? (object)(long)(m + n) : m + n;
                case BinaryOperatorType.Minus: return ints ? (object)(long)(m - n) : m - n;
                case BinaryOperatorType.Multiply: return ints ? (object)(long)(m * n) : m * n;
                case BinaryOperatorType.Divide: return n == 0 ? (object)null : ints && m % n == 0 ? (object)(long)(m / n) : m / n;
                default: return n == 0 ? (object)null : m % n;
            }
        }

        private static DateTime WeekStart(DateTime d)
        {
            int diff = ((int)d.DayOfWeek - (int)CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek + 7) % 7;
            return d.Date.AddDays(-diff);
        }

        /// <summary>The LocalDateTime* constants.</summary>
        private static DateTime? LocalDate(string name)
        {
            var t = DateTime.Today;
            var ws = WeekStart(t);
            switch (name.Substring("LocalDateTime".Length).ToLowerInvariant())
            {
                case "now": return DateTime.Now;
                case "today": return t;
                case "yesterday": return t.AddDays(-1);
                case "tomorrow": return t.AddDays(1);
                case "dayaftertomorrow": return t.AddDays(2);
                case "thisweek": return ws;
                case "lastweek": return ws.AddDays(-7);
                case "nextweek": return ws.AddDays(7);
                case "twoweeksaway": return ws.AddDays(14);
                case "thismonth": return new DateTime(t.Year, t.Month, 1);
                case "lastmonth": return new DateTime(t.Year, t.Month, 1).AddMonths(-1);
                case "nextmonth": return new DateTime(t.Year, t.Month, 1).AddMonths(1);
                case "twomonthsaway": return new DateTime(t.Year, t.Month, 1).AddMonths(2);
                case "thisyear": return new DateTime(t.Year, 1, 1);
                case "lastyear": return new DateTime(t.Year - 1, 1, 1);
                case "nextyear": return new DateTime(t.Year + 1, 1, 1);
                case "twoyearsaway": return new DateTime(t.Year + 2, 1, 1);
                case "yearbeforetoday": return t.AddYears(-1);
                default: return null;
            }
        }

        /// <summary>The IsOutlookInterval* tests relative to today.</summary>
        private static bool OutlookInterval(string name, DateTime d)
        {
            var t = DateTime.Today;
            var ws = WeekStart(t);
            var ms = new DateTime(t.Year, t.Month, 1);
            var ys = new DateTime(t.Year, 1, 1);
            d = d.Date;
            switch (name.Substring("IsOutlookInterval".Length).ToLowerInvariant())
            {
                case "priorthisyear": return d < ys;
                case "earlierthisyear": return d >= ys && d < ms;
                case "earlierthismonth": return d >= ms && d < ws.AddDays(-7);
                case "lastweek": return d >= ws.AddDays(-7) && d < ws;
                case "earlierthisweek": return d >= ws && d < t.AddDays(-1);
                case "yesterday": return d == t.AddDays(-1);
                case "today": return d == t;
                case "tomorrow": return d == t.AddDays(1);
                case "laterthisweek": return d > t.AddDays(1) && d < ws.AddDays(7);
                case "nextweek": return d >= ws.AddDays(7) && d < ws.AddDays(14);
                case "laterthismonth": return d >= ws.AddDays(14) && d < ms.AddMonths(1);
                case "laterthisyear": return d >= ms.AddMonths(1) && d < ys.AddYears(1);
                case "beyondthisyear": return d >= ys.AddYears(1);
                default: return false;
            }
        }

        public static object Function(string name, object[] a)
        {
            var custom = CriteriaOperator.GetCustomFunction(name);
            if (custom != null) return a.Any(x => x == null) ? null : custom.Evaluate(a);
            string S(int i) => i < a.Length && a[i] != null ? Convert.ToString(a[i], CultureInfo.CurrentCulture) : null;
            if (name.StartsWith("LocalDateTime", StringComparison.OrdinalIgnoreCase)) return LocalDate(name);
            if (name.StartsWith("IsOutlookInterval", StringComparison.OrdinalIgnoreCase))
                return a.Length > 0 && a[0] is DateTime d0 && OutlookInterval(name, d0);
            switch (name.ToLowerInvariant())
            {
                case "contains": return S(0) != null && S(1) != null && S(0).IndexOf(S(1), StringComparison.CurrentCultureIgnoreCase) >= 0;
                case "startswith": return S(0) != null && S(1) != null && S(0).StartsWith(S(1), StringComparison.CurrentCultureIgnoreCase);
                case "endswith": return S(0) != null && S(1) != null && S(0).TrimEnd().EndsWith(S(1), StringComparison.CurrentCultureIgnoreCase);
                case "isnull": return a.Length == 1 ? (object)(a[0] == null) : a[0] ?? a[1];
                case "isnotnull": return a[0] != null;
                case "isnullorempty": return string.IsNullOrEmpty(S(0)?.TrimEnd());
                case "isnotnullorempty": return !string.IsNullOrEmpty(S(0)?.TrimEnd());
                case "iif":
                    for (int i = 0; i + 1 < a.Length; i += 2) if (True(a[i])) return a[i + 1];
                    return a.Length % 2 == 1 ? a[a.Length - 1] : null;
                case "len": return S(0)?.Length;
                case "upper": return S(0)?.ToUpper();
                case "lower": return S(0)?.ToLower();
                case "trim": return S(0)?.Trim();
                case "concat": return string.Concat(a.Select(x => Convert.ToString(x, CultureInfo.CurrentCulture)));
                case "tostr": return S(0);
                case "substring": return S(0) == null ? null : a.Length > 2 ? S(0).Substring(Convert.ToInt32(a[1]), Math.Min(Convert.ToInt32(a[2]), S(0).Length - Convert.ToInt32(a[1]))) : S(0).Substring(Convert.ToInt32(a[1]));
                case "abs": return a[0] == null ? null : (object)Math.Abs(Convert.ToDecimal(a[0], Inv));
                case "round": return a[0] == null ? null : (object)Math.Round(Convert.ToDecimal(a[0], Inv), a.Length > 1 ? Convert.ToInt32(a[1]) : 0);
                case "todecimal": return a[0] == null ? null : (object)Convert.ToDecimal(a[0], Inv);
                case "toint": return a[0] == null ? null : (object)Convert.ToInt32(a[0], Inv);
                case "todouble": return a[0] == null ? null : (object)Convert.ToDouble(a[0], Inv);
                case "now": return DateTime.Now;
                case "today": return DateTime.Today;
                case "getyear": return (a[0] as DateTime?)?.Year;
                case "getmonth": return (a[0] as DateTime?)?.Month;
                case "getday": return (a[0] as DateTime?)?.Day;
                case "getdayofweek": return a[0] is DateTime dw ? (int?)dw.DayOfWeek : null;
                case "getdate": return (a[0] as DateTime?)?.Date;
                case "adddays": return a[0] is DateTime ad ? (object)ad.AddDays(Convert.ToDouble(a[1], Inv)) : null;
                case "addmonths": return a[0] is DateTime am ? (object)am.AddMonths(Convert.ToInt32(a[1], Inv)) : null;
                case "addyears": return a[0] is DateTime ay ? (object)ay.AddYears(Convert.ToInt32(a[1], Inv)) : null;
                case "datediffday": return a[0] is DateTime x1 && a[1] is DateTime x2 ? (object)(int)(x2.Date - x1.Date).TotalDays : null;
                default: throw new InvalidOperationException("Unknown function " + name);
            }
        }
    }

    /// <summary>Recursive-descent parser of the criteria language.</summary>
    internal sealed class CriteriaParser
    {
        private readonly string _s;
        private int _pos;

        public CriteriaParser(string text) { _s = text; }

        public CriteriaOperator ParseAll()
        {
            var result = ParseOr();
            Skip();
            if (_pos < _s.Length) throw new FormatException("Unexpected text at " + _pos + ": " + _s.Substring(_pos));
            return result;
        }

        private void Skip() { while (_pos < _s.Length && char.IsWhiteSpace(_s[_pos])) _pos++; }

        private bool Word(string w)
        {
            Skip();
            if (string.Compare(_s, _pos, w, 0, w.Length, StringComparison.OrdinalIgnoreCase) != 0) return false;
            int end = _pos + w.Length;
            if (char.IsLetter(w[w.Length - 1]) && end < _s.Length && (char.IsLetterOrDigit(_s[end]) || _s[end] == '_')) return false;
            _pos = end;
            return true;
        }

        private bool Sym(string sym)
        {
            Skip();
            if (string.CompareOrdinal(_s, _pos, sym, 0, sym.Length) != 0) return false;
            _pos += sym.Length;
            return true;
        }

        private void Expect(string sym) { if (!Sym(sym)) throw new FormatException("Expected '" + sym + "' at " + _pos); }

        private CriteriaOperator ParseOr()
        {
            var list = new List<CriteriaOperator> { ParseAnd() };
            while (Word("Or") || Sym("||")) list.Add(ParseAnd());
            return list.Count == 1 ? list[0] : new GroupOperator(GroupOperatorType.Or, list);
        }

        private CriteriaOperator ParseAnd()
        {
            var list = new List<CriteriaOperator> { ParseNot() };
            while (Word("And") || Sym("&&")) list.Add(ParseNot());
            return list.Count == 1 ? list[0] : new GroupOperator(GroupOperatorType.And, list);
        }

        private CriteriaOperator ParseNot()
        {
            if (Word("Not") || (Peek('!') && !PeekAt(1, '=') && Sym("!"))) return new UnaryOperator(UnaryOperatorType.Not, ParseNot());
            return ParseComparison();
        }

        private bool Peek(char c) { Skip(); return _pos < _s.Length && _s[_pos] == c; }
        private bool PeekAt(int offset, char c) => _pos + offset < _s.Length && _s[_pos + offset] == c;

        private CriteriaOperator ParseComparison()
        {
            var left = ParseAdditive();
            while (true)
            {
                int save = _pos;
                if (Word("Is"))
                {
                    bool not = Word("Not");
                    if (!Word("Null")) throw new FormatException("Expected Null at " + _pos);
                    var isNull = new UnaryOperator(UnaryOperatorType.IsNull, left);
                    left = not ? new UnaryOperator(UnaryOperatorType.Not, isNull) : (CriteriaOperator)isNull;
                    continue;
                }
                bool negate = false;
                if (Word("Not")) { if (Word("Like") || Word("In") || Word("Between")) { negate = true; _pos = save; Word("Not"); } else { _pos = save; return left; } }
                if (Word("Between"))
                {
                    Expect("(");
                    var b = ParseOr(); Expect(","); var e = ParseOr(); Expect(")");
                    left = new BetweenOperator(left, b, e);
                }
                else if (Word("In"))
                {
                    Expect("(");
                    var items = new List<CriteriaOperator>();
                    if (!Sym(")")) { do items.Add(ParseOr()); while (Sym(",")); Expect(")"); }
                    left = new InOperator(left, items);
                }
                else if (Word("Like")) left = new BinaryOperator(left, ParseAdditive(), BinaryOperatorType.Like);
                else
                {
                    BinaryOperatorType? op = null;
                    if (Sym("<>") || Sym("!=")) op = BinaryOperatorType.NotEqual;
                    else if (Sym("<=")) op = BinaryOperatorType.LessOrEqual;
                    else if (Sym(">=")) op = BinaryOperatorType.GreaterOrEqual;
                    else if (Sym("==") || Sym("=")) op = BinaryOperatorType.Equal;
                    else if (Sym("<")) op = BinaryOperatorType.Less;
                    else if (Sym(">")) op = BinaryOperatorType.Greater;
                    if (op == null) { _pos = save; return left; }
                    left = new BinaryOperator(left, ParseAdditive(), op.Value);
                }
                if (negate) left = new UnaryOperator(UnaryOperatorType.Not, left);
            }
        }

        private CriteriaOperator ParseAdditive()
        {
            var left = ParseMultiplicative();
            while (true)
            {
                if (Sym("+")) left = new BinaryOperator(left, ParseMultiplicative(), BinaryOperatorType.Plus);
                else if (Sym("-")) left = new BinaryOperator(left, ParseMultiplicative(), BinaryOperatorType.Minus);
                else return left;
            }
        }

        private CriteriaOperator ParseMultiplicative()
        {
            var left = ParseUnary();
            while (true)
            {
                if (Sym("*")) left = new BinaryOperator(left, ParseUnary(), BinaryOperatorType.Multiply);
                else if (Sym("/")) left = new BinaryOperator(left, ParseUnary(), BinaryOperatorType.Divide);
                else if (Sym("%")) left = new BinaryOperator(left, ParseUnary(), BinaryOperatorType.Modulo);
                else return left;
            }
        }

        private CriteriaOperator ParseUnary()
        {
            Skip();
            if (_pos < _s.Length && _s[_pos] == '-')
            {
                if (_pos + 1 < _s.Length && char.IsDigit(_s[_pos + 1])) return ParsePrimary();
                _pos++;
                return new UnaryOperator(UnaryOperatorType.Minus, ParseUnary());
            }
            if (Sym("+")) return ParseUnary();
            return ParsePrimary();
        }

        private CriteriaOperator ParsePrimary()
        {
            Skip();
            if (_pos >= _s.Length) throw new FormatException("Unexpected end of criteria");
            char c = _s[_pos];
            if (c == '(') { _pos++; var inner = ParseOr(); Expect(")"); return inner; }
            if (c == '[')
            {
                int end = _pos + 1;
                var sb = new StringBuilder();
                while (end < _s.Length && _s[end] != ']') { if (_s[end] == '\\' && end + 1 < _s.Length) end++; sb.Append(_s[end]); end++; }
                _pos = end + 1;
                return new OperandProperty(sb.ToString());
            }
            if (c == '\'')
            {
                var sb = new StringBuilder();
                _pos++;
                while (_pos < _s.Length)
                {
                    if (_s[_pos] == '\'') { if (PeekAt(1, '\'')) { sb.Append('\''); _pos += 2; continue; } _pos++; break; }
                    sb.Append(_s[_pos++]);
                }
                return new OperandValue(sb.ToString());
            }
            if (c == '#')
            {
                int end = _s.IndexOf('#', _pos + 1);
                var text = _s.Substring(_pos + 1, end - _pos - 1);
                _pos = end + 1;
                return new OperandValue(DateTime.Parse(text, CultureInfo.InvariantCulture));
            }
            if (char.IsDigit(c) || c == '-' || c == '.') return ParseNumber();
            if (char.IsLetter(c) || c == '_')
            {
                int start = _pos;
                while (_pos < _s.Length && (char.IsLetterOrDigit(_s[_pos]) || _s[_pos] == '_' || _s[_pos] == '.')) _pos++;
                var ident = _s.Substring(start, _pos - start);
                if (Peek('('))
                {
                    _pos++;
                    var args = new List<CriteriaOperator>();
                    if (!Sym(")")) { do args.Add(ParseOr()); while (Sym(",")); Expect(")"); }
                    if (ident.Equals("IsNull", StringComparison.OrdinalIgnoreCase) && args.Count == 1) return new UnaryOperator(UnaryOperatorType.IsNull, args[0]);
                    return new FunctionOperator(ident, args);
                }
                switch (ident.ToLowerInvariant())
                {
                    case "true": return new OperandValue(true);
                    case "false": return new OperandValue(false);
                    case "null": return new OperandValue(null);
                }
                return new OperandProperty(ident);
            }
            // A '?' parameter placeholder, which DevExpress fills from Parse's extra arguments,
            // has no case here. It throws at this point, so Parse keeps the whole text as a
            // RawCriteria.
            throw new FormatException("Unexpected '" + c + "' at " + _pos);
        }

        private CriteriaOperator ParseNumber()
        {
            int start = _pos;
            if (_s[_pos] == '-') _pos++;
            while (_pos < _s.Length && (char.IsDigit(_s[_pos]) || _s[_pos] == '.')) _pos++;
            if (_pos < _s.Length && (_s[_pos] == 'e' || _s[_pos] == 'E') && _pos + 1 < _s.Length && (char.IsDigit(_s[_pos + 1]) || _s[_pos + 1] == '-' || _s[_pos + 1] == '+'))
            {
                _pos += 2;
                while (_pos < _s.Length && char.IsDigit(_s[_pos])) _pos++;
            }
            var text = _s.Substring(start, _pos - start);
            // Any letter right after a number is consumed as a suffix, but only m, s and l change
            // the type. So 1.5f, which DevExpress reads as a Single, becomes the double 1.5 here.
            char suffix = _pos < _s.Length && char.IsLetter(_s[_pos]) ? char.ToLowerInvariant(_s[_pos]) : '\0';
            if (suffix != '\0') _pos++;
            switch (suffix)
            {
                case 'm': return new OperandValue(decimal.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture));
                case 's': return new OperandValue(short.Parse(text, CultureInfo.InvariantCulture));
                case 'l': return new OperandValue(long.Parse(text, CultureInfo.InvariantCulture));
            }
            if (text.Contains(".") || text.Contains("e") || text.Contains("E")) return new OperandValue(double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture));
            if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i)) return new OperandValue(i);
            return new OperandValue(long.Parse(text, CultureInfo.InvariantCulture));
        }
    }
}
