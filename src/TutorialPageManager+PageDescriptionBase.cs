/*
 * Turns a tagged description string into a stack of NGUI widgets inside a scrolling panel, and
 * provides the window used for tutorial description pages. StringToDescriptionObjectList splits
 * the text on square brackets and walks the pieces, carrying parameters, link, color and
 * formatting flags into the next created entry; CreateDescriptionObject instantiates one
 * GameObject per entry, and the ResizeDescriptionObject coroutine waits for label fonts, fits
 * colliders and stacks the objects before showing the panel and setting isSetDescriptionObject.
 * UpdateScrollView resets the scroll position once per build after that flag is set, and
 * TweensChangedClose clears the style and flags when closing finishes. PageDescriptionDisplay adds
 * paging over several text entries, a decorated second window chosen by a WindowType style, and a
 * separate $(OBJECT) format mixing labels, stage banners and character icons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using AssetBundleResource;

public partial class TutorialPageManager
{
	/// <summary>
	/// windowBgW and windowBgH remember the first size seen, so ResetWindowBg can undo width and
	/// height changes made by styles or rewards on a previous open.
	/// </summary>
	[Serializable]
	public class DataDescriptionBase
	{
		public UISprite windowBg;

		public UILabel headerLabel;

		public GameObject rootParent;

		protected int windowBgW;

		protected int windowBgH;

		/// <summary>
		/// A stored value below 1 means nothing was captured yet, so the first call saves the
		/// current size and every later call restores it.
		/// </summary>
		public void ResetWindowBg()
		{
			if (windowBgW < 1)
			{
				windowBgW = windowBg.width;
			}
			if (windowBgH < 1)
			{
				windowBgH = windowBg.height;
			}
			windowBg.width = windowBgW;
			windowBg.height = windowBgH;
		}
	}

	/// <summary>
	/// Prefabs shared by every description page for labels, textures, buttons, stage banners and
	/// character icons.
	/// </summary>
	[Serializable]
	public class DataDescriptionCommon
	{
		public GameObject descriptionLabelPrefab;

		public GameObject descriptionTexturePrefab;

		public GameObject descriptionButtonPrefab;

		public GameObject descriptionBannerEventStageBasePrefab;

		public GameObject descriptionEvolveMaterialPrefab;
	}

	public class PageDescriptionBase : PageBase
	{
		/// <summary>
		/// Description and Achievement choose the texture source in CreateTexture; ExceedLimit
		/// makes PageDescriptionDisplay build from the $(OBJECT) format instead of the tag parser.
		/// </summary>
		public enum DisplayKind
		{
			Description,
			ExceedLimit,
			Achievement
		}

		/// <summary>
		/// One value per element kind; External entries load a prefab by file name and drive a
		/// CommonDescriptionTagScript on it.
		/// </summary>
		public enum ObjectType
		{
			Label,
			Texture,
			Button,
			External,
			Space,
			MultiButtons
		}

		/// <summary>
		/// These bit values match the literals the parser ORs into openScripts and closeScripts;
		/// the parser uses the numbers directly.
		/// </summary>
		public enum TextScripts
		{
			Bold = 1,
			Italic = 2,
			Underlined = 4,
			Strikethrough = 8,
			Subscript = 0x10,
			Superscript = 0x20,
			Color = 0x40,
			Link = 0x80
		}

		public class LabelParameter
		{
			public Vector3 position;

			public int width;
		}

		/// <summary>
		/// One parsed element. paramScripts holds tag parameters whose meaning depends on
		/// objectType, linkScripts the link text, and the two margins add spacing during stacking.
		/// </summary>
		public class DescriptionObject
		{
			public ObjectType objectType;

			public GameObject gameObject;

			public string labelString;

			public string fileName;

			public string[] paramScripts;

			public string linkScripts;

			public int marginUp;

			public int marginDown;

			/// <summary>
			/// Color.clear stands for no color tag; a texture with no preceding color tag is drawn
			/// white instead.
			/// </summary>
			public Color objectColor = Color.clear;
		}

		/// <summary>
		/// Keys of the dictionary built from a (STYLE) tag; RemoveIndention is compared with the
		/// text "true".
		/// </summary>
		protected static string StyleAlignment = "Alignment";

		protected static string StyleFontSize = "FontSize";

		protected static string StyleWindowType = "WindowType";

		protected static string StyleWidth = "Width";

		protected static string StyleHeight = "Height";

		protected static string StyleClose = "Close";

		protected static string StyleIndention = "RemoveIndention";

		protected DescriptionDisplayData descriptionData;

		/// <summary>
		/// Index into descriptionData.textData of the entry PageDescriptionDisplay is showing.
		/// </summary>
		protected int descriptionIdx;

		protected string titleLanguageId;

		protected string descriptionLanguageId;

		protected DisplayKind displayKind;

		/// <summary>
		/// The first texture created in an Achievement display. Once set, labels with parameters
		/// and textures with alignment are placed against it, and stacking leaves later objects
		/// where they were created.
		/// </summary>
		protected GameObject baseObject;

		protected List<DescriptionObject> descriptionObjectList = new List<DescriptionObject>();

		protected string headerText = string.Empty;

		protected UIScrollView descriptionScrollView;

		/// <summary>
		/// True from the frame the page turns on until its closing tweens finish; the beginner page
		/// refuses new opens while it is set.
		/// </summary>
		protected bool isOpenWindow;

		/// <summary>
		/// Set by ResizeDescriptionObject after layout; UpdateScrollView waits for it before
		/// resetting the scroll.
		/// </summary>
		protected bool isSetDescriptionObject;

		/// <summary>
		/// Marks that the scroll view has been reset for the current build, so the reset runs only
		/// once.
		/// </summary>
		protected bool isReseedtScrollView;

		/// <summary>
		/// Filled from the Close style in SetDescriptionBody; Close hands it to DescriptionClickURL
		/// before leaving.
		/// </summary>
		private string _closeLink = string.Empty;

		/// <summary>
		/// Pairs from the last (STYLE) tag of the current text; null when the text had none.
		/// </summary>
		private Dictionary<string, string> descriptionStyle;

		/// <summary>
		/// Supplies value1 and value2 for titles and positioned labels on every description page,
		/// not only the achievement one.
		/// </summary>
		private DataPageBeginnerAchievement dataBeginnerAchievement
		{
			get
			{
				return SingleObject<TutorialManager>.instance.tpm.dataPageBeginnerAchievement;
			}
		}

		protected virtual DataDescriptionCommon dataDescriptionCommon
		{
			get
			{
				return SingleObject<TutorialManager>.instance.tpm.dataDescriptionCommon;
			}
		}

		public string closeLink
		{
			get
			{
				return _closeLink;
			}
		}

		public void ResetCloseLink()
		{
			_closeLink = string.Empty;
		}

		public bool isOpenDescription
		{
			get
			{
				return isOpenWindow;
			}
		}

		protected bool isDescriptionStyleContainsKey(string _key)
		{
			return descriptionStyle != null && descriptionStyle.ContainsKey(_key);
		}

		/// <summary>
		/// Indexes the dictionary directly, so callers check the key with
		/// isDescriptionStyleContainsKey first.
		/// </summary>
		protected string DescriptionStyleValue(string _key)
		{
			if (descriptionStyle != null)
			{
				return descriptionStyle[_key];
			}
			return string.Empty;
		}

		/// <summary>
		/// Returns 0 both when there is no style and when the value is not an integer.
		/// </summary>
		protected int intDescriptionStyleValue(string _key)
		{
			int result = 0;
			if (descriptionStyle != null && int.TryParse(descriptionStyle[_key], out result))
			{
				return result;
			}
			return 0;
		}

		public PageDescriptionBase(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}

		/// <summary>
		/// Start only forwards to StartPage, which each derived page overrides to begin its build.
		/// </summary>
		public override void Start()
		{
			StartPage();
		}

		/// <summary>
		/// End turns the common system collider off again after the base teardown.
		/// </summary>
		public override void End()
		{
			base.End();
			if (SingleObject<CommonManager>.isInstance && SingleObject<CommonManager>.instance.pageManager != null)
			{
				SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(false);
			}
		}

		public override void Update()
		{
			base.Update();
			UpdatePage();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return false;
		}

		public virtual void StartPage()
		{
		}

		/// <summary>
		/// Runs every frame through Update. On the frame the page turns on it enables the system
		/// collider and marks the window open; on the frame the tweens turn off it runs
		/// TweensChangedClose; every frame it keeps the scroll view in step.
		/// </summary>
		public virtual void UpdatePage()
		{
			if (isOnChanged && isOn)
			{
				if (SingleObject<CommonManager>.isInstance && SingleObject<CommonManager>.instance.pageManager != null)
				{
					SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable();
				}
				isOpenWindow = true;
			}
			if (isTweensOnChanged && !isTweensOn())
			{
				TweensChangedClose();
			}
			UpdateScrollView();
		}

		/// <summary>
		/// Only External entries need extra teardown, through their tag script's Destroy. The style
		/// and both flags are cleared so the next open starts fresh.
		/// </summary>
		protected virtual void TweensChangedClose()
		{
			for (int i = 0; i < descriptionObjectList.Count; i++)
			{
				switch (descriptionObjectList[i].objectType)
				{
				default:
					continue;
				case ObjectType.External:
				{
					CommonDescriptionTagScript tagScript = descriptionObjectList[i].gameObject.GetComponent<CommonDescriptionTagScript>();
					if (tagScript != null)
					{
						tagScript.Destroy();
					}
					break;
				}
				case ObjectType.Label:
				case ObjectType.Texture:
				case ObjectType.Button:
				case ObjectType.Space:
				case ObjectType.MultiButtons:
					break;
				}
			}
			if (descriptionStyle != null)
			{
				descriptionStyle.Clear();
			}
			descriptionStyle = null;
			isOpenWindow = false;
			isSetDescriptionObject = false;
		}

		/// <summary>
		/// A non-empty Close style is acted on through DescriptionClickURL before the transit to
		/// Tutorial_None, then cleared so it acts only once.
		/// </summary>
		public virtual void Close()
		{
			if (!string.IsNullOrEmpty(_closeLink))
			{
				DescriptionClickURL.UrlWorkFromString(_closeLink);
			}
			_closeLink = string.Empty;
			mpb.TransitPage(TransitMode.Tutorial_None);
		}

		protected override void OnChange(bool isOn)
		{
			base.OnChange(isOn);
		}

		/// <summary>
		/// Once the objects are laid out and the window is open, the spring is stopped, the
		/// position reset and the scroll view disabled, once per build. It is enabled again on each
		/// frame the page is in with no tween running. Returns whether the reset has happened.
		/// </summary>
		protected bool UpdateScrollView()
		{
			if (isSetDescriptionObject && isOpenWindow && !isReseedtScrollView && descriptionScrollView != null && NGUITools.GetActive(descriptionScrollView))
			{
				SpringPanel springPanel = descriptionScrollView.GetComponent<SpringPanel>();
				if (springPanel != null)
				{
					springPanel.enabled = false;
				}
				descriptionScrollView.ResetPosition();
				isReseedtScrollView = true;
				descriptionScrollView.enabled = false;
			}
			if (isPageIn && !isTweenActive())
			{
				descriptionScrollView.enabled = true;
			}
			return isReseedtScrollView;
		}

		protected virtual void SetDescriptionDisplayData()
		{
		}

		/// <summary>
		/// Clearing both flags makes UpdateScrollView wait for the new layout before resetting the
		/// scroll.
		/// </summary>
		protected virtual void InitDescriptionObject()
		{
			isReseedtScrollView = false;
			isSetDescriptionObject = false;
		}

		/// <summary>
		/// The title is looked up in description data and then in language data, and formatted with
		/// the achievement's value1 and value2; the body is looked up the same way. The style is
		/// cleared before parsing, so a text without (STYLE) uses none.
		/// </summary>
		protected void LoadDescriptionText(string titleLangId, string textLangId)
		{
			headerText = string.Empty;
			if (!string.IsNullOrEmpty(titleLangId))
			{
				string titleText = mpb.ed.GetDescriptionDataText(titleLangId);
				if (string.IsNullOrEmpty(titleText))
				{
					titleText = mpb.ed.GetLanguageData(titleLangId);
				}
				headerText = string.Format(titleText, dataBeginnerAchievement.achievementData.value1, dataBeginnerAchievement.achievementData.value2);
			}
			string bodyText = mpb.ed.GetDescriptionDataText(textLangId);
			if (string.IsNullOrEmpty(bodyText))
			{
				bodyText = mpb.ed.GetLanguageData(textLangId);
			}
			descriptionStyle = null;
			StringToDescriptionObjectList(bodyText);
		}

		/// <summary>
		/// Width, Height and Close styles from the parse apply to the window before objects are
		/// built. Layout runs as a coroutine on the tutorial manager, so the body becomes visible
		/// some frames later.
		/// </summary>
		protected void SetDescriptionBody(DataDescriptionBase dataDescription, DisplayKind kind)
		{
			isSetDescriptionObject = false;
			if (isDescriptionStyleContainsKey(StyleWidth))
			{
				dataDescription.windowBg.width = intDescriptionStyleValue(StyleWidth);
			}
			if (isDescriptionStyleContainsKey(StyleHeight))
			{
				dataDescription.windowBg.height = intDescriptionStyleValue(StyleHeight);
			}
			_closeLink = string.Empty;
			if (isDescriptionStyleContainsKey(StyleClose))
			{
				_closeLink = DescriptionStyleValue(StyleClose);
			}
			dataDescription.headerLabel.text = headerText;
			CreateDescriptionObject(dataDescription.rootParent, descriptionObjectList, kind);
			SingleObject<TutorialManager>.instance.tpm.StartCoroutine(ResizeDescriptionObject(dataDescription.rootParent));
		}

		/// <summary>
		/// Works on the pieces between [ and ]: a piece with an element tag yields an entry, a
		/// formatting, (STYLE) or (LABEL) piece only changes state, and plain text becomes a label.
		/// For example "[(B)][Hello][(/B)][World]" yields a label "[b]Hello" and then "[/b]World",
		/// which the merge pass joins into one label.
		/// </summary>
		protected void StringToDescriptionObjectList(string descriptionText)
		{
			string styleTag = "(STYLE)";
			string textureTag = "(2D)";
			string labelTag = "(LABEL)";
			string buttonTag = "(BUTTON)";
			string extensionTag = "(EXTENSION)";
			string spaceTag = "(SPACE)";
			string multiButtonsTag = "(MULTIBUTTONS)";
			string linkTag = "(LINK)";
			string linkEndTag = "(/LINK)";
			string colorTag = "(COLOR)";
			string colorEndTag = "(/COLOR)";
			string boldTag = "(B)";
			string italicTag = "(I)";
			string underlineTag = "(U)";
			string strikeTag = "(S)";
			string subTag = "(SUB)";
			string supTag = "(SUP)";
			string boldEndTag = "(/B)";
			string italicEndTag = "(/I)";
			string underlineEndTag = "(/U)";
			string strikeEndTag = "(/S)";
			string subEndTag = "(/SUB)";
			string supEndTag = "(/SUP)";
			// RemoveEmptyEntries drops empty pieces, so "[]" or adjacent brackets add nothing.
			List<string> parts = ArrayExtention.ToList(descriptionText.Split(new string[2] { "[", "]" }, StringSplitOptions.RemoveEmptyEntries));
			// State carried into the next entry and reset after each one: pendingParams from
			// (LABEL) or tag parameters, linkScript from (LINK), color from (COLOR), and the open
			// and close flag sets.
			string[] pendingParams = null;
			string linkScript = null;
			Color color = Color.clear;
			int openScripts = 0;
			int closeScripts = 0;
			List<DescriptionObject> parsedList = new List<DescriptionObject>();
			foreach (string item in parts)
			{
				DescriptionObject descriptionObject = new DescriptionObject();
				// Tags are checked in this order, so a piece naming several tags is handled by the
				// first match in the chain.
				if (item.Contains(textureTag))
				{
					int startIndex = item.IndexOf(textureTag);
					// After (2D) is removed, text in parentheses is split off: "(left,up)name"
					// gives parameters left and up with file name name, while a bare name has no
					// parameters.
					string[] textureParts = item.Remove(startIndex, textureTag.Length).Split(new string[2] { "(", ")" }, StringSplitOptions.RemoveEmptyEntries);
					string[] paramScripts = null;
					string fileName;
					if (textureParts.Length > 1)
					{
						paramScripts = textureParts[0].Split(new string[1] { "," }, StringSplitOptions.RemoveEmptyEntries);
						fileName = textureParts[1];
					}
					else
					{
						fileName = textureParts[0];
					}
					descriptionObject.objectType = ObjectType.Texture;
					descriptionObject.fileName = fileName;
					descriptionObject.paramScripts = paramScripts;
					descriptionObject.linkScripts = linkScript;
					// A preceding (COLOR) tints the texture; otherwise it is drawn white.
					if (color != Color.clear)
					{
						descriptionObject.objectColor = color;
					}
					else
					{
						descriptionObject.objectColor = Color.white;
					}
					pendingParams = null;
					linkScript = null;
					color = Color.clear;
					openScripts = (closeScripts = 0);
				}
				else if (item.Contains(buttonTag))
				{
					int buttonIndex = item.IndexOf(buttonTag);
					// The first comma part is the label. The remaining parts go to
					// CommonDescriptionTagScript.GetTagProperty; a Link entry becomes the link and
					// the other values become paramScripts, of which CreateButton reads the first
					// as a color.
					string[] buttonParts = item.Remove(buttonIndex, buttonTag.Length).Split(new string[1] { "," }, StringSplitOptions.RemoveEmptyEntries);
					string labelString = buttonParts[0];
					if (buttonParts.Length > 1)
					{
						string[] propertyTexts = new string[buttonParts.Length - 1];
						Array.Copy(buttonParts, 1, propertyTexts, 0, propertyTexts.Length);
						Dictionary<string, string> tagProperty = CommonDescriptionTagScript.GetTagProperty(propertyTexts);
						List<string> propertyValues = new List<string>();
						foreach (KeyValuePair<string, string> property in tagProperty)
						{
							if (property.Key == "Link")
							{
								linkScript = property.Value;
							}
							else
							{
								propertyValues.Add(property.Value);
							}
						}
						if (propertyValues.Count > 0)
						{
							pendingParams = propertyValues.ToArray();
						}
					}
					descriptionObject.objectType = ObjectType.Button;
					descriptionObject.labelString = labelString;
					descriptionObject.paramScripts = pendingParams;
					descriptionObject.linkScripts = linkScript;
					descriptionObject.objectColor = color;
					pendingParams = null;
					linkScript = null;
					color = Color.clear;
					openScripts = (closeScripts = 0);
				}
				else if (item.Contains(extensionTag))
				{
					int startIndex2 = item.IndexOf(extensionTag);
					string[] extensionParts = item.Remove(startIndex2, extensionTag.Length).Split(new string[1] { "," }, StringSplitOptions.RemoveEmptyEntries);
					string extensionFileName = extensionParts[0];
					if (extensionParts.Length > 1)
					{
						// Parts after the file name are passed on to the tag script's Create.
						pendingParams = new string[extensionParts.Length - 1];
						Array.Copy(extensionParts, 1, pendingParams, 0, pendingParams.Length);
					}
					descriptionObject.objectType = ObjectType.External;
					descriptionObject.fileName = extensionFileName;
					descriptionObject.paramScripts = pendingParams;
					descriptionObject.linkScripts = linkScript;
					descriptionObject.objectColor = color;
					pendingParams = null;
					linkScript = null;
					color = Color.clear;
					openScripts = (closeScripts = 0);
				}
				else if (item.Contains(spaceTag))
				{
					int startIndex3 = item.IndexOf(spaceTag);
					string[] spaceParts = item.Remove(startIndex3, spaceTag.Length).Split(new string[1] { "," }, StringSplitOptions.RemoveEmptyEntries);
					// All comma parts are kept; CreateSpace parses the first one as the height.
					if (spaceParts.Length > 0)
					{
						pendingParams = new string[spaceParts.Length];
						Array.Copy(spaceParts, 0, pendingParams, 0, pendingParams.Length);
					}
					descriptionObject.objectType = ObjectType.Space;
					descriptionObject.paramScripts = pendingParams;
					pendingParams = null;
					linkScript = null;
					color = Color.clear;
					openScripts = (closeScripts = 0);
				}
				else if (item.Contains(multiButtonsTag))
				{
					int multiButtonsIndex = item.IndexOf(multiButtonsTag);
					// Each button in MULTIBUTTONS is written inside braces. The "," pieces between
					// the brace groups are dropped. With no pieces, paramScripts stays null.
					string[] multiParts = item.Remove(multiButtonsIndex, multiButtonsTag.Length).Split(new string[2] { "{", "}" }, StringSplitOptions.RemoveEmptyEntries);
					if (multiParts.Length > 0)
					{
						List<string> buttonList = new List<string>();
						for (int i = 0; i < multiParts.Length; i++)
						{
							string buttonText = multiParts[i].Trim();
							if (buttonText != ",")
							{
								buttonList.Add(buttonText);
							}
						}
						if (buttonList.Count > 0)
						{
							pendingParams = buttonList.ToArray();
						}
					}
					descriptionObject.objectType = ObjectType.MultiButtons;
					descriptionObject.paramScripts = pendingParams;
					pendingParams = null;
					linkScript = null;
					color = Color.clear;
					openScripts = (closeScripts = 0);
				}
				else if (item.Contains(styleTag))
				{
					int startIndex4 = item.IndexOf(styleTag);
					// A style piece creates no entry; a later (STYLE) piece replaces the earlier
					// dictionary.
					string[] styleText = item.Remove(startIndex4, styleTag.Length).Split(new string[1] { "," }, StringSplitOptions.RemoveEmptyEntries);
					SetDiscriptionStyle(styleText);
					continue;
				}
				else if (item.Contains(labelTag))
				{
					int startIndex5 = item.IndexOf(labelTag);
					// (LABEL) parameters wait in pendingParams for the next entry; a label uses
					// them as x, y and width against baseObject.
					pendingParams = item.Remove(startIndex5, labelTag.Length).Split(new string[1] { "," }, StringSplitOptions.RemoveEmptyEntries);
					continue;
				}
				else
				{
					// Formatting tags must fill the whole piece; each sets a bit in openScripts
					// that becomes an NGUI opening tag in front of the next text piece.
					if (item == boldTag)
					{
						openScripts |= 1;
						continue;
					}
					if (item == italicTag)
					{
						openScripts |= 2;
						continue;
					}
					if (item == underlineTag)
					{
						openScripts |= 4;
						continue;
					}
					if (item == strikeTag)
					{
						openScripts |= 8;
						continue;
					}
					if (item == subTag)
					{
						openScripts |= 0x10;
						continue;
					}
					if (item == supTag)
					{
						openScripts |= 0x20;
						continue;
					}
					// Matched by Contains; the rest of the piece is parsed with
					// ColorUtility.TryParseHtmlString into color.
					if (item.Contains(colorTag))
					{
						openScripts |= 0x40;
						int startIndex6 = item.IndexOf(colorTag);
						string colorText = item.Remove(startIndex6, colorTag.Length);
						ColorUtility.TryParseHtmlString(colorText, out color);
						continue;
					}
					// The rest of a (LINK) piece becomes the link for the next entry.
					if (item.Contains(linkTag))
					{
						openScripts |= 0x80;
						int startIndex7 = item.IndexOf(linkTag);
						linkScript = item.Remove(startIndex7, linkTag.Length);
						continue;
					}
					if (item == boldEndTag)
					{
						closeScripts |= 1;
						continue;
					}
					if (item == italicEndTag)
					{
						closeScripts |= 2;
						continue;
					}
					if (item == underlineEndTag)
					{
						closeScripts |= 4;
						continue;
					}
					if (item == strikeEndTag)
					{
						closeScripts |= 8;
						continue;
					}
					if (item == subEndTag)
					{
						closeScripts |= 0x10;
						continue;
					}
					if (item == supEndTag)
					{
						closeScripts |= 0x20;
						continue;
					}
					if (item.Contains(colorEndTag))
					{
						closeScripts |= 0x40;
						continue;
					}
					if (item.Contains(linkEndTag))
					{
						closeScripts |= 0x80;
						continue;
					}
					// The prefix first closes the end tags seen, then opens the start tags seen,
					// since the last entry, so flags reach only the next text piece.
					// "[(COLOR)#FF0000][Hi]" gives "[FF0000]Hi", and a later "[(/COLOR)][there]"
					// gives "[-]there".
					string prefix = string.Empty;
					if ((closeScripts & 1) > 0)
					{
						prefix += "[/b]";
					}
					if ((closeScripts & 2) > 0)
					{
						prefix += "[/i]";
					}
					if ((closeScripts & 4) > 0)
					{
						prefix += "[/u]";
					}
					if ((closeScripts & 8) > 0)
					{
						prefix += "[/s]";
					}
					if ((closeScripts & 0x10) > 0)
					{
						prefix += "[/sub]";
					}
					if ((closeScripts & 0x20) > 0)
					{
						prefix += "[/sup]";
					}
					if ((closeScripts & 0x40) > 0)
					{
						prefix += "[-]";
					}
					if ((closeScripts & 0x80) > 0)
					{
						// A link closes with [/u][/url] because it is opened with [url=...][u].
						prefix += "[/u][/url]";
					}
					if ((openScripts & 1) > 0)
					{
						prefix += "[b]";
					}
					if ((openScripts & 2) > 0)
					{
						prefix += "[i]";
					}
					if ((openScripts & 4) > 0)
					{
						prefix += "[u]";
					}
					if ((openScripts & 8) > 0)
					{
						prefix += "[s]";
					}
					if ((openScripts & 0x10) > 0)
					{
						prefix += "[sub]";
					}
					if ((openScripts & 0x20) > 0)
					{
						prefix += "[sup]";
					}
					if ((openScripts & 0x40) > 0)
					{
						prefix = prefix + "[" + ColorUtility.ToHtmlStringRGB(color) + "]";
					}
					if ((openScripts & 0x80) > 0)
					{
						prefix = prefix + "[url=" + linkScript + "][u]";
					}
					descriptionObject.objectType = ObjectType.Label;
					descriptionObject.labelString = prefix + item;
					descriptionObject.paramScripts = pendingParams;
					descriptionObject.linkScripts = linkScript;
					descriptionObject.objectColor = color;
					pendingParams = null;
					linkScript = null;
					color = Color.clear;
					openScripts = (closeScripts = 0);
				}
				parsedList.Add(descriptionObject);
			}
			// Second pass: a label absorbs the labels after it while they have no parameters, so
			// runs split by formatting tags become one widget; a label with parameters starts a
			// new widget.
			descriptionObjectList.Clear();
			for (int j = 0; j < parsedList.Count; j++)
			{
				DescriptionObject current = parsedList[j];
				if (current.objectType == ObjectType.Label)
				{
					for (int k = j + 1; k < parsedList.Count; k++)
					{
						DescriptionObject next = parsedList[k];
						if (next.objectType == ObjectType.Label && next.paramScripts == null)
						{
							current.labelString += next.labelString;
							// j++ skips each absorbed entry in the outer loop.
							j++;
							continue;
						}
						break;
					}
					string labelText = current.labelString;
					// With RemoveIndention set to "true" the merged text is trimmed; an empty
					// result drops the label entirely.
					if (isDescriptionStyleContainsKey(StyleIndention) && DescriptionStyleValue(StyleIndention) == "true")
					{
						labelText = current.labelString.Trim();
					}
					if (string.IsNullOrEmpty(labelText))
					{
						continue;
					}
					StringBuilder stringBuilder = TS.Utility.getBuilderInstance();
					// Every label is wrapped in a black [000000] ... [-] color pair, so inner
					// color tags override the default.
					stringBuilder.Append("[000000]");
					stringBuilder.Append(labelText);
					stringBuilder.Append("[-]");
					current.labelString = stringBuilder.ToString();
				}
				descriptionObjectList.Add(current);
			}
		}

		/// <summary>
		/// Virtual so PageDescriptionDisplay can react to a WindowType style while the text is
		/// parsed.
		/// </summary>
		protected virtual void SetDiscriptionStyle(string[] _styleText)
		{
			descriptionStyle = CommonDescriptionTagScript.GetTagProperty(_styleText);
		}

		/// <summary>
		/// Stores each created GameObject back on its entry, where ResizeDescriptionObject and
		/// TweensChangedClose find it.
		/// </summary>
		protected void CreateDescriptionObject(GameObject rootParent, List<DescriptionObject> _descriptionList, DisplayKind kind)
		{
			for (int i = 0; i < _descriptionList.Count; i++)
			{
				switch (_descriptionList[i].objectType)
				{
				case ObjectType.Label:
					_descriptionList[i].gameObject = CreateLabel(rootParent, _descriptionList[i]);
					break;
				case ObjectType.Texture:
					_descriptionList[i].gameObject = CreateTexture(rootParent, _descriptionList[i], kind);
					break;
				case ObjectType.Button:
					_descriptionList[i].gameObject = CreateButton(rootParent, _descriptionList[i]);
					break;
				case ObjectType.External:
					_descriptionList[i].gameObject = CreateTagScript(rootParent, _descriptionList[i]);
					break;
				case ObjectType.Space:
					_descriptionList[i].gameObject = CreateSpace(rootParent, _descriptionList[i]);
					break;
				case ObjectType.MultiButtons:
					_descriptionList[i].gameObject = CreateMultiButtons(rootParent, _descriptionList[i]);
					break;
				}
			}
		}

		/// <summary>
		/// A label with parameters and an existing baseObject is placed by SetLabelWidget with font
		/// size 22 and line spacing 10, and its text is formatted with value1; otherwise it spans
		/// the panel width at the clip center. Alignment and FontSize styles apply last and
		/// override those sizes.
		/// </summary>
		protected GameObject CreateLabel(GameObject rootParent, DescriptionObject description)
		{
			LabelParameter labelParameter = null;
			GameObject gameObject = UnityEngine.Object.Instantiate(dataDescriptionCommon.descriptionLabelPrefab);
			gameObject.transform.parent = rootParent.transform;
			gameObject.transform.localScale = Vector3.one;
			if (!string.IsNullOrEmpty(description.linkScripts))
			{
				DescriptionClickURL clickUrl = gameObject.GetComponent<DescriptionClickURL>();
				if (clickUrl != null)
				{
					clickUrl.SetUrlText(description.linkScripts);
				}
			}
			UIPanel panel = rootParent.GetComponent<UIPanel>();
			UILabel label = gameObject.GetComponent<UILabel>();
			if (description.paramScripts != null)
			{
				labelParameter = SetLabelWidget(description.paramScripts);
			}
			// labelParameter is non-null only when parameters exist, and holds real values only
			// when baseObject exists.
			if (labelParameter != null && baseObject != null)
			{
				label.transform.localPosition = labelParameter.position;
				label.width = labelParameter.width;
				label.fontSize = 22;
				label.spacingY = 10;
				label.text = string.Format(description.labelString, dataBeginnerAchievement.achievementData.value1);
			}
			else
			{
				label.transform.localPosition = new Vector3(panel.finalClipRegion.x, 0f);
				label.width = (int)panel.width;
				label.text = description.labelString;
			}
			if (isDescriptionStyleContainsKey(StyleAlignment))
			{
				switch (descriptionStyle[StyleAlignment])
				{
				case "Left":
					label.alignment = NGUIText.Alignment.Left;
					break;
				case "Center":
					label.alignment = NGUIText.Alignment.Center;
					break;
				case "Right":
					label.alignment = NGUIText.Alignment.Right;
					break;
				}
			}
			if (isDescriptionStyleContainsKey(StyleFontSize))
			{
				label.fontSize = intDescriptionStyleValue(StyleFontSize);
			}
			return gameObject;
		}

		/// <summary>
		/// Width is the third parameter or the base width. x lines the label's left edge up with
		/// the base's, using integer halves, then adds the first parameter; y is the negated second
		/// one. Base width 400 at x 0, width 200, parameters 10 and 30: x = 100 - 200 + 0 + 10 =
		/// -90, y = -30.
		/// </summary>
		protected LabelParameter SetLabelWidget(string[] param)
		{
			LabelParameter labelParameter = new LabelParameter();
			if (baseObject != null)
			{
				int baseWidth = baseObject.GetComponent<UIWidget>().width;
				if (param.Length > 2)
				{
					// A non-numeric width leaves the 0 that TryParse writes on failure.
					int.TryParse(param[2], out labelParameter.width);
				}
				else
				{
					labelParameter.width = baseWidth;
				}
				if (param.Length > 1)
				{
					float offsetX = 0f;
					float offsetY = 0f;
					float baseX = labelParameter.width / 2 - baseWidth / 2 + baseObject.transform.localPosition.x;
					// A non-numeric offset means no offset on that axis.
					labelParameter.position = new Vector3(float.TryParse(param[0], out offsetX) ? (baseX + offsetX) : baseX, float.TryParse(param[1], out offsetY) ? (0f - offsetY) : 0f);
				}
				else
				{
					labelParameter.position = Vector3.zero;
				}
			}
			return labelParameter;
		}

		/// <summary>
		/// In an Achievement display the first texture becomes baseObject. Its parameters name a
		/// horizontal and a vertical alignment against that base; without parameters or a base the
		/// texture sits at the clip center with y 0.
		/// </summary>
		protected GameObject CreateTexture(GameObject rootParent, DescriptionObject description, DisplayKind kind)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(dataDescriptionCommon.descriptionTexturePrefab);
			gameObject.transform.parent = rootParent.transform;
			gameObject.transform.localScale = Vector3.one;
			string fileName = description.fileName;
			if (kind == DisplayKind.Achievement && baseObject == null)
			{
				baseObject = gameObject;
			}
			string horizontal = null;
			string vertical = null;
			if (description.paramScripts != null)
			{
				horizontal = description.paramScripts[0];
				vertical = description.paramScripts[1];
			}
			if (!string.IsNullOrEmpty(description.linkScripts))
			{
				DescriptionClickURL clickUrl = gameObject.GetComponent<DescriptionClickURL>();
				if (clickUrl != null)
				{
					clickUrl.SetUrlText(description.linkScripts);
				}
			}
			UIPanel panel = rootParent.GetComponent<UIPanel>();
			UITexture uiTexture = gameObject.GetComponent<UITexture>();
			Texture2D texture2D = null;
			switch (kind)
			{
			case DisplayKind.Description:
				// The display kind picks the texture source; ExceedLimit loads none.
				texture2D = mpb.ed.rm.GetDescriptionTexture(fileName);
				break;
			case DisplayKind.Achievement:
				texture2D = mpb.ed.rm.GetAchievementsTexture(fileName);
				break;
			}
			if (texture2D != null)
			{
				uiTexture.mainTexture = texture2D;
				uiTexture.material = ResourceManager.CreateMaterial(texture2D);
				uiTexture.width = texture2D.width;
				uiTexture.height = texture2D.height;
				uiTexture.color = description.objectColor;
			}
			if (baseObject != null && horizontal != null && vertical != null)
			{
				UIWidget baseWidget = baseObject.GetComponent<UIWidget>();
				float posX = panel.finalClipRegion.x;
				if (horizontal.IndexOf("left", StringComparison.OrdinalIgnoreCase) >= 0)
				{
					// Base width 600, texture width 100: left moves x to center - 250 and right to
					// center + 250.
					posX -= baseWidget.localSize.x / 2f - texture2D.width / 2;
				}
				if (horizontal.IndexOf("right", StringComparison.OrdinalIgnoreCase) >= 0)
				{
					posX += baseWidget.localSize.x / 2f - texture2D.width / 2;
				}
				float posY = 0f;
				// Base height 400, texture height 100: down gives y = -300 and center y = -150; up
				// leaves 0. Later checks win when a value contains more than one keyword.
				if (vertical.IndexOf("up", StringComparison.OrdinalIgnoreCase) >= 0)
				{
					posY = 0f;
				}
				if (vertical.IndexOf("down", StringComparison.OrdinalIgnoreCase) >= 0)
				{
					posY = 0f - baseWidget.localSize.y + (float)texture2D.height;
				}
				if (vertical.IndexOf("center", StringComparison.OrdinalIgnoreCase) >= 0)
				{
					posY = 0f - baseWidget.localSize.y / 2f + (float)(texture2D.height / 2);
				}
				gameObject.transform.localPosition = new Vector3(posX, posY);
			}
			else
			{
				gameObject.transform.localPosition = new Vector3(panel.finalClipRegion.x, 0f);
			}
			return gameObject;
		}

		/// <summary>
		/// Buttons sit at the clip center, take their color from the first parameter, and get a
		/// bottom margin of 10 for stacking.
		/// </summary>
		protected GameObject CreateButton(GameObject rootParent, DescriptionObject description)
		{
			UIPanel panel = rootParent.GetComponent<UIPanel>();
			GameObject gameObject = UnityEngine.Object.Instantiate(dataDescriptionCommon.descriptionButtonPrefab);
			gameObject.transform.parent = rootParent.transform;
			gameObject.transform.localScale = Vector3.one;
			gameObject.transform.localPosition = new Vector3(panel.finalClipRegion.x, 0f);
			string buttonLabel = description.labelString;
			string buttonColor = null;
			if (description.paramScripts != null)
			{
				buttonColor = description.paramScripts[0];
			}
			SetCommonButtonSetting(gameObject, buttonLabel, buttonColor, description.linkScripts);
			description.marginUp = 0;
			description.marginDown = 10;
			return gameObject;
		}

		/// <summary>
		/// Setup runs before the label and type are set. Only orange, yellow, green and blueGray
		/// change the type; other names keep the prefab's type.
		/// </summary>
		protected CommonButtonSetting SetCommonButtonSetting(GameObject obj, string buttonLabel, string buttonColor, string linkScripts)
		{
			CommonButtonSetting buttonSetting = obj.GetComponent<CommonButtonSetting>();
			if (buttonSetting != null)
			{
				buttonSetting.Setup();
				buttonSetting.SetLabelText(buttonLabel);
				if (!string.IsNullOrEmpty(buttonColor) && buttonColor != null)
				{
					switch (buttonColor)
					{
					case "orange":
						buttonSetting.SetButtonType(CommonButtonSetting.ButtonType.orange);
						break;
					case "yellow":
						buttonSetting.SetButtonType(CommonButtonSetting.ButtonType.yellow);
						break;
					case "green":
						buttonSetting.SetButtonType(CommonButtonSetting.ButtonType.green);
						break;
					case "blueGray":
						buttonSetting.SetButtonType(CommonButtonSetting.ButtonType.blueGray);
						break;
					}
				}
				if (!string.IsNullOrEmpty(linkScripts))
				{
					DescriptionClickURL clickUrl = obj.GetComponent<DescriptionClickURL>();
					if (clickUrl != null)
					{
						clickUrl.SetUrlText(linkScripts);
						return buttonSetting;
					}
				}
			}
			return buttonSetting;
		}

		/// <summary>
		/// Loads the prefab from Resources at the tag script's asset path plus fileName, and gives
		/// its tag script the current descriptionData and the tag's parameters.
		/// </summary>
		protected GameObject CreateTagScript(GameObject rootParent, DescriptionObject description)
		{
			UIPanel panel = rootParent.GetComponent<UIPanel>();
			GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load(CommonDescriptionTagScript.GetAssetPath() + description.fileName)) as GameObject;
			if (gameObject != null)
			{
				gameObject.transform.parent = rootParent.transform;
				gameObject.transform.localScale = Vector3.one;
				gameObject.transform.localPosition = new Vector3(panel.finalClipRegion.x, 0f);
				CommonDescriptionTagScript tagScript = gameObject.GetComponent<CommonDescriptionTagScript>();
				if (tagScript != null)
				{
					tagScript.parentDescription = descriptionData;
					tagScript.Create(description.paramScripts);
				}
			}
			return gameObject;
		}

		/// <summary>
		/// Height comes from the first parameter, so (SPACE) needs a number; width is the panel
		/// width.
		/// </summary>
		protected GameObject CreateSpace(GameObject rootParent, DescriptionObject description)
		{
			UIPanel panel = rootParent.GetComponent<UIPanel>();
			GameObject gameObject = new GameObject("Space");
			if (gameObject != null)
			{
				gameObject.transform.parent = rootParent.transform;
				gameObject.transform.localScale = Vector3.one;
				gameObject.transform.localPosition = new Vector3(panel.finalClipRegion.x, 0f);
				UIWidget widget = gameObject.AddComponent<UIWidget>();
				if (widget != null)
				{
					widget.width = (int)panel.width;
					widget.height = int.Parse(description.paramScripts[0]);
				}
			}
			return gameObject;
		}

		/// <summary>
		/// Splits the panel width evenly: with width 600 and 3 buttons each is resized to 600 / 3 -
		/// 20 = 180, so with 20 margin each slot is 200 wide and centers land at -200, 0 and 200.
		/// </summary>
		protected GameObject CreateMultiButtons(GameObject rootParent, DescriptionObject description)
		{
			UIPanel panel = rootParent.GetComponent<UIPanel>();
			GameObject gameObject = new GameObject("MultiButtons");
			if (gameObject != null)
			{
				gameObject.transform.parent = rootParent.transform;
				gameObject.transform.localScale = Vector3.one;
				gameObject.transform.localPosition = new Vector3(panel.finalClipRegion.x, 0f);
				UIWidget widget = gameObject.AddComponent<UIWidget>();
				if (widget != null)
				{
					widget.width = (int)panel.width;
					widget.height = 86;
				}
				int buttonMargin = 20;
				for (int i = 0; i < description.paramScripts.Length; i++)
				{
					// Each button text is "label,properties"; a Link property becomes its link and
					// any other property value is taken as its color, the last one winning.
					string[] buttonParts = description.paramScripts[i].Split(new string[1] { "," }, StringSplitOptions.RemoveEmptyEntries);
					string buttonLabel = string.Empty;
					string buttonColor = string.Empty;
					string linkScripts = string.Empty;
					buttonLabel = buttonParts[0];
					string[] propertyTexts = new string[buttonParts.Length - 1];
					Array.Copy(buttonParts, 1, propertyTexts, 0, propertyTexts.Length);
					Dictionary<string, string> tagProperty = CommonDescriptionTagScript.GetTagProperty(propertyTexts);
					foreach (KeyValuePair<string, string> item in tagProperty)
					{
						if (item.Key == "Link")
						{
							linkScripts = item.Value;
						}
						else
						{
							buttonColor = item.Value;
						}
					}
					GameObject buttonObject = UnityEngine.Object.Instantiate(dataDescriptionCommon.descriptionButtonPrefab);
					CommonButtonSetting buttonSetting = buttonObject.GetComponent<CommonButtonSetting>();
					if (buttonSetting != null)
					{
						buttonSetting.ResetSize(widget.width / description.paramScripts.Length - buttonMargin, widget.height);
					}
					float buttonWidth = buttonSetting.width + buttonMargin;
					float buttonX = buttonWidth / 2f + buttonWidth * (float)i - widget.width / 2;
					buttonObject.transform.parent = gameObject.transform;
					buttonObject.transform.localScale = Vector3.one;
					buttonObject.transform.localPosition = new Vector3(buttonX, 0f);
					SetCommonButtonSetting(buttonObject, buttonLabel, buttonColor, linkScripts);
				}
			}
			description.marginUp = 0;
			description.marginDown = 10;
			return gameObject;
		}

		/// <summary>
		/// Calls cm.ConnectOpen, then waits label by label until isOnChangedLanguageFont is true,
		/// because sizes are not final before the font swap. It then sizes labels and textures,
		/// fits colliders, and stacks entries by accumulated heights and margins, then shows the
		/// panel, sets isSetDescriptionObject and calls ConnectClose.
		/// </summary>
		protected IEnumerator ResizeDescriptionObject(GameObject rootParent)
		{
			cm.ConnectOpen();
			for (int index = 0; index < descriptionObjectList.Count; index++)
			{
				UILabel uiLabel = null;
				if (descriptionObjectList[index].gameObject != null)
				{
					uiLabel = descriptionObjectList[index].gameObject.GetComponent<UILabel>();
				}
				if (uiLabel != null)
				{
					while (uiLabel != null && !uiLabel.isOnChangedLanguageFont())
					{
						yield return null;
					}
				}
			}
			for (int i = 0; i < descriptionObjectList.Count; i++)
			{
				if (descriptionObjectList[i].gameObject == null)
				{
					continue;
				}
				float objectHeight = 0f;
				UILabel label = null;
				UITexture uiTexture = null;
				switch (descriptionObjectList[i].objectType)
				{
				case ObjectType.Label:
					label = descriptionObjectList[i].gameObject.GetComponent<UILabel>();
					if (label != null)
					{
						// A lone newline label at the very top shrinks to font size 1 so it adds
						// almost no height.
						if (i == 0 && label.text == "\n")
						{
							label.fontSize = 1;
							label.spacingY = 0;
						}
						label.MakePixelPerfect();
						objectHeight = label.localSize.y;
					}
					break;
				case ObjectType.Texture:
					uiTexture = descriptionObjectList[i].gameObject.GetComponent<UITexture>();
					if (uiTexture != null)
					{
						uiTexture.MakePixelPerfect();
						objectHeight = uiTexture.localSize.y;
					}
					else
					{
						label = descriptionObjectList[i].gameObject.GetComponentInChildren<UILabel>();
						if (label != null)
						{
							objectHeight = label.localSize.y;
						}
					}
					break;
				case ObjectType.Button:
				case ObjectType.External:
				case ObjectType.Space:
				case ObjectType.MultiButtons:
					// Buttons, externals, spaces and multi-buttons keep their own size and
					// collider.
					continue;
				}
				BoxCollider boxCollider = descriptionObjectList[i].gameObject.GetComponent<BoxCollider>();
				if (boxCollider != null)
				{
					// With a baseObject, colliders other than the base's are turned off; otherwise
					// the collider spans the panel width and the object's height, centered half a
					// height below its top.
					if (baseObject != null && baseObject != descriptionObjectList[i].gameObject)
					{
						boxCollider.enabled = false;
						continue;
					}
					boxCollider.center = new Vector3(0f, (0f - objectHeight) / 2f, 0f);
					boxCollider.size = new Vector3(rootParent.GetComponent<UIPanel>().width, objectHeight, 1f);
				}
			}
			UIPanel panel = rootParent.GetComponent<UIPanel>();
			float height = 0f;
			for (int i = 0; i < descriptionObjectList.Count; i++)
			{
				if (descriptionObjectList[i].gameObject == null)
				{
					continue;
				}
				UIWidget widget = descriptionObjectList[i].gameObject.GetComponent<UIWidget>();
				// An object without a widget on its root uses the widget of a child
				// DescriptionEvolveMaterial or tag script, the tag script winning when both exist.
				if (widget == null)
				{
					DescriptionEvolveMaterial evolveMaterial = descriptionObjectList[i].gameObject.GetComponentInChildren<DescriptionEvolveMaterial>();
					if (evolveMaterial != null)
					{
						widget = evolveMaterial.GetUIWidget();
					}
					CommonDescriptionTagScript tagScript = descriptionObjectList[i].gameObject.GetComponentInChildren<CommonDescriptionTagScript>();
					if (tagScript != null)
					{
						widget = tagScript.GetUIWidget();
					}
				}
				// The first entry stays where it was created. Without a baseObject, each later
				// entry goes below the running height using its pivot: a widget 50 high with pivot
				// y 0.5 after 100 of content and marginUp 0 gets y = -(100 + 25) = -125. With a
				// baseObject, entries keep their positions and only take their index as depth.
				if (i > 0)
				{
					if (baseObject == null)
					{
						float posY = height + (float)widget.height * (1f - widget.pivotOffset.y) + (float)descriptionObjectList[i].marginUp;
						descriptionObjectList[i].gameObject.transform.localPosition = new Vector3(panel.finalClipRegion.x, 0f - posY, 0f);
					}
					else if (widget != null)
					{
						widget.depth = i;
					}
				}
				if (widget != null)
				{
					// The running height grows by each widget's height plus both margins, whether
					// or not the entry was moved.
					height += (float)widget.height + (float)descriptionObjectList[i].marginUp + (float)descriptionObjectList[i].marginDown;
				}
			}
			panel.alpha = 1f;
			isSetDescriptionObject = true;
			cm.ConnectClose();
		}
	}

	/// <summary>
	/// Two window variants share one page: window1 with dataDescription1 is Normal, window2 with
	/// dataDescription2 is Decoration.
	/// </summary>
	[Serializable]
	public class DataPageDescription
	{
		public GameObject window1;

		public GameObject window2;

		public DataDescriptionBase dataDescription1;

		public DataDescriptionBase dataDescription2;

		public UILabel pageLabel;

		public GameObject pageObject;

		public CommonButtonSetting closeBtn;
	}

	public class PageDescriptionDisplay : PageDescriptionBase
	{
		protected enum WindowType
		{
			Normal,
			Decoration
		}

		/// <summary>
		/// Selects which DataDescriptionBase dataDescription returns; only ChangeWindowBg sets it.
		/// </summary>
		private WindowType windowType;

		protected virtual DataPageDescription dataPageDescription
		{
			get
			{
				return SingleObject<TutorialManager>.instance.tpm.dataPageDescription;
			}
		}

		protected virtual DataDescriptionBase dataDescription
		{
			get
			{
				return (windowType == WindowType.Normal) ? dataPageDescription.dataDescription1 : dataPageDescription.dataDescription2;
			}
		}

		/// <summary>
		/// Activates exactly one window and points dataDescription at its widgets.
		/// </summary>
		protected void ChangeWindowBg(WindowType _windowType = WindowType.Normal)
		{
			windowType = _windowType;
			dataPageDescription.window1.SetActive(_windowType == WindowType.Normal);
			dataPageDescription.window2.SetActive(_windowType == WindowType.Decoration);
		}

		public PageDescriptionDisplay(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
		}

		public override void End()
		{
			base.End();
		}

		public override void Update()
		{
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Tutorial_DescriptionDisplay == transitMode;
		}

		/// <summary>
		/// For Description the textures load first and SetDescriptionDisplayData runs in the
		/// callback; ExceedLimit builds at once from the stored strings. The scroll view is read
		/// from the window that is current at this moment.
		/// </summary>
		public override void StartPage()
		{
			dataDescription.ResetWindowBg();
			switch (displayKind)
			{
			case DisplayKind.Description:
				descriptionIdx = 0;
				cm.ConnectOpen();
				SingleObject<TutorialManager>.instance.tpm.StartCoroutine(SingleObject<ABRManager>.instance.LoadAllDescriptionTextures(delegate
				{
					SetDescriptionDisplayData();
				}));
				break;
			case DisplayKind.ExceedLimit:
				SetMaterialSourceDisplayData(titleLanguageId, descriptionLanguageId);
				break;
			}
			if (SingleObject<CommonManager>.isInstance && SingleObject<CommonManager>.instance.pageManager != null)
			{
				SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable();
			}
			descriptionScrollView = dataDescription.rootParent.GetComponent<UIScrollView>();
		}

		public override void UpdatePage()
		{
			base.UpdatePage();
		}

		/// <summary>
		/// Also destroys the generated children of the current window.
		/// </summary>
		protected override void TweensChangedClose()
		{
			base.TweensChangedClose();
			NGUITools.DestroyChildren(dataDescription.rootParent.transform);
		}

		/// <summary>
		/// Records the description as played when its count is above 0, plus every id in
		/// withReadedIds.
		/// </summary>
		public void Open(DescriptionDisplayData data)
		{
			displayKind = DisplayKind.Description;
			descriptionData = data;
			if (data.count > 0)
			{
				mpb.ed.userInfo.SetPlayDescriptionNo(descriptionData.id);
			}
			if (data.withReadedIds != null && data.withReadedIds.Count > 0)
			{
				foreach (int withReadedId in data.withReadedIds)
				{
					mpb.ed.userInfo.SetPlayDescriptionNo(withReadedId);
				}
			}
			mpb.TransitPage(TransitMode.Tutorial_DescriptionDisplay);
		}

		/// <summary>
		/// Stores the title and text themselves rather than language ids; StartPage parses them as
		/// the $(OBJECT) format.
		/// </summary>
		public void Open(string _title, string _textDescription)
		{
			displayKind = DisplayKind.ExceedLimit;
			descriptionData = new DescriptionDisplayData();
			titleLanguageId = _title;
			descriptionLanguageId = _textDescription;
			mpb.TransitPage(TransitMode.Tutorial_DescriptionDisplay);
		}

		public bool IsOpen()
		{
			return mpb.transitMode == TransitMode.Tutorial_DescriptionDisplay;
		}

		public override void Close()
		{
			base.Close();
		}

		/// <summary>
		/// True on the last text entry; the manager's click handler closes instead of advancing
		/// then.
		/// </summary>
		public bool isDescriptionEnd()
		{
			return descriptionIdx + 1 >= descriptionData.textData.Count;
		}

		/// <summary>
		/// Paging wraps: going back from the first entry shows the last, and going past the last
		/// shows the first.
		/// </summary>
		public void PreviousDescriptionPage()
		{
			descriptionIdx--;
			if (descriptionIdx < 0)
			{
				descriptionIdx = descriptionData.textData.Count - 1;
			}
			SetDescriptionDisplayData();
		}

		public void NextDescriptionPage()
		{
			descriptionIdx++;
			if (descriptionIdx >= descriptionData.textData.Count)
			{
				descriptionIdx = 0;
			}
			SetDescriptionDisplayData();
		}

		protected override void OnChange(bool isOn)
		{
			base.OnChange(isOn);
		}

		/// <summary>
		/// Resets to the Normal window before a WindowType style can switch it during parsing,
		/// shows "n/count" when there are several entries, and labels the close button
		/// common_name_395 except on the last entry.
		/// </summary>
		protected override void SetDescriptionDisplayData()
		{
			string titleLangId = descriptionData.textData[descriptionIdx].titleLangId;
			string textLangId = descriptionData.textData[descriptionIdx].textLangId;
			ChangeWindowBg();
			if (descriptionData.textData.Count > 1)
			{
				dataPageDescription.pageObject.SetActive(true);
				StringBuilder stringBuilder = TS.Utility.getBuilderInstance();
				stringBuilder.Append((descriptionIdx + 1).ToString());
				stringBuilder.Append("/");
				stringBuilder.Append(descriptionData.textData.Count.ToString());
				dataPageDescription.pageLabel.text = stringBuilder.ToString();
			}
			else
			{
				dataPageDescription.pageObject.SetActive(false);
			}
			if (descriptionIdx + 1 < descriptionData.textData.Count)
			{
				dataPageDescription.closeBtn.SetLabelText(mpb.ed.GetLanguageData("common_name_395"));
			}
			else
			{
				dataPageDescription.closeBtn.SetLabelText(mpb.ed.GetLanguageData("common_name_449"));
			}
			InitDescriptionObject();
			LoadDescriptionText(titleLangId, textLangId);
			SetDescriptionBody(dataDescription, DisplayKind.Description);
			descriptionScrollView = dataDescription.rootParent.GetComponent<UIScrollView>();
		}

		/// <summary>
		/// Builds without the tag parser: the text is split on $(OBJECT) and $, texture names are
		/// the pieces right after each $(OBJECT), and CreateDescriptionStageBannerObject decides
		/// what each name becomes.
		/// </summary>
		protected void SetMaterialSourceDisplayData(string _title, string _textDescription)
		{
			InitDescriptionObject();
			ChangeWindowBg();
			dataPageDescription.pageObject.SetActive(false);
			dataDescription.headerLabel.text = ((_title == null) ? string.Empty : _title);
			string descriptionText = _textDescription;
			List<string> splitDescriptionText = GetSplitDescriptionText(descriptionText);
			List<string> descriptionTextureNameList = GetDescriptionTextureNameList(descriptionText);
			SetDescriptionObjectList(splitDescriptionText, descriptionTextureNameList);
			CreateDescriptionStageBannerObject(descriptionObjectList);
			dataPageDescription.closeBtn.SetLabelText(mpb.ed.GetLanguageData("common_name_449"));
			SingleObject<TutorialManager>.instance.tpm.StartCoroutine(ResizeDescriptionObject(dataDescription.rootParent));
		}

		protected override void InitDescriptionObject()
		{
			base.InitDescriptionObject();
			UIPanel panel = dataDescription.rootParent.GetComponent<UIPanel>();
			panel.alpha = 0f;
			NGUITools.DestroyChildren(dataDescription.rootParent.transform);
		}

		/// <summary>
		/// "A$(OBJECT)12$B" gives the pieces A, 12 and B.
		/// </summary>
		private List<string> GetSplitDescriptionText(string text)
		{
			List<string> list = new List<string>();
			string[] separator = new string[1] { "$(OBJECT)" };
			string[] separator2 = new string[1] { "$" };
			string[] parts = text.Split(separator, StringSplitOptions.RemoveEmptyEntries);
			foreach (string part in parts)
			{
				string[] subParts = part.Split(separator2, StringSplitOptions.RemoveEmptyEntries);
				for (int j = 0; j < subParts.Length; j++)
				{
					list.Add(subParts[j]);
				}
			}
			return list;
		}

		/// <summary>
		/// For "A$(OBJECT)12$B" this gives [12]: the first piece after each $(OBJECT), plus the
		/// leading piece when the text starts with $(OBJECT).
		/// </summary>
		private List<string> GetDescriptionTextureNameList(string text)
		{
			List<string> list = new List<string>();
			string[] separator = new string[1] { "$(OBJECT)" };
			string[] separator2 = new string[1] { "$" };
			string[] parts = text.Split(separator, StringSplitOptions.RemoveEmptyEntries);
			if (text.IndexOf(separator[0]) == 0)
			{
				string item = parts[0].Split(separator2, StringSplitOptions.RemoveEmptyEntries)[0];
				list.Add(item);
			}
			for (int i = 1; i < parts.Length; i++)
			{
				string item2 = parts[i].Split(separator2, StringSplitOptions.RemoveEmptyEntries)[0];
				list.Add(item2);
			}
			return list;
		}

		/// <summary>
		/// Entries without a file name become labels. A name that parses as an int becomes a stage
		/// banner with bottom margin 10; otherwise a name like "x_15" becomes a character icon for
		/// 15 with margins 10 and 20. Names matching neither get no object and are skipped in
		/// layout.
		/// </summary>
		private void CreateDescriptionStageBannerObject(List<DescriptionObject> _descriptionList)
		{
			for (int i = 0; i < _descriptionList.Count; i++)
			{
				if (_descriptionList[i].fileName == null)
				{
					_descriptionList[i].gameObject = CreateLabel(dataDescription.rootParent, _descriptionList[i]);
					continue;
				}
				int stageId = 0;
				if (int.TryParse(_descriptionList[i].fileName, out stageId))
				{
					_descriptionList[i].gameObject = CreateStageBannerObject(stageId);
					_descriptionList[i].marginUp = 0;
					_descriptionList[i].marginDown = 10;
					continue;
				}
				string[] nameParts = _descriptionList[i].fileName.Split('_');
				if (nameParts.Length > 1)
				{
					uint charaId = 0u;
					if (uint.TryParse(nameParts[1], out charaId))
					{
						_descriptionList[i].gameObject = CreateCharaIconObject(charaId);
						_descriptionList[i].marginUp = 10;
						_descriptionList[i].marginDown = 20;
					}
				}
			}
		}

		private GameObject CreateStageBannerObject(int _stageId)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(dataDescriptionCommon.descriptionBannerEventStageBasePrefab);
			gameObject.transform.parent = dataDescription.rootParent.transform;
			gameObject.transform.localScale = Vector3.one;
			UIPanel panel = dataDescription.rootParent.GetComponent<UIPanel>();
			BannerEventStageBase banner = gameObject.GetComponent<BannerEventStageBase>();
			banner.InitializeBanner(_stageId);
			gameObject.transform.localPosition = new Vector3(panel.finalClipRegion.x, 0f);
			return gameObject;
		}

		private GameObject CreateCharaIconObject(uint _chara_id)
		{
			DescriptionEvolveMaterial descriptionEvolveMaterial = ResourceManager.CreateObject<DescriptionEvolveMaterial>(dataDescriptionCommon.descriptionEvolveMaterialPrefab, dataDescription.rootParent.transform);
			descriptionEvolveMaterial.transform.localScale = Vector3.one;
			UIPanel panel = dataDescription.rootParent.GetComponent<UIPanel>();
			descriptionEvolveMaterial.SetMaterial(_chara_id);
			descriptionEvolveMaterial.transform.localPosition = new Vector3(panel.finalClipRegion.x, 0f);
			return descriptionEvolveMaterial.gameObject;
		}

		/// <summary>
		/// Same scheme as GetSplitDescriptionText, with "[(2D)" and "]" as separators.
		/// </summary>
		protected List<string> GetSplitText(string text)
		{
			List<string> list = new List<string>();
			string[] separator = new string[1] { "[(2D)" };
			string[] separator2 = new string[1] { "]" };
			string[] parts = text.Split(separator, StringSplitOptions.RemoveEmptyEntries);
			foreach (string part in parts)
			{
				string[] subParts = part.Split(separator2, StringSplitOptions.RemoveEmptyEntries);
				for (int j = 0; j < subParts.Length; j++)
				{
					list.Add(subParts[j]);
				}
			}
			return list;
		}

		/// <summary>
		/// Same scheme as GetDescriptionTextureNameList, with "[(2D)" and "]" as separators.
		/// </summary>
		protected List<string> GetTextureNameList(string text)
		{
			List<string> list = new List<string>();
			string[] separator = new string[1] { "[(2D)" };
			string[] separator2 = new string[1] { "]" };
			string[] parts = text.Split(separator, StringSplitOptions.RemoveEmptyEntries);
			if (text.IndexOf(separator[0]) == 0)
			{
				string item = parts[0].Split(separator2, StringSplitOptions.RemoveEmptyEntries)[0];
				list.Add(item);
			}
			for (int i = 1; i < parts.Length; i++)
			{
				string item2 = parts[i].Split(separator2, StringSplitOptions.RemoveEmptyEntries)[0];
				list.Add(item2);
			}
			return list;
		}

		/// <summary>
		/// Pieces equal to the next expected texture name become texture entries in order; other
		/// pieces become labels with line breaks trimmed from both ends and wrapped in the black
		/// color pair. Pieces A, 12, B with names [12] give label, texture 12, label.
		/// </summary>
		protected void SetDescriptionObjectList(List<string> parseText, List<string> textureNameList)
		{
			descriptionObjectList.Clear();
			int textureIndex = 0;
			for (int i = 0; i < parseText.Count; i++)
			{
				DescriptionObject descriptionObject = new DescriptionObject();
				if (textureIndex < textureNameList.Count && parseText[i].Equals(textureNameList[textureIndex]))
				{
					descriptionObject.objectType = ObjectType.Texture;
					descriptionObject.fileName = textureNameList[textureIndex];
					textureIndex++;
				}
				else
				{
					StringBuilder stringBuilder = TS.Utility.getBuilderInstance();
					string value = parseText[i].Trim('\r', '\n');
					stringBuilder.Append("[000000]");
					stringBuilder.Append(value);
					stringBuilder.Append("[-]");
					descriptionObject.labelString = stringBuilder.ToString();
					descriptionObject.objectType = ObjectType.Label;
				}
				descriptionObjectList.Add(descriptionObject);
			}
		}

		/// <summary>
		/// A WindowType style of 1 selects the Decoration window and any other value the Normal
		/// one; this runs during parsing, before objects are built into dataDescription.
		/// </summary>
		protected override void SetDiscriptionStyle(string[] _styleText)
		{
			base.SetDiscriptionStyle(_styleText);
			if (isDescriptionStyleContainsKey(StyleWindowType))
			{
				if (intDescriptionStyleValue(StyleWindowType) == 1)
				{
					ChangeWindowBg(WindowType.Decoration);
				}
				else
				{
					ChangeWindowBg(WindowType.Normal);
				}
			}
		}
	}
}
