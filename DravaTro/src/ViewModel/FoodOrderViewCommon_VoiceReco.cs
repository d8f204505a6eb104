/*
 * Callback signatures for querying or checking typed input text. Each one returns an int to its
 * caller.
 */
namespace DravaTro.ViewModel
{
    /// <summary>
    /// autoflag defaults to false, so a caller may pass only the text.
    /// </summary>
    public delegate int DelegateInputDataValuQuery(string data, bool autoflag = false);

    public delegate int DelegateInputDataValueCheck(string data);
}
