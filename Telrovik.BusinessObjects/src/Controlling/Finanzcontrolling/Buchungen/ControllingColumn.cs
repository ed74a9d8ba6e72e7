/*
 * Models the columns of a controlling view: each column pairs a definition with its values and
 * plan comments, and each value is keyed by two nullable group ids. Definitions form a small
 * hierarchy whose Equals and GetHashCode chain through base calls. Two definitions therefore match
 * only when they share the concrete type, the year offset and every field each level adds.
 */
using Telrovik.BusinessObjects.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen
{
  public class ControllingColumn
  {
    public ControllingColumnDefinitionBase Definition { get; set; }
    public IEnumerable<ControllingColumnValue> Values { get; set; }
    public IEnumerable<PlankommentarDto> Plankommentare { get; set; }
  }

  public class ControllingColumnDefinition : ControllingColumnDefinitionBasisType
  {
    public MonthPeriod MonthPeriod { get; set; }

    public PlanstandDto Planstand { get; set; }
    public DateTime? LastImportDate { get; set; }

    /// <summary>
    /// Nullable LastImportDate compares with ==, so two nulls are equal; every field checked here
    /// is also folded into GetHashCode, keeping equal objects at equal hashes.
    /// </summary>
    public override bool Equals(object obj)
    {
      return obj is ControllingColumnDefinition definition &&
            base.Equals(obj) &&
            EqualityComparer<MonthPeriod>.Default.Equals(MonthPeriod, definition.MonthPeriod) &&
            EqualityComparer<PlanstandDto>.Default.Equals(this.Planstand, definition.Planstand) &&
            LastImportDate == definition.LastImportDate;
    }

    public override int GetHashCode()
    {
      int hashCode = 1144962596;
      // Each level multiplies the running hash by the same factor and adds its parent's hash, then
      // each of its own fields, in the same order as the checks in Equals.
      hashCode = (hashCode * -1521134295) + base.GetHashCode();
      hashCode = (hashCode * -1521134295) + EqualityComparer<MonthPeriod>.Default.GetHashCode(MonthPeriod);
      hashCode = (hashCode * -1521134295) + EqualityComparer<PlanstandDto>.Default.GetHashCode(this.Planstand);
      hashCode = (hashCode * -1521134295) + LastImportDate.GetHashCode();
      return hashCode;
    }
  }

  /// <summary>
  /// KnownType lets data contract serialization resolve these subclasses where only the base type
  /// is declared.
  /// </summary>
  [KnownType(typeof(ControllingColumnDefinitionBasisType))]
  [KnownType(typeof(ControllingColumnSteigerungDefinition))]
  public abstract class ControllingColumnDefinitionBase
  {
    public int SystemYearOffset { get; set; }

    public override bool Equals(object obj)
    {
      // Only instances of the same concrete type with the same offset compare equal here; subclasses
      // narrow this further by also checking their own fields.
      return obj is ControllingColumnDefinitionBase definition &&
        obj.GetType() == this.GetType() &&
        this.SystemYearOffset == definition.SystemYearOffset;
    }

    /// <summary>
    /// Only the offset and a constant go in here, so equal offsets give an equal base part and
    /// subclasses add their own fields on top.
    /// </summary>
    public override int GetHashCode()
    {
      int hashCode = 1562901538;
      hashCode = hashCode + this.SystemYearOffset.GetHashCode();
      return hashCode;
    }
  }

  [KnownType(typeof(ControllingColumnDefinition))]
  [KnownType(typeof(ControllingColumnKommentarDefinition))]
  public abstract class ControllingColumnDefinitionBasisType : ControllingColumnDefinitionBase
  {
    public BasisDto.BasisType BasisType { get; set; }

    public override bool Equals(object obj)
    {
      return obj is ControllingColumnDefinitionBasisType type &&
            base.Equals(obj) &&
            BasisType == type.BasisType;
    }

    public override int GetHashCode()
    {
      int hashCode = -1250693189;
      hashCode = (hashCode * -1521134295) + base.GetHashCode();
      hashCode = (hashCode * -1521134295) + BasisType.GetHashCode();
      return hashCode;
    }
  }

  /// <summary>
  /// Equal only when the concrete type, offset, basis type and IsBemerkung all match.
  /// </summary>
  public class ControllingColumnKommentarDefinition : ControllingColumnDefinitionBasisType
  {
    public bool IsBemerkung { get; set; }

    public override bool Equals(object obj)
    {
      return obj is ControllingColumnKommentarDefinition definition &&
        base.Equals(obj) &&
        IsBemerkung == definition.IsBemerkung;
    }

    public override int GetHashCode()
    {
      int hashCode = -1129065683;
      hashCode = (hashCode * -1521134295) + base.GetHashCode();
      hashCode = (hashCode * -1521134295) + IsBemerkung.GetHashCode();
      return hashCode;
    }
  }

  /// <summary>
  /// With no fields of its own, two instances are equal exactly when their SystemYearOffset
  /// matches, through the base type check.
  /// </summary>
  public class ControllingColumnSteigerungDefinition : ControllingColumnDefinitionBase
  {

  }
}

namespace Telrovik.BusinessObjects.Controlling
{

  /// <summary>
  /// Both group ids are nullable, so code reading values must handle either one being absent.
  /// </summary>
  public class ControllingColumnValue
  {
    public int? AGroupId { get; set; }
    public int? BGroupId { get; set; }
    public decimal Value { get; set; }
  }
}
