/*
 * The 0/1 flags of sale lines (combflag, presentflag, ...) as the reservation ordering screen reads
 * them: 0 no, 1 yes (the models' comments), and 2 for a gift on a refund line, the presentflag that
 * SaleDetailTmpBusiness gives a refund line.
 */
namespace DravaTro.ViewModel.Resevre
{
    public static class YesOrNoFlag
    {
        public const int No = 0;
        public const int Yes = 1;
        public const int TuiZeng = 2;
    }
}
