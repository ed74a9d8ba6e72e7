/*
 * Manages seasonal curves. It lists them as DTOs, each flagged with whether it is writable. It
 * saves a DTO after checking that its name is unique and rebuilding its monthly distribution
 * entries. It deletes a curve unless a Kostenart still references it. Save and Delete each replace
 * the lazily loaded cache afterwards, so the next read of SaisonkurveCache reloads all curves with
 * their Verteilungen.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using AutoMapper;
using AutoMapper.QueryableExtensions;
using Telrovik.DataModels.Base;
using Telrovik.Repository;
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessLogicLayer.Permissions;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Common;
using Telrovik.Shared;
using Telrovik.DataModels.Business;
namespace Telrovik.BusinessLogicLayer.BusinessBaseObjects
{
   
    public class SaisonkurveManager : ObjectManager<SaisonkurveManager>
    {
        private readonly DataRepository<Saisonkurve> saisonkurveRepository;
        /// <summary>
        /// The Lazy is replaced rather than cleared, and nothing is queried until its Value is
        /// first read.
        /// </summary>
        private Lazy<IEnumerable<Saisonkurve>> saisonkurveCache;

        public SaisonkurveManager(DataRepository<Saisonkurve> saisonkurveRepository)
        {
            this.saisonkurveRepository = saisonkurveRepository;
            ResetCache();
        }

        private void ResetCache()
        {
            // AsNoTracking plus ToArray loads detached entities once, so later cache reads don't
            // query the database until ResetCache installs a new Lazy.
            saisonkurveCache = new Lazy<IEnumerable<Saisonkurve>>(() => saisonkurveRepository.All().Include(s => s.Verteilungen).AsNoTracking().ToArray());
        }

        public ListDto<SaisonkurveDto> GetSaisonkurveList()
        {
            var list = new List<SaisonkurveDto>();
            // The writability check is fetched once and applied to each loaded entity.
            var writableFunc = saisonkurveRepository.GetIsWritableFunc();
            foreach (var saisonkurve in saisonkurveRepository.All().IncludeReferences<Saisonkurve,SaisonkurveDto>().ToList())
            {
                var dto = Mapper.Map<SaisonkurveDto>(saisonkurve);
                dto.IsWritable = writableFunc(saisonkurve);

                list.Add(dto);
            }

            var result = new ListDto<SaisonkurveDto>(list);
            result.SetMetadata<Saisonkurve>();
            return result;
        }


        [RequiredFunction(new uint[] { FunctionConstants.StammdatenBearbeiten })]
        public int Save(SaisonkurveDto dto)
        {
            Saisonkurve saisonkurve;
            // Id 0 means a new curve. Any other Id must already exist, or an
            // EntityNotFoundException is thrown.
            if (dto.Id != 0)
            {
                saisonkurve = saisonkurveRepository.Get(dto.Id);
                if (saisonkurve == null)
                    throw new EntityNotFoundException(typeof(Saisonkurve), dto.Id);
            }
            else
            {
                saisonkurve = new Saisonkurve();
            }

            // For a new curve dto.Id is 0, so any existing curve with the same name collides. On
            // update, the curve itself is excluded.
            if (saisonkurveRepository.All().Any(s => s.Name == dto.Name && s.Id != dto.Id))
            {
                throw new DtoValidationException(nameof(SaisonkurveListDto.Name), $"Der Name \"{dto.Name}\" ist bereits vergeben.");
            }

            saisonkurve = Mapper.Map(dto, saisonkurve);

            // The old entries are cleared before the collection is replaced by one built from the
            // twelve monthly values.
            saisonkurve.Verteilungen?.Clear();
            // GetVerteilungen is an iterator, so its sum check only runs here at ToList, still
            // before anything is saved.
            saisonkurve.Verteilungen = GetVerteilungen(dto.M1, dto.M2, dto.M3, dto.M4, dto.M5, dto.M6,
                    dto.M7, dto.M8, dto.M9, dto.M10, dto.M11, dto.M12).ToList();

            saisonkurveRepository.Save(saisonkurve);

            // Runs only after a successful save, so if the repository save throws, the existing
            // cache is kept.
            ResetCache();

            return saisonkurve.Id;
        }


        [RequiredFunction(new uint[] { FunctionConstants.StammdatenBearbeiten })]
        public void Delete(int id)
        {
            // The usage check runs before the lookup, so a curve still in use fails with
            // ObjectInUseException before its existence is checked.
            CheckKostenart(id);

            var saisonkurve = saisonkurveRepository.Get(id);
            if (saisonkurve == null)
                throw new EntityNotFoundException(typeof(Saisonkurve), id);

            saisonkurveRepository.Delete(saisonkurve);

            ResetCache();
        }


        private static IEnumerable<SaisonkurveVerteilung> GetVerteilungen(params decimal[] values)
        {
            // The shares must sum to exactly one. For example, four months at 0.25 and eight at 0
            // passes.
            if(values.Sum() != decimal.One)
                throw new ArgumentException("Die Verteilungen ergeben nicht 100%.", nameof(values));

            int index = 1;
            foreach (decimal t in values)
            {
                // Zero months produce no entry, but index still advances. For example, values 0,
                // 0.5, 0.5 yield entries for Monat 2 and 3.
                if (t != decimal.Zero)
                {
                    (int numerator, int denominator) = Saisonkurve.ShortenFraction(t);
                    yield return new SaisonkurveVerteilung
                    {
                        Monat = index,
                        Anteil = new Fraction(numerator, denominator)
                    };
                }
                index++;
            }
        }



        private void CheckKostenart(int saisonkurveId)
        {
            // Takes the curve referenced by the first matching Kostenart, whose name is used only
            // in the error message.
            var kostenart = new PermissiveRepository<Kostenart>().All()
                .Where(k => k.SaisonkurveId == saisonkurveId)
                .Select(l => l.Saisonkurve).FirstOrDefault();

            if (kostenart != null)
                throw new ObjectInUseException($"Die Saisonkurve '{kostenart.Name}' kann nicht gelöscht werden, da noch mindestens eine Kostenart diese Saisonkurve verwendet.");
        }

        /// <summary>
        /// The first read after construction or after a reset triggers the repository load.
        /// </summary>
        internal IEnumerable<Saisonkurve> SaisonkurveCache => saisonkurveCache.Value;
    }
}
