/*
 * Turns an entity's stored change history into change entries for the properties of its DTO, each
 * carrying the old value. The static constructor reads the AutoMapper map from TEntity to TDto
 * once per generic type pair. Direct member maps record a source name and a destination name. Each
 * custom map expression is rewritten by PropertyResolver into a compiled function that reads from
 * a name-to-value dictionary, and the source members it uses form one group. Resolve walks the
 * history items, fills in group members that an item did not record with the value valid at that
 * time, and evaluates each group through ResolveValue.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using AutoMapper;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.BusinessObjects.Staff;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Rechnung;
using Telrovik.Utils;

namespace Telrovik.BusinessLogicLayer.Rechnung
{
  class DtoHistoryResolver<TEntity, TDto>
    where TEntity : Minimal
    where TDto : MinimalDto
  {
    /// <summary>
    /// Keyed by every source member used in a custom map expression; all members of one expression
    /// share the same compiled function.
    /// </summary>
    private static readonly IDictionary<string, Func<IDictionary<string, object>, object>> indirectMembers;

    /// <summary>
    /// Source member name to DTO destination name; Dictionary.Add throws on a duplicate source
    /// name, which fails the static constructor.
    /// </summary>
    private static readonly IDictionary<string, string> memberAssignments;

    /// <summary>
    /// Maps every key of memberAssignments to its group key: the first name in its expression's
    /// member list, or the name itself for direct maps.
    /// </summary>
    private static readonly IDictionary<string, string> memberGroups;

    private readonly HistoryObjectResolver objectResolver;

    public DtoHistoryResolver(HistoryObjectResolver objectResolver)
    {
      this.objectResolver =
        objectResolver ?? throw new ArgumentNullException(nameof(objectResolver));
    }

    static DtoHistoryResolver()
    {
      var members = MapperFactory.Instance.Config.FindTypeMapFor<TEntity, TDto>().MemberMaps
        .Where(m => !m.Ignored);

      var indirectMemberDictionary = new Dictionary<string, Func<IDictionary<string, object>, object>>();
      var memberAssignmentDictionary = new Dictionary<string, string>();
      var groups = new Dictionary<string, IEnumerable<string>>();

      foreach (var member in members)
        if (member.SourceMember != null)
        {
          memberAssignmentDictionary.Add(member.SourceMember.Name, member.DestinationName);
        }
        else if (member.CustomMapExpression != null)
        {
          // A fresh visitor per expression keeps Members and Parameter specific to that
          // expression.
          var propertyResolver = new PropertyResolver();
          Expression expression = Expression.Convert(
            propertyResolver.Visit(member.CustomMapExpression.Body), typeof(object)
            );

          // First() throws if the expression reads no entity member, and Add throws if two
          // expressions yield the same first member.
          groups.Add(propertyResolver.Members.First(), propertyResolver.Members);

          // For RückstellungInfo, the outer Convert-to-object wrapping a conditional gets a new
          // test: whether the "RückstellungDatum" entry, cast to DateTime?, has a value. Both
          // branches are kept, and any other shape is left unchanged.
          if (member.DestinationName == "RückstellungInfo")
          {
            var uOuter = expression as UnaryExpression;
            if (uOuter?.Operand is ConditionalExpression condition)
            {
              var rückstellungDatumHasValue =
                Expression.PropertyOrField(
                  Expression.Convert(
                    Expression.Property(propertyResolver.Parameter, "Item",
                      Expression.Constant("RückstellungDatum")),
                    typeof(DateTime?)),
                  "HasValue");

              var conditionNew = condition.Update(rückstellungDatumHasValue, condition.IfTrue, condition.IfFalse);
              expression = uOuter.Update(conditionNew);
            }
          }
          // Every rewritten access reads through the dictionary indexer on this parameter, so the
          // dictionary passed in must hold each member name used.
          var f = Expression.Lambda<Func<IDictionary<string, object>, object>>(
            expression, propertyResolver.Parameter
            ).Compile();

          foreach (var v in propertyResolver.Members)
          {
            indirectMemberDictionary.Add(v, f);
            memberAssignmentDictionary.Add(v, member.DestinationName);
          }
        }

      indirectMembers = new ReadOnlyDictionary<string, Func<IDictionary<string, object>, object>>(
        indirectMemberDictionary);
      memberAssignments = new ReadOnlyDictionary<string, string>(memberAssignmentDictionary);

      // Example: if an expression reads A and B and Members lists A first, both A and B map to A.
      memberGroups = memberAssignmentDictionary.Keys.ToDictionary(
        m => m,
        m => groups.FirstOrDefault(g => g.Value.Any(v => v == m)).Key ?? m);
    }
    /// <summary>
    /// Replaces each entity member access in a map expression with a dictionary read of that
    /// member's name and collects the names it replaces.
    /// </summary>
    private class PropertyResolver : ExpressionVisitor
    {
      public ParameterExpression Parameter { get; } = Expression.Parameter(
        typeof(IDictionary<string, object>));

      private readonly ICollection<string> members = new HashSet<string>();

      public IEnumerable<string> Members
      {
        get { return members.ToArray(); }
      }

      /// <summary>
      /// The most recently visited member-init, used to detect a PersonListDto created after a
      /// RückstellungInfo or RejectedInfo init.
      /// </summary>
      private MemberInitExpression lastNew;

      protected override Expression VisitMemberInit(MemberInitExpression node)
      {
        if (lastNew != null)
        {
          if (
            lastNew.Type == typeof(RückstellungInfo)
            || lastNew.Type == typeof(RejectedInfo)
            )
          {
            // Only the Id binding is rebuilt and the other bindings are dropped; the casts throw
            // unless Id is bound to a nested member access.
            if (node.Type == typeof(PersonListDto))
            {
              PropertyInfo propertyInfo =
                typeof(PersonListDto).GetProperty(nameof(PersonListDto.Id));

              // PersonListDto.Id binding
              MemberBinding memberBinding = node.Bindings.OfType<MemberAssignment>().First(
                b => b.Member.Name == nameof(PersonListDto.Id));

              var memberExpression = (MemberExpression)((MemberAssignment)memberBinding).Expression;

              // Referenzierten Member Name ermitteln: pPerson.PersonId
              var sourceMemberName = ((MemberExpression)memberExpression.Expression).Member.Name +
                                     memberExpression.Member.Name;

              // neuen Expression-Body für nachfolgende Member-Crawls anlegen
              UnaryExpression targetMemberExpression = Expression.Convert(
                Expression.Property(Parameter, "Item", Expression.Constant(sourceMemberName)),
                typeof(int));

              // mache Itemwert null-safe
              BinaryExpression checkExpression = Expression.NotEqual(
                Expression.Convert(
                  Expression.Property(Parameter, "Item", Expression.Constant(sourceMemberName)),
                  typeof(int?)), Expression.Constant(null));

              // neuen Person-Binding mit Value
              MemberInitExpression memberInitExpression = Expression.MemberInit(
                Expression.New(typeof(PersonListDto)), Expression.Bind(
                  propertyInfo, targetMemberExpression));

              // Yields null instead of a PersonListDto when the dictionary holds null for that
              // name; children are not visited further.
              ConditionalExpression conditionExpression = Expression.Condition(
                checkExpression, memberInitExpression, Expression.Constant(
                  null, typeof(PersonListDto)));

              // zu member-Liste von Rückhalteinfo hinzufügen
              members.Add(sourceMemberName);

              // neuen Member zurückgeben
              return conditionExpression;
            }
          }
        }

        lastNew = node;
        return base.VisitMemberInit(node);
      }

      protected override Expression VisitMember(MemberExpression node)
      {
        if (node.Expression?.Type.Implements<TEntity>() == true)
        {
          members.Add(node.Member.Name);
          // Converting back to the member's type keeps the surrounding expression's types valid.
          return Expression.Convert(
            Expression.Property(Parameter, "Item", Expression.Constant(node.Member.Name)),
            node.Type);
        }

        return base.VisitMember(node);
      }
    }

    /// <summary>
    /// Runs lazily as an iterator and yields nothing when items is null.
    /// </summary>
    public IEnumerable<ValueChangedItem> Resolve(TEntity obj, IEnumerable<HistoryItem> items)
    {
      if (items != null)
      {
        // Property name to (ModifiedAt to value); ToDictionary throws if two items with the same
        // ModifiedAt both record one property.
        var sortedItems = items.OrderByDescending(i => i.ModifiedAt)
          .SelectMany(i => i.Values.Select(v => new
          { i.ModifiedAt, PropertyName = v.Key, Value = v.Value }))
          .GroupBy(e => e.PropertyName)
          .ToDictionary(
            g => g.Key,
            g => g.ToDictionary(e => e.ModifiedAt, e => e.Value));

        // Takes the value stored with the earliest change at or after dateTime, or the entity's
        // current value if none exists. Example: changes at 10:00 and 12:00, asked for 11:00,
        // gives the 12:00 entry.
        object ValueAt(DateTime dateTime, string propertyName)
        {
          if (!sortedItems.TryGetValue(propertyName, out var changes) || !changes.Any(e => e.Key >= dateTime))
            return typeof(TEntity).GetProperty(propertyName).GetValue(obj);

          return changes.Where(e => e.Key >= dateTime).OrderByDescending(e => e.Key).Last().Value;
        }

        var objAsRechnung = obj as Telrovik.DataModels.Rechnung.Rechnung;

        // An expired deadline adds one entry dated at the deadline, built from the current values
        // of the RückstellungFrist group; the indexer throws if that member is unmapped.
        if (objAsRechnung is { RückstellungFrist: not null } && objAsRechnung.RückstellungFrist < DateTime.Now)
          yield return new ValueChangedItem
          {
            Date = objAsRechnung.RückstellungFrist.Value,
            Property = nameof(RechnungDto.RückstellungInfo),
            OldValue = ResolveValue(
              memberGroups["RückstellungFrist"],
              memberGroups
                .Where(g => g.Value == memberGroups["RückstellungFrist"])
                .Select(g => g.Key)
                .ToDictionary(
                  g => g, g => ValueAt(DateTime.Now, g))
              )
          };

        foreach (var item in items)
        {
          // Names that are not mapped to the DTO are dropped, and the rest are grouped so one
          // entry is produced per DTO property.
          var groups = item.Values.Where(v => memberGroups.ContainsKey(v.Key))
            .GroupBy(v => memberGroups[v.Key]).ToArray();

          foreach (var group in groups)
          {
            var members = memberGroups.Where(g => g.Value == group.Key)
              .Select(g => g.Key).ToArray();

            // Copied so that filling in values does not alter the history item.
            var values = new Dictionary<string, object>(item.Values);

            foreach (var m in members.Where(m => !values.ContainsKey(m)))
              values.Add(m, ValueAt(item.ModifiedAt, m));

            // A deadline older than the change means it expired first. An entry dated at the
            // deadline, with no person, is emitted, and then all group values are set to null for
            // the change's own entry.
            if (
              members.Contains("RückstellungFrist")
              && values.Any(
                e => e.Key == "RückstellungFrist"
                     && e.Value is DateTime dateTime
                     && dateTime < item.ModifiedAt
                ))
            {
              yield return new ValueChangedItem
              {
                Date = (DateTime)values["RückstellungFrist"],
                OldValue = ResolveValue(group.Key, values),
                Property = memberAssignments[group.Key]
              };

              foreach (var m in members)
                values[m] = null;
            }

            yield return new ValueChangedItem
            {
              Date = item.ModifiedAt,
              OldValue = ResolveValue(group.Key, values),
              Person = item.Person,
              Property = memberAssignments[group.Key]
            };
          }
        }
      }
    }

    /// <summary>
    /// Group keys of custom expressions go through their compiled function. Non-null values that
    /// HistoryObjectResolver treats as object properties are resolved through it, otherwise the raw
    /// value is returned. values[name] throws if the name is missing.
    /// </summary>
    private object ResolveValue(string name, IDictionary<string, object> values)
    {
      if (indirectMembers.TryGetValue(name, out var func))
        return func(values);
      if (values[name] != null
          && HistoryObjectResolver.IsObjectProperty(name, typeof(TEntity) == typeof(Aufteilung)))
        return objectResolver.ResolveValue(name, values);

      return values[name];
    }
  }
}
