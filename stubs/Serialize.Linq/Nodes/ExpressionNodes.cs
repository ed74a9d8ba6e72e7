// Stand-in for Serialize.Linq's node classes: one serializable node per kind of expression, each
// turning itself back into the expression it was made from.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using Serialize.Linq.Extensions;

namespace Serialize.Linq.Nodes
{
    [DataContract]
    public class LambdaExpressionNode : ExpressionNode
    {
        public LambdaExpressionNode() { }

        public LambdaExpressionNode(LambdaExpression expression) : base(expression)
        {
            Body = expression.Body.ToExpressionNode();
            Parameters = expression.Parameters.Select(p => new ParameterExpressionNode(p)).ToArray();
        }

        [DataMember] public ExpressionNode Body { get; set; }
        [DataMember] public ParameterExpressionNode[] Parameters { get; set; }

        public override Expression ToExpression(ExpressionContext context) =>
            Expression.Lambda(Type.ToType(), Body.ToExpression(context), Parameters.Select(p => (ParameterExpression)p.ToExpression(context)));
    }

    [DataContract]
    public class ParameterExpressionNode : ExpressionNode
    {
        public ParameterExpressionNode() { }

        public ParameterExpressionNode(ParameterExpression expression) : base(expression)
        {
            Name = expression.Name;
        }

        [DataMember] public string Name { get; set; }

        public override Expression ToExpression(ExpressionContext context) => context.GetParameter(Name, Type.ToType());
    }

    /// <summary>
    /// Values are kept as invariant text: simple values as Value, the items of an array or list as
    /// Items.
    /// </summary>
    [DataContract]
    public class ConstantExpressionNode : ExpressionNode
    {
        public ConstantExpressionNode() { }

        /// <summary>
        /// The real node keeps Value as the object itself for the data contract serializer. This
        /// stub turns it into invariant text here and parses it back in ToExpression, so only types
        /// that FromText can parse come through the round trip.
        /// </summary>
        public ConstantExpressionNode(ConstantExpression expression) : base(expression)
        {
            if (expression.Value is IEnumerable items && !(expression.Value is string))
                Items = items.Cast<object>().Select(ToText).ToArray();
            else
                Value = ToText(expression.Value);
        }

        [DataMember] public string Value { get; set; }
        [DataMember] public string[] Items { get; set; }

        public override Expression ToExpression(ExpressionContext context)
        {
            var type = Type.ToType();
            if (Items == null)
                return Expression.Constant(FromText(Value, type), type);
            // Example: a List<int> constant holding 1 and 2 has Items ["1","2"] and elementType
            // int. The items are parsed into an int[], which is passed to the List<int>
            // constructor through Activator; an int[] constant is used as built.
            var elementType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
            var array = Array.CreateInstance(elementType, Items.Length);
            for (var i = 0; i < Items.Length; i++)
                array.SetValue(FromText(Items[i], elementType), i);
            return Expression.Constant(type.IsArray ? array : Activator.CreateInstance(type, array), type);
        }

