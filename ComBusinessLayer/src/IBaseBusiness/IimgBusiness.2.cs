/*
 * Declares image downloads for lists of users and products; neither call returns anything.
 */
using Models.DBModels;
using System.Collections.Generic;

namespace ComBusinessLayer.IBaseBusiness
{
    public interface IimgBusiness
    {
        void DownUserImage(List<sys_user> list);

        void DownProductImage(List<t_bi_product> list);
    }
}
