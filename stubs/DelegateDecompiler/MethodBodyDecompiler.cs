// Stand-in for DelegateDecompiler's decompiler: turns the IL of a method without loops (a computed
// property's getter, the lambdas it creates) into an expression by running it symbolically. Each
// conditional branch runs both ways to the end and joins the two results in a condition; closures
// (display classes, cached lambdas) are followed as objects whose fields hold expressions.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;

namespace DelegateDecompiler
{
    internal static class MethodBodyDecompiler
    {
        private static readonly ConcurrentDictionary<MethodInfo, LambdaExpression> cache = new ConcurrentDictionary<MethodInfo, LambdaExpression>();
        private static readonly Dictionary<short, OpCode> opCodes = typeof(OpCodes).GetFields(BindingFlags.Public | BindingFlags.Static)
            .Select(f => (OpCode)f.GetValue(null)).ToDictionary(o => o.Value);

        /// <summary>
        /// A lambda whose parameters are the instance (for instance methods) and the method's parameters.
        /// </summary>
        public static LambdaExpression Decompile(MethodInfo method)
        {
            return cache.GetOrAdd(method, m =>
            {
                var parameters = (m.IsStatic ? new ParameterExpression[0] : new[] { Expression.Parameter(m.DeclaringType, "this") })
                    .Concat(m.GetParameters().Select(p => Expression.Parameter(p.ParameterType, p.Name))).ToArray();
                return Expression.Lambda(Run(m, parameters), parameters);
            });
        }

        private static Expression Run(MethodInfo method, object[] arguments)
        {
            var instructions = Read(method);
            var locals = method.GetMethodBody().LocalVariables.Select(l => (object)Expression.Default(l.LocalType)).ToArray();
            return Coerce((Expression)new Frame(method, instructions, arguments.ToArray(), locals, new List<object>()).Run(0), method.ReturnType);
        }

        private sealed class Instruction
        {
            public int Offset;
            public OpCode OpCode;
            public object Operand;
        }

        /// <summary>A closure object (display class, lambda cache holder) whose fields hold values.</summary>
        private sealed class SymbolicObject
        {
            public readonly Dictionary<FieldInfo, object> Fields = new Dictionary<FieldInfo, object>();
        }

        private sealed class MethodPointer
        {
            public MethodInfo Method;
        }

        private sealed class Address
        {
            public Func<object> Get;
            public Action<object> Set;
        }

        private static List<Instruction> Read(MethodInfo method)
        {
            var il = method.GetMethodBody().GetILAsByteArray();
            var module = method.Module;
            var typeArguments = method.DeclaringType.IsGenericType ? method.DeclaringType.GetGenericArguments() : null;
            var methodArguments = method.IsGenericMethod ? method.GetGenericArguments() : null;
            var result = new List<Instruction>();
            var position = 0;
            while (position < il.Length)
            {
                var instruction = new Instruction { Offset = position };
                short value = il[position++];
                if (value == 0xFE)
                    value = (short)(0xFE00 | il[position++]);
                instruction.OpCode = opCodes[value];
                int Int32() { var v = BitConverter.ToInt32(il, position); position += 4; return v; }
                switch (instruction.OpCode.OperandType)
                {
                    case OperandType.ShortInlineBrTarget: instruction.Operand = (sbyte)il[position++]; instruction.Operand = position + (sbyte)instruction.Operand; break;
                    case OperandType.InlineBrTarget: var target = Int32(); instruction.Operand = position + target; break;
                    case OperandType.ShortInlineI: instruction.Operand = (int)(sbyte)il[position++]; break;
                    case OperandType.ShortInlineVar: instruction.Operand = (int)il[position++]; break;
                    case OperandType.InlineVar: instruction.Operand = (int)BitConverter.ToUInt16(il, position); position += 2; break;
                    case OperandType.InlineI: instruction.Operand = Int32(); break;
                    case OperandType.InlineI8: instruction.Operand = BitConverter.ToInt64(il, position); position += 8; break;
                    case OperandType.ShortInlineR: instruction.Operand = BitConverter.ToSingle(il, position); position += 4; break;
                    case OperandType.InlineR: instruction.Operand = BitConverter.ToDouble(il, position); position += 8; break;
                    case OperandType.InlineString: instruction.Operand = module.ResolveString(Int32()); break;
                    case OperandType.InlineMethod: instruction.Operand = module.ResolveMethod(Int32(), typeArguments, methodArguments); break;
                    case OperandType.InlineField: instruction.Operand = module.ResolveField(Int32(), typeArguments, methodArguments); break;
                    case OperandType.InlineType: instruction.Operand = module.ResolveType(Int32(), typeArguments, methodArguments); break;
                    case OperandType.InlineTok: instruction.Operand = module.ResolveMember(Int32(), typeArguments, methodArguments); break;
                    case OperandType.InlineSig: Int32(); break;
                    case OperandType.InlineSwitch: throw new NotSupportedException($"switch in {method.Name} is not supported.");
                }
                result.Add(instruction);
            }
            return result;
        }

