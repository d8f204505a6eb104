/*
 * Builds the single AutoMapper configuration used by the application, through the static Mapper
 * API, so that code elsewhere can call Mapper.Map between database entities in Models.DBModels and
 * their DTO, order and print models. All of it happens inside one call to InitMapperConfig, which
 * must run before any mapping; with the static AutoMapper API, a Map call made before Initialize
 * fails instead of mapping. Each CreateMap line registers one direction only, since ReverseMap is
 * not used, so most pairs appear twice. Members are matched by AutoMapper's name conventions,
 * because no ForMember customisation is given anywhere.
 */
using AutoMapper;
using Models.DBModels;
using Models.DtoModels;
using Models.DtoModels.MealOrder;
using Models.PrintModels;

namespace DravaTro.ViewModelHelper
{
    /// <summary>
    /// Derives from Profile but defines no maps in a constructor; all configuration is done by the
    /// static method below, so creating an instance of this class registers nothing.
    /// </summary>
    public class MapperProfile : Profile
    {
        /// <summary>
        /// Call this once at startup; calling Mapper.Initialize again replaces the whole static
        /// configuration instead of adding to it.
        /// </summary>
        public static void InitMapperConfig()
        {
            // Every CreateMap and the CreateMissingTypeMaps flag must be set inside this lambda,
            // because the configuration is built from it once, when Initialize runs.
            Mapper.Initialize(cfg =>
            {
                // the business layer converts many more model pairs (DtoMapper.Convert) than are listed here
                cfg.CreateMissingTypeMaps = true;
                #region 基础

                // Entity-to-DTO and DTO-to-entity are separate registrations; removing either one
                // leaves that direction to the on-demand maps enabled above instead of making it
                // fail.
                cfg.CreateMap<t_table_type, t_table_typeDto>();
                cfg.CreateMap<t_table_typeDto, t_table_type>();

                cfg.CreateMap<t_table_info, t_table_infoDto>();
                cfg.CreateMap<t_table_infoDto, t_table_info>();

                cfg.CreateMap<t_bi_type, t_bi_typeDto>();
                cfg.CreateMap<t_bi_typeDto, t_bi_type>();

                cfg.CreateMap<t_bi_product, t_bi_productDto>();
                cfg.CreateMap<t_bi_productDto, t_bi_product>();

                // The same entity also maps to a second DTO type, so t_bi_product converts to
                // either t_bi_productDto or t_bi_productwarnDto depending on the destination type
                // requested.
                cfg.CreateMap<t_bi_product, t_bi_productwarnDto>();
                cfg.CreateMap<t_bi_productwarnDto, t_bi_product>();

                // A DTO-to-DTO pair with no entity involved; only properties with matching names
                // are copied between the two print models.
                cfg.CreateMap<Print_SignDto, t_print_infoDto>();
                cfg.CreateMap<t_print_infoDto, Print_SignDto>();

                // Only the entity-to-DTO direction is declared for this pair and the next one;
                // converting back relies on a map created on demand.
                cfg.CreateMap<t_bi_product_date, t_bi_product_dateDto>();

                cfg.CreateMap<t_bi_comb_set, t_bi_comb_setDto>();

                cfg.CreateMap<t_bi_product_spec, t_bi_product_specDto>();
                cfg.CreateMap<t_bi_product_specDto, t_bi_product_spec>();

                cfg.CreateMap<t_cook_group, t_cook_groupDto>();
                cfg.CreateMap<t_cook_groupDto, t_cook_group>();

                cfg.CreateMap<t_cook_info, t_cook_infoDto>();
                cfg.CreateMap<t_cook_infoDto, t_cook_info>();

                cfg.CreateMap<t_bi_unit, t_bi_unitDto>();
                cfg.CreateMap<t_bi_unitDto, t_bi_unit>();

                cfg.CreateMap<t_bi_payway, t_bi_paywayDto>();
                cfg.CreateMap<t_bi_paywayDto, t_bi_payway>();

                cfg.CreateMap<t_sale_payway, t_sale_paywayDto>();
                cfg.CreateMap<t_sale_paywayDto, t_sale_payway>();

                cfg.CreateMap<t_bi_reason_info, t_bi_reason_infoDto>();
                cfg.CreateMap<t_bi_reason_infoDto, t_bi_reason_info>();

                cfg.CreateMap<t_vip_type, t_vip_typeDto>();
                cfg.CreateMap<t_vip_typeDto, t_vip_type>();

                cfg.CreateMap<t_vip_info, t_vip_infoDto>();
                cfg.CreateMap<t_vip_infoDto, t_vip_info>();

                #endregion

                #region 餐饮

                cfg.CreateMap<t_mealbase_info, t_mealbase_infoDto>();
                cfg.CreateMap<t_mealbase_infoDto, t_mealbase_info>();

                cfg.CreateMap<t_mealorder_info, t_mealorder_infoDto>();
                cfg.CreateMap<t_mealorder_infoDto, t_mealorder_info>();

                cfg.CreateMap<t_recommended_product, t_recommended_productDto>();
                cfg.CreateMap<t_recommended_productDto, t_recommended_product>();

                cfg.CreateMap<t_short_message, t_short_messageDto>();
                cfg.CreateMap<t_short_messageDto, t_short_message>();

                #endregion

                #region PRINT

                cfg.CreateMap<t_print_model, t_print_modelDto>();
                cfg.CreateMap<t_print_modelDto, t_print_model>();

                cfg.CreateMap<t_kitchen_set, t_kitchen_setDto>();
                cfg.CreateMap<t_kitchen_setDto, t_kitchen_set>();

                cfg.CreateMap<t_kitchen_set_dish, t_kitchen_set_dishDto>();
                cfg.CreateMap<t_kitchen_set_dishDto, t_kitchen_set_dish>();

                cfg.CreateMap<t_mp_store_type, t_mp_store_typeDto>();
                cfg.CreateMap<t_mp_store_typeDto, t_mp_store_type>();

                cfg.CreateMap<t_print_detail, t_print_detailDto>();
                cfg.CreateMap<t_print_detailDto, t_print_detail>();

                cfg.CreateMap<t_print_log, t_print_logDto>();
                cfg.CreateMap<t_print_logDto, t_print_log>();

                cfg.CreateMap<t_cloudprinter_set, t_cloudprinter_setDto>();
                cfg.CreateMap<t_cloudprinter_setDto, t_cloudprinter_set>();

                #endregion

                cfg.CreateMap<t_product_warn, t_product_warnDto>();
                cfg.CreateMap<t_product_warnDto, t_product_warn>();

                cfg.CreateMap<t_bi_reason_type, t_bi_reason_typeDto>();
                cfg.CreateMap<t_bi_reason_typeDto, t_bi_reason_type>();

                // Only the DTO-to-entity direction is declared for the shortcut-key model.
                cfg.CreateMap<t_bi_shortcutkeyDto, t_bi_shortcutkey>();

                cfg.CreateMap<t_bi_displaycashbox, t_bi_displaycashboxDto>();
                cfg.CreateMap<t_bi_displaycashboxDto, t_bi_displaycashbox>();

                // Converts between the sale header DTO and its temporary counterpart in both
                // directions, so an order can move between the two forms without passing through
                // an entity.
                cfg.CreateMap<t_sale_masterDto, t_sale_master_tmpDto>();
                cfg.CreateMap<t_sale_master_tmpDto, t_sale_masterDto>();

                cfg.CreateMap<t_sale_master_tmp, t_sale_master_tmpDto>();
                cfg.CreateMap<t_sale_master_tmpDto, t_sale_master_tmp>();

                // t_sale_master maps to t_sale_masterDto in this direction only, while the lines
                // below also let the same entity map directly to and from the temporary DTO.
                cfg.CreateMap<t_sale_master, t_sale_masterDto>();

                cfg.CreateMap<t_sale_master, t_sale_master_tmpDto>();
                cfg.CreateMap<t_sale_master_tmpDto, t_sale_master>();

                cfg.CreateMap<t_sale_detailDto, t_sale_detail_tmpDto>();
                cfg.CreateMap<t_sale_detail_tmpDto, t_sale_detailDto>();

                cfg.CreateMap<t_sale_detail, t_sale_detail_tmpDto>();
                cfg.CreateMap<t_sale_detail_tmpDto, t_sale_detail>();
                // The temporary sale line DTO can also be written to a t_bi_kds_sale_detail
                // entity, in one direction only.
                cfg.CreateMap<t_sale_detail_tmpDto, t_bi_kds_sale_detail>();

                // Payment DTOs map to and from their fornow variant, in the same way as the master
                // and detail pairs above.
                cfg.CreateMap<t_sale_paywayDto, t_sale_payway_fornowDto>();
                cfg.CreateMap<t_sale_payway_fornowDto, t_sale_paywayDto>();

                cfg.CreateMap<t_sale_payway_fornow, t_sale_payway_fornowDto>();
                cfg.CreateMap<t_sale_payway_fornowDto, t_sale_payway_fornow>();

                #region 副屏

                cfg.CreateMap<t_bi_secondaryscreen_parameterDto, t_bi_secondaryscreen_parameter>();
                cfg.CreateMap<t_bi_secondaryscreen_parameter, t_bi_secondaryscreen_parameterDto>();

                #endregion

                #region 外卖

                // Online order models only flow inward: they map to the sale entities and DTOs,
                // and no map back to the app types is declared.
                cfg.CreateMap<Models.DtoModels.OnlineOrder.app_sale_masterDto, t_sale_master>();
                cfg.CreateMap<Models.DtoModels.OnlineOrder.app_sale_detailDto, t_sale_detail>();
                cfg.CreateMap<Models.DtoModels.OnlineOrder.app_sale_paywayDto, t_sale_payway>();
                // app_sale_paywayDto has two destinations, the t_sale_payway entity and
                // t_sale_paywayDto.
                cfg.CreateMap<Models.DtoModels.OnlineOrder.app_sale_paywayDto, t_sale_paywayDto>();
                cfg.CreateMap<Models.DtoModels.OnlineOrder.app_sale_cookDto, t_sale_cook>();

                cfg.CreateMap<Models.DtoModels.OnlineOrder.app_sale_detailDto, t_sale_detail_tmpDto>();
                cfg.CreateMap<t_sale_detail_tmp, t_sale_detail_tmpDto>();
                cfg.CreateMap<t_sale_detail_tmpDto, t_sale_detail_tmp>();

                cfg.CreateMap<Models.DtoModels.OnlineOrder.app_sale_cookDto, t_sale_cook_tmpDto>();
                cfg.CreateMap<t_sale_cook_tmp, t_sale_cook_tmpDto>();
                cfg.CreateMap<t_sale_cook_tmpDto, t_sale_cook_tmp>();
                cfg.CreateMap<t_sale_cook_tmpDto, t_sale_cook>();
                cfg.CreateMap<t_sale_cook, t_sale_cook_tmpDto>();

                // Rows from the save tables map only into the temporary DTOs, one direction each
                // for detail rows and cook rows.
                cfg.CreateMap<t_sale_detail_save, t_sale_detail_tmpDto>();
                cfg.CreateMap<t_sale_cook_save, t_sale_cook_tmpDto>();

                #endregion

                cfg.CreateMap<sys_userDto, sys_user>();
                cfg.CreateMap<sys_user, sys_userDto>();

                cfg.CreateMap<sys_machine, sys_machineDto>();
                cfg.CreateMap<sys_machineDto, sys_machine>();

                cfg.CreateMap<t_type_handover_prn, t_type_handover_prnDto>();
                cfg.CreateMap<t_type_handover_prnDto, t_type_handover_prn>();

                #region 计划单

                cfg.CreateMap<t_sale_jkd, t_sale_jkdDto>();
                cfg.CreateMap<t_sale_jkdDto, t_sale_jkd>();

                cfg.CreateMap<t_sale_jkd_detail, t_sale_jkd_detailDto>();
                cfg.CreateMap<t_sale_jkd_detailDto, t_sale_jkd_detail>();

                #endregion

                #region 权限管理

                cfg.CreateMap<sys_auth, sys_authDto>();
                cfg.CreateMap<sys_authDto, sys_auth>();

                cfg.CreateMap<sys_menu, sys_menuDto>();
                cfg.CreateMap<sys_menuDto, sys_menu>();

                #endregion

                cfg.CreateMap<t_sale_take, t_sale_takeDto>();
                cfg.CreateMap<t_sale_takeDto, t_sale_take>();

                #region 全国版对应WEB

                #region 门店优惠策略

                cfg.CreateMap<t_must_masterDto, t_must_master>();
                cfg.CreateMap<t_must_master, t_must_masterDto>();

                cfg.CreateMap<t_must_tableareaDto, t_must_tablearea>();
                cfg.CreateMap<t_must_tablearea, t_must_tableareaDto>();

                cfg.CreateMap<t_must_productDto, t_must_product>();
                cfg.CreateMap<t_must_product, t_must_productDto>();

                // Two DTOs from different areas map directly to each other, so a t_must_productDto
                // can be filled from a t_bi_productDto and back; fields with no name match receive
                // nothing from the source.
                cfg.CreateMap<t_must_productDto, t_bi_productDto>();
                cfg.CreateMap<t_bi_productDto, t_must_productDto>();

                // Cook info DTOs convert to and from product cook DTOs using the same name
                // matching.
                cfg.CreateMap<t_cook_infoDto, t_product_cookDto>();
                cfg.CreateMap<t_product_cookDto, t_cook_infoDto>();

                #endregion

                #endregion
            });
        }

    }
}
