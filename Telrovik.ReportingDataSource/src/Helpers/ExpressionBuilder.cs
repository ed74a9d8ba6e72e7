/*
 * Turns a filter serialized as XML by Serialize.Linq into a typed predicate and binds its report
 * parameters to values. BuildExpression deserializes the node, retypes its single lambda parameter
 * to T, and passes the result to ReplaceParameters. That pass first scans for parameter
 * expressions whose names start with "@rp". It builds a runtime type with one property per name
 * found and creates an instance of it from the supplied dictionary. It then swaps every "@rp"
 * parameter for a read of the matching member on that instance, while filters without any "@rp"
 * parameter come back unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Telrovik.Repository;
using Serialize.Linq.Serializers;
using Telrovik.Utils.AnonymousTypes;
using Telrovik.Utils;

namespace Telrovik.ReportingDataSource.Helpers
{
	internal static partial class ExpressionBuilder
	{
		public static Expression<Func<T, bool>> BuildExpression<T>(string queryString, IDictionary<string, object> parameters)
		{
			var xmlSerializer = new XmlSerializer();
			var node = xmlSerializer.Deserialize<Serialize.Linq.Nodes.ExpressionNode>(queryString);
			return (Expression<Func<T, bool>>)ReplaceParameters(GetBooleanExpression<T>(node), parameters);
		}

		public static Expression ReplaceParameters(this Expression expression, IDictionary<string, object> parameters)
		{
			var paramObject = GetParameterInstance(expression, parameters);
			if (paramObject != null)
			{
				expression = new ReportParameterReplacerVisitor(paramObject).Visit(expression);
			}
			return expression;
		}

		/// <summary>
		/// The filter written for a base type of <typeparamref name="T"/>, applied to <typeparamref name="T"/>.
		/// </summary>
		private static Expression<Func<T, bool>> GetBooleanExpression<T>(Serialize.Linq.Nodes.ExpressionNode node)
		{
			var lambda = (LambdaExpression)node.ToExpression();
			// The new parameter keeps the original name, so only its type changes to T; Single
			// throws unless the deserialized lambda has exactly one parameter.
			var parameter = Expression.Parameter(typeof(T), lambda.Parameters.Single().Name);
			return Expression.Lambda<Func<T, bool>>(new Telrovik.Utils.Linq.ParameterReplacerVisitor(lambda.Parameters.Single(), parameter).Visit(lambda.Body), parameter);
		}

		private static object GetParameterInstance(Expression expression, IDictionary<string, object> parameters)
		{
			var paramObjectType = GetParameterType(expression);
			if (paramObjectType == null)
			{
				return null;
			}

			// Single throws unless the generated type has exactly one constructor; its parameter
			// names are the keys looked up in the dictionary.
			ParameterInfo[] paramInfos = paramObjectType.GetConstructors().Single().GetParameters();
			var missingParamInfos =
					paramInfos.Where(p => !parameters.ContainsKey(p.Name)).ToArray();
			if (missingParamInfos.Any())
			{
				KeyNotFoundException exception;
				// One missing name gets the singular message and several get the plural one; in
				// both cases the missing ParameterInfo array is attached under the Data key
				// "Parameters".
				if (missingParamInfos.Count() == 1)
				{
					exception = new KeyNotFoundException($"Der Parameter '{missingParamInfos.Single().Name}' fehlt.");
				}
				else
				{
					exception =
							new KeyNotFoundException(
									$"Die Parameter {string.Join(", ", missingParamInfos.Select(p => $"'{p.Name}'"))} fehlen.");
				}
				exception.Data.Add("Parameters", missingParamInfos);
				throw exception;
			}

			// Values are passed in constructor order without conversion, so a value whose type
			// does not fit the constructor makes CreateInstance fail.
			object[] ctorParameters = paramInfos.Select(p => parameters[p.Name]).ToArray();
			return Activator.CreateInstance(paramObjectType, ctorParameters);
		}

		private static Type GetParameterType(Expression expression)
		{
			var parameterVisitor = new ReportParameterVisitor();
			parameterVisitor.Visit(expression);
			if (parameterVisitor.Parameters.Any()) {
				return AnonymousTypeUtils.CreateType(parameterVisitor.Parameters.ToPropertyDefinitions(), false);
			}
			return null;
		}
	}
}
