/*
 * Builds the help description as a vertical stack of label and texture objects under the
 * description root. CreateHelpLabel and CreateHelpTexture each add one child from a prefab and
 * return it. ResizeHelpDescriptionObject is a coroutine that relies on HelpDescriptionObjectList
 * holding those objects in display order; it stacks them downward and resets the scroll view so
 * the stack starts at the top.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class CommonPageManager
{
	public partial class PageOtherMenuHelpDescription
	{
		/// <summary>
		/// ヘルプ説明の要素の種類
		/// </summary>
		public enum ObjectType
		{
			/// <summary>
			/// Label and Sprite keep their default values 0 and 1.
			/// </summary>
			Label,
			Sprite,
		}

		/// <summary>要素の間の余白</summary>
		const float HELP_OBJECT_MARGIN = 10f;

		/// <summary>本文の一区切りのラベルを説明のルートの下に生成する</summary>
		GameObject CreateHelpLabel(string _text)
		{
			GameObject obj = NGUITools.AddChild(dataDescription.rootParent, dataDescription.descriptionLabelPrehab);
			UILabel label = obj.GetComponent<UILabel>();
			label.text = _text;
			return obj;
		}

		/// <summary>本文に埋め込まれた画像を説明のルートの下に生成する</summary>
		GameObject CreateHelpTexture(string _textureName)
		{
			GameObject obj = NGUITools.AddChild(dataDescription.rootParent, dataDescription.helpTexturePrehab);
			UITexture uiTexture = obj.GetComponent<UITexture>();
			// When the UITexture component or the texture is missing, the object is still
			// returned, only without an image or size change.
			Texture2D texture = mpb.ed.rm.GetDescriptionTexture(_textureName);
			if (uiTexture != null && texture != null)
			{
				uiTexture.mainTexture = texture;
				uiTexture.material = ResourceManager.CreateMaterial(texture);
				// The widget takes the texture's pixel size, so a 256x128 texture gives a 256x128
				// widget.
				uiTexture.width = texture.width;
				uiTexture.height = texture.height;
			}
			return obj;
		}

		/// <summary>
		/// 生成した要素が1フレーム描画された後、上から順に詰めて並べ、スクロールの範囲を中身の高さに合わせる
		/// </summary>
		IEnumerator ResizeHelpDescriptionObject()
		{
			yield return null;

			float y = 0f;
			for (int i = 0; i < HelpDescriptionObjectList.Count; i++)
			{
				GameObject obj = HelpDescriptionObjectList[i].gameObject;
				// Unity's null check skips destroyed entries without moving y.
				if (obj == null)
				{
					continue;
				}
				UIWidget widget = obj.GetComponent<UIWidget>();
				if (widget == null)
				{
					continue;
				}
				// Sized before its height is read, so the spacing below uses the adjusted height.
				widget.MakePixelPerfect();
				// 上端を揃えて並べる
				widget.pivot = UIWidget.Pivot.Top;
				obj.transform.localPosition = new Vector3(0f, y, 0f);
				// Worked example: a 50-high first item sits at 0, the next at -60, and after a
				// 120-high second item the third sits at -190.
				y -= widget.height + HELP_OBJECT_MARGIN;
			}

			UIScrollView scrollView = dataDescription.rootParent.GetComponent<UIScrollView>();
			if (scrollView != null)
			{
				scrollView.ResetPosition();
			}
		}
	}
}