        private static string ToText(object value)
        {
            switch (value)
            {
                case null: return null;
                case DateTime date: return date.ToString("o", CultureInfo.InvariantCulture);
                case Enum e: return e.ToString("D");
                default: return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        private static object FromText(string text, Type type)
        {
            if (text == null)
                return null;
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type.IsEnum)
                return Enum.Parse(type, text);
            if (type == typeof(DateTime))
                return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            if (type == typeof(Guid))
                return Guid.Parse(text);
            if (type == typeof(TimeSpan))
                return TimeSpan.Parse(text, CultureInfo.InvariantCulture);
            // Any other type must be convertible from a string by Convert.ChangeType, or this
            // throws.
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }

    [DataContract]
    public class MemberExpressionNode : ExpressionNode
    {
        public MemberExpressionNode() { }

        public MemberExpressionNode(MemberExpression expression) : base(expression)
        {
            Expression = expression.Expression?.ToExpressionNode();
            Member = new MemberInfoNode(expression.Member);
        }

        [DataMember] public ExpressionNode Expression { get; set; }
        [DataMember] public MemberInfoNode Member { get; set; }

        public override Expression ToExpression(ExpressionContext context) =>
            System.Linq.Expressions.Expression.MakeMemberAccess(Expression?.ToExpression(context), Member.ToMemberInfo());
    }

    [DataContract]
    public class MethodCallExpressionNode : ExpressionNode
    {
        public MethodCallExpressionNode() { }

        public MethodCallExpressionNode(MethodCallExpression expression) : base(expression)
        {
            Object = expression.Object?.ToExpressionNode();
            Method = new MemberInfoNode(expression.Method);
            Arguments = expression.Arguments.Select(a => a.ToExpressionNode()).ToArray();
        }

        [DataMember] public ExpressionNode Object { get; set; }
        [DataMember] public MemberInfoNode Method { get; set; }
        [DataMember] public ExpressionNode[] Arguments { get; set; }

        public override Expression ToExpression(ExpressionContext context) =>
            Expression.Call(Object?.ToExpression(context), Method.ToMethodInfo(), Arguments.Select(a => a.ToExpression(context)));
    }

    [DataContract]
    public class UnaryExpressionNode : ExpressionNode
    {
        public UnaryExpressionNode() { }

        public UnaryExpressionNode(UnaryExpression expression) : base(expression)
        {
            Operand = expression.Operand.ToExpressionNode();
            Method = expression.Method == null ? null : new MemberInfoNode(expression.Method);
        }

        [DataMember] public ExpressionNode Operand { get; set; }
        [DataMember] public MemberInfoNode Method { get; set; }

        public override Expression ToExpression(ExpressionContext context) => NodeType == ExpressionType.Quote
            ? Expression.Quote(Operand.ToExpression(context))
            : Expression.MakeUnary(NodeType, Operand.ToExpression(context), Type.ToType(), Method?.ToMethodInfo());
    }

    [DataContract]
    public class BinaryExpressionNode : ExpressionNode
    {
        public BinaryExpressionNode() { }

        public BinaryExpressionNode(BinaryExpression expression) : base(expression)
        {
            Left = expression.Left.ToExpressionNode();
            Right = expression.Right.ToExpressionNode();
            IsLiftedToNull = expression.IsLiftedToNull;
            Method = expression.Method == null ? null : new MemberInfoNode(expression.Method);
        }

        [DataMember] public ExpressionNode Left { get; set; }
        [DataMember] public ExpressionNode Right { get; set; }
        [DataMember] public bool IsLiftedToNull { get; set; }
        [DataMember] public MemberInfoNode Method { get; set; }

        public override Expression ToExpression(ExpressionContext context) =>
            Expression.MakeBinary(NodeType, Left.ToExpression(context), Right.ToExpression(context), IsLiftedToNull, Method?.ToMethodInfo());
    }

    [DataContract]
    public class ConditionalExpressionNode : ExpressionNode
    {
        public ConditionalExpressionNode() { }

        public ConditionalExpressionNode(ConditionalExpression expression) : base(expression)
        {
            Test = expression.Test.ToExpressionNode();
            IfTrue = expression.IfTrue.ToExpressionNode();
            IfFalse = expression.IfFalse.ToExpressionNode();
        }

        [DataMember] public ExpressionNode Test { get; set; }
        [DataMember] public ExpressionNode IfTrue { get; set; }
        [DataMember] public ExpressionNode IfFalse { get; set; }

        public override Expression ToExpression(ExpressionContext context) =>
            Expression.Condition(Test.ToExpression(context), IfTrue.ToExpression(context), IfFalse.ToExpression(context), Type.ToType());
    }

    [DataContract]
    public class TypeBinaryExpressionNode : ExpressionNode
    {
        public TypeBinaryExpressionNode() { }

        public TypeBinaryExpressionNode(TypeBinaryExpression expression) : base(expression)
        {
            Expression = expression.Expression.ToExpressionNode();
            TypeOperand = new TypeNode(expression.TypeOperand);
        }

        [DataMember] public ExpressionNode Expression { get; set; }
        [DataMember] public TypeNode TypeOperand { get; set; }

        public override Expression ToExpression(ExpressionContext context) => NodeType == ExpressionType.TypeEqual
            ? System.Linq.Expressions.Expression.TypeEqual(Expression.ToExpression(context), TypeOperand.ToType())
            : System.Linq.Expressions.Expression.TypeIs(Expression.ToExpression(context), TypeOperand.ToType());
    }

    [DataContract]
    public class NewExpressionNode : ExpressionNode
    {
        public NewExpressionNode() { }

        public NewExpressionNode(NewExpression expression) : base(expression)
        {
            Constructor = expression.Constructor == null ? null : new MemberInfoNode(expression.Constructor);
            Arguments = expression.Arguments.Select(a => a.ToExpressionNode()).ToArray();
            Members = expression.Members?.Select(m => new MemberInfoNode(m)).ToArray();
        }

        [DataMember] public MemberInfoNode Constructor { get; set; }
        [DataMember] public ExpressionNode[] Arguments { get; set; }
        [DataMember] public MemberInfoNode[] Members { get; set; }

        public override Expression ToExpression(ExpressionContext context)
        {
            if (Constructor == null)
                return Expression.New(Type.ToType());
            var arguments = Arguments.Select(a => a.ToExpression(context));
            return Members == null
                ? Expression.New(Constructor.ToConstructorInfo(), arguments)
                : Expression.New(Constructor.ToConstructorInfo(), arguments, Members.Select(m => m.ToMemberInfo()));
        }
    }

    [DataContract]
    public class NewArrayExpressionNode : ExpressionNode
    {
        public NewArrayExpressionNode() { }

        public NewArrayExpressionNode(NewArrayExpression expression) : base(expression)
        {
            Expressions = expression.Expressions.Select(e => e.ToExpressionNode()).ToArray();
        }

        [DataMember] public ExpressionNode[] Expressions { get; set; }

        public override Expression ToExpression(ExpressionContext context) => NodeType == ExpressionType.NewArrayBounds
            ? Expression.NewArrayBounds(Type.ToType().GetElementType(), Expressions.Select(e => e.ToExpression(context)))
            : Expression.NewArrayInit(Type.ToType().GetElementType(), Expressions.Select(e => e.ToExpression(context)));
    }
}
