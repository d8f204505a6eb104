using Models.DBModels;
using Models.DtoModels;
using Models.PrintModels;
using Models.SetModels;
using System;
using System.Collections.Generic;

namespace ComBusinessLayer.IBaseBusiness
{
    /// <summary>
    /// 参数业务
    /// </summary>
    public interface IParamBusiness
    {

        /// <summary>
        /// 获取配置值
        /// </summary>
        /// <param name="sid">公司标识</param>
        /// <param name="code"></param>
        /// <param name="defaultvalue">默认值</param>
        /// <returns></returns>
        t_bi_parameter GetParameter(int sid, string code, string defaultvalue = "");
        /// <summary>
        /// 获取配置值
        /// </summary>
        /// <param name="spid">商户标识</param>
        /// <param name="sid">公司标识</param>
        /// <param name="code"></param>
        /// <param name="defaultvalue">默认值</param>
        /// <returns></returns>
        t_bi_parameter GetParameter(int spid, int sid, string code, string defaultvalue = "");
        /// <summary>
        /// 更新配置值
        /// </summary>
        /// <param name="model"></param>
        void UpdateParameter(t_bi_parameter model);
        /// <summary>
        /// 批量更新配置值
        /// </summary>
        /// <param name="model"></param>
        void UpdateParameter(List<t_bi_parameter> model);

        /// <summary>
        /// 更新配置值
        /// </summary>
        /// <param name="model">配置参数</param>
        void UpdateSetParameter(List<t_bi_parameter> model);

        /// <summary>
        /// 加载参数
        /// </summary>
        /// <param name="Param"></param>
        void LoadParameter(SyetemParamDto Param);

        /// <summary>
        /// 保存参数
        /// </summary>
        /// <param name="CurrSystemParam"></param>
        void SaveParameter(SyetemParamDto CurrSystemParam);

        /// <summary>
        /// 初始化配置参数
        /// </summary>
        /// <param name="store"></param>
        /// <param name="user"></param>
        void InitParameter(sys_store store, sys_user user);

        /// <summary>
        /// 根据是否整单折筛选折扣权限参数
        /// </summary>
        /// <param name="wholeDiscount">查询参数类型true整单折 false单菜折</param>
        /// <returns>查出的参数记录List</returns>
        List<t_bi_parameter> GetDiscountParameterList(Boolean wholeDiscount = true);



        /// <summary>
        /// 方法重载:加载参数
        /// </summary>  
        void LoadParameter(object parm, string parmtype);

        /// <summary>
        /// 方法重载:加载快捷键参数
        /// </summary>  
        void LoadShortcutKeyParameter(object parm, string parmtype);



        /// <summary>
        /// 查询功能参数表：t_bi_displaycashbox
        /// </summary>
        /// <returns>显示屏设置参数</returns>
        t_bi_displaycashboxDto GetDisplayCashBox();

        /// <summary>
        /// 更新功能参数表：t_bi_displaycashbox
        /// </summary>
        /// <param name="displaycashbox">显示屏设置参数</param>
        void UpdateDisplayCashBox(t_bi_displaycashboxDto displaycashbox);


        /// <summary>
        /// 打印配置  快捷键
        /// </summary>
        /// <param name="model">配置参数</param>
        void UpdateShortcutkeyParameter(List<t_bi_shortcutkey> model);
        /// <summary>
        /// 获得打印配置  快捷键
        /// </summary>
        /// <param name="type"></param>
        List<t_bi_shortcutkey> GetShortcutkeyList(string type);
        /// <summary>
        /// 获得打印配置  快捷键
        /// </summary>
        int GetShortcutkeyCount();
        /// <summary>
        /// 查询副屏参数
        /// </summary>
        /// <returns></returns>
        t_bi_secondaryscreen_parameterDto GetSecondaryscreenParameter();
        /// <summary>
        /// 更新副屏参数
        /// </summary>
        /// <param name="secondaryscreenParameter"></param>
        /// <returns></returns>
        bool UpdateSecondaryscreenParameter(t_bi_secondaryscreen_parameterDto secondaryscreenParameter);
        /// <summary>
        /// 保存快捷键赋值
        /// </summary>
        /// <param name="SaveParaList"></param>
        /// <param name="CurrPrnParamProperties"></param>
        /// <param name="param"></param>
        /// <param name="type"></param>
        void SetShortcutkeyParam(List<t_bi_shortcutkey> SaveParaList, System.Reflection.PropertyInfo[] CurrPrnParamProperties, object param, string type);
    }
}
