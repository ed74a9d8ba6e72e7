/*
 * Defines AutoMapper maps in both directions between workflow-definition entities and their DTOs.
 * The entities covered are checks, conditions and check relations. Derived types take over their
 * base type's member rules through IncludeBase. The reverse maps skip keys, parent links and
 * navigation members, so mapping a DTO onto an entity leaves those untouched. Property conditions
 * keep their value as a string; on the way to the DTO it is converted to the type of the property
 * it names, either as one value or as a list, depending on the operator.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using AutoMapper;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.BusinessObjects.Rechnung.WorkflowDefinition;
using Telrovik.BusinessObjects.Staff;
using Telrovik.DataModels.Rechnung;
using Telrovik.DataModels.Staff;
using Telrovik.Shared;
using Telrovik.Utils;

namespace Telrovik.BusinessLogicLayer.Rechnung
{
  public class WorkflowProfile : DtoProfile
  {
    public WorkflowProfile()
    {
      // Besides the ModifiedBy member, which goes through HasMinimalReference, the reverse map
      // ignores Id, so mapping a DTO never changes the entity's key.
      MappingExpressionExtensions.HasMinimalReference<WorkflowDto, WorkflowDefinition, PersonListDto, Person>(CreateMap<WorkflowDefinition, WorkflowDto>()
        .ForMember(m => m.Beziehungen, o => o.MapFrom(v => v.Beziehungen))
      .ReverseMap()
        .ForMember(m => m.Id, o => o.Ignore())
        .ForMember(m => m.Beziehungen, o => o.MapFrom(v => v.Beziehungen))
      , m => m.ModifiedBy, v => v.ModifiedBy);

      //Prüfung
      CreateMap<Prüfung, PrüfungDto>()
      .ReverseMap()
        .ForMember(m => m.Persons, o => o.MapFrom((v,entity) => GetMany<Person>(v.Persons)))
        .ForMember(m => m.Groups, o => o.MapFrom((v, entity) => GetMany<Group>(v.Groups)))
        .ForMember(m => m.WorkflowDefinitionId, o => o.Ignore())
        .ForMember(m => m.WorkflowDefinition, o => o.Ignore())
      ;

      // The check subtypes take over the Prüfung rules. In the reverse direction these resolve
      // Persons and Groups through GetMany from the DTO's collections and leave the parent
      // workflow link alone.
      CreateMap<Aufteilungsprüfung, AufteilungsprüfungDto>()
        .IncludeBase<Prüfung, PrüfungDto>()
      .ReverseMap();
      CreateMap<Rechnungsprüfung, RechnungsprüfungDto>()
        .IncludeBase<Prüfung, PrüfungDto>()
      .ReverseMap();

      //Condition
      CreateMap<Condition, ConditionDto>()
      .ReverseMap()
        .ForMember(m => m.Id, o => o.Ignore())
      ;
      // Only a PrüfungId crosses the boundary. In the reverse direction it becomes a new
      // Rechnungsprüfung that carries nothing but that Id.
      MappingExpressionExtensions.HasMinimalReference<AuditConditionDto, AuditCondition, PersonListDto, Person>(CreateMap<AuditCondition, AuditConditionDto>()
        .IncludeBase<Condition, ConditionDto>()
        .ForMember(m => m.PrüfungId, o => o.MapFrom(v => v.Prüfung.Id))
      .ReverseMap()
      , m => m.Person, v => v.Person)
          .ForMember(m => m.Prüfung, o => o.MapFrom(v => new Rechnungsprüfung { Id = v.PrüfungId }));

      // Value and Values are filled by the two helpers below, so for any operator at most one of
      // them is set.
      CreateMap<PropertyCondition, PropertyConditionDto>()
        .IncludeBase<Condition, ConditionDto>()
        .ForMember(m => m.Value, o => o.MapFrom(MapToTypedValue))
        .ForMember(m => m.Values, o => o.MapFrom(MapToTypedValues))
        .ReverseMap()
      ;

      CreateMap<AufteilungCondition, AufteilungConditionDto>()
        .IncludeBase<PropertyCondition, PropertyConditionDto>()
      .ReverseMap();

      CreateMap<RechnungCondition, RechnungConditionDto>()
        .IncludeBase<PropertyCondition, PropertyConditionDto>()
      .ReverseMap();

      //Prüfungsbeziehung
      CreateMap<PrüfungsbeziehungBase, PrüfungsbeziehungBaseDto>()
        .ForMember(m => m.Conditions, o => o.MapFrom(v => v.Conditions))
      .ReverseMap()
        .ForMember(m => m.Conditions, o => o.MapFrom(v => v.Conditions))
        .ForMember(m => m.WorkflowDefinitionId, o => o.Ignore())
        .ForMember(m => m.WorkflowDefinition, o => o.Ignore())
        .ForMember(m => m.Source, o => o.Ignore())
        .ForMember(m => m.Target, o => o.Ignore())
        .ForMember(m => m.Id, o => o.Ignore())
      ;

      CreateMap<Prüfungsbeziehung, PrüfungsbeziehungDto>()
        .IncludeBase<PrüfungsbeziehungBase, PrüfungsbeziehungBaseDto>()
      .ReverseMap()
      ;
      CreateMap<Startbeziehung, StartbeziehungDto>()
        .IncludeBase<PrüfungsbeziehungBase, PrüfungsbeziehungBaseDto>()
      .ReverseMap()
      ;
      CreateMap<Endbeziehung, EndbeziehungDto>()
        .IncludeBase<PrüfungsbeziehungBase, PrüfungsbeziehungBaseDto>()
      .ReverseMap()
      ;
    }

    private static object MapToTypedValue(PropertyCondition condition, PropertyConditionDto dto)
    {
      // In and NotIn conditions hold a list, which MapToTypedValues supplies instead.
      if (condition.Operator == ConditionOperator.In || condition.Operator == ConditionOperator.NotIn)
        return null;
      if (condition.Value == null)
        return condition.Value;
      // The target type is the one found at the condition's Property path: on Rechnung for a
      // RechnungCondition, otherwise on Aufteilung. For a property of type int, the string "42"
      // becomes the int 42.
      return TypeDescriptor.GetConverter(PropertyPathValueResolver.GetPropertyType(condition is RechnungCondition ? typeof(Telrovik.DataModels.Rechnung.Rechnung) : typeof(Aufteilung), condition.Property)).ConvertFrom(condition.Value);
    }

    private static IEnumerable<object> MapToTypedValues(PropertyCondition entity, PropertyConditionDto dto)
    {
      // The list form applies only to In and NotIn; every other operator takes the single value.
      if (entity.Operator != ConditionOperator.In && entity.Operator != ConditionOperator.NotIn)
        return null;
      TypeConverter converter = TypeDescriptor.GetConverter(PropertyPathValueResolver.GetPropertyType(entity is RechnungCondition ? typeof(Telrovik.DataModels.Rechnung.Rechnung) : typeof(Aufteilung), entity.Property));
      // For In and NotIn, Value must not be null. Items are not trimmed, so "1, 2" gives the
      // converter " 2". Select is lazy, so each item is converted only when the list is
      // enumerated.
      return entity.Value.Split(',').Select<string, object>(converter.ConvertFrom);
    }
  }
}
