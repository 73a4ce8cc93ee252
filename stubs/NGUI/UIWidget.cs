// Stand-in for the NGUI widget kit: UIRect, UIWidget and the widgets (sprite, texture, atlas), with no drawing.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public class AnchorPoint
	{
		public Transform target;
		public float relative = 0f;
		public int absolute = 0;

		public void Set(float relative, float absolute)
		{
			this.relative = relative;
			this.absolute = Mathf.FloorToInt(absolute + 0.5f);
		}
	}

	public enum AnchorUpdate { OnEnable, OnUpdate, OnStart }

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint();
	public AnchorPoint bottomAnchor = new AnchorPoint();
	public AnchorPoint topAnchor = new AnchorPoint();
	public AnchorUpdate updateAnchors = AnchorUpdate.OnUpdate;

	public GameObject cachedGameObject { get { return gameObject; } }
	public Transform cachedTransform { get { return transform; } }

	public abstract float alpha { get; set; }

	/// <summary>The nearest rect above this one: its alpha multiplies this one's.</summary>
	public UIRect parent { get { return transform.parent != null ? NGUITools.FindInParents<UIRect>(transform.parent) : null; } }

	/// <summary>The alpha after the rects above are applied, as NGUI draws it.</summary>
	public float finalAlpha
	{
		get
		{
			UIRect p = parent;
			return p != null ? p.finalAlpha * alpha : alpha;
		}
	}

	public bool isAnchored
	{
		get { return leftAnchor.target || rightAnchor.target || bottomAnchor.target || topAnchor.target; }
	}

	public void SetAnchor(GameObject go) { SetAnchor(go != null ? go.transform : null); }

	/// <summary>Anchors all four edges to t's edges (left to left, top to top ...).</summary>
	public void SetAnchor(Transform t)
	{
		leftAnchor.target = rightAnchor.target = bottomAnchor.target = topAnchor.target = t;
		leftAnchor.Set(0f, 0f);
		rightAnchor.Set(1f, 0f);
		bottomAnchor.Set(0f, 0f);
		topAnchor.Set(1f, 0f);
	}

	/// <summary>Moves the anchored edges to their targets now.</summary>
	public void UpdateAnchors()
	{
		if (isAnchored) OnAnchor();
	}

	protected virtual void OnAnchor() { }

	protected virtual void Update()
	{
		if (updateAnchors == AnchorUpdate.OnUpdate) UpdateAnchors();
	}

	protected virtual void Start()
	{
		UpdateAnchors();
	}
}

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	protected Color mColor = Color.white;
	protected Pivot mPivot = Pivot.Center;
	protected int mWidth = 100;
	protected int mHeight = 100;
	protected int mDepth = 0;
	public bool autoResizeBoxCollider = false;

	public Color color { get { return mColor; } set { mColor = value; } }

	public override float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public int depth { get { return mDepth; } set { mDepth = value; } }

	public virtual int minWidth { get { return 2; } }
	public virtual int minHeight { get { return 2; } }

	public int width
	{
		get { return mWidth; }
		set { SetDimensions(value, mHeight); }
	}

	public int height
	{
		get { return mHeight; }
		set { SetDimensions(mWidth, value); }
	}

	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

	public Pivot pivot
	{
		get { return mPivot; }
		set
		{
			if (mPivot == value) return;
			// NGUI keeps the widget's corners where they are when its pivot changes.
			Vector2 before = pivotOffset;
			mPivot = value;
			Vector2 after = pivotOffset;
			Vector3 pos = transform.localPosition;
			pos.x += (after.x - before.x) * mWidth;
			pos.y += (after.y - before.y) * mHeight;
			transform.localPosition = pos;
		}
	}

	/// <summary>Pivot as a fraction of the size: (0,0) bottom-left to (1,1) top-right.</summary>
	public Vector2 pivotOffset { get { return NGUIMath.GetPivotOffset(mPivot); } }

	public UIPanel panel { get { return UIPanel.Find(transform); } }

	/// <summary>
	/// NGUI's UIWidget throws NotImplementedException from its material and mainTexture setters.
	/// This stub stores material and ignores a mainTexture set.
	/// </summary>
	public virtual Material material { get; set; }
	public virtual Texture mainTexture { get { Material mat = material; return mat != null ? mat.mainTexture : null; } set { } }

	public void SetDimensions(int w, int h)
	{
		mWidth = Mathf.Max(w, minWidth);
		mHeight = Mathf.Max(h, minHeight);
		if (autoResizeBoxCollider) ResizeCollider();
	}

	/// <summary>Sets the size from the widget's art; widgets without art keep theirs.</summary>
	public virtual void MakePixelPerfect()
	{
		// NGUI's version also rounds z and sets localScale to plus or minus 1 on x and y and to 1
		// on z. This stub rounds only x and y and leaves scale alone.
		Vector3 pos = transform.localPosition;
		pos.x = Mathf.Round(pos.x);
		pos.y = Mathf.Round(pos.y);
		transform.localPosition = pos;
	}

	/// <summary>The widget's rect in its own space: x, y of the bottom-left corner, then width, height.</summary>
	public Rect localRect
	{
		get
		{
			Vector2 po = pivotOffset;
			return new Rect(-po.x * mWidth, -po.y * mHeight, mWidth, mHeight);
		}
	}

	public void ResizeCollider()
	{
		BoxCollider[] boxes = GetComponents<BoxCollider>();
		if (boxes.Length == 0) return;
		Rect r = localRect;
		boxes[0].center = new Vector3(r.x + r.width * 0.5f, r.y + r.height * 0.5f, 0f);
		boxes[0].size = new Vector3(r.width, r.height, boxes[0].size.z);
	}

	protected override void OnAnchor()
	{
		// Each anchored edge sits at relative (0..1) along its target's rect, plus absolute pixels.
		Rect r = localRect;
		Vector3 pos = transform.localPosition;
		float left = pos.x + r.xMin, right = pos.x + r.xMax, bottom = pos.y + r.yMin, top = pos.y + r.yMax;
		if (leftAnchor.target) left = AnchorEdge(leftAnchor, true);
		if (rightAnchor.target) right = AnchorEdge(rightAnchor, true);
		if (bottomAnchor.target) bottom = AnchorEdge(bottomAnchor, false);
		if (topAnchor.target) top = AnchorEdge(topAnchor, false);
		SetDimensions(Mathf.RoundToInt(right - left), Mathf.RoundToInt(top - bottom));
		Vector2 po = pivotOffset;
		pos.x = Mathf.Lerp(left, right, po.x);
		pos.y = Mathf.Lerp(bottom, top, po.y);
		transform.localPosition = pos;
	}

	float AnchorEdge(AnchorPoint ap, bool horizontal)
	{
		Rect tr = NGUIMath.GetLocalRect(ap.target);
		Transform space = transform.parent;
		Vector3 a = new Vector3(tr.xMin, tr.yMin, 0f), b = new Vector3(tr.xMax, tr.yMax, 0f);
		if (space != null)
		{
			a = space.InverseTransformPoint(ap.target.TransformPoint(a));
			b = space.InverseTransformPoint(ap.target.TransformPoint(b));
		}
		return horizontal ? Mathf.Lerp(a.x, b.x, ap.relative) + ap.absolute : Mathf.Lerp(a.y, b.y, ap.relative) + ap.absolute;
	}
}

