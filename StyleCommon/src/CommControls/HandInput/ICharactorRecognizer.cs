/*
 * Defines a contract for handwriting recognition. An implementation turns WPF ink strokes into
 * candidate strings and reports its own name.
 */
namespace StyleCommon.CommControls.HandInput
{
    public interface ICharactorRecognizer
    {
        /// <summary>
        /// 名称
        /// </summary>
        string Name { get; }
        /// <summary>
        /// 手写文字识别
        /// </summary>
        /// <param name="strokes">手写笔迹集合</param>
        /// <returns>识别出的结果集合</returns>
        string[] Recognize(System.Windows.Ink.StrokeCollection strokes);
    }
}
