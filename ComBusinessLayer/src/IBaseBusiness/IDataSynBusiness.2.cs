/*
 * Declares a single generic sync call that takes a table name and returns a BusinessResult.
 */
using Models.DtoModels;

namespace ComBusinessLayer.IBaseBusiness
{
    public interface IDataSynBusiness
    {
        BusinessResult SynTableData<T>(string tablename);
    }
}
