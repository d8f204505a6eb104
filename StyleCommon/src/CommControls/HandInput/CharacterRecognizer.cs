/*
 * Recognises handwriting by merging every stroke into one and passing it to an InkAnalyzer set for
 * simplified Chinese, then returns each alternate's recognised string. Empty input or a failed
 * analysis yields the shared empty array.
 */
using System.Linq;
using System.Windows.Ink;
using System.Windows.Input;

namespace StyleCommon.CommControls.HandInput
{
	/// <summary>
	/// 手写识别器.
	/// </summary>
	public class CharactorRecognizer : ICharactorRecognizer
	{
		/// <summary>
		/// 识别器名字，用于区分多个识别器，切换识别器
		/// </summary>
		public string Name {
			get { return "Character Recognizer"; }
		}

		/// <summary>
		/// 根据输入的轨迹，识别并且返回识别的结果
		/// </summary>
		/// <param name="strokes"></param>
		/// <returns></returns>
		public string[] Recognize( StrokeCollection strokes )
		{
			if ( strokes == null || strokes.Count == 0 )
			{
				return HandInputConstants.EmptyAlternates;
			}

			// All points are joined in stroke order into one continuous trace, so pen lifts
			// between strokes are not kept as separate strokes.
			Stroke everStroke = ConcatStrokes( strokes );

			using ( var analyzer = new InkAnalyzer() )
			{
				analyzer.AddStroke( everStroke, HandInputConstants.ChsLanguageId );
				analyzer.SetStrokeType( everStroke, StrokeType.Writing );
				InkAnalysisStatus status = analyzer.Analyze();

				if ( status.Successful )
				{
					return analyzer.GetAlternates().OfType<AnalysisAlternate>().Select( x => x.RecognizedString ).ToArray();
				}
			}

			return HandInputConstants.EmptyAlternates;
		}

		private static Stroke ConcatStrokes( StrokeCollection strokeCollection )
		{
			StylusPointCollection stylusPoints = new StylusPointCollection();

			foreach ( var stroke in strokeCollection )
			{
				stylusPoints.Add( stroke.StylusPoints );
			}

			return new Stroke( stylusPoints );
		}
	}

    /// <summary>
    /// 手写输入常数类
    /// </summary>
    public static class HandInputConstants
    {
        /// <summary>
        /// One shared zero-length array is returned for every no-result case, so callers get an
        /// empty array rather than null.
        /// </summary>
        public static readonly string[] EmptyAlternates = new string[] { };

        /// <summary>
        /// 简体中文的ID
        /// </summary>
        public static readonly int ChsLanguageId = 0x0804;
    }
}
