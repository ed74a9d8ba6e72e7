/*
 * Builds the AutoMapper configuration for the business layer. The singleton Instance creates one
 * MapperConfiguration lazily, and GetNewMapper builds a fresh one on each call. CreateMappings
 * composes DtoProfile exports through MEF, then applies global rules to every map: it ignores
 * read-only and audit, history, access-list and attachment members, and it replaces or ignores
 * members that need an unlicensed module. The license state is read while the configuration is
 * built, so Instance keeps the grants in force at first use, while GetNewMapper picks up the
 * current state. The remaining methods look up source or destination types among the configured
 * maps.
 */
using AutoMapper;
using AutoMapper.EquivalencyExpression;
using Telrovik.BusinessObjects.Extensions;
using Telrovik.Shared;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Reflection;

namespace Telrovik.BusinessLogicLayer.Mapper
{
    public class MapperFactory
    {
        /// <summary>
        /// Lazy's default mode builds the instance once under concurrent access, and it caches an
        /// exception thrown during construction and rethrows it on each access.
        /// </summary>
        private static readonly Lazy<MapperFactory> lazy = new Lazy<MapperFactory>(() => new MapperFactory());

        public static MapperFactory Instance { get { return lazy.Value; } }

        public MapperConfiguration Config { get; private set; }

        /// <summary>
        /// Filled by ComposeParts in CreateMappings, and replaced each time CreateMappings runs.
        /// </summary>
        [ImportMany(typeof(DtoProfile))]
        protected IEnumerable<DtoProfile> Profiles { get; set; }

        /// <summary>
        /// Each call returns a new mapper over the shared configuration.
        /// </summary>
        public IMapper GetMapper()
        {
            return Config.CreateMapper();
        }

        private MapperFactory()
        {
            // MapperConfiguration invokes CreateMappings during construction, inside the Lazy
            // factory.
            Config = new MapperConfiguration(CreateMappings);
        }

        internal IMapper GetNewMapper()
        {
            var config = new MapperConfiguration(CreateMappings);
            return config.CreateMapper();
        }

