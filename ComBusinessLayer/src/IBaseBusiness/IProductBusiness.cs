/*
 * Sets out the product catalogue operations that the menu screens call: category lookups, paged
 * product lists, specifications, cook options, combo groups and barcode lookup. Paged queries take
 * a page size and a page number and return a BusinessResult. Direct lookups return DTOs or DTO
 * lists. The meal-base, meal-order, recommended-product and short-message data each have a Get
 * method and an Insert method that takes a whole list, and DeleteAllMealInfo clears that group.
 * DataRowToModel and GetData are generic, so the caller picks the model type the rows are mapped
 * into.
 */
using System.Collections.Generic;
using System.Data;
using Models.DtoModels;
using Models.DtoModels.MealOrder;

namespace ComBusinessLayer.IBaseBusiness
{
    public interface IProductBusiness
    {
        List<t_bi_typeDto> GetBindTypeList();
        /// <summary>
        /// Paging comes from pagesize and page, with the type DTO and code as filters. aistudyFlag
        /// and pagetype both default to 0, so short calls get that setting.
        /// </summary>
        BusinessResult GetBindProductList(t_bi_typeDto typeDto, string code, int pagesize, int page, int aistudyFlag = 0, int pagetype = 0);
        BusinessResult GetBindProductWarnList(t_bi_typeDto typeDto, string code, int pagesize, int page);
        BusinessResult GetBindProductDishList(string sqrystr, string code, int pagesize, int page);
        /// <summary>
        /// Condition defaults to an empty string, so a call with no argument passes no condition
        /// text.
        /// </summary>
        DataTable GetAllProductData(string Condition = "");
        T DataRowToModel<T>(DataRow DataRow);
        t_bi_typeDto QueryType(string _typeid);
        List<t_bi_typeDto> QueryAllType();
        t_bi_productDto QueryProduct(string productid);
        List<t_bi_productDto> QueryProductListByProductIds(IEnumerable<string> productids);
        List<t_bi_productDto> QueryProductMore(string searchstr);
        List<t_bi_product_specDto> QueryProductSpecList(string productid);
        List<t_cook_groupDto> QueryCookGroupWithDtailList();
        List<t_cook_groupDto> QueryProductCookGroupWithDtailList(string productid);
        List<t_cook_infoDto> QueryAllCookDetailList();
        List<t_cook_infoDto> QueryAllCookDetailInfo(string memocode);
        List<t_cook_groupDto> QueryProductCookGroupWithDtailListByStore(string productid);
        List<t_product_cookDto> QueryProductCookDetailListByStore(string productid);
        /// <summary>
        /// AndCondition and Groupby default to null, so only FormName is required.
        /// </summary>
        List<T> GetData<T>(string FormName, string AndCondition = null, string Groupby = null);
        int QueryProductCookCount(string productid);
        int QueryProductSpecCount(string productid);
        List<t_bi_typeDto> QueryProductTypeList();
        List<t_bi_unitDto> QueryUnitList();
        List<combGroupDto> QueryProductCombGroupWithDtailList(string productid);
        t_bi_productDto QueryProductByBarcode(string barcode);
        /// <summary>
        /// Takes the whole type list in one call rather than one type at a time.
        /// </summary>
        void UpdateProductTypeList(List<t_bi_typeDto> list);
        List<t_bi_typeDto> GetLevel1TypeList();
        /// <summary>
        /// Keyed by a typeid1 string, which pairs it with GetLevel1TypeList above.
        /// </summary>
        List<t_bi_typeDto> GetLevel2TypeList(string typeid1);
        int CheckHasLevel2Types();
        t_bi_product_specDto QueryProductSpec(string productid, string specid);
        List<t_mealbase_infoDto> GetMealBaseInfo();
        void InsertMealBaseInfo(List<t_mealbase_infoDto> list);
        List<t_mealorder_infoDto> GetMealOrderInfo();
        void InsertMealOrderInfo(List<t_mealorder_infoDto> list);
        List<t_recommended_productDto> GetRecommendedProductInfo();
        void InsertRecommendedProductInfo(List<t_recommended_productDto> list);
        List<t_short_messageDto> GetShortMessage();
        void InsertShortMessage(List<t_short_messageDto> list);
        void DeleteAllMealInfo();
        List<t_bi_productDto> GetALLProductList();
        List<t_bi_productDto> GetAIPLUProductList();
        List<t_bi_comb_setDto> GetAutoCombDetailList(string productid);
        t_bi_product_dateDto QueryProductDate(string productid);
        /// <summary>
        /// CheckProductDate takes the whole product DTO and returns a bool. The two calls beside it
        /// work from a product id string instead.
        /// </summary>
        bool CheckProductDate(t_bi_productDto productDto);
        string GetProductDateText(string productid);
        t_bi_comb_setDto QueryCombDetailList(string groupid, string productid);
        List<t_product_cookDto> QueryALLFastCookList();
    }
}