        private sealed class Frame
        {
            private readonly MethodInfo method;
            private readonly List<Instruction> instructions;
            private readonly object[] arguments;
            private readonly object[] locals;
            private readonly List<object> stack;

            public Frame(MethodInfo method, List<Instruction> instructions, object[] arguments, object[] locals, List<object> stack)
            {
                this.method = method;
                this.instructions = instructions;
                this.arguments = arguments;
                this.locals = locals;
                this.stack = stack;
            }

            private Frame Fork() => new Frame(method, instructions, arguments.ToArray(), locals.ToArray(), stack.ToList());

            private void Push(object value) => stack.Add(value);

            private object Pop()
            {
                var value = stack[stack.Count - 1];
                stack.RemoveAt(stack.Count - 1);
                return value;
            }

            private Expression PopExpression() => AsExpression(Pop());

            private int IndexOf(int offset) => instructions.FindIndex(i => i.Offset == offset);

            public object Run(int index)
            {
                while (true)
                {
                    var instruction = instructions[index];
                    var name = instruction.OpCode.Name;
                    if (name.EndsWith(".s"))
                        name = name.Substring(0, name.Length - 2);
                    index++;
                    switch (name)
                    {
                        case "nop": case "readonly.": case "constrained.": case "tail.": case "volatile.": case "unaligned.":
                            break;
                        case "ldarg.0": case "ldarg.1": case "ldarg.2": case "ldarg.3":
                            Push(arguments[name[6] - '0']); break;
                        case "ldarg": Push(arguments[(int)instruction.Operand]); break;
                        case "starg": arguments[(int)instruction.Operand] = Pop(); break;
                        case "ldarga": var argument = (int)instruction.Operand; Push(new Address { Get = () => arguments[argument], Set = v => arguments[argument] = v }); break;
                        case "ldloc.0": case "ldloc.1": case "ldloc.2": case "ldloc.3":
                            Push(locals[name[6] - '0']); break;
                        case "ldloc": Push(locals[(int)instruction.Operand]); break;
                        case "stloc.0": case "stloc.1": case "stloc.2": case "stloc.3":
                            locals[name[6] - '0'] = Pop(); break;
                        case "stloc": locals[(int)instruction.Operand] = Pop(); break;
                        case "ldloca": var local = (int)instruction.Operand; Push(new Address { Get = () => locals[local], Set = v => locals[local] = v }); break;
                        case "ldc.i4.m1": Push(Expression.Constant(-1)); break;
                        case "ldc.i4.0": case "ldc.i4.1": case "ldc.i4.2": case "ldc.i4.3": case "ldc.i4.4":
                        case "ldc.i4.5": case "ldc.i4.6": case "ldc.i4.7": case "ldc.i4.8":
                            Push(Expression.Constant(name[7] - '0')); break;
                        case "ldc.i4": case "ldc.i8": case "ldc.r4": case "ldc.r8": Push(Expression.Constant(instruction.Operand)); break;
                        case "ldstr": Push(Expression.Constant(instruction.Operand, typeof(string))); break;
                        case "ldnull": Push(Expression.Constant(null)); break;
                        case "ldfld": case "ldflda": LoadField((FieldInfo)instruction.Operand, Pop(), name == "ldflda"); break;
                        case "ldsfld": case "ldsflda": LoadStaticField((FieldInfo)instruction.Operand); break;
                        case "stfld":
                            var value = Pop();
                            var target = Pop() as SymbolicObject ?? throw new NotSupportedException($"stfld in {method.Name} is not supported.");
                            target.Fields[(FieldInfo)instruction.Operand] = value;
                            break;
                        case "stsfld": case "pop": Pop(); break;
                        case "dup": var top = Pop(); Push(top); Push(top); break;
                        case "ldftn": case "ldvirtftn": if (name == "ldvirtftn") Pop(); Push(new MethodPointer { Method = (MethodInfo)instruction.Operand }); break;
                        case "newobj": NewObject((ConstructorInfo)instruction.Operand); break;
                        case "call": case "callvirt": Call((MethodInfo)instruction.Operand); break;
                        case "initobj": ((Address)Pop()).Set(Expression.Default((Type)instruction.Operand)); break;
                        case "box": Push(Expression.Convert(Coerce(PopExpression(), (Type)instruction.Operand), typeof(object))); break;
                        case "unbox.any": case "castclass": Push(Coerce(PopExpression(), (Type)instruction.Operand, true)); break;
                        case "isinst": Push(Expression.TypeAs(PopExpression(), (Type)instruction.Operand)); break;
                        case "conv.i1": Convert(typeof(sbyte)); break;
                        case "conv.i2": Convert(typeof(short)); break;
                        case "conv.i4": Convert(typeof(int)); break;
                        case "conv.i8": Convert(typeof(long)); break;
                        case "conv.u1": Convert(typeof(byte)); break;
                        case "conv.u2": Convert(typeof(ushort)); break;
                        case "conv.u4": Convert(typeof(uint)); break;
                        case "conv.u8": Convert(typeof(ulong)); break;
                        case "conv.r4": Convert(typeof(float)); break;
                        case "conv.r8": case "conv.r.un": Convert(typeof(double)); break;
                        case "add": Binary(ExpressionType.Add); break;
                        case "sub": Binary(ExpressionType.Subtract); break;
                        case "mul": Binary(ExpressionType.Multiply); break;
                        case "div": case "div.un": Binary(ExpressionType.Divide); break;
                        case "rem": case "rem.un": Binary(ExpressionType.Modulo); break;
                        case "and": Binary(ExpressionType.And); break;
                        case "or": Binary(ExpressionType.Or); break;
                        case "xor": Binary(ExpressionType.ExclusiveOr); break;
                        case "neg": Push(Expression.Negate(PopExpression())); break;
                        case "not": Push(Expression.Not(PopExpression())); break;
                        case "ceq": Compare(ExpressionType.Equal); break;
                        case "cgt": case "cgt.un": Compare(ExpressionType.GreaterThan); break;
                        case "clt": case "clt.un": Compare(ExpressionType.LessThan); break;
                        case "ret": return method.ReturnType == typeof(void) ? null : Pop();
                        case "br": case "leave": index = Jump(instruction); break;
                        case "brtrue": case "brfalse":
                            var condition = ToBool(PopExpression());
                            return Branch(name == "brtrue" ? condition : Not(condition), Jump(instruction), index);
                        case "beq": case "bne.un": case "bge": case "bge.un": case "bgt": case "bgt.un": case "ble": case "ble.un": case "blt": case "blt.un":
                            var right = PopExpression();
                            var left = PopExpression();
                            return Branch(MakeComparison(BranchComparison(name), left, right), Jump(instruction), index);
                        default:
                            throw new NotSupportedException($"IL instruction {instruction.OpCode.Name} in {method.DeclaringType.Name}.{method.Name} is not supported.");
                    }
                }
            }

