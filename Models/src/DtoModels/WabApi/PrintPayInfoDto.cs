/*
 * Gathers what one printed receipt needs: the order master, its item lines, its payment lines and
 * the print mode. Both lists start null. printMode starts at 0, the first of the two modes in its
 * note, so it keeps that mode unless changed.
 */
using System.Collections.Generic;

namespace Models.DtoModels.WabApi
{

    /// <summary>
    /// 小票打印联
    /// </summary>
    public class PrintPayInfoDto
    {
        private t_sale_master_tmpDto _master;

        public t_sale_master_tmpDto master
        {
            get { return _master; }
            set { _master = value; }
        }

        private List<t_sale_detail_tmpDto> _detailList;

        public List<t_sale_detail_tmpDto> detailList
        {
            get { return _detailList; }
            set { _detailList = value; }
        }

        private List<t_sale_paywayDto> _paywaylist;

        public List<t_sale_paywayDto> paywaylist
        {
            get { return _paywaylist; }
            set { _paywaylist = value; }
        }

        private int _printMode = 0;

        /// <summary>
        /// printMode 打印方式（0 通过打印机连接打印 ，1 输出至指定路径)
        /// </summary>
        public int printMode
        {
            get { return _printMode; }
            set { _printMode = value; }
        }
    }
}
