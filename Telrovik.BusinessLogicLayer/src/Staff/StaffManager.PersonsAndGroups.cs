using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessLogicLayer.Helpers;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.BusinessObjects.Permissions;
using Telrovik.BusinessObjects.Staff;
using Telrovik.DataModels;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling;
using Telrovik.DataModels.Staff;
using Telrovik.Repository;
using Telrovik.Shared;
using Telrovik.Utils;

namespace Telrovik.BusinessLogicLayer.Staff
{
    /// <summary>
    /// The staff administration: persons and groups with their functions. Writing needs the
    /// functions the entities require (persons 12, groups 3074), which the repositories check.
    /// </summary>
    public partial class StaffManager
    {
        private readonly DataRepository<Person> personRepository = new DataRepository<Person>();
        private readonly DataRepository<Group> groupRepository = new DataRepository<Group>();

        public ListDto<PersonPreviewDto> GetPersonList(bool showDeletedItems)
        {
            return new ListDto<PersonPreviewDto>().With(personRepository.AllOptionalWithDeleted(showDeletedItems));
        }

        /// <summary>
        /// The person with the preview data of its current part-time block and the functions it
        /// inherits from its groups; deleted persons can be opened as well. Id 0 gives an empty
        /// editable person, which SavePerson creates.
        /// </summary>
        public PersonEditorDto GetPerson(int id)
        {
            var person = id == 0 ? null : personRepository.All(DeletedScope.All).WithId(id).SingleOrDefault()
                ?? throw new EntityNotFoundException(typeof(Person), id);
            var editorDto = new PersonEditorDto
            {
                Groups = groupRepository.All().IncludeReferences<Group, GroupPermissionListDto>().ToList<GroupPermissionListDto>().ToArray(),
                Personalkategorien = new PermissiveRepository<Personalkategorie>().All().OrderBy(k => k.Sortierung).ToList<PersonalkategorieDto>().ToArray(),
                Kostenstellen = new PermissiveRepository<Kostenstelle>().All().ToList<KostenstelleListDto>().ToArray(),
                Dto = new PersonDto { IsWritable = true, Groups = new GroupPermissionListDto[0], FunctionAllocations = new FunctionAllocationDto[0], Teilzeitblöcke = new TeilzeitblockWithKategorieDto[0], LoginInformations = new LoginInformationDto[0] }
            };
            editorDto.With<PersonEditorDto, PersonDto, Person>(person);
            if (person == null)
                return editorDto;
            // The PersonDto map leaves the preview data of the current part-time block out.
            var preview = Mapper.Map<PersonPreviewDto>(person);
            editorDto.Dto.Abteilung = preview.Abteilung;
            editorDto.Dto.Kategorie = preview.Kategorie;
            editorDto.Dto.HoursPerWeek = preview.HoursPerWeek;
            editorDto.Dto.ArbeitszeitKommentar = preview.ArbeitszeitKommentar;
            editorDto.Dto.Eintrittsdatum = preview.Eintrittsdatum;
            editorDto.Dto.Austrittsdatum = preview.Austrittsdatum;
            editorDto.Dto.HasLoginInformation = preview.HasLoginInformation;
            editorDto.Dto.Austritt = person.Zeiträume.OfType<Austritt>().ToDictionary(a => (BasisDto.BasisType)a.BasisType, a => a.Beginn);
            editorDto.Dto.ImplicitAllowedFunctions = GetImplicitFunctions(person.ImplicitFunctionAllocations);
            return editorDto;
        }

        /// <summary>
        /// The part-time blocks and leaving dates sent are the person's Zeiträume: a block with a
        /// stored id updates it, one with id 0 is added, and stored ones not sent are removed. The
        /// logins sent are the person's logins (see <see cref="SetLoginInformations"/>) where the
        /// current person may manage logins (Anmeldedaten verwalten).
        /// </summary>
        public int SavePerson(PersonDto dto)
        {
            return SaveEntity(dto, personRepository, (person, d) =>
            {
                person.Zeiträume ??= new List<TeilzeitblockBase>();
                var zeiträume = (d.Teilzeitblöcke ?? new TeilzeitblockWithKategorieDto[0])
                    .Select(t => (TeilzeitblockBase)Mapper.Map(t, person.Teilzeitblöcke.SingleOrDefault(e => t.Id != 0 && e.Id == t.Id) ?? new Teilzeitblock()))
                    .Concat((d.Austritt ?? new Dictionary<BasisDto.BasisType, DateTime>()).Select(a =>
                    {
                        var austritt = person.Zeiträume.OfType<Austritt>().SingleOrDefault(e => (BasisDto.BasisType)e.BasisType == a.Key) ?? new Austritt { BasisType = (BasisType)a.Key };
                        austritt.Beginn = a.Value;
                        return austritt;
                    }))
                    .ToList();
                foreach (var removed in person.Zeiträume.Except(zeiträume).ToList())
                    person.Zeiträume.Remove(removed);
                person.Zeiträume.AddRange(zeiträume.Except(person.Zeiträume).ToList());
                // As the groups and functions (StaffProfile), the logins are only written by those
                // who may manage them.
                if (d.LoginInformations != null && personRepository.CurrentPerson.SatisfiesFunction(Functions.PersonalverwaltungFunctions.AnmeldedatenVerwalten))
                    SetLoginInformations(person, d.LoginInformations);
            }).Id;
        }

