/*
 * Status of a t_bi_reason_info row; a newly entered reason is saved as valid (1), as the reason
 * dialog's other copy writes it. Written from its caller,
 * TakeoutOrderReasonViewModel.
 */
namespace DravaTro.ViewModel.TakeoutOrderManage
{
    public enum StatusType
    {
        有效数据 = 1
    }
}
