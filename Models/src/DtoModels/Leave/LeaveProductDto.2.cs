/*
 * One product line of a visit: product id, spec id and amount.
 */
namespace Models.DtoModels.Leave
{
    public  class LeaveProductDto
    {
        public string productid { get; set; }
        public decimal qty { get; set; }
        public string specid { get; set; }
    }
}
