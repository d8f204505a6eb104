/*
 * Runs maintenance jobs: uploading database logs and log files, each returning an int, deleting
 * old log files and history packages, and backing up the database.
 */
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.BaseBusiness;
using System.Data.SQLite;
using Models.DtoModels;
using Models.DBModels;

namespace ComBusinessLayer.IBaseBusiness
{
    public interface IUpLogBusiness
    {
        int UpLoadDBLogALL();
        int UpLoadLogFile();
        void AutoDeleteLogFile();
        void BackupDB();

        void AutoDeleteHistoryPackage();
    }
}
