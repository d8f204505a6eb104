/*
 * Lists the ways a table is opened, with explicit values 0 to 2 so the stored numbers stay fixed
 * if members are reordered.
 */
using AutoMapper;
using DravaTro.Model;
using DravaTro.Pub;
using DravaTro.Sevice;
using DravaTro.YTBLLFactory;
using ComBusinessLayer;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using MySql.Data.MySqlClient;
using SeviceLayer;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Windows;

namespace DravaTro.ViewModel.TableManage
{
    /// <summary>
    /// 0开台 1编辑
    /// </summary>
    public enum EnumTableOpenOperType
    {
        /// <summary>
        /// Zero, so an unset field of this type reads as Open.
        /// </summary>
        Open = 0,
        EditTable = 1,
        /// <summary>
        /// 大台
        /// </summary>
        DaTai = 2
    }
}