            private int Jump(Instruction instruction)
            {
                var target = IndexOf((int)instruction.Operand);
                if ((int)instruction.Operand <= instruction.Offset)
                    throw new NotSupportedException($"Loops in {method.DeclaringType.Name}.{method.Name} are not supported.");
                return target;
            }

            private static ExpressionType BranchComparison(string name)
            {
                switch (name.Split('.')[0])
                {
                    case "beq": return ExpressionType.Equal;
                    case "bne": return ExpressionType.NotEqual;
                    case "bge": return ExpressionType.GreaterThanOrEqual;
                    case "bgt": return ExpressionType.GreaterThan;
                    case "ble": return ExpressionType.LessThanOrEqual;
                    default: return ExpressionType.LessThan;
                }
            }

            private object Branch(Expression condition, int whenTrue, int whenFalse)
            {
                if (condition is ConstantExpression constant)
                    return Run((bool)constant.Value ? whenTrue : whenFalse);
                var ifTrue = Fork().Run(whenTrue);
                var ifFalse = Fork().Run(whenFalse);
                return Condition(condition, AsExpression(ifTrue), AsExpression(ifFalse), method.ReturnType);
            }

            private void LoadField(FieldInfo field, object target, bool address)
            {
                if (target is SymbolicObject symbolic)
                {
                    Push(symbolic.Fields.TryGetValue(field, out var value) ? value : Expression.Default(field.FieldType));
                    return;
                }
                var instance = target is Address targetAddress ? targetAddress.Get() : target;
                Push(Expression.Field(AsExpression(instance), field));
            }

