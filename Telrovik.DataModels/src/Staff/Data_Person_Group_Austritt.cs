/*
 * Maps staff data for the database: groups and persons that hold numbered function allocations,
 * login records with hashed passwords, and dated part-time and exit periods for each person.
 * Person.SatisfiesFunction grants everything to admins, then lets a person-level Deny win, then
 * checks the person's own Allow entries, and finally asks each direct group, which checks its own
 * allocations and those of the groups in its AllParents. The group hierarchy is mapped twice:
 * Parents/Children for direct links and AllParents/AllChildren, which the code here only reads and
 * never fills from the direct links. A person's current block, department and active state come
 * from the latest Ist period that has begun by today.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Data.Entity.ModelConfiguration;
using System.Security;
using Telrovik.DataModels.Rechnung;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Interfaces;
using Telrovik.Shared;
using Telrovik.Utils;
using Telrovik.DataModels.Historization;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Attributes;
using DelegateDecompiler;
using DecimalPrecision = Telrovik.DataModels.Attributes.DecimalPrecision;
using Telrovik.DataModels.Controlling.Kapazitäten;
using Telrovik.DataModels.Business;
using System.Collections;
using System.ComponentModel.Composition;
using Telrovik.DataModels.Controlling;

namespace Telrovik.DataModels.Staff
{
    /// <summary>
    /// Keeps a function as its raw Number; readers turn it into a Function with a uint cast.
    /// </summary>
    [Serializable]
    public abstract class FunctionAllocation : Minimal
    {
        public int Number { get; set; }
    }

    [Serializable]
    [RequiredFunction(RequiredFunctionAttribute.AccessType.Write, FunctionConstants.PersonalverwaltungFunctions.BerechtigungenVerwalten)]
    [DefaultPermission(CanCreate = true, CanWrite = true)]
    public class Group : EntityBase, IPrincipal, IParents<Group>, IHasParentsChilds<Group>
    {
        [Required]
        public virtual string Name { get; set; }
        public virtual string Description { get; set; }

        // this list ist used in context of modifying a single group - doesn't have to contain childrens
        public virtual ICollection<Person> Persons { get; set; }
        // this list of person is more like a complete list for displaying - contains also persons from childrens of this group
        public IEnumerable<Person> ActualPersons => Persons?.Where(p => !p.DeletedAt.HasValue).With(AllChildren?.SelectMany(g => g.Persons.Where(p => !p.DeletedAt.HasValue)));
        public virtual ICollection<Group> Children { get; set; }
        public virtual ICollection<Group> Parents { get; set; }
        public virtual ICollection<GroupFunctionAllocation> FunctionAllocations { get; set; }
        /// <summary>
        /// Draws only on the groups in AllParents, so this group's own FunctionAllocations are not
        /// included.
        /// </summary>
        public IEnumerable<GroupFunctionAllocation> ImplicitFunctionAllocations =>
            AllParents.SelectMany(g => g.FunctionAllocations);

        /// <summary>
        /// Group allocations carry no Permission, so every one counts as an allow; an empty array
        /// replaces a null collection so callers can enumerate without a check.
        /// </summary>
        public IEnumerable<Function> AllowedFunctions =>
            FunctionAllocations?.Select(
                i => new Function((uint)i.Number)) ??
            new Function[] { };

        public virtual ICollection<Group> AllChildren { get; set; }
        public virtual ICollection<Group> AllParents { get; set; }
        /// <summary>
        /// Throws on a duplicate number and creates the list on first use, so a new group can take
        /// functions before it is loaded with allocations.
        /// </summary>
        public void AddAllowedFunction(Function function)
        {
            if (FunctionAllocations?.Any(e => e.Number == function.Value) == true)
                throw new ArgumentException("Function already present.", nameof(function));
            if (FunctionAllocations == null)
                FunctionAllocations = new List<GroupFunctionAllocation>();
            FunctionAllocations.Add(new GroupFunctionAllocation
            {
                Number = (int)function.Value
            });
        }

        /// <summary>
        /// Throws when no allocation has the number; otherwise removes the first allocation that
        /// matches.
        /// </summary>
        public void RemoveAllowedFunction(Function function)
        {
            if (FunctionAllocations?.All(e => e.Number != function.Value) == true)
                throw new ArgumentException("Function not present.", nameof(function));
            var allocation = FunctionAllocations.First(e => e.Number == function.Value);
            FunctionAllocations.Remove(allocation);
        }

        /// <summary>
        /// Checks its own allowed functions first, then the direct AllowedFunctions of each group
        /// in AllParents without calling SatisfiesFunction on them; groups have no Deny entries, so
        /// nothing here can refuse a function.
        /// </summary>
        public bool SatisfiesFunction(Function function)
        {
            if (AllowedFunctions?.Any(f => function.SatisfiedBy(f)) != true)
                return AllParents?.Any(g => g.AllowedFunctions.Any(f => function.SatisfiedBy(f))) == true;
            return true;
        }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// The two many-to-many relationships are paired explicitly because Group has two collection
    /// pairs of its own type, and Entity Framework cannot infer which collection is the inverse of
    /// which.
    /// </summary>
    public class GroupConfiguration : EntityTypeConfiguration<Group>
    {
        public GroupConfiguration()
        {
            HasMany(e => e.Parents).WithMany(e => e.Children);
            HasMany(e => e.AllParents).WithMany(e => e.AllChildren);
        }
    }
    public class GroupFunctionAllocation : FunctionAllocation
    {
        [Key, ForeignKey("Principal"), Column(Order = 2)]
        public int PrincipalId { get; set; }

        [Required, Cascade]
        public virtual Group Principal { get; set; }
    }

    public class Personalkategorie : Minimal
    {
        [Index(IsUnique = true), MaxLength(100)]
        public string Name { get; set; }
        public int Sortierung { get; set; }
        public decimal Verteilung { get; set; }
    }

    /// <summary>
    /// Unlike group allocations, these carry a Permission, so a person can hold explicit Deny
    /// entries; the owner fields are marked NonSerialized so that serializing an allocation does
    /// not pull in the whole Person graph.
    /// </summary>
    [Export(typeof(Minimal)), Serializable]
    public class PersonFunctionAllocation : FunctionAllocation
    {
        [Key, ForeignKey("Principal"), Column(Order = 2)][field: NonSerialized]
        public int PrincipalId { get; set; }

        [Required, Cascade][field: NonSerialized]
        public virtual Person Principal { get; set; }

        public FunctionPermission Permission { get; set; }
    }

    /// <summary>
    /// The unique index on Username makes each login name unique across all persons, not only
    /// within one person.
    /// </summary>
    [Serializable, Table("LoginInformations"), RequiredFunction(RequiredFunctionAttribute.AccessType.Write, FunctionConstants.PersonalverwaltungFunctions.AnmeldedatenVerwalten), DefaultPermission(CanCreate = true, CanWrite = true)]
    public class LoginInformation : Minimal
    {
        [Cascade][field: NonSerialized]
        public virtual Person Person { get; set; }

        [Key, ForeignKey("Person"), Column(Order = 2)][field: NonSerialized]
        public int PersonId { get; set; }

        [Key, Column(Order = 3), Index(IsUnique = true)]
        public string Username { get; set; }
    }

    /// <summary>
    /// Shares the LoginInformations table with its base type, so plain logins and logins with a
    /// password hash are stored as rows of one table.
    /// </summary>
    [Serializable, Table("LoginInformations")]
    public class LoginAndPasswordInformation : LoginInformation
    {
        [field: NonSerialized]
        public byte[] PasswordHash { get; set; }

        [NotMapped]
        public SecureString Password
        {
            // Write-only: the SecureString is hashed at once and only the hash is kept; assigning
            // null clears the stored hash.
            set { PasswordHash = value == null ? null : CryptoUtils.GenerateHash(value); }
        }
    }

    [RequiredFunction(RequiredFunctionAttribute.AccessType.Write, FunctionConstants.Personalverwaltung), DefaultPermission(CanCreate = true, CanWrite = true)]
    public class Person : EntityBase, IPrincipal, IComparable, INotDeletable, IKeepsHistory, IValidatableObject
    {
        public string Titel { get; set; }
        [Required]
        public string Nachname { get; set; }
        [Required]
        public string Vorname { get; set; }

        [Computed]
        public string Name => (!string.IsNullOrEmpty(Titel) ? Titel + " " : "") + Vorname + " " + Nachname;

        public override string ToString()
        {
            return Name;
        }

        [Index(IsUnique = true), Required, MaxLength(15)]
        public string PN { get; set; }

        [Required]
        public Sex Geschlecht { get; set; }
        public string EMail { get; set; }
        public virtual ICollection<Group> Groups { get; set; }
        /// <summary>
        /// Combines the direct groups with every ancestor in each group's AllParents, so
        /// permissions and allocations inherited from higher groups are reached.
        /// </summary>
        public IEnumerable<Group> ActualGroups =>
            Groups.With(Groups?.SelectMany(g => g.AllParents));

        public virtual ICollection<LoginInformation> LoginInformations { get; set; }
        public string Position { get; set; }

        /// <summary>
        /// For each Ist block begun by today, the block only counts if no later Ist period of any
        /// kind has begun by today. If the latest such period is an Austritt, no block qualifies
        /// and the person is inactive. Example: an Ist block of 0.5 followed by an Ist exit that
        /// starts later, also before today, gives false.
        /// </summary>
        [Computed]
        public bool IsActive => Teilzeitblöcke.Where(t => t.BasisType == BasisType.Ist && t.Beginn <= DateTime.Today &&
           !Zeiträume.Any(t2 => t2.BasisType == BasisType.Ist && t2.Beginn <= DateTime.Today && t2.Beginn > t.Beginn)).Any(t => t.Teilzeit > 0);

        /// <summary>
        /// Uses the same latest-Ist-period filter as IsActive; it is null when the person has no
        /// such block or has left, which also makes Abteilung null.
        /// </summary>
        [Computed]
        public Teilzeitblock CurrentTeilzeitblock => Teilzeitblöcke.FirstOrDefault(t => t.BasisType == BasisType.Ist && t.Beginn <= DateTime.Today &&
           !Zeiträume.Any(t2 => t2.BasisType == BasisType.Ist && t2.Beginn <= DateTime.Today && t2.Beginn > t.Beginn));

        [Computed]
        public Kostenstelle Abteilung => CurrentTeilzeitblock?.Abteilung;

        public string Arbeitgeber { get; set; }

        public DateTime? BefristetBis { get; set; }

        public virtual ICollection<PersonFunctionAllocation> FunctionAllocations { get; set; }

        /// <summary>
        /// Yields the person's own allocations, Deny entries included, before the allocations
        /// inherited through groups.
        /// </summary>
        public IEnumerable<FunctionAllocation> ActualFunctionAllocations
        {
            get
            {
                foreach (var allocation in FunctionAllocations)
                    yield return allocation;
                foreach (var allocation in ImplicitFunctionAllocations)
                    yield return allocation;
            }
        }

        /// <summary>
        /// Yields nothing when ActualGroups is null; an ancestor reached through several groups
        /// yields its allocations once for each time it appears.
        /// </summary>
        public IEnumerable<GroupFunctionAllocation> ImplicitFunctionAllocations
        {
            get
            {
                if (ActualGroups == null)
                    yield break;
                foreach (var group in ActualGroups)
                    foreach (var allocation in group.FunctionAllocations)
                        yield return allocation;
            }
        }

        /// <summary>
        /// Only Allow entries count; Deny entries are read separately in SatisfiesFunction.
        /// </summary>
        public IEnumerable<Function> AllowedFunctions =>
            FunctionAllocations?.Where(a => a.Permission == FunctionPermission.Allow)
                .Select(a => new Function((uint)a.Number)) ?? new Function[] { };

        public void AddAllowedFunction(Function function)
        {
            // The duplicate check ignores Permission, so a number that already has a Deny entry
            // cannot be added as an Allow.
            if (FunctionAllocations?.Any(e => e.Number == function.Value) == true)
                throw new ArgumentException("Function already present.", nameof(function));
            if (FunctionAllocations == null)
                FunctionAllocations = new List<PersonFunctionAllocation>();
            FunctionAllocations.Add(new PersonFunctionAllocation
            {
                Number = (int)function.Value,
                Permission = FunctionPermission.Allow
            });
        }

        /// <summary>
        /// Removes the entry whatever its Permission, so it also removes a Deny entry; Single
        /// throws if two entries share the number.
        /// </summary>
        public void RemoveAllowedFunction(Function function)
        {
            if (FunctionAllocations.All(e => e.Number != function.Value))
                throw new ArgumentException("Function not present.", nameof(function));
            var allocation = FunctionAllocations.Single(e => e.Number == function.Value);
            FunctionAllocations.Remove(allocation);
        }

        /// <summary>
        /// The order decides precedence: admin grants everything, then a Deny entry matching the
        /// function itself or one it IsA refuses it even if it is allowed directly or through a
        /// group, then the person's own allows, then each direct group's check.
        /// </summary>
        public bool SatisfiesFunction(Function function)
        {
            if (IsAdmin)
                return true;
            if (FunctionAllocations?.Any(f =>
                f.Permission == FunctionPermission.Deny &&
                (function == (Function)f.Number ||
                function.IsA((Function)f.Number))) == true)
                return false;
            if (AllowedFunctions?.Any(f => function.SatisfiedBy(f)) == true)
                return true;
            if (Groups?.Any(g => g.SatisfiesFunction(function)) == true)
                return true;
            return false;
        }

        /// <summary>
        /// Orders by Nachname, then by Vorname. A non-Person argument is passed to
        /// string.CompareTo(object), which compares a string against both names and throws for any
        /// other non-null type.
        /// </summary>
        public int CompareTo(object obj)
        {
            var other = obj as Person;
            if (other == null)
                return Nachname.CompareTo(obj) == 0 ? Vorname.CompareTo(obj) : Nachname.CompareTo(obj);
            return Nachname.CompareTo(other.Nachname) == 0 ? Vorname.CompareTo(other.Vorname) : Nachname.CompareTo(other.Nachname);
        }
        /// <summary>
        /// Yields one result for each duplicated username. For periods it allows at most one exit
        /// per BasisType and rejects any block of that BasisType starting on or after that type's
        /// exit date.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            if (LoginInformations != null)
                foreach (var name in LoginInformations.GroupBy(i => i.Username).Where(g => g.Count() > 1).Select(g => g.Key))
                    yield return new ValidationResult("Der Benutzername \"" + name + "\" wurde mehrfach angegeben.", new string[] { nameof(LoginInformations) });

            if (Zeiträume != null)
            {
                if (Zeiträume.OfType<Austritt>().GroupBy(e => e.BasisType).Any(g => g.Count() > 1))
                    yield return new ValidationResult("Es darf pro Typ (Plan, Ist, Forecast) nur ein Austrittsdatum festgelegt sein.", new string[] { nameof(BasisType), nameof(Teilzeitblöcke) });

                if (Zeiträume.OfType<Austritt>().Any(a => Teilzeitblöcke.Any(t => t.BasisType == a.BasisType && t.Beginn.Date >= a.Beginn)))
                    yield return new ValidationResult("Zeitabschnitte können nicht nach dem Austritt beginnen.", new string[] { nameof(Teilzeitblöcke) });
            }
        }

        /// <summary>
        /// Groups are checked through SatisfiesFunction, so Administration granted on an ancestor
        /// group makes the person admin; person-level Deny entries are not consulted here.
        /// </summary>
        public bool IsAdmin => AllowedFunctions?.Contains(Functions.Administration) == true ||
                       Groups?.Any(g => g.SatisfiesFunction(Functions.Administration)) == true;
        /// <summary>
        /// Soft deletion: a set DeletedAt hides the person from Group.ActualPersons instead of
        /// removing the row.
        /// </summary>
        public DateTime? DeletedAt { get; set; }
        public int? DeletedById { get; set; }
        public virtual Person DeletedBy { get; set; }
        public int? EntityHistoryId { get; set; }
        public virtual EntityHistory EntityHistory { get; set; }

        [Computed]
        public IEnumerable<Teilzeitblock> Teilzeitblöcke => Zeiträume.OfType<Teilzeitblock>();

        public virtual ICollection<TeilzeitblockBase> Zeiträume { get; set; }

        [NonTracking]
        public NotificationEvents NotificationImmediateExcluded { get; set; }

        [NonTracking]
        public NotificationEvents NotificationDailySummary { get; set; }

        public bool Anonymised { get; set; }
    }
    /// <summary>
    /// Pairs Person.Groups with Group.Persons as one many-to-many link; CreatedBy and ModifiedBy
    /// are optional and have no inverse collection.
    /// </summary>
    public class PersonConfigurator : EntityTypeConfiguration<Person>
    {
        public PersonConfigurator()
        {
            HasMany(p => p.Groups).WithMany(g => g.Persons);
            HasOptional(p => p.CreatedBy).WithMany();
            HasOptional(p => p.ModifiedBy).WithMany();
        }
    }

    /// <summary>
    /// The shared unique index over PersonId, BasisType and Beginn allows only one period per
    /// person, type and start date within the table that holds them.
    /// </summary>
    public abstract class TeilzeitblockBase : Minimal
    {
        private const string uniqueKey = "Unique_Teilzeitblock";

        public virtual Person Person { get; set; }

        [Column(Order = 2), Key, Index(uniqueKey, Order = 1, IsUnique = true)]
        public int PersonId { get; set; }

        [Index(uniqueKey, Order = 2, IsUnique = true)]
        public BasisType BasisType { get; set; }

        /// <summary>
        /// Date of beginning
        /// </summary>
        [Index(uniqueKey, Order = 3, IsUnique = true), DataType(DataType.Date)]
        public DateTime Beginn { get; set; }
    }

    /// <summary>
    /// Teilzeit is a fraction from 0 to 1, for example 0.5 for half time, stored with four decimal
    /// places; a value of 0 makes IsActive false.
    /// </summary>
    public class Teilzeitblock : TeilzeitblockBase
    {
        public virtual Personalkategorie Kategorie { get; set; }
        public int KategorieId { get; set; }
        public virtual Kostenstelle Abteilung { get; set; }
        public int AbteilungId { get; set; }
        /// <summary>
        /// In percentage.
        /// </summary>
        [Required, Range(0d, 1d)]
        [DecimalPrecision(5, 4)]
        public decimal Teilzeit { get; set; }
        public string Kommentar { get; set; }

        public virtual ICollection<Kostenstellenkapazität> Kapazitäten { get; set; }
    }
    /// <summary>
    /// Has no fields of its own: a period of this type marks the exit for its BasisType, which ends
    /// the active state in IsActive and limits later blocks in Validate.
    /// </summary>
    public class Austritt : TeilzeitblockBase
    {
    }
}