public abstract class UIBasicSprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled, Advanced }

	protected Type mType = Type.Simple;

	public virtual Type type { get { return mType; } set { mType = value; } }
}

public class UIAtlas : MonoBehaviour
{
	public Material material;

	public Material spriteMaterial { get { return material; } set { material = value; } }
}

public class UISprite : UIBasicSprite
{
	UIAtlas mAtlas;
	string mSpriteName;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }

	public override Material material { get { return mAtlas != null ? mAtlas.spriteMaterial : null; } set { } }
}

public class UITexture : UIBasicSprite
{
	Texture mTexture;
	Material mMat;
	Shader mShader;
	Rect mRect = new Rect(0f, 0f, 1f, 1f);

	public override Texture mainTexture
	{
		get { return mTexture != null ? mTexture : (mMat != null ? mMat.mainTexture : null); }
		set { mTexture = value; }
	}

	public override Material material { get { return mMat; } set { mMat = value; } }

	public Shader shader
	{
		get { return mMat != null ? mMat.shader : mShader; }
		set { mShader = value; }
	}

	public Rect uvRect { get { return mRect; } set { mRect = value; } }

	/// <summary>The texture's size times the uv rect becomes the widget's size.</summary>
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		Texture tex = mainTexture;
		if (tex == null || mType == Type.Sliced || mType == Type.Tiled) return;
		SetDimensions(Mathf.RoundToInt(tex.width * mRect.width), Mathf.RoundToInt(tex.height * mRect.height));
	}
}
