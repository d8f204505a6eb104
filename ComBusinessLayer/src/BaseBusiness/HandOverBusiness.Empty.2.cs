using AutoMapper;
using CommBusinessLayer.Business;
using CommBusinessLayer.ViewModels.Model;
using ComModelLayer.entity;
using Models.AClient;
using Models.ClientModels;
using Models.DBModels;
using Models.DtoModels;
using Models.IDBService;
using Newtonsoft.Json;
using OG.Common.Utils;
using OrderDishes.DBService;
using OrderDishes.ViewModel.Uc;
using SeviceLayer;
using SeviceLayer.ServerServices;
using Shared;
using System.Collections.Concurrent;
using static CommBusinessLayer.Business.SearchPageBusiness;
using ComBusinessLayer.IBaseBusiness;

namespace ComBusinessLayer.BaseBusiness
{
    public partial class HandOverBusiness : IHandOverBusiness
    {
    }
}
