/*
 * Defines the AI platform choice: zero means none, one selects EvdaRen.
 */
using AutoMapper.Mappers;
using ComBusinessLayer.AIBusiness.Evdaren;
using Models.DtoModels.Setting;

namespace ComBusinessLayer.AIBusiness
{
    /// <summary>
    /// AI平台类型
    /// </summary>
    public enum EnumAIPlatform
    {
        None = 0,
        EvdaRen = 1
    }
}
