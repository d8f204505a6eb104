/*
 * How a table's ordering is started; MainWindow starts the bridge to the external meal-order
 * program when the StartBoLiMealOrder parameter holds O2O's number. Holds only the member its
 * caller names (MainWindow.2.xaml.cs), with the value that the other copy of MainWindow checks for
 * the same parameter (1, "yes").
 */
namespace DravaTro
{
    public enum TableStartOrderModeEnum
    {
        O2O = 1
    }
}
