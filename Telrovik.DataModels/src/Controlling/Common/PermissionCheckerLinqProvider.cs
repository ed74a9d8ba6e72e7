/*
 * Rewrites expression trees so that calls to static PermissionChecker methods become inline
 * comparisons against an entity's access control list and responsible-person ids, which lets such
 * checks sit inside LINQ queries as plain expressions. VisitMethodCall picks a builder by method
 * name and, for some names, by the first parameter's type. Each builder combines templates from
 * the Get*Expression helpers, which are written against a sentinel person id and attached to the
 * checked entity's AccessControlList. ReplacePlaceholderVisitor then swaps each sentinel constant
 * for the person id taken from the call's second argument.
 */
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Interfaces;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;
using Telrovik.Utils;
using Telrovik.Utils.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Telrovik.DataModels.Controlling.Common
{
	/// <summary>
	/// Only static calls on PermissionChecker are rewritten. Every other node is visited normally,
	/// so checks nested inside lambda arguments are reached too.
	/// </summary>
	public class PermissionCheckerLinqProvider : ExpressionVisitor
	{

		/// <summary>
		/// Marker id written into every template lambda, so the templates can be ordinary C#
		/// lambdas before the person is known. ReplacePlaceholderVisitor finds it by value and
		/// replaces it.
		/// </summary>
		private const int personIdPlaceholder = -84720264;

		/// <summary>
		/// Finishes each translated tree by substituting the person: an int constant equal to the
		/// sentinel becomes the person id expression built in the constructor.
		/// </summary>
		private class ReplacePlaceholderVisitor : ExpressionVisitor
		{

			private readonly Expression personIdExpression;

			public ReplacePlaceholderVisitor(Expression personExpression)
			{
				// When the person argument is a constant, its Id is read now and embedded as a
				// constant. Otherwise an Id member access on the person expression is built, so
				// the id is read as part of the query.
				if (personExpression is ConstantExpression cE)
				{
					this.personIdExpression = Expression.Constant(((Person)cE.Value).Id);
				}
				else
				{
					this.personIdExpression = personExpression.Property(nameof(Person.Id));
				}
			}

			protected override Expression VisitConstant(ConstantExpression node)
			{
				var value = node.Value;
				// Equals on the boxed value matches only Int32 constants that hold the sentinel.
				// That is why the helpers below create it as typeof(int) and convert it to int?
				// afterwards, rather than using an int? constant.
				if (value != null && value.Equals(personIdPlaceholder))
				{
					return personIdExpression;
				}

				return base.VisitConstant(node);
			}
		}

		/// <summary>
		/// Recognises static PermissionChecker calls by ReflectedType and name. Arguments follow a
		/// fixed layout: [0] is the checked entity, [1] the person, and for the Allowed variants
		/// [2] the checkDenied flag. The returned tree replaces the call node and is not visited
		/// again by this visitor.
		/// </summary>
		protected override Expression VisitMethodCall(MethodCallExpression node)
		{
			if (node.Object == null && node.Method.ReflectedType == typeof(PermissionChecker))
			{
				switch (node.Method.Name)
				{
					// The named variants navigate from the entity to the property named here. The
					// bool passed to the Vollzugriff and Denied variants adds a null guard, and it
					// is set only for Kostenträger and Projekt.
					case nameof(PermissionChecker.IsKostenartAllowed):
						return VisitIsAllowed(node, nameof(IHasKostenart.Kostenart));
					case nameof(PermissionChecker.HasKostenartVollzugriff):
						return VisitHasVollzugriff(node, nameof(IHasKostenart.Kostenart), false);
					case nameof(PermissionChecker.IsKostenartDenied):
						return VisitIsDenied(node, nameof(IHasKostenart.Kostenart), false);
					case nameof(PermissionChecker.IsKostenstelleAllowed):
						return VisitIsAllowed(node, nameof(IHasKostenstelle.Kostenstelle));
					case nameof(PermissionChecker.IsKostenstelleAllowedOrResponsible):
						return VisitIsAllowedOrResponsible<Kostenstelle>(node, nameof(IHasKostenstelle.Kostenstelle));
					case nameof(PermissionChecker.HasKostenstelleVollzugriff):
						return VisitHasVollzugriff(node, nameof(IHasKostenstelle.Kostenstelle), false);
					case nameof(PermissionChecker.IsKostenstelleDenied):
						return VisitIsDenied(node, nameof(IHasKostenstelle.Kostenstelle), false);
					case nameof(PermissionChecker.IsKostenträgerAllowed):
						return VisitIsAllowed(node, nameof(IHasKostenträger.Kostenträger));
					case nameof(PermissionChecker.HasKostenträgerVollzugriff):
						return VisitHasVollzugriff(node, nameof(IHasKostenträger.Kostenträger), true);
					case nameof(PermissionChecker.IsKostenträgerAllowedOrResponsible):
						return VisitIsAllowedOrResponsible<Kostenträger>(node, nameof(IHasKostenträger.Kostenträger));
					case nameof(PermissionChecker.IsKostenträgerDenied):
						return VisitIsDenied(node, nameof(IHasKostenträger.Kostenträger), true);
					case nameof(PermissionChecker.IsProjektAllowed):
						return VisitIsAllowed(node, nameof(IHasProjekt.Projekt));
					case nameof(PermissionChecker.HasProjektVollzugriff):
						return VisitHasVollzugriff(node, nameof(IHasProjekt.Projekt), true);
					case nameof(PermissionChecker.IsProjektAllowedOrResponsible):
						return VisitIsAllowedOrResponsible<Projekt>(node, nameof(IHasProjekt.Projekt));
					case nameof(PermissionChecker.IsProjektDenied):
						return VisitIsDenied(node, nameof(IHasProjekt.Projekt), true);
					case nameof(PermissionChecker.IsAnyDenied):
						return VisitAnyIsDenied(node);
					case nameof(PermissionChecker.IsAllowed):
						// The generic overloads are told apart by their first parameter. A
						// Kostenart is checked against its access list alone, while Kostenstelle,
						// Kostenträger and Projekt also admit the responsible person or the
						// substitute.
						var parameterType = node.Method.GetParameters().First().ParameterType;
						if (parameterType == typeof(Kostenart))
						{
							return VisitIsAllowed(node);
						}
						else if (parameterType == typeof(Kostenstelle))
						{
							return VisitIsAllowedOrResponsible<Kostenstelle>(node);
						}
						else if (parameterType == typeof(Kostenträger))
						{
							return VisitIsAllowedOrResponsible<Kostenträger>(node);
						}
						else if (parameterType == typeof(Projekt))
						{
							return VisitIsAllowedOrResponsible<Projekt>(node);
						}
						else
						{
							throw new NotImplementedException($"Die Methode {node.Method.Name} kann für den Parametertyp {parameterType.Name} nicht in einen LINQ-Ausdruck umgewandelt werden.");
						}
					case nameof(PermissionChecker.IsDenied):
						var deniedParameterType = node.Method.GetParameters().First().ParameterType;
						// Here the argument is itself the access-controlled object, so no property
						// is navigated and no responsibility exemption applies, unlike the named
						// Denied variants.
						if (deniedParameterType == typeof(Kostenart) ||
							deniedParameterType == typeof(Kostenstelle) ||
							deniedParameterType == typeof(Kostenträger) ||
							deniedParameterType == typeof(Projekt))
						{
							return VisitIsDenied(node);
						}

						throw new NotImplementedException($"Die Methode {node.Method.Name} kann für den Parametertyp {deniedParameterType.Name} nicht in einen LINQ-Ausdruck umgewandelt werden.");
					case nameof(PermissionChecker.IsWritable):
						var isWritableParameterType = node.Method.GetParameters().First().ParameterType;
						if (isWritableParameterType == typeof(Kostenart) ||
							isWritableParameterType == typeof(Kostenstelle) ||
							isWritableParameterType == typeof(Kostenträger) ||
							isWritableParameterType == typeof(Projekt))
						{
							return VisitIsWritable(node);
						}

						throw new NotImplementedException($"Die Methode {node.Method.Name} kann für den Parametertyp {isWritableParameterType.Name} nicht in einen LINQ-Ausdruck umgewandelt werden.");
					case nameof(PermissionChecker.HasVollzugriffOrResponsible):
						// Passes isNullable false, so the entity argument gets no null guard.
						return VisitHasErweiterterZugriffOrIsResponsible(node, false);
					case nameof(PermissionChecker.HasVollzugriff):
						// Only a Kostenart argument is translated, and the Vollzugriff flag is
						// checked directly on it.
						if (node.Arguments[0].Type == typeof(Kostenart))
						{
							return VisitKostenartHasVollzugriff(node);
						}
						throw new NotImplementedException($"Die Methode {node.Method.Name} kann für den Parametertyp {node.Method.GetParameters().First().ParameterType} nicht in einen LINQ-Ausdruck umgewandelt werden.");
					// An unknown PermissionChecker method throws instead of falling through to
					// base, so an untranslated call never stays in the tree.
					default:
						throw new NotImplementedException($"Die Methode {node.Method.Name} kann nicht in einen LINQ-Ausdruck umgewandelt werden.");
				}
			}

			return base.VisitMethodCall(node);
		}

		/// <summary>
		/// Builds the access list check for the entity, or for its propertyName member when one is
		/// given. The checkDenied argument must be a literal because it chooses which template
		/// shape is built here, at translation time; the query does not evaluate it.
		/// </summary>
		private static Expression VisitIsAllowed(MethodCallExpression node, string? propertyName = null)
		{
			var p = node.Arguments[0];
			var pPersone = node.Arguments[1];
			if (!(node.Arguments[2] is ConstantExpression cE))
			{
				throw new InvalidOperationException("Der checkDenied-Parameter muss mit einer Konstante aufgerufen werden.");
			}

			var checkDenied = (bool)cE.Value;
			if (!string.IsNullOrEmpty(propertyName))
			{
				// Example: for IsKostenartAllowed(b, person, true), p becomes b.Kostenart, and the
				// check reads b.Kostenart.AccessControlList.
				p = p.Property(propertyName!);
			}

			var isAllowedExpression = GetIsAllowedExpression(p, checkDenied);
			return new ReplacePlaceholderVisitor(pPersone)
				.Visit(isAllowedExpression);
		}

		/// <summary>
		/// Denial check on the argument itself, with no property navigation and no responsibility
		/// exemption.
		/// </summary>
		private static Expression VisitIsDenied(MethodCallExpression node)
		{
			var p = node.Arguments[0];
			var pPersone = node.Arguments[1];
			var isDeniedExpression = GetIsDeniedExpression(p);
			return new ReplacePlaceholderVisitor(pPersone)
				.Visit(isDeniedExpression);
		}

		/// <summary>
		/// Handles arguments the same way as VisitIsAllowed. The result is true for the responsible
		/// person, for the substitute, or for anyone the access list allows.
		/// </summary>
		private static Expression VisitIsAllowedOrResponsible<T>(MethodCallExpression node, string? propertyName = null) where T : Permission.IAccessListControlled, IResponsible
		{
			var p = node.Arguments[0];
			var pPerson = node.Arguments[1];
			if (!(node.Arguments[2] is ConstantExpression cE))
			{
				throw new InvalidOperationException("Der checkDenied-Parameter muss mit einer Konstante aufgerufen werden.");
			}

			var checkDenied = (bool)cE.Value;
			if (!string.IsNullOrEmpty(propertyName))
			{
				p = p.Property(propertyName!);
			}

			var isAllowedOrResponsible = GetIsAllowedOrResponsibleExpression<T>(p, checkDenied);
			return new ReplacePlaceholderVisitor(pPerson)
				.Visit(isAllowedOrResponsible);
		}

		/// <summary>
		/// Returns a boolean expression over input.AccessControlList, and a null list yields false.
		/// With withDenied, a direct person entry counts only if its Permission lacks the Deny bit.
		/// In both shapes, membership in any listed group counts whatever the person's own entry
		/// says.
		/// </summary>
		private static Expression GetIsAllowedExpression(Expression input, bool withDenied)
		{
			LambdaExpression expression;
			if (withDenied)
			{
				expression = (Expression<Func<AccessControlList?, bool>>)(acl => acl != null &&
						  (acl.Persons.Any(x => x.PrincipalId == personIdPlaceholder && (x.Permission & PermissionAccess.Deny) != PermissionAccess.Deny) ||
						   acl.Groups.Any(g => g.Intermediates.Any(x => x.PersonId == personIdPlaceholder))));
			}
			else
			{
				expression = (Expression<Func<AccessControlList?, bool>>)(acl => acl != null &&
						  (acl.Persons.Any(x => x.PrincipalId == personIdPlaceholder) ||
						   acl.Groups.Any(g => g.Intermediates.Any(x => x.PersonId == personIdPlaceholder))));
			}

			var inputExpression = input.Property(nameof(IAccessListControlled.AccessControlList));
			// The template's lambda parameter is replaced by the input's AccessControlList access,
			// so the body reads from the entity. The sentinel stays in place until
			// ReplacePlaceholderVisitor runs.
			return new ParameterReplacerVisitor(expression.Parameters.Single(), inputExpression)
				.Visit(expression.Body);
		}

		private static Expression GetIsAllowedOrResponsibleExpression<T>(Expression input, bool withDenied) where T : Permission.IAccessListControlled, IResponsible
		{
			var isAllowedExpression = GetIsAllowedExpression(input, withDenied);

			var isResponsibleExpression = Expression.Equal(Expression.Property(input, nameof(IResponsible.VerantwortlicherId)), Expression.Constant(personIdPlaceholder, typeof(int)));
			// The sentinel is created as an int constant and then converted to int? to match the
			// nullable StellvertreterId, so ReplacePlaceholderVisitor still finds it.
			var isSubstituteExpression = Expression.Equal(Expression.Property(input, nameof(IResponsible.StellvertreterId)), Expression.Convert(Expression.Constant(personIdPlaceholder, typeof(int)), typeof(int?)));
			// OrElse short-circuits in this order: responsible, then substitute, then access list.
			// A null StellvertreterId simply fails its equality.
			return Expression.OrElse(Expression.OrElse(isResponsibleExpression, isSubstituteExpression), isAllowedExpression);
		}

		/// <summary>
		/// The flag required depends on the property. Kostenart needs Vollzugriff and every other
		/// property only ErweiterterZugriff, so HasKostenstelleVollzugriff is satisfied by
		/// ErweiterterZugriff. If the property type implements IResponsible, its responsible person
		/// or substitute passes whatever the flags are.
		/// </summary>
		private static Expression VisitHasVollzugriff(MethodCallExpression node, string propertyName, bool isNullable)
		{
			var p = node.Arguments[0];
			var pPerson = node.Arguments[1];

			var property = p.Property(propertyName);

			var permission = GetExtendedPermissionType(propertyName);

			var hasVollzugriffExpression = GetHasVollzugriffExpression(property, permission);

			if (property.Type.Implements<IResponsible>())
			{
				var isResponsibleExpression = GetIsResponsibleExpression(property);
				hasVollzugriffExpression = Expression.OrElse(isResponsibleExpression, hasVollzugriffExpression);
			}

			if (isNullable)
			{
				// For optional references the whole check is wrapped as property != null && …, so
				// a missing Kostenträger or Projekt gives false.
				hasVollzugriffExpression = Expression.AndAlso(Expression.NotEqual(property, Expression.Constant(null, property.Type)), hasVollzugriffExpression);
			}

			return new ReplacePlaceholderVisitor(pPerson)
				.Visit(hasVollzugriffExpression);
		}

		private static Expression VisitKostenartHasVollzugriff(MethodCallExpression node)
		{
			// Checks the Vollzugriff flag on the Kostenart argument itself, with no responsibility
			// or null handling added.
			var hasVollzugriffExpression = GetHasVollzugriffExpression(node.Arguments[0], ExtendedPermission.Vollzugriff);

			return new ReplacePlaceholderVisitor(node.Arguments[1])
				.Visit(hasVollzugriffExpression);
		}

		/// <summary>
		/// True when the person is responsible for the argument, is its substitute, or holds
		/// ErweiterterZugriff on its access list. The null guard is added only when isNullable is
		/// set.
		/// </summary>
		private static Expression VisitHasErweiterterZugriffOrIsResponsible(MethodCallExpression node, bool isNullable)
		{
			var p = node.Arguments[0];
			var pPerson = node.Arguments[1];
			var isResponsibleExpression = GetIsResponsibleExpression(p);
			var hasErweiterterZugriffExpression = GetHasVollzugriffExpression(p, ExtendedPermission.ErweiterterZugriff);
			var conditionalExpression = Expression.OrElse(isResponsibleExpression, hasErweiterterZugriffExpression);

			if (isNullable)
			{
				conditionalExpression = Expression.AndAlso(Expression.NotEqual(p, Expression.Constant(null, p.Type)), conditionalExpression);
			}

			return new ReplacePlaceholderVisitor(pPerson)
				.Visit(conditionalExpression);
		}

		/// <summary>
		/// Example: "Kostenart" maps to Vollzugriff, while "Kostenstelle", "Kostenträger" and
		/// "Projekt" fall to ErweiterterZugriff.
		/// </summary>
		private static ExtendedPermission GetExtendedPermissionType(string propertyName) => propertyName switch
		{
			nameof(IHasKostenart.Kostenart) => ExtendedPermission.Vollzugriff,
			_ => ExtendedPermission.ErweiterterZugriff
		};

		private static Expression GetHasVollzugriffExpression(Expression input, ExtendedPermission permission)
		{
			// A person matches if a direct entry or one of their group membership entries carries
			// every bit of permission. With a two-bit permission, an entry holding only one of
			// those bits does not match. Unlike the allowed check, group members need the flag on
			// their own membership entry.
			var expression = (Expression<Func<AccessControlList?, bool>>)(acl => acl != null &&
							  (acl.Persons.Any(x => x.PrincipalId == personIdPlaceholder && ((x.ExtendedPermissions & permission) == permission)) ||
							   acl.Groups.Any(g => g.Intermediates.Any(i => i.PersonId == personIdPlaceholder && ((i.ExtendedPermissions & permission) == permission)))));

			var inputExpression = input.Property(nameof(IAccessListControlled.AccessControlList));
			return new ParameterReplacerVisitor(expression.Parameters.Single(), inputExpression)
				.Visit(expression.Body);
		}

		/// <summary>
		/// Denied only if the person has a direct Deny entry on the property's access list. When
		/// the property type implements IResponsible, the responsible person and substitute are
		/// never denied. For nullable properties a null reference yields false, meaning not denied.
		/// </summary>
		private static Expression VisitIsDenied(MethodCallExpression node, string propertyName, bool isNullable)
		{
			var p = node.Arguments[0];
			var pPerson = node.Arguments[1];

			var property = p.Property(propertyName);

			var isDeniedExpression = GetIsDeniedExpression(property);

			var hasDeniedExpression = isDeniedExpression;
			if (property.Type.Implements<IResponsible>())
			{
				var isResponsibleExpression = GetIsResponsibleExpression(property);
				hasDeniedExpression = Expression.AndAlso(Expression.Not(isResponsibleExpression), hasDeniedExpression);
			}

			if (isNullable)
			{
				hasDeniedExpression = Expression.AndAlso(Expression.NotEqual(property, Expression.Constant(null, property.Type)), hasDeniedExpression);
			}

			return new ReplacePlaceholderVisitor(pPerson)
				.Visit(hasDeniedExpression);
		}

		/// <summary>
		/// ORs together one denial check for each access-controlled property the input's type
		/// exposes. Kostenart gets neither a responsibility exemption nor a null guard.
		/// Kostenstelle gets the exemption without a null guard, and Kostenträger and Projekt get
		/// both.
		/// </summary>
		private static Expression VisitAnyIsDenied(MethodCallExpression node)
		{
			var input = node.Arguments[0];
			var pPerson = node.Arguments[1];
			var possibleExpressions = new List<Expression>();

			void AddExpression(string propertyName, bool isNullable)
			{
				var property = input.Property(propertyName);
				var isResponsibleExpression = GetIsResponsibleExpression(property);
				var isDeniedExpression = GetIsDeniedExpression(property);

				var conditionExpression = Expression.AndAlso(Expression.Not(isResponsibleExpression), isDeniedExpression);
				if (isNullable)
				{
					conditionExpression = Expression.AndAlso(Expression.NotEqual(property, Expression.Constant(null, property.Type)), conditionExpression);
				}

				possibleExpressions.Add(conditionExpression);
			}

			if (input.Type.Implements<IHasKostenart>())
			{
				possibleExpressions.Add(GetIsDeniedExpression(input.Property(nameof(IHasKostenart.Kostenart))));
			}
			if (input.Type.Implements<IHasKostenstelle>())
			{
				AddExpression(nameof(IHasKostenstelle.Kostenstelle), false);
			}
			if (input.Type.Implements<IHasKostenträger>())
			{
				AddExpression(nameof(IHasKostenträger.Kostenträger), true);
			}
			if (input.Type.Implements<IHasProjekt>())
			{
				AddExpression(nameof(IHasProjekt.Projekt), true);
			}

			// Aggregate without a seed throws InvalidOperationException when the input type
			// implements none of the four interfaces, because the list is then empty.
			var expression = possibleExpressions.Aggregate(Expression.OrElse);

			return new ReplacePlaceholderVisitor(pPerson).Visit(expression);
		}

		private static Expression GetIsResponsibleExpression(Expression input)
		{
			// The substitute comparison is reached only when StellvertreterId is set. Otherwise
			// only the responsible person matches.
			var isResponsibleExpression = (Expression<Func<IResponsible, bool>>)(obj => obj.VerantwortlicherId == personIdPlaceholder ||
																						 (obj.StellvertreterId != null && obj.StellvertreterId == personIdPlaceholder));

			return new ParameterReplacerVisitor(isResponsibleExpression.Parameters.Single(), input)
				.Visit(isResponsibleExpression.Body);
		}

		private static Expression GetIsDeniedExpression(Expression input)
		{
			// Matches only a direct person entry whose Permission equals Deny exactly. An entry
			// combining Deny with other bits does not count here, and neither does any group
			// entry, whereas the withDenied allowed template tests the Deny bit with a mask.
			LambdaExpression isDeniedExpression = (Expression<Func<AccessControlList?, bool>>)(acl => acl != null &&
					 acl.Persons.Any(x => x.PrincipalId == personIdPlaceholder && x.Permission == PermissionAccess.Deny));

			var inputExpression = input.Property(nameof(IAccessListControlled.AccessControlList));
			return new ParameterReplacerVisitor(isDeniedExpression.Parameters.Single(), inputExpression)
				.Visit(isDeniedExpression.Body);
		}

		private static Expression VisitIsWritable(MethodCallExpression node)
		{
			// Writable check on the argument itself, with no property navigation. The argument
			// needs both IResponsible members and an AccessControlList.
			var p = node.Arguments[0];
			var pPerson = node.Arguments[1];

			var isWritableExpression = GetIsWritableExpression(p);
			return new ReplacePlaceholderVisitor(pPerson)
				.Visit(isWritableExpression);
		}

		private static Expression GetIsWritableExpression(Expression input)
		{
			// Grants write access to the responsible person, to the substitute, to a direct entry
			// whose Permission equals Write exactly, or to a member of a group flagged CanWrite.
			var isResponsibleExpression = Expression.Equal(Expression.Property(input, nameof(IResponsible.VerantwortlicherId)), Expression.Constant(personIdPlaceholder, typeof(int)));
			var stellvertreterIdMember = Expression.Property(input, nameof(IResponsible.StellvertreterId));
			var hasStellvertreterExpression = Expression.NotEqual(stellvertreterIdMember, Expression.Constant(null, typeof(int?)));
			var isStellvertreterExpression = Expression.Equal(stellvertreterIdMember, Expression.Convert(Expression.Constant(personIdPlaceholder, typeof(int)), typeof(int?)));
			var isSubstituteExpression = Expression.AndAlso(hasStellvertreterExpression, isStellvertreterExpression);

			var inputExpression = input.Property(nameof(IAccessListControlled.AccessControlList));
			var aclSchreibrechteExpression = (Expression<Func<AccessControlList?, bool>>)(acl =>
					  (acl.Persons.Any(x => x.PrincipalId == personIdPlaceholder && x.Permission == PermissionAccess.Write)) ||
					  acl.Groups.Any(g => g.CanWrite && g.Intermediates.Any(x => x.PersonId == personIdPlaceholder)));
			var isAllowedExpression = new ParameterReplacerVisitor(aclSchreibrechteExpression.Parameters.Single(), inputExpression)
				.Visit(aclSchreibrechteExpression.Body);

			return Expression.OrElse(Expression.OrElse(isResponsibleExpression, isSubstituteExpression), isAllowedExpression);
		}

	}
}