            private void LoadStaticField(FieldInfo field)
            {
                if (IsCompilerGenerated(field.DeclaringType))
                {
                    // <>9 is the lambda holder, <>9__n the lambda cache: taken as empty, so the lambda is created.
                    Push(field.Name.StartsWith("<>9__") ? (object)Expression.Constant(null, field.FieldType) : new SymbolicObject());
                    return;
                }
                Push(Expression.Field(null, field));
            }

            private void NewObject(ConstructorInfo constructor)
            {
                var type = constructor.DeclaringType;
                var parameters = constructor.GetParameters();
                if (typeof(Delegate).IsAssignableFrom(type))
                {
                    var pointer = (MethodPointer)Pop();
                    var target = Pop();
                    var lambdaParameters = pointer.Method.GetParameters().Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
                    var lambdaArguments = (pointer.Method.IsStatic ? new object[0] : new[] { target }).Concat(lambdaParameters).ToArray();
                    Push(Expression.Lambda(type, MethodBodyDecompiler.Run(pointer.Method, lambdaArguments), lambdaParameters));
                    return;
                }
                var arguments = parameters.Reverse().Select(p => Coerce(PopExpression(), p.ParameterType)).Reverse().ToArray();
                Push(IsCompilerGenerated(type) ? new SymbolicObject() : (object)Expression.New(constructor, arguments));
            }

            private void Call(MethodInfo called)
            {
                var arguments = called.GetParameters().Reverse().Select(p => Coerce(PopExpression(), p.ParameterType)).Reverse().ToArray();
                var target = called.IsStatic ? null : Pop();
                var instance = target is Address address ? AsExpression(address.Get()) : target == null ? null : AsExpression(target);
                if (instance != null && instance.Type != called.DeclaringType && called.DeclaringType.IsValueType)
                    instance = Coerce(instance, called.DeclaringType);
                var property = called.IsSpecialName && called.Name.StartsWith("get_") && arguments.Length == 0
                    ? called.DeclaringType.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static)
                        .FirstOrDefault(p => p.GetGetMethod(true) == called)
                    : null;
                if (property != null)
                    Push(Expression.Property(instance, property));
                else if (called.IsSpecialName && called.IsStatic && arguments.Length == 2 && operators.TryGetValue(called.Name, out var operatorType))
                    Push(Expression.MakeBinary(operatorType, arguments[0], arguments[1], false, called));
                else if (called.ReturnType == typeof(void))
                    throw new NotSupportedException($"Call of {called.Name} without result in {method.Name} is not supported.");
                else
                    Push(Expression.Call(instance, called, arguments));
            }

            private void Convert(Type type) => Push(Coerce(PopExpression(), type, true));

            private void Binary(ExpressionType type)
            {
                var right = PopExpression();
                var left = PopExpression();
                if (left.Type == typeof(bool) || right.Type == typeof(bool))
                {
                    left = ToBool(left);
                    right = ToBool(right);
                }
                else
                {
                    left = Numeric(left);
                    right = Coerce(Numeric(right), left.Type);
                }
                Push(Expression.MakeBinary(type, left, right));
            }

            private void Compare(ExpressionType type)
            {
                var right = PopExpression();
                var left = PopExpression();
                // x > null is how IL writes x != null.
                if (type == ExpressionType.GreaterThan && right is ConstantExpression c && c.Value == null)
                    type = ExpressionType.NotEqual;
                Push(MakeComparison(type, left, right));
            }
        }

        private static readonly Dictionary<string, ExpressionType> operators = new Dictionary<string, ExpressionType>
        {
            ["op_Equality"] = ExpressionType.Equal, ["op_Inequality"] = ExpressionType.NotEqual,
            ["op_LessThan"] = ExpressionType.LessThan, ["op_LessThanOrEqual"] = ExpressionType.LessThanOrEqual,
            ["op_GreaterThan"] = ExpressionType.GreaterThan, ["op_GreaterThanOrEqual"] = ExpressionType.GreaterThanOrEqual,
            ["op_Addition"] = ExpressionType.Add, ["op_Subtraction"] = ExpressionType.Subtract,
            ["op_Multiply"] = ExpressionType.Multiply, ["op_Division"] = ExpressionType.Divide,
        };

