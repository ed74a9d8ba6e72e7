using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling.Bilanz;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using LinqKit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Telrovik.BusinessLogicLayer.Buchungen
{
	/*
	 * Diese Expression-Vistor prüft, ob die Where-Abfrage direkt auf die vorher gebildeten Werte im BuchungCache zugreifen kann.
	 * Alle weiteren Daten müssen über direkte Datenbank-Abfragen gezogen werden, da die Abfragen teilweise extrem lange brauchen.
	 * Die hier aufgeführten Felder entsprechen denen, die bis zur Version 4.6.9 verwendet wurden und mit der Überarbeitung der BuchungView vor der Version 4.7.0 geändert wurden.
	 */
	class CachePropertyVisitor : ExpressionVisitor
	{
		private static readonly HashSet<Expression> allowedProperties = new HashSet<Expression>
		{
			GetExpression((Buchung b) => b.KostenartId),
			GetExpression((Buchung b) => b.KostenstelleId),
			GetExpression((Buchung b) => b.KostenträgerId),
			GetExpression((Buchung b) => b.ProjektId),
			GetExpression((Buchung b) => ((Planungsbuchung)b).Planstand.Datum),
			GetExpression((Buchung b) => b.Kostenart.Id),
			GetExpression((Buchung b) => b.Kostenart.AllParents.Select(p => p.Id)), 
			GetExpression((Buchung b) => b.Kostenart.ParentId),
			GetExpression((Buchung b) => b.Kostenart.BilanzpositionId),
			GetExpression((Buchung b) => b.Kostenart.Bilanzposition.Id),
			GetExpression((Buchung b) => b.Kostenart.Bilanzposition.Nummer),
			GetExpression((Buchung b) => b.Kostenart.Bilanzposition.Gruppe),
			GetExpression((Buchung b) => b.Kostenart.Bilanzposition.Soll),
			GetExpression((Buchung b) => b.Kostenart.AlternativeBilanzpositionId),
			GetExpression((Buchung b) => b.Kostenart.AlternativeBilanzposition.Id),
			GetExpression((Buchung b) => b.Kostenart.AlternativeBilanzposition.Gruppe),
			GetExpression((Buchung b) => b.Kostenart.Finanzpositionszuordnungen),
			GetExpression((Buchung b) => b.Kostenstelle.Id),
			GetExpression((Buchung b) => b.Kostenstelle.AllParents.Select(p => p.Id)),
			GetExpression((Buchung b) => b.Kostenstelle.StellvertreterId),
			GetExpression((Buchung b) => b.Kostenstelle.Stellvertreter.Id),
			GetExpression((Buchung b) => b.Kostenstelle.VerantwortlicherId),
			GetExpression((Buchung b) => b.Kostenstelle.Verantwortlicher.Id),
			GetExpression((Buchung b) => b.Kostenträger.Id),
			GetExpression((Buchung b) => b.Kostenträger.AllParents.Select(p => p.Id)),
			GetExpression((Buchung b) => b.Kostenträger.Leistungsgruppen.Select(l => l.Id)),
			GetExpression((Buchung b) => b.Kostenträger.Leistungsgruppen.Select(l => l.NameHauptgruppe)),
			GetExpression((Buchung b) => b.Kostenträger.LeistungstypId),
			GetExpression((Buchung b) => b.Kostenträger.Leistungstyp.Id),
			GetExpression((Buchung b) => b.Kostenträger.StellvertreterId),
			GetExpression((Buchung b) => b.Kostenträger.Stellvertreter.Id),
			GetExpression((Buchung b) => b.Kostenträger.VerantwortlicherId),
			GetExpression((Buchung b) => b.Kostenträger.Verantwortlicher.Id),
			GetExpression((Buchung b) => b.Projekt.Id),
			GetExpression((Buchung b) => b.Projekt.AllParents.Select(p => p.Id)),
			GetExpression((Buchung b) => b.Projekt.StellvertreterId),
			GetExpression((Buchung b) => b.Projekt.Stellvertreter.Id),
			GetExpression((Buchung b) => b.Projekt.VerantwortlicherId),
			GetExpression((Buchung b) => b.Projekt.Verantwortlicher.Id)
		};

		private static Expression GetExpression<T>(Expression<Func<Buchung, T>> expr) => expr.Body;

		private IEnumerable<Expression> currentAllowedExpressions = allowedProperties;
		private bool currentResult = true;

		private CachePropertyVisitor() { }

		protected override Expression VisitMember(MemberExpression node)
		{
			if (!currentResult)
			{
				return node;
			}

			var oldAllowedExpressions = currentAllowedExpressions;
			try
			{
				// A member matches when its MemberInfo equals the current candidate level;
				// matching walks the allowed paths from the outermost member inward, so
				// b.Kostenart.Bilanzposition.Nummer first matches Nummer, then Bilanzposition,
				// then Kostenart.
				var setofExpressions = currentAllowedExpressions.Where(e => e is MemberExpression m && IsSameMember(m.Member, node.Member));
				if (setofExpressions.Any())
				{
					// The candidates for the inner expression become the inner parts of the
					// matched paths; this sequence is lazy and is enumerated only after the
					// finally block has restored the old value, so it must not be captured beyond
					// this call.
					currentAllowedExpressions = setofExpressions.OfType<MemberExpression>().Select(e => e.Expression);
					return base.VisitMember(node);
				}

				// A member not found among the candidates makes the whole filter unsuitable for
				// the cache, and the result stays false for the rest of the walk.
				currentResult = false;
				return node;
			}
			finally
			{
				currentAllowedExpressions = oldAllowedExpressions;
			}
		}

		/// <summary>
		/// MetadataToken together with DeclaringType identifies the same property even when the
		/// MemberInfo instances differ, for example when obtained through different reflected
		/// types.
		/// </summary>
		private static bool IsSameMember(MemberInfo a, MemberInfo b) =>
			a.DeclaringType == b.DeclaringType && a.MetadataToken == b.MetadataToken;

		protected override Expression VisitMethodCall(MethodCallExpression node)
		{
			if (!currentResult)
			{
				return node;
			}

			if (node.Method.DeclaringType == typeof(Enumerable))
			{
				// The source is first checked against the plain candidates, so a sequence-valued
				// path without a lambda, such as Finanzpositionszuordnungen, is accepted directly.
				Visit(node.Arguments[0]);
				/* 
				 * Wenn als Eintrag einmal Sum genutzt wird, dann muss die Methode verlassen werden, 
				 * da die Enumerable-Funktionen verschachtelt sein können, z. B. FirstOrDefault(b => b.Kostenart.AllParents.Sum())
				 * Ansonsten bleibt das Ergebnis auf false, obwohl es hätte korrekt sein müssen.
				 */
				if (currentResult)
				{
					return node;
				}

				// The source did not match as a plain member, so it is checked again as the source
				// of an allowed Enumerable call, such as AllParents in AllParents.Select(p =>
				// p.Id).
				currentResult = true;
				var oldAllowedExpressions = currentAllowedExpressions;
				try
				{
					currentAllowedExpressions = oldAllowedExpressions.OfType<MethodCallExpression>().Select(m => m.Arguments[0]);
					Visit(node.Arguments[0]);
					if (node.Arguments.Count > 1)
					{
						// Only the body of the allowed lambda is compared, so the candidate p.Id
						// matches a selector reading Id from its parameter; the Enumerable method
						// name itself is not compared.
						currentAllowedExpressions = oldAllowedExpressions.OfType<MethodCallExpression>().Select(m => m.Arguments[1]).Cast<LambdaExpression>().Select(e => e.Body);
						Visit(node.Arguments[1]);
					}
				}
				finally
				{
					currentAllowedExpressions = oldAllowedExpressions;
				}

				return node;
			}

			return base.VisitMethodCall(node);
		}

		protected override Expression VisitBinary(BinaryExpression node)
		{
			// Fall, wenn in einem Where mit == oder != auf Property (Werte) der Buchung bzw. BuchungCache verglichen wird.
			if (node.NodeType == ExpressionType.Equal || node.NodeType == ExpressionType.NotEqual)
			{
				MemberInfo member;
				// Fall, wenn in einem Where mit == oder != verschachtelte Anschlussdaten aufgerufen werden, z. B. b.Projekt == null
				if (IsNullComparison(node.Left, node.Right, out member) || IsNullComparison(node.Right, node.Left, out member))
				{
					// Nur wenn die Anschlussinformation in den erlaubten Properties der BuchungView enthalten ist, wird die Abfrage über den Buchungscache gezogen.
					if (currentAllowedExpressions.OfType<MemberExpression>().Any(e => e.Expression is MemberExpression m && IsSameMember(m.Member, member)))
					{
						return node;
					}
				}
			}

			return base.VisitBinary(node);
		}

		internal static bool IsNullComparison(Expression a, Expression b, out MemberInfo member)
		{
			if (a is MemberExpression m && b is ConstantExpression c && c.Value == null)
			{
				member = m.Member;
				return true;
			}

			member = null;
			return false;
		}

		/// <summary>
		/// Returns true when every member access in the expression lies on an allowed path; an
		/// expression without member accesses also yields true.
		/// </summary>
		public static bool HasCachePropertiesOnly(Expression expression)
		{
			var visitor = new CachePropertyVisitor();
			visitor.Visit(expression);
			return visitor.currentResult;
		}
	}
}
