using System.Windows.Ink;

namespace StyleCommon.CommControls.HandInput
{
    /// <summary>
    /// 字符识别器抽象接口
    /// </summary>
    public interface ICharactorRecognizer
    {
        /// <summary>
        /// 识别核心提供者
        /// </summary>
        string Name { get; }

        /// <summary>
        /// 进行识别查询
        /// </summary>
        /// <param name="strokes"></param>
        /// <returns></returns>
        string[] Recognize(StrokeCollection strokes);
    }
}
