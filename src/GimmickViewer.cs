/*
 * Draws all gimmicks as one combined mesh with vertex colors. Create builds an object with this
 * component under a given parent, layer and render queue, and its renderer starts disabled. The
 * mesh and material are made on Start or on the first UpdateGimmickMesh, whichever comes first.
 * UpdateGimmickMesh rebuilds the geometry when any gimmick or the caller asks, and Update copies a
 * shared alpha into the material color each frame.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(MeshRenderer), typeof(MeshFilter))]
public class GimmickViewer : MonoBehaviour
{
	public class Config
	{
		public Transform parent;
		public int renderQueue = 3000;
		public int layer = 12;
	}

	/// <summary>
	/// Returns null for a null config. Awake runs inside the GameObject constructor, so renderQueue
	/// is stored here before SetMesh later copies it into the material.
	/// </summary>
	public static GimmickViewer Create(Config config)
	{
		if (config == null)
		{
			return null;
		}

		var obj = new GameObject("gimmickViewer", typeof(GimmickViewer));
		var gv = obj.GetComponent<GimmickViewer>();
		gv.cachedGameObject.layer = config.layer;
		gv.cachedTransform.parent = config.parent;
		gv.cachedTransform.localPosition = Vector3.zero;
		gv.cachedTransform.localScale = Vector3.one;
		gv.cachedTransform.localRotation = Quaternion.identity;
		gv.renderQueue = config.renderQueue;
		return gv;
	}

	private MeshFilter mf;
	private MeshRenderer mr;
	private Mesh mesh;
	private Material mat;
	private GameObject _cachedGameObject = null;
	private Transform _cachedTransform = null;
	public GameObject cachedGameObject { get { if (!this._cachedGameObject) { this._cachedGameObject = this.gameObject; } return this._cachedGameObject; } }
	public Transform cachedTransform { get { if (!this._cachedTransform) { this._cachedTransform = this.transform; } return this._cachedTransform; } }

	private Vector3[] vtxs = new Vector3[0];
	private Vector3[] nols = new Vector3[0];
	private Color[] cols = new Color[0];
	private int[] tris = new int[0];

	private Color matColor = Color.white;
	private int renderQueue = 3000;

	private void Awake()
	{
		this.mf = this.GetComponent<MeshFilter>();
		this.mr = this.GetComponent<MeshRenderer>();
		this.SetActive(false);
	}

	private void Start()
	{
		this.SetMesh();
	}

	/// <summary>
	/// Runs once; later calls return at once because the mesh already exists.
	/// </summary>
	private void SetMesh()
	{
		if (this.mesh != null) { return; }
		this.mf.sharedMesh = this.mesh = new Mesh();
		this.mr.sharedMaterial = this.mat = new Material(Shader.Find("NT/Custom/VertexColorMix"));
		this.mr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		this.mr.receiveShadows = false;
		this.mr.useLightProbes = false;
		this.mesh.name = "gimmick";
		this.mat.renderQueue = this.renderQueue;
	}

	public void SetActive(bool enabled)
	{
		this.mr.enabled = enabled;
	}

	public bool isActive()
	{
		return this.mr.enabled;
	}

	public void UpdateGimmickMesh(List<Gimmick.IGimmick> gimmicks, bool forceUpdate)
	{
		var vc = 0;
		var tc = 0;
		var len = gimmicks.Count;
		var isUpdate = forceUpdate;
		// The first pass sums every gimmick's vertex and triangle counts and notes whether any
		// needs redrawing; nothing is rebuilt when none does.
		for (var i = len - 1; 0 <= i; --i)
		{
			var g = gimmicks[i];
			isUpdate |= g.isUpdateDraw;
			g.GetPolygonCount(ref vc, ref tc);
		}
		if (!isUpdate) { return; }
		// Arrays are reallocated only when a total changes, so the counts must match exactly what
		// SetPolygon writes.
		if (this.vtxs.Length != vc)
		{
			this.vtxs = new Vector3[vc];
			this.nols = new Vector3[vc];
			this.cols = new Color[vc];
		}
		if (this.tris.Length != tc)
		{
			this.tris = new int[tc];
		}
		vc = tc = 0;
		// The second pass fills the arrays in list order, with each gimmick writing from the
		// running offsets vc and tc.
		for (var i = 0; i < len; ++i)
		{
			var g = gimmicks[i];
			if (forceUpdate) { g.isUpdateDraw = true; }
			g.SetPolygon(ref vc, ref tc, this.vtxs, this.nols, this.tris, this.cols);
		}

		this.SetMesh();
		this.mesh.Clear();
		this.mesh.vertices = this.vtxs;
		this.mesh.normals = this.nols;
		this.mesh.colors = this.cols;
		this.mesh.triangles = this.tris;
		this.mesh.RecalculateBounds();
	}

	private void Update()
	{
		this.matColor.a = Gimmick.StatusSupport.g_PolygonT;
		this.mat.color = this.matColor;
	}

	private void OnDestroy()
	{
		Destroy(this.mf.sharedMesh);
		Destroy(this.mesh);
		this.mesh = null;
	}
}
