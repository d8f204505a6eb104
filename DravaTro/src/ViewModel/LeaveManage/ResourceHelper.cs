/*
 * The texts the reservation (留单) screen reads by key. No resource in the tree holds these keys;
 * each text is the one that the screen's other copy (LeaveManageViewModel.2) shows at the same
 * place.
 */
using System.Collections.Generic;

namespace DravaTro.ViewModel.LeaveManage
{
    public static class ResourceHelper
    {
        private static readonly Dictionary<string, string> Texts = new Dictionary<string, string>
        {
            { "ResevreName", "全部" },
            { "ResevreTakeOutXDName", "存单" },
            { "ResevreCancelName", "退单" },
            { "ResevreCompletedName", "过期退单" },
            { "ResevreTakeOutResevreReturnName", "存入为：" },
            { "ResevreCancelReasonName", "退单为：" },
            { "ResevreCompletedResavernName", "过期退单为：" },
            { "ResevreTelName", "请先输入会员手机号码" },
            { "ResevreCreateSuccess", "预约信息保存成功" },
            { "ResevreTelEmpty", "请输入预约人手机号码" },
            { "ResevreNameEmpty", "请输入预约人名字" },
            { "ResevreNumberEmpty", "请输入预约编号" },
            { "ResevreProductEmpty", "请选择需要预约的商品" },
            { "ResevreTakeOutXz", "请勾选商品退单数量" },
            { "ResevreBookCompleted", "退单成功" },
            { "ResevreTakeOutCompleted", "退单成功" }
        };

        public static string GetString(string key)
        {
            return Texts.TryGetValue(key, out var text) ? text : key;
        }
    }
}
