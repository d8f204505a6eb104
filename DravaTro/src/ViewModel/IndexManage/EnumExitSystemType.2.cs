/*
 * Names the two ways the system can be exited: a plain exit, or an exit made as part of a shift
 * handover.
 */
using DravaTro.Model;
using DravaTro.Pub;
using DravaTro.Update;
using ComBusinessLayer;
using GalaSoft.MvvmLight;
using SeviceLayer;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Windows;

namespace DravaTro.ViewModel.IndexManage
{
    /// <summary>
    /// With no explicit values, General is 0 and ByHandOver is 1.
    /// </summary>
    public enum EnumExitSystemType
    {
        /// <summary>
        /// 退出系统
        /// </summary>
        General,
        /// <summary>
        /// 交班退出系统
        /// </summary>
        ByHandOver
    }
}
