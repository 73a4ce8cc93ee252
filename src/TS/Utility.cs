/*
 * Small shared helpers: a reused StringBuilder, re-parenting a child with a reset local transform,
 * and shrinking a label's font until its wrapped text fits the label height.
 */
using System.Text;
using UnityEngine;

namespace TS
{
	/// <summary>
	/// 共通の小物
	/// </summary>
	public static class Utility
	{
		private static readonly StringBuilder builder = new StringBuilder();

		/// <summary>
		/// 使い回しの StringBuilder を空にして返す。次に呼ばれるまでに使い終えること
		/// </summary>
		public static StringBuilder getBuilderInstance()
		{
			// Setting Length to 0 empties the builder but keeps its capacity. The same instance
			// comes back every time, so a second caller wipes what the first one built.
			builder.Length = 0;
			return builder;
		}

		/// <summary>
		/// _child を _parent の子にし、位置・回転・拡大を初期値に戻す
		/// </summary>
		public static void SetParentIdentity(GameObject _parent, GameObject _child)
		{
			Transform trans = _child.transform;
			trans.parent = _parent.transform;
			trans.localPosition = Vector3.zero;
			trans.localRotation = Quaternion.identity;
			trans.localScale = Vector3.one;
		}

		/// <summary>
		/// ラベルの文が枠の高さに収まらなければ、文字を最大 _allowFontSizeRange だけ小さくして収める。
		/// それでも収まらなければ (文が省略されて見える) true
		/// </summary>
		public static bool ChangeExpandLabel(UILabel _label, int _allowFontSizeRange)
		{
			// A negative range counts as 0, so the font is never made larger.
			int minSize = _label.fontSize - UnityEngine.Mathf.Max(0, _allowFontSizeRange);
			while (true)
			{
				// Text is wrapped at the current size every pass, so the line count can drop as
				// the font shrinks. Empty text still counts as one line.
				int count = UnityEngine.Mathf.Max(NGUIText.WrapText(NGUIText.StripSymbols(_label.text), _label.fontSize, _label.spacingX, _label.width, 0).Count, 1);
				// For example, 3 lines at size 20 with spacingY 4 need 68. In a label 60 high, the
				// loop shrinks the font to 17, where 3 lines need 59 and fit.
				if (count * _label.fontSize + (count - 1) * _label.spacingY <= _label.height)
				{
					return false;
				}
				// Stops at minSize or at size 1. The font is left at its reduced size even when
				// the text still does not fit.
				if (_label.fontSize <= minSize || _label.fontSize <= 1)
				{
					return true;
				}
				_label.fontSize -= 1;
			}
		}
	}
}
