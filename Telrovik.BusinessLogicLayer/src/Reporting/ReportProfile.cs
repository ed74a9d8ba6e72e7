/*
 * Configures AutoMapper maps from report metadata and typed report parameters to DTOs, and from
 * key/description pairs to typed parameter-value DTOs. The base parameter map ignores Object,
 * DefaultValue and IsSetDynamically and includes each typed parameter, so those typed maps also
 * apply when the declared source is the base type. Each typed parameter map copies DefaultValue
 * into Value. The As maps send any mapping aimed at a base DTO type to the matching concrete DTO.
 */
using AutoMapper;
using Telrovik.Reporting.Metadata;
using Telrovik.BusinessObjects.Reporting;
using System.Collections.Generic;
using Telrovik.BusinessLogicLayer.Mapper;

namespace Telrovik.BusinessLogicLayer.Reporting
{
    public class ReportProfile : DtoProfile
    {
        /// <summary>
        /// All maps are registered here in the constructor, where AutoMapper reads a profile's
        /// configuration.
        /// </summary>
        public ReportProfile()
        {

            // Relies only on matching member names, since no members are configured.
            CreateMap<ReportMetadata, ReportDto>();

            //report parameter
            CreateMap<ReportParameter, ReportParameterDto>()
                .ForMember(m => m.Object, o => o.Ignore())
                .ForMember(m => m.DefaultValue, o => o.Ignore())
                .ForMember(m => m.IsSetDynamically, o => o.Ignore())
                .Include<ReportBoolParameter, ReportParameterDto>()
                .Include<ReportIntegerParameter, ReportParameterDto>()
                .Include<ReportStringParameter, ReportParameterDto>()
                .Include<ReportDateParameter, ReportParameterDto>();

            //bool
            CreateMap<ReportBoolParameter, ReportBoolParameterDto>()
                .ForMember(m => m.Value, opt => opt.MapFrom(src => src.DefaultValue))
                .ForMember(m => m.Object, o => o.Ignore())
                .ForMember(m => m.IsSetDynamically, o => o.Ignore());

            //integer
            CreateMap<ReportIntegerParameter, ReportIntegerParameterDto>()
                .ForMember(m => m.Value, opt => opt.MapFrom(src => src.DefaultValue))
                .ForMember(m => m.Object, o => o.Ignore())
                .ForMember(m => m.IsSetDynamically, o => o.Ignore());

            //string
            CreateMap<ReportStringParameter, ReportStringParameterDto>()
                .ForMember(m => m.Value, opt => opt.MapFrom(src => src.DefaultValue))
                .ForMember(m => m.Object, o => o.Ignore())
                .ForMember(m => m.IsSetDynamically, o => o.Ignore());

            //DateTime
            CreateMap<ReportDateParameter, ReportDateParameterDto>()
                .ForMember(m => m.Value, opt => opt.MapFrom(src => src.DefaultValue))
                .ForMember(m => m.Object, o => o.Ignore())
                .ForMember(m => m.IsSetDynamically, o => o.Ignore());

            #region Contravariance mapping

            // With ReportParameterDto as the destination, As switches to the
            // ReportBoolParameterDto map, so a list of ReportParameterDto receives the concrete
            // DTO with Value taken from DefaultValue rather than a bare base DTO.
            CreateMap<ReportBoolParameter, ReportParameterDto>().As<ReportBoolParameterDto>();
            // Same redirection for integer parameters, keeping the typed Value in the result.
            CreateMap<ReportIntegerParameter, ReportParameterDto>().As<ReportIntegerParameterDto>();
            CreateMap<ReportStringParameter, ReportParameterDto>().As<ReportStringParameterDto>();
            CreateMap<ReportDateParameter, ReportParameterDto>().As<ReportDateParameterDto>();

            #endregion

            #region ReportParameterValue

            //Bool
            CreateMap<KeyValuePair<bool,string>, ReportParameterBoolValueDto>()
                .ConstructUsing(x =>new  ReportParameterBoolValueDto { Description = x.Value, Value = x.Key})
                .ForAllMembers(o => o.Ignore());

            //Integer
            CreateMap<KeyValuePair<int, string>, ReportParameterIntegerValueDto>()
                .ConstructUsing(x => new ReportParameterIntegerValueDto { Description = x.Value, Value = x.Key})
                .ForAllMembers(o => o.Ignore());

            //String
            CreateMap<KeyValuePair<string, string>, ReportParameterStringValueDto>()
                .ConstructUsing(x => new ReportParameterStringValueDto { Description = x.Value, Value = x.Key})
                .ForAllMembers(o => o.Ignore());

            //DateTime
            CreateMap<KeyValuePair<System.DateTime, string>, ReportParameterDateValueDto>()
                .ConstructUsing(x => new ReportParameterDateValueDto { Description = x.Value, Value = x.Key })
                .ForAllMembers(o => o.Ignore());
            #endregion

            #region ReportParameterValue Contravariance

            // With ReportParameterValueDto as the destination, a bool pair is mapped through the
            // typed map above, which builds the DTO in ConstructUsing and then ignores all members
            // so nothing overwrites it. For example, the pair (true, "Yes") yields a
            // ReportParameterBoolValueDto with Value true and Description "Yes".
            CreateMap<KeyValuePair<bool, string>, ReportParameterValueDto>().As<ReportParameterBoolValueDto>();
            // For example, the pair (5, "Five") yields a ReportParameterIntegerValueDto with Value
            // 5 and Description "Five".
            CreateMap<KeyValuePair<int, string>, ReportParameterValueDto>().As<ReportParameterIntegerValueDto>();
            CreateMap<KeyValuePair<string, string>, ReportParameterValueDto>().As<ReportParameterStringValueDto>();
            CreateMap<KeyValuePair<System.DateTime, string>, ReportParameterValueDto>().As<ReportParameterDateValueDto>();


            #endregion
        }
    }
}
