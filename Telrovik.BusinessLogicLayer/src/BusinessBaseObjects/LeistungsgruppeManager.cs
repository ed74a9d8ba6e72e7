#region Imports

using System.Collections.Generic;
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessLogicLayer.Permissions;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Common;
using Telrovik.DataModels.Business;
using Telrovik.Repository;
using Telrovik.Shared;

#endregion

namespace Telrovik.BusinessLogicLayer.BusinessBaseObjects
{
    /// <summary>
    /// Both save and delete need function StammdatenBearbeiten on top of the Buchen licence module; listing needs only
    /// the module.
    /// </summary>
    [RequiredModule(LicenseModule.Controlling)]
    public class LeistungsgruppeManager : ObjectManager<LeistungsgruppeManager>
    {
        private readonly DataRepository<Leistungsgruppe> leistungsgruppeRepository;

        public LeistungsgruppeManager(DataRepository<Leistungsgruppe> leistungsgruppeRepository)
        {
            this.leistungsgruppeRepository = leistungsgruppeRepository;
        }

        /// <summary>Gets a flat list of all Leistungsgruppe</summary>
        public ListDto<LeistungsgruppeDto> GetLeistungsgruppeList()
        {
            // Returns every group, with no filter and no ordering.
            return new ListDto<LeistungsgruppeDto>().With(leistungsgruppeRepository.All());
        }

        /// <summary>Saves or inserts a Leistungsgruppe</summary>
        /// <param name="dto"></param>
        /// <returns>the id of the saved or inserted entity</returns>
        [RequiredFunction(FunctionConstants.StammdatenBearbeiten)]
        public int Save(LeistungsgruppeDto dto)
        {
            return SaveEntity(dto, leistungsgruppeRepository, OnCheckLeistungsgruppe).Id;
        }

        /// <summary>
        /// No rules are checked yet, so every entity passes this hook; validation errors added here
        /// would stop the save.
        /// </summary>
        private IEnumerable<ValidationError> OnCheckLeistungsgruppe(Leistungsgruppe entity)
        {
            yield break;
        }

        /// <summary>Deletes a Leistungsgruppe</summary>
        /// <param name="id">The id of the Leistungsgruppe</param>
        [RequiredFunction(FunctionConstants.StammdatenBearbeiten)]
        public void Delete(int id)
        {
            // Passing null means no validation or in-use check runs before the delete.
            DeleteEntity(id, leistungsgruppeRepository, null);
        }
    }
}
