using System.Collections.Generic;
using Models.DtoModels;
using Models.DBModels;
using System.Reflection;
using Models.SetModels;

namespace ComBusinessLayer.IBaseBusiness
{
    /// <summary>
    /// 参数接口
    /// </summary>
    public interface IParamBusiness
    {
     
        /// <summary>
        /// 根据参数编码获取系统参数
        /// </summary>
        /// <param name="sid"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        t_bi_parameter GetParameter(int sid, string code, string defaultvalue = "");

        /// <summary>
        /// 根据参数编码获取系统参数(如果有多个参数Code回优先返回t_bi_parameter.storeid=storeInfo.Sid)
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        t_bi_parameter GetParameter(string code, string defaultvalue = "");

        /// <summary>
        /// 根据参数编码获取系统参数
        /// </summary>
        /// <param name="sid"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        t_bi_parameter GetParameterByType(int sid, string code, string type, string defaultvalue = "");

        /// <summary>
        /// 根据参数编码获取系统参数
        /// </summary>
        /// <param name="sid"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        t_bi_parameter GetParameter(int spid, int sid, string code, string defaultvalue = "");

        /// <summary>
        /// 修改参数
        /// </summary>
        /// <param name="model"></param>
        void UpdateParameter(t_bi_parameter model);

        /// <summary>
        /// 修改参数
        /// </summary>
        /// <param name="model"></param>
        void UpdateParameter(List<t_bi_parameter> model);

        /// <summary>
        /// 修改系统设置参数
        /// </summary>
        /// <param name="model"></param>
        void UpdateSetParameter(List<t_bi_parameter> model);

        /// <summary>
        /// 加载系统参数到所有参数model中
        /// </summary>
        void LoadParameter(SyetemParamDto Param);

        /// <summary>
        /// 保存参数到数据库中
        /// </summary>
        void SaveParameter(SyetemParamDto CurrSystemParam);

        /// <summary>
        /// 初始化系统参数值
        /// </summary>
        /// <param name="store"></param>
        /// <param name="user"></param>
        void InitParameter(sys_store store, sys_user user);

        /// <summary>
        /// 折扣参数
        /// </summary>
        /// <param name="wholeDiscount"></param>
        /// <returns></returns>
        List<t_bi_parameter> GetDiscountParameterList(bool wholeDiscount = true);

        /// <summary>
        /// 按显示对象加载到系统参数类
        /// </summary>
        /// <param name="parmtype"></param>
        /// <returns></returns>
        void LoadParameter(object parm,string parmtype);

        /// <summary>
        /// 按显示对象加载至快捷键参数类
        /// </summary>
        /// <param name="parm"></param>
        /// <param name="parmtype"></param>
        void LoadShortcutKeyParameter(object parm, string parmtype);

        /// <summary>
        /// 获取客显银钱箱参数
        /// </summary>
        /// <returns></returns>
        t_bi_displaycashboxDto GetDisplayCashBox();

        /// <summary>
        /// 更新客显银钱箱参数
        /// </summary>
        /// <param name="displaycashbox"></param>
        void UpdateDisplayCashBox(t_bi_displaycashboxDto displaycashbox);

        /// <summary>
        /// 快捷键参数
        /// </summary>
        /// <param name="model"></param>
        void UpdateShortcutkeyParameter(List<t_bi_shortcutkey> model);

        /// <summary>
        /// 按功能类型获取快捷键
        /// </summary>
        /// <param name="type">快捷键功能标识  1：盘点点菜界面功能键 2:支付界面功能键</param>
        /// <returns></returns>
        List<t_bi_shortcutkey> GetShortcutkeyList(string type);


        /// <summary>
        /// 快捷键参数个数
        /// </summary>
        int GetShortcutkeyCount();

        /// <summary>
        /// 获取副显参数
        /// </summary>
        /// <returns></returns>
        t_bi_secondaryscreen_parameterDto GetSecondaryscreenParameter();

        /// <summary>
        /// 更新副显参数
        /// </summary>
        /// <param name="secondaryscreenParameter"></param>
        bool UpdateSecondaryscreenParameter(t_bi_secondaryscreen_parameterDto secondaryscreenParameter);

        /// <summary>
        /// 加载快捷键参数
        /// </summary>
        /// <param name="SaveParaList"></param>
        /// <param name="CurrPrnParamProperties"></param>
        /// <param name="param"></param>
        /// <param name="type"></param>
        void SetShortcutkeyParam(List<t_bi_shortcutkey> SaveParaList, PropertyInfo[] CurrPrnParamProperties, object param, string type);

      
        /// <summary>
        ///  批量更新服务参数
        /// </summary>
        /// <param name="list"></param>
        void UpdateVersionService(List<sys_version_serviceDto> list);

        /// <summary>
        /// 初始化附加支付方式快捷键
        /// </summary>
        void InitPayShortKey();

        /// <summary>
        /// 查询支付类型
        /// </summary>
        /// <param name="spid">根节点</param>
        /// <param name="sid">门店</param>
        /// <param name="type">支付类型(11-餐饮支付方式   12-通用支付方式)</param>
        /// <returns></returns>
        List<t_bi_shortcutkey> QueryShortcutKeyList(int spid,int sid,string type);

        /// <summary>
        /// 查询支付类型
        /// </summary>
        /// <param name="spid">根节点</param>
        /// <param name="sid">门店</param>
        /// <returns></returns>
        List<t_bi_shortcutkeyDto> GetPaywayShortCutKeyList(int spid, int sid);

        /// <summary>
        /// 更新快捷键key
        /// </summary>
        /// <param name="list"></param>
        void UpdatePaywayShortCutKeyList(List<t_bi_shortcutkeyDto> list);

        /// <summary>
        /// 清除支付方式快捷键
        /// </summary>
        /// <returns></returns>
        bool DeletePaywayShortCutKeyList();

        /// <summary>
        /// 获取可用的支付方式快捷键
        /// </summary>
        List<t_bi_shortcutkeyDto> GetUsabledPayShortcutKeyList();

        /// <summary>
        /// 通过CODE设置系统参数值
        /// </summary>
        /// <param name="code"></param>
        /// <param name="value"></param>
        void SetParameterByCode(string code, string value);
    }
}
