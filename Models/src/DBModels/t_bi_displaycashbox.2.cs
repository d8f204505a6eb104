/*
 * Holds cash drawer, customer display and card reader settings, all kept as strings so that ports,
 * baud rates and commands pass through unparsed.
 */
using Model.Attributes;

namespace Models.DBModels
{
    [LastUpdateDateTime("2023-09-01 09:15:00")]
    public class t_bi_displaycashbox : BaseModel
    {
        public int sid { get; set; }
        public int spid { get; set; }
        /// <summary>
        /// Ports, baud rates and commands are plain strings, so this type enforces no format or
        /// range on them.
        /// </summary>
        public string DrawerPort { get; set; }
        public string DrawerCommand { get; set; }
        public string DisplayType { get; set; }
        public string DisplayShowAmtType { get; set; }
        public string DisplayPort { get; set; }
        public string DisplayBaudRate { get; set; }
        public string CardReaderPort { get; set; }
        public string CardReaderBaudRate { get; set; }
        public string DisplayVoice { get; set; }
        public string SendIntevel { get; set; }
    }
}
