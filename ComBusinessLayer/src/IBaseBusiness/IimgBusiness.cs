/*
 * Handles images. User, product and print-detail images are downloaded for lists of records. A
 * Bitmap can be saved to a directory and file name, with a returned string. A Base64 string can be
 * turned back into a Bitmap.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Drawing;
using System.Drawing.Imaging;
using Models.DBModels;
using Models.DtoModels;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Controls;
using System.Windows.Markup;

namespace ComBusinessLayer.IBaseBusiness
{
    public interface IimgBusiness
    {
        void DownUserImage(List<sys_user> list);
        void DownProductImage(List<t_bi_product> list);
        /// <summary>
        /// delHistoryFiles defaults to false, so earlier files are left alone unless the caller
        /// asks.
        /// </summary>
        string SaveImg(Bitmap bitmap, string directoryPath, string fileName, bool delHistoryFiles = false);
        Bitmap Base64StrToImage(string txtContent);
        void DownRepModelImage(List<t_print_detailDto> list);
    }
}