        private static bool IsCompilerGenerated(Type type) =>
            type.IsDefined(typeof(CompilerGeneratedAttribute), false) || type.Name.StartsWith("<>");

        private static Expression AsExpression(object value) =>
            value as Expression ?? throw new NotSupportedException($"{value?.GetType().Name} cannot be used as a value.");

        private static Expression Numeric(Expression expression) =>
            expression.Type.IsEnum ? Expression.Convert(expression, Enum.GetUnderlyingType(expression.Type)) : expression;

        private static Expression Not(Expression expression)
        {
            if (expression is ConstantExpression constant)
                return Expression.Constant(!(bool)constant.Value);
            if (expression is BinaryExpression binary && binary.Method == null && (binary.NodeType == ExpressionType.Equal || binary.NodeType == ExpressionType.NotEqual))
                return Expression.MakeBinary(binary.NodeType == ExpressionType.Equal ? ExpressionType.NotEqual : ExpressionType.Equal, binary.Left, binary.Right);
            return expression is UnaryExpression unary && unary.NodeType == ExpressionType.Not ? unary.Operand : Expression.Not(expression);
        }

        private static Expression ToBool(Expression expression)
        {
            if (expression.Type == typeof(bool))
                return expression;
            if (expression is ConstantExpression constant)
                return Expression.Constant(constant.Value != null && !Equals(constant.Value, 0));
            if (expression.Type.IsValueType && Nullable.GetUnderlyingType(expression.Type) == null)
                return Expression.NotEqual(expression, Coerce(Expression.Constant(0), expression.Type));
            return Expression.NotEqual(expression, Expression.Constant(null, expression.Type));
        }

        private static Expression MakeComparison(ExpressionType type, Expression left, Expression right)
        {
            if (left.Type == typeof(bool) || right.Type == typeof(bool))
            {
                left = ToBool(left);
                right = ToBool(right);
                if (right is ConstantExpression constant && (type == ExpressionType.Equal || type == ExpressionType.NotEqual))
                    return (bool)constant.Value == (type == ExpressionType.Equal) ? left : Not(left);
            }
            else if (left is ConstantExpression)
                left = Coerce(left, right.Type);
            else
                right = Coerce(right, left.Type);
            if (Nullable.GetUnderlyingType(left.Type) == right.Type)
                right = Expression.Convert(right, left.Type);
            else if (Nullable.GetUnderlyingType(right.Type) == left.Type)
                left = Expression.Convert(left, right.Type);
            return Expression.MakeBinary(type, left, right);
        }

        private static Expression Condition(Expression test, Expression ifTrue, Expression ifFalse, Type type)
        {
            ifTrue = Coerce(ifTrue, type);
            ifFalse = Coerce(ifFalse, type);
            if (type == typeof(bool) && ifTrue is ConstantExpression t)
                return (bool)t.Value ? Expression.OrElse(test, ifFalse) : Expression.AndAlso(Not(test), ifFalse);
            if (type == typeof(bool) && ifFalse is ConstantExpression f)
                return (bool)f.Value ? Expression.OrElse(Not(test), ifTrue) : Expression.AndAlso(test, ifTrue);
            return Expression.Condition(test, ifTrue, ifFalse, type);
        }

        /// <summary>
        /// Fits a value to the type the IL uses it as: ints as bools or enums, null as any reference type.
        /// </summary>
        private static Expression Coerce(Expression expression, Type type, bool explicitConversion = false)
        {
            if (expression.Type == type || type == typeof(void))
                return expression;
            if (expression is ConstantExpression constant)
            {
                if (constant.Value == null && (!type.IsValueType || Nullable.GetUnderlyingType(type) != null))
                    return Expression.Constant(null, type);
                if (type == typeof(bool) && constant.Value is int number)
                    return Expression.Constant(number != 0);
                var underlying = Nullable.GetUnderlyingType(type) ?? type;
                if (underlying.IsEnum && constant.Value is int enumValue)
                    return Expression.Constant(Enum.ToObject(underlying, enumValue), type);
                if (constant.Value is IConvertible && underlying.IsPrimitive)
                    return Expression.Constant(System.Convert.ChangeType(constant.Value, underlying), type);
            }
            if (type == typeof(bool))
                return ToBool(expression);
            if (!explicitConversion && !type.IsValueType && type.IsAssignableFrom(expression.Type) && !expression.Type.IsValueType)
                return expression;
            return Expression.Convert(expression, type);
        }
    }
}