        private void CreateMappings(IMapperConfigurationExpression config)
        {
            using (var catalog = new ApplicationCatalog())
            {
                var container = new CompositionContainer(catalog);
                container.ComposeParts(this);
            }

            // Maps collections by item equivalency instead of replacing them.
            config.AddCollectionMappers();               // Adds support for collection maps

            foreach (var profile in Profiles)
                config.AddProfile(profile);

            // AddGlobalIgnore matches destination members whose names start with the given text,
            // not only exact names.
            config.AddGlobalIgnore("IsWritable");
            config.AddGlobalIgnore("IsDeletable");
            config.AddGlobalIgnore("ValidationErrors");
            // Read-only destination properties are ignored, so the mapper never tries to set them.
            config.ForAllPropertyMaps(m => m.DestinationMember is PropertyInfo dest && !dest.CanWrite, (o, e) => o.Ignored = true);

            config.ForAllMaps((map, expr)
                =>
                {
                    // Only the Dto-to-entity direction skips identity and audit fields, so mapping
                    // a DTO onto an entity leaves them untouched. Entity-to-Dto maps still copy
                    // them.
                    if (typeof(BusinessObjects.Common.Dto).IsAssignableFrom(map.SourceType) && typeof(DataModels.Base.EntityBase).IsAssignableFrom(map.DestinationType))
                        expr
                            .ForMember("Id", o => o.Ignore())
                            .ForMember("CreatedAt", o => o.Ignore())
                            .ForMember("CreatedBy", o => o.Ignore())
                            .ForMember("CreatedById", o => o.Ignore())
                            .ForMember("ModifiedAt", o => o.Ignore())
                            .ForMember("ModifiedBy", o => o.Ignore())
                            .ForMember("ModifiedById", o => o.Ignore());

                    // Both sides must implement their own INotDeletable. The checks below test
                    // only the destination type.
                    if (typeof(BusinessObjects.Common.INotDeletable).IsAssignableFrom(map.SourceType) && typeof(DataModels.Interfaces.INotDeletable).IsAssignableFrom(map.DestinationType))
                        expr
                            .ForMember("DeletedAt", o => o.Ignore())
                            .ForMember("DeletedBy", o => o.Ignore())
                            .ForMember("DeletedById", o => o.Ignore());

                    if (typeof(DataModels.Historization.IKeepsHistory).IsAssignableFrom(map.DestinationType))
                        expr
                            .ForMember("EntityHistory", o => o.Ignore())
                            .ForMember("EntityHistoryId", o => o.Ignore());

                    if (typeof(DataModels.Permission.IAccessListControlled).IsAssignableFrom(map.DestinationType))
                        expr
                            .ForMember("AccessControlList", o => o.Ignore())
                            .ForMember("AccessControlListId", o => o.Ignore());

                    if (typeof(DataModels.Attachment.IHasAttachments).IsAssignableFrom(map.DestinationType))
                        expr
                            .ForMember("Attached", o => o.Ignore())
                            .ForMember("AttachedId", o => o.Ignore());

                    // Evaluated once per map while the configuration is built. If all modules are
                    // licensed, no member is touched.
                    var licensedModules = License.LicenseManager.GetLicensedModules();
                    if (LicenseModule.All != licensedModules)
                    {
                        // Pairs where neither the source nor the destination property carries
                        // RequiredModuleAttribute are dropped, and members that are not properties
                        // yield no attribute.
                        var unlicensedMembers = map.PropertyMaps
                            .Select(m => new { SourceMember = m.SourceMember, SourceMemberAttribute = (m.SourceMember as PropertyInfo)?.GetAttribute<Shared.RequiredModuleAttribute>(), DestinationMember = m.DestinationMember, DestinationMemberAttribute = (m.DestinationMember as PropertyInfo)?.GetAttribute<Shared.RequiredModuleAttribute>() })
                            .Where(e => e.DestinationMemberAttribute != null || e.SourceMemberAttribute != null);

                        foreach (var member in unlicensedMembers)
                        {
                            // The destination's attribute takes precedence over the source's.
                            var attr = member.DestinationMemberAttribute ?? member.SourceMemberAttribute;
                            if (!License.LicenseManager.IsLicensed(attr.Module))
                            {
                                // With a default, the destination always receives the default,
                                // whatever the source holds. Without one, the member keeps its
                                // existing value.
                                if (attr.HasDefaultValue)
                                    expr.ForMember(member.DestinationMember.Name, o => o.MapFrom(s => attr.DefaultValue));
                                else
                                    expr.ForMember(member.DestinationMember.Name, o => o.Ignore());
                            }
                        }
                    }
                }
            );
        }

        /// <summary>
        /// Returns the source of the first map whose destination is type. First throws if no map
        /// has that destination, and with several it picks whichever comes first.
        /// </summary>
        public Type GetOriginalType(Type type)
        {
            var maps = Config.GetAllTypeMaps();
            var map = maps.First(m => m.DestinationType == type);
            return map.SourceType;
        }

        public Type GetOriginalType(object value)
        {
            return GetOriginalType(value.GetType());
        }

        public Type GetDtoType(Type type, IList<Type> interfaceTypes)
        {
            // Entity proxies subclass the real entity, and only the base type has registered maps.
            if (type.Module.ScopeName == "EntityProxyModule") // dirty - need't EF namespace here
                type = type.BaseType;

            // Every listed interface must be implemented by the destination. First throws when no
            // map remains.
            var maps = Config.GetAllTypeMaps().Where(m => m.SourceType == type);
            foreach (var interfaceType in interfaceTypes)
                maps = maps.Where(m => m.DestinationType.GetInterfaces().Contains(interfaceType));
            return maps.First().DestinationType;
        }

        /// <summary>
        /// After finding a DTO, walks up its base types while the base still implements
        /// interfaceType. With C deriving from B deriving from A, where B implements it and A does
        /// not, C yields B.
        /// </summary>
        public Type GetFirstDtoTypeWithInterface(Type type, Type interfaceType, IList<Type> additionalinterfaceTypes = null)
        {
            var interfaceTypes = new List<Type> { interfaceType };
            if (additionalinterfaceTypes != null)
                interfaceTypes.AddRange(additionalinterfaceTypes);
            var dtoType = GetDtoType(type, interfaceTypes);
            while (dtoType.BaseType.GetInterfaces().Contains(interfaceType))
                dtoType = dtoType.BaseType;
            return dtoType;
        }
    }
}
