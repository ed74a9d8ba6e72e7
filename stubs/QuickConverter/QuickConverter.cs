// Stand-in for QuickConverter (expression-based WPF value converters). An expression such as
// "$P != null ? Visibility.Visible : Visibility.Collapsed" is parsed once and evaluated for each
// value: $P is the bound value, $V0..$V9 the values of a multi-binding. It knows literals (numbers,
// 'strings', true, false, null), types of the namespaces added to EquationTokenizer, member access,
// method calls (also the added extension methods), unary !, -, the arithmetic, comparison and
// logical operators, ?? and ?:.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace QuickConverter
{
    public static class EquationTokenizer
    {
        internal static readonly List<(string Namespace, Assembly Assembly)> Namespaces = new List<(string, Assembly)>();
        internal static readonly List<Type> ExtensionMethodTypes = new List<Type>();

        /// <summary>
        /// Makes the types of the type's namespace known by their simple name.
        /// </summary>
        public static void AddNamespace(Type type)
        {
            if (!Namespaces.Contains((type.Namespace, type.Assembly)))
                Namespaces.Add((type.Namespace, type.Assembly));
        }

        public static void AddExtensionMethods(Type type)
        {
            if (!ExtensionMethodTypes.Contains(type))
                ExtensionMethodTypes.Add(type);
        }

        internal static Type FindType(string name) =>
            Namespaces.Select(n => n.Assembly.GetType(n.Namespace + "." + name, false)).FirstOrDefault(t => t != null);
    }

    public class QuickConverter : MarkupExtension
    {
        private readonly Func<object[], object> convert;

        public QuickConverter(string convert)
        {
            Convert = convert;
            this.convert = new Parser(convert).Parse();
        }

        public string Convert { get; }

        public IValueConverter Get() => new DynamicConverter(convert);

        public override object ProvideValue(IServiceProvider serviceProvider) => Get();

        private sealed class DynamicConverter : IValueConverter, IMultiValueConverter
        {
            private readonly Func<object[], object> convert;

            public DynamicConverter(Func<object[], object> convert)
            {
                this.convert = convert;
            }

            public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => convert(new[] { value });

            public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) => convert(values);

            /// <summary>
            /// Always UnsetValue here, so a two-way binding never writes back; the library runs a
            /// ConvertBack expression when one is given.
            /// </summary>
            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => DependencyProperty.UnsetValue;

            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => null;
        }
    }

    /// <summary>
    /// Recursive descent parser turning the expression into a function of the bound values.
    /// </summary>
    internal sealed class Parser
    {
        private readonly string text;
        private int position;

        public Parser(string text)
        {
            this.text = text ?? throw new ArgumentNullException(nameof(text));
        }

        public Func<object[], object> Parse()
        {
            Func<object[], object> expression = Conditional();
            SkipWhiteSpace();
            if (position < text.Length)
                throw Error("Unexpected text");
            return expression;
        }

        private Func<object[], object> Conditional()
        {
            Func<object[], object> condition = Binary(0);
            if (!Accept("?"))
                return condition;
            Func<object[], object> whenTrue = Conditional();
            Expect(":");
            Func<object[], object> whenFalse = Conditional();
            return v => ToBool(condition(v)) ? whenTrue(v) : whenFalse(v);
        }

        private static readonly string[][] levels =
        {
            new[] { "??" }, new[] { "||" }, new[] { "&&" }, new[] { "==", "!=" },
            new[] { "<=", ">=", "<", ">" }, new[] { "+", "-" }, new[] { "*", "/", "%" }
        };

        private Func<object[], object> Binary(int level)
        {
            if (level == levels.Length)
                return Unary();
            Func<object[], object> left = Binary(level + 1);
            while (true)
            {
                SkipWhiteSpace();
                string op = levels[level].FirstOrDefault(o => string.CompareOrdinal(text, position, o, 0, o.Length) == 0);
                if (op == null)
                    return left;
                position += op.Length;
                Func<object[], object> right = Binary(level + 1), l = left;
                left = v => Apply(op, l, right, v);
            }
        }

        private static object Apply(string op, Func<object[], object> left, Func<object[], object> right, object[] v)
        {
            switch (op)
            {
                case "??": return left(v) ?? right(v);
                case "||": return ToBool(left(v)) || ToBool(right(v));
                case "&&": return ToBool(left(v)) && ToBool(right(v));
            }
            object a = left(v), b = right(v);
            switch (op)
            {
                case "==": return AreEqual(a, b);
                case "!=": return !AreEqual(a, b);
                case "+" when a is string || b is string: return string.Concat(a, b);
            }
            if (a == null || b == null)
                return null;
            if (op == "<" || op == ">" || op == "<=" || op == ">=")
            {
                int comparison = IsNumber(a) && IsNumber(b) ? System.Convert.ToDecimal(a).CompareTo(System.Convert.ToDecimal(b)) : ((IComparable)a).CompareTo(b);
                return op == "<" ? comparison < 0 : op == ">" ? comparison > 0 : op == "<=" ? comparison <= 0 : comparison >= 0;
            }
            decimal x = System.Convert.ToDecimal(a), y = System.Convert.ToDecimal(b);
            decimal result = op == "+" ? x + y : op == "-" ? x - y : op == "*" ? x * y : op == "/" ? x / y : x % y;
            return a is double || b is double ? (object)(double)result : result;
        }

        private Func<object[], object> Unary()
        {
            if (Accept("!"))
            {
                Func<object[], object> operand = Unary();
                return v => !ToBool(operand(v));
            }
            if (Accept("-"))
            {
                Func<object[], object> operand = Unary();
                return v => operand(v) is double d ? -d : (object)-System.Convert.ToDecimal(operand(v));
            }
            return Postfix(Primary());
        }

        private (Func<object[], object> Value, Type StaticType) Primary()
        {
            SkipWhiteSpace();
            if (Accept("("))
            {
                Func<object[], object> inner = Conditional();
                Expect(")");
                return (inner, null);
            }
            if (position >= text.Length)
                throw Error("Unexpected end");
            char c = text[position];
            if (c == '\'')
            {
                int end = text.IndexOf('\'', position + 1);
                if (end < 0)
                    throw Error("Unterminated string");
                string literal = text.Substring(position + 1, end - position - 1);
                position = end + 1;
                return (_ => literal, null);
            }
            if (char.IsDigit(c))
            {
                int start = position;
                while (position < text.Length && (char.IsDigit(text[position]) || text[position] == '.'))
                    position++;
                string number = text.Substring(start, position - start);
                object value = number.Contains('.') ? (object)double.Parse(number, CultureInfo.InvariantCulture) : int.Parse(number, CultureInfo.InvariantCulture);
                return (_ => value, null);
            }
            if (c == '$')
            {
                position++;
                string name = Identifier();
                int index = name == "P" ? 0 : name.StartsWith("V") && int.TryParse(name.Substring(1), out int i) ? i : throw Error("Unknown variable $" + name);
                return (v => index < v.Length ? v[index] : null, null);
            }
            string identifier = Identifier();
            switch (identifier)
            {
                case "null": return (_ => null, null);
                case "true": return (_ => true, null);
                case "false": return (_ => false, null);
            }
            Type type = EquationTokenizer.FindType(identifier) ?? throw Error("Unknown type " + identifier);
            return (null, type);
        }

        private Func<object[], object> Postfix((Func<object[], object> Value, Type StaticType) primary)
        {
            Func<object[], object> value = primary.Value;
            Type staticType = primary.StaticType;
            while (Accept("."))
            {
                string member = Identifier();
                Func<object[], object> target = value;
                Type type = staticType;
                if (Accept("("))
                {
                    var arguments = new List<Func<object[], object>>();
                    if (!Accept(")"))
                    {
                        do arguments.Add(Conditional());
                        while (Accept(","));
                        Expect(")");
                    }
                    value = v => Invoke(type, target?.Invoke(v), member, arguments.Select(a => a(v)).ToArray());
                }
                else
                {
                    value = v => GetMember(type, target?.Invoke(v), member);
                }
                staticType = null;
            }
            return value ?? throw Error("A type is no value");
        }

        private static object GetMember(Type staticType, object target, string name)
        {
            if (staticType == null && target == null)
                return null;
            Type type = staticType ?? target.GetType();
            BindingFlags flags = BindingFlags.Public | (staticType != null ? BindingFlags.Static : BindingFlags.Instance);
            if (type.GetProperty(name, flags) is PropertyInfo property)
                return property.GetValue(target);
            if (type.GetField(name, flags) is FieldInfo field)
                return field.GetValue(target);
            throw new MissingMemberException(type.Name, name);
        }

        private static object Invoke(Type staticType, object target, string name, object[] arguments)
        {
            if (staticType == null && target == null)
                return null;
            Type type = staticType ?? target.GetType();
            MethodInfo method = type.GetMethods(BindingFlags.Public | (staticType != null ? BindingFlags.Static : BindingFlags.Instance))
                .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == arguments.Length);
            if (method != null)
                return method.Invoke(target, arguments);
            object[] extensionArguments = new[] { target }.Concat(arguments).ToArray();
            foreach (MethodInfo extension in EquationTokenizer.ExtensionMethodTypes.SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.Static))
                .Where(m => m.Name == name && m.GetParameters().Length == extensionArguments.Length))
            {
                MethodInfo candidate = extension;
                if (candidate.IsGenericMethodDefinition)
                {
                    Type element = target.GetType().GetInterfaces().Concat(new[] { target.GetType() })
                        .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>))?.GetGenericArguments()[0] ?? typeof(object);
                    if (candidate.GetGenericArguments().Length != 1)
                        continue;
                    candidate = candidate.MakeGenericMethod(element);
                }
                if (candidate.GetParameters()[0].ParameterType.IsInstanceOfType(target))
                    return candidate.Invoke(null, extensionArguments);
            }
            throw new MissingMethodException(type.Name, name);
        }

        private static bool AreEqual(object a, object b) =>
            IsNumber(a) && IsNumber(b) ? System.Convert.ToDecimal(a) == System.Convert.ToDecimal(b) : Equals(a, b);

        private static bool IsNumber(object value) => value is int || value is long || value is short || value is byte || value is double || value is float || value is decimal;

        private static bool ToBool(object value) => value is bool b ? b : value != null && System.Convert.ToBoolean(value, CultureInfo.InvariantCulture);

        private string Identifier()
        {
            SkipWhiteSpace();
            int start = position;
            while (position < text.Length && (char.IsLetterOrDigit(text[position]) || text[position] == '_'))
                position++;
            if (start == position)
                throw Error("Identifier expected");
            return text.Substring(start, position - start);
        }

        private bool Accept(string token)
        {
            SkipWhiteSpace();
            if (string.CompareOrdinal(text, position, token, 0, token.Length) != 0)
                return false;
            // "!" must not take the first character of "!=", nor "?" that of "??".
            if ((token == "!" || token == "?") && position + 1 < text.Length && (text[position + 1] == '=' || token == "?" && text[position + 1] == '?'))
                return false;
            position += token.Length;
            return true;
        }

        private void Expect(string token)
        {
            if (!Accept(token))
                throw Error($"'{token}' expected");
        }

        private void SkipWhiteSpace()
        {
            while (position < text.Length && char.IsWhiteSpace(text[position]))
                position++;
        }

        private FormatException Error(string message) => new FormatException($"{message} at {position} in \"{text}\".");
    }
}