        /// <summary>
        /// A domain user (DOMAIN\name, name@domain) logs in without a password, any other user name
        /// with the password sent, of which the hash is kept; without a password a login keeps the
        /// stored one. The user name is part of a login's key, so a changed one replaces the login.
        /// </summary>
        private static void SetLoginInformations(Person person, IEnumerable<LoginInformationDto> dtos)
        {
            person.LoginInformations ??= new List<LoginInformation>();
            var logins = dtos.Select(d =>
            {
                var login = person.LoginInformations.SingleOrDefault(l => d.Id != 0 && l.Id == d.Id);
                if (login == null || login.Username != d.Username || (login is LoginAndPasswordInformation) == d.IsDomainUser)
                {
                    var passwordHash = (login as LoginAndPasswordInformation)?.PasswordHash;
                    login = d.IsDomainUser ? new LoginInformation() : new LoginAndPasswordInformation { PasswordHash = passwordHash };
                    login.Username = d.Username;
                    login.Person = person;
                }
                if (login is LoginAndPasswordInformation withPassword && d.Password != null)
                {
                    var password = new SecureString();
                    foreach (char c in d.Password)
                        password.AppendChar(c);
                    withPassword.Password = password;
                }
                return login;
            }).ToList();
            foreach (var removed in person.LoginInformations.Except(logins).ToList())
                person.LoginInformations.Remove(removed);
            foreach (var added in logins.Except(person.LoginInformations).ToList())
                person.LoginInformations.Add(added);
        }

        public void DeletePerson(int id)
        {
            DeleteEntity(id, personRepository);
        }

        /// <summary>
        /// The data model keeps no pictures of persons, so a person has none: the first request
        /// gets an empty picture, later ones are told that nothing changed.
        /// </summary>
        public PersonPicture GetPersonPicture(PersonPictureRequest request)
        {
            if (!People.Any(p => p.Id == request.PersonId))
                throw new EntityNotFoundException(typeof(Person), request.PersonId);
            return new PersonPicture { HasChanged = request.After == null, FileByteStream = new MemoryStream() };
        }

        public IEnumerable<GroupListDto> GetAllGroups()
        {
            return groupRepository.All().ToList<GroupListDto>().ToArray();
        }

        public ListDto<GroupPreviewDto> GetGroupPreviewList()
        {
            return new ListDto<GroupPreviewDto>().With(groupRepository.All());
        }

        /// <summary>
        /// The group with the functions it inherits from its parent groups, and the groups and
        /// persons to choose its subgroups and members from; id 0 gives an empty editable group.
        /// </summary>
        public GroupEditorDto GetGroup(int id)
        {
            var group = id == 0 ? null : groupRepository.All().WithId(id).SingleOrDefault()
                ?? throw new EntityNotFoundException(typeof(Group), id);
            var editorDto = new GroupEditorDto
            {
                AllGroups = groupRepository.All().ToList<GroupListDto>().ToArray(),
                AllPersons = People.ToList<PersonListDto>().ToArray(),
                Dto = new GroupDto { IsWritable = true, Children = new GroupListDto[0], Persons = new PersonListDto[0], FunctionAllocations = new FunctionAllocationDto[0] }
            };
            editorDto.With<GroupEditorDto, GroupDto, Group>(group);
            if (group == null)
                return editorDto;
            editorDto.Dto.ImplicitAllowedFunctions = GetImplicitFunctions(group.ImplicitFunctionAllocations);
            return editorDto;
        }

        public int SaveGroup(GroupDto dto)
        {
            return SaveEntity(dto, groupRepository).Id;
        }

        public void DeleteGroup(int id)
        {
            DeleteEntity(id, groupRepository);
        }

        private FunctionAllocationDto[] GetImplicitFunctions(IEnumerable<GroupFunctionAllocation> allocations)
        {
            return allocations.Select(a =>
            {
                var dto = Mapper.Map<FunctionAllocationDto>(a);
                dto.ImplicitThrough = a.Principal.Name;
                return dto;
            }).ToArray();
        }
    }
}
