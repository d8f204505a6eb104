/*
 * Reads shift-handover data for the current store and builds handover serial numbers. Most queries
 * fill an SQL template from Sql with the store ids, the operator and the shift's login and logout
 * times, then run it through DbHelper and map the rows to DTOs. The two category summaries first
 * load print settings through GetTypeHandOverPrnSetList. They turn the settings' type ids into a
 * filter on the sales query and then append the refund query with UNION. GetFLowNo derives the
 * next number from today's stored count.
 */
using AutoMapper;
using Dapper;
using Newtonsoft.Json;
using Models.ClientModels;
using Models.DBModels;
using Models.DtoModels;
using SeviceLayer;
using SeviceLayer.DbService;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using Models.ApiModels;
using System.Management;
using System.Web;
using ICSharpCode.SharpZipLib.Zip;
using Models.Dto;
using System.Speech.Synthesis;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using System.Speech.Recognition;
using System.Net.Http;
using Models;
using System.Device.Location;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight;
using System.Collections.Concurrent;
using ComBusinessLayer.IBaseBusiness;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 交班处理
    /// </summary>
    public partial class HandOverBusiness : IHandOverBusiness
    {
        private DateTime GetlastLogouttimeByOperid(string operid)
        {
            // Rows are ordered newest createtime first, so the record Single returns is taken from
            // that order for this operator.
            var jkdMaster = DbHelper.DbContext.From<t_sale_jkd>()
                            .Where(it => it.spid == CommBusiness.SPID && it.sid == CommBusiness.SID && it.status == 1 && it.operid==operid)
                            .OrderByDescending(it => it.createtime)
                            .Single();
            if (jkdMaster == null)
            {
                // A fixed fallback date is returned when no matching record exists, so callers
                // always get a usable time.
                return Convert.ToDateTime("2023-01-01 00:00:00");
            }
            else
            {
                return jkdMaster.logouttime;
            }
        }

        /// <summary>
        /// 获取交接班编号 流水号
        /// </summary>
        /// <returns></returns>
        public string GetFLowNo()
        {
            int count = 0;
            // The scalar is looked up per store and per calendar day, so the counter restarts each
            // day.
            object value= DbHelper.ExecuteScalar(string.Format(Sql.SqlJkdCtrMax, CommBusiness.GetSID(), DateTime.Now.ToString("yyyy-MM-dd")));
            if (value != null)
            {
                // With no value the count stays 0, so the first number of the day ends in 0001.
                count = Convert.ToInt32(value);
            }
            // Example: a stored value of 12 becomes 13 and is padded to 0013. Above 9999, PadLeft
            // adds no digits but does not cut any, so the suffix grows to five digits.
            count++;
            // The number is built as JD, then the trimmed store code, the machine number, the date
            // as yyMMdd and the four-digit counter.
            return $"JD{CommBusiness.systemParam.StoreInfo.code.Trim()}{CommBusiness.GetMachNo()}{DateTime.Now.ToString("yyMMdd")}{count.ToString().PadLeft(4,'0')}";
        }

        /// <summary>
        /// 获取交接班明细商品数据
        /// </summary>
        /// <returns></returns>
        public List<t_sale_jkd_detailDto> GetJKDSaleDataList(t_sale_jkdDto jkdDto)
        {
            //采用按操作员车次统计 2023-02-14
            string sql = string.Format(Sql.JiaoJieBanSaleClassSql, CommBusiness.GetSPID(), CommBusiness.GetSID(), jkdDto.operid, jkdDto.logintimeFormat, jkdDto.logouttimeFormat);
            // The placeholders in the template are filled in this order: spid, sid, operator,
            // login time, logout time.
            return DbHelper.DbContext.Query<t_sale_jkd_detailDto>(sql).ToList();
        }

        /// <summary>
        /// Works the same way as GetJKDSaleDataList, but uses the template for member sales.
        /// </summary>
        public List<t_sale_jkd_detailDto> GetJKDVipDataList(t_sale_jkdDto jkdDto)
        {
            //采用按操作员车次统计 2023-02-14
            string sql = string.Format(Sql.JiaoJieBanVipClassSql, CommBusiness.GetSPID(), CommBusiness.GetSID(), jkdDto.operid, jkdDto.logintimeFormat, jkdDto.logouttimeFormat);
            return DbHelper.DbContext.Query<t_sale_jkd_detailDto>(sql).ToList();
        }

        /// <summary>
        /// 获取交接班单据打印设置列表(定义交接班打印界限设置数据)
        /// </summary>
        /// <param name="type">1 交接班  2组织分拣清点表</param>
        /// <returns></returns>
        public List<t_type_handover_prnDto> GetTypeHandOverPrnSetList(int type)
        {
            var dto = DbHelper.DbContext.From<t_type_handover_prn>()
                            .Where(it => it.spid==CommBusiness.SPID && it.typeflag==type && it.status==1)
                            .Select();
            // When the query yields null, the method returns null and not an empty list, so
            // callers must check for null.
            if (dto != null)
            {
                return DtoMapper.Convert<List<t_type_handover_prn>, List<t_type_handover_prnDto>>(dto.ToList());
            }
            return null;
        }

        /// <summary>
        /// 获取交接班详情(含丢弃品) 按大类型统计
        /// </summary>
        /// <param name="jkdDto"></param>
        /// <returns></returns>
        public List<HandOverProTypeDto> GetJKDProductDataList(t_sale_jkdDto jkdDto)
        {
            // Type 1 settings list the categories to leave out of this summary.
            List<t_type_handover_prnDto> dto = GetTypeHandOverPrnSetList(1);
            string sql = string.Format(Sql.JiaoJieBanHandOverProType, CommBusiness.GetSPID(), CommBusiness.GetSID(), jkdDto.operid, jkdDto.logintimeFormat, jkdDto.logouttimeFormat);
            if (dto != null && dto.Count > 0)
            {
                string label = "";
                foreach (var item in dto)
                {
                    // Each type id is wrapped in double quotes and followed by a comma. For
                    // example, ids A and B give "A","B", with a trailing comma.
                    label = label + $"\"{item.typeid}\"" + ",";                    
                }
                if (!string.IsNullOrWhiteSpace(label))
                {
                    // The joined list is passed through SubStringByCharLeft before it is put
                    // inside the NOT IN clause.
                    label = label.SubStringByCharLeft(label.Length - 1, ",");
                    // This condition is added before UNION, so it narrows only the sales part and
                    // never the refund rows.
                    sql = sql + "\r\n AND h.typeid NOT IN (" + label + ")";
                }                
            }

            // The refund template is appended as it stands, with no placeholders filled in by this
            // method.
            sql = sql + "\r\n UNION ";
            //获取退款明细 2023-02-16
            sql += Sql.JiaoJieBanHandOverRefundProType;
            return DbHelper.DbContext.Query<HandOverProTypeDto>(sql).ToList();
        }

        /// <summary>
        /// 获取交接班详情('打印设置和自助设置的类型-销售) 按大类型统计
        /// </summary>
        /// <param name="jkdDto"></param>
        /// <returns></returns>
        public List<HandOverProTypeDto> GetJKDTypeDataList(t_sale_jkdDto jkdDto)
        {
            // Type 2 settings list the only categories this summary includes.
            List<t_type_handover_prnDto> dto = GetTypeHandOverPrnSetList(2);

            string sql = string.Format(Sql.JiaoJieBanHandOverTypeSql, CommBusiness.GetSPID(), CommBusiness.GetSID(), jkdDto.operid, jkdDto.logintimeFormat, jkdDto.logouttimeFormat);
            // With no type 2 settings, no IN filter is added and every category of the sales query
            // is kept.
            if (dto != null && dto.Count>0)
            {
                string label = "";
                foreach (var item in dto)
                {
                    label = label + $"\"{item.typeid}\"" + ",";
                }
                if (!string.IsNullOrWhiteSpace(label))
                {
                    label = label.SubStringByCharLeft(label.Length - 1, ",");
                    // This is the reverse of GetJKDProductDataList: here the listed ids are the
                    // only ones kept.
                    sql = sql + "\r\n AND h.typeid IN (" + label + ")";
                }
            }
            sql+= "\r\n UNION ";
            //获取退款明细 2023-02-16
            sql += Sql.JiaoJieBanHandOverRefundType;
            return DbHelper.DbContext.Query<HandOverProTypeDto>(sql).ToList();
        }

        /// <summary>
        /// 获取交接班详情(含丢弃品) 按大类型统计
        /// </summary>
        /// <param name="jkdDto"></param>
        /// <returns></returns>
        public List<HandOverProTypeDto> GetJKDRefundProductDataList(t_sale_jkdDto jkdDto)
        {            
            // Uses the same sales and refund queries as GetJKDProductDataList but adds no category
            // filter, so every type appears.
            string sql = string.Format(Sql.JiaoJieBanHandOverProType, CommBusiness.GetSPID(), CommBusiness.GetSID(), jkdDto.operid, jkdDto.logintimeFormat, jkdDto.logouttimeFormat);
            //获取退款明细 2023-02-16
            sql += "\r\n UNION ";
            sql += Sql.JiaoJieBanHandOverRefundProType;
            return DbHelper.DbContext.Query<HandOverProTypeDto>(sql).ToList();
        }

        /// <summary>
        /// 获取交接班主数据及计算金额
        /// </summary>
        /// <param name="jkdDto"></param>
        /// <returns></returns>
        public t_sale_jkdDto GetJKDMasterDataList(t_sale_jkdDto jkdDto)
        {
            //采用按操作员车次统计 2023-02-14
            string sql = string.Format(Sql.JkdMasterSql, CommBusiness.GetSPID(), CommBusiness.GetSID(), jkdDto.operid, jkdDto.logintimeFormat, jkdDto.logouttimeFormat);                        
            // LINQ Single requires the master query to return exactly one row, and it throws if
            // there are none or several.
            return DbHelper.DbContext.Query<t_sale_jkdDto>(sql).Single();         
        }
    }
}
