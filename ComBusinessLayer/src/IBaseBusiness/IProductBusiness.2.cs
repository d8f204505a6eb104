using Models.DtoModels;
using Models.DtoModels.MealOrder;
using System.Collections.Generic;
using System.Data;

namespace ComBusinessLayer.IBaseBusiness
{
    public interface IProductBusiness
    {

        /// <summary>
        /// 获取菜单类型(销售前台)
        /// </summary>
        /// <returns></returns>
        List<t_bi_typeDto> GetBindTypeList();

        /// <summary>
        /// 获取菜单(销售前台)
        /// </summary>
        /// <param name="typeDto"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        BusinessResult GetBindProductList(t_bi_typeDto typeDto, string code, int pagesize, int page, int aistudyFlag=0);


        /// <summary>
        /// 获取售罄商品单独列表
        /// </summary>
        /// <param name="typeDto"></param>
        /// <param name="code"></param>
        /// <param name="pagesize"></param>
        /// <param name="page"></param>
        /// <returns></returns>
        BusinessResult GetBindProductWarnList(t_bi_typeDto typeDto, string code, int pagesize, int page);


        /// <summary>
        /// 获取菜单(菜品管理)
        /// </summary>
        /// <param name="sqrystr"></param>
        /// <param name="code"></param>
        /// <param name="pagesize"></param>
        /// <param name="page"></param>
        /// <returns></returns>
        BusinessResult GetBindProductDishList(string sqrystr, string code, int pagesize, int page);

        /// <summary>
        /// 获取商品表所有数据
        /// </summary>
        /// <param name="Condition"></param>
        /// <returns></returns>
        DataTable GetAllProductData(string Condition = "");

        /// <summary>
        /// 将DataRow转化成实体类
        /// </summary>
        /// <typeparam name="T">类名</typeparam>
        /// <param name="DataRow"></param>
        /// <returns></returns>
        T DataRowToModel<T>(DataRow DataRow);

        /// <summary>
        /// 得到类型信息
        /// </summary>
        /// <param name="_typeid"></param>
        /// <returns></returns>
        t_bi_typeDto QueryType(string _typeid);


        /// <summary>
        /// 根据菜品的ID查询菜品信息
        /// </summary>
        /// <param name="productid"></param>
        /// <returns></returns>
        t_bi_productDto QueryProduct(string productid);

        /// <summary>
        /// 根据productids 批量查询菜品信息
        /// </summary>
        /// <param name="productids"></param>
        /// <returns></returns>
        List<t_bi_productDto> QueryProductListByProductIds(IEnumerable<string> productids);

        /// <summary>
        /// 查询商品信息
        /// </summary>
        /// <param name="searchstr"></param>
        /// <returns></returns>
        List<t_bi_productDto> QueryProductMore(string searchstr);



        /// <summary>
        /// 查询菜单菜品信息，包含了多属性规格
        /// </summary>
        /// <returns></returns>
        List<t_bi_product_specDto> QueryProductSpecList(string productid);

        /// <summary>
        /// 查询公厨
        /// </summary>
        /// <returns>公厨集合</returns>
        List<t_cook_groupDto> QueryCookGroupWithDtailList();


        /// <summary>
        /// 查询菜品做法明细
        /// </summary>
        /// <returns></returns>
        List<t_cook_groupDto> QueryProductCookGroupWithDtailList(string productid);
        /// <summary>
        /// 根据门店查出菜品做法明细
        /// </summary>
        /// <param name="productid"></param>
        /// <returns></returns>
        List<t_cook_groupDto> QueryProductCookGroupWithDtailListByStore(string productid);

        /// <summary>
        /// 根据form获取数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="FormName"></param>
        /// <returns></returns>
        List<T> GetData<T>(string FormName, string AndCondition = null, string Groupby = null);


        /// <summary>
        /// 根据菜品ID查询菜品做法条数
        /// </summary>
        /// <param name="productid"></param>
        /// <returns></returns>
        int QueryProductCookCount(string productid);
        int QueryProductSpecCount(string productid);

        List<t_bi_typeDto> QueryProductTypeList();


        List<t_bi_unitDto> QueryUnitList();

        /// <summary>
        /// 查询套餐菜品
        /// </summary>
        /// <param name="productid"></param>
        /// <returns></returns>
        List<combGroupDto> QueryProductCombGroupWithDtailList(string productid);

        t_bi_productDto QueryProductByBarcode(string barcode);

        void UpdateProductTypeList(List<t_bi_typeDto> list);
        List<t_bi_typeDto> GetLevel1TypeList();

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

        /// <summary>
        /// 获取菜品
        /// </summary>
        List<t_bi_productDto> GetALLProductList();


        /// <summary>
        /// 获取pad端可以点配菜的菜品
        /// </summary>
        /// <returns></returns>
        List<t_bi_productDto> GetAIPLUProductList();
    }
}
