/*
 * Two table models for kitchen printer assignment. t_kitchen_set keys each row by spid, sid and
 * dishid, and adds a name, print style settings and one int column per order type.
 * t_kitchen_set_dish pairs a dishid with a productid under the same spid and sid.
 */
using System.ComponentModel.DataAnnotations;
using Model.Attributes;
using Models.Attributes;

namespace Models.DBModels
{
    //出单机分配
    [LastUpdateDateTime("2024-07-03 10:35:00")]
    public class t_kitchen_set : BaseModel
    {

        public int spid { get; set; }

        public int sid { get; set; }
        [MaxLength(20)]
        public string dishid { get; set; }
        [MaxLength(30)]
        public string name { get; set; }

        public int printstyle { get; set; }

        public int printdish { get; set; }

        /// <summary>
        /// Each int column ending in order, from cporder through zcorder, holds the setting for one
        /// order type; none has a default here, so a new instance starts with every one at 0.
        /// </summary>
        public int cporder { get; set; }


        public int tcorder { get; set; }



        public int ccorder { get; set; }


        public int qcorder { get; set; }


        public int kdorder { get; set; }


        public int gqorder { get; set; }


        public int opertype { get; set; }


        public int yjorder { get; set; }


        public int jzorder { get; set; }


        public int ydaorder { get; set; }


        public int czorder { get; set; }


        public int jborder { get; set; }


        public int ydorder { get; set; }


        public int jcorder { get; set; }


        public int yajorder { get; set; }


        public int btorder { get; set; }


        public int printtypeorder { get; set; }


        public int ztorder { get; set; }


        public int gzorder { get; set; }


        public int qhorder { get; set; }


        public int zcorder { get; set; }
    }

    /// <summary>
    /// Shares spid, sid and dishid with t_kitchen_set, so one dishid can be paired with many
    /// productid rows, each capped at 20 characters.
    /// </summary>
    public class t_kitchen_set_dish : BaseModel
    {
        public int spid { get; set; }

        public int sid { get; set; }
        [MaxLength(20)]
        public string dishid { get; set; }
        [MaxLength(20)]
        public string productid { get; set; }
    }
}
