/*
 * Holds one battle map as a component: an 11x11 chip grid indexed [x, y], rule values and
 * placement data, plus conversions between grid squares and positions at 75x105 units per square.
 * Init copies rules and background lists from MapInfo and MapBgInfo and builds the wave list.
 * SetMapChip loads the chip grid and must run before any GetMap, isHit or collision call, because
 * those read map directly. Squares outside the grid and squares listed in mapContext.walls both
 * read as Wall. isHitCircle turns Wall and Rock chips into push-out vectors, and MoveCircle
 * applies them in small steps.
 */
using System.Collections.Generic;
using GameBattle;
using UnityEngine;

public class Map : MonoBehaviour
{
	/// <summary>
	/// Both lists are rebuilt by SetMapChip in row-by-row scan order.
	/// </summary>
	public List<IVector2> enters = new List<IVector2>();
	public List<IVector2> exits = new List<IVector2>();
	/// <summary>
	/// Filled only by Init, and only when the caller type is InGameFlow.
	/// </summary>
	public List<WaveInfo> attackerSet = new List<WaveInfo>();

	public uint mapId;
	public string title;
	public string subTitle;
	public MapInfo.ClearCond clearCound;
	public MapInfo.Marutai marutai;
	public uint vipUnitId;
	public int hp;
	public int poisonDamage;
	public int spDamage;
	public int healRate;
	public float shearShadowHeight;
	public float shearShadowSlide;
	public float shearShadowAlpha;
	public float shearShadowHeadAlpha;
	/// <summary>
	/// Indexed [x, y], as produced by MapArray.ToArray.
	/// </summary>
	public int[,] map;
	public int[,] attr;
	public bool isChangeMapChip;
	public List<MapObj> mapObjList;
	public List<EnvEff> mapEffList;
	public List<MapItemInfo> mapItemList;
	public List<Gimmick.Info> mapGimmickList;
	public IVector2[] deployFloors;
	public int[] deployWays;
	public int vipWay;
	public MapContext mapContext;
	public UITexture mapUiTexture;

	/// <summary>
	/// GetMap reports every square in walls as Wall, whatever chip the grid holds there.
	/// </summary>
	public class MapContext
	{
		public bool isEnter = false;
		public List<IVector2> walls = new List<IVector2>();

		public MapContext() {}
		public MapContext(bool isEnter, List<IVector2> walls)
		{
			this.isEnter = isEnter;
			this.walls = walls;
		}
	}

	/// <summary>
	/// Holds the same values as cGridX and cGridY, as an IVector2 so ToPosition can multiply by it.
	/// </summary>
	public readonly static IVector2 cGrid = new IVector2(75, 105);

	public static readonly string[] attrNames = new string[] 
	{
		"影",
		"水面",
		"足跡",
		"毒",
		"低速",
		"スリップSP",
	};

	public enum Attr
	{
		Shadow,
		Water,
		FootPrint,
		Poison,
		Slow,
		SlipSp,
	};

	public enum Chip
	{
		Wall,
		Floor,
		Enter,
		Exit,
		Rock,
		DeployFloor,
		VipFloor,
		Outer,

		DeployFloor1,
		DeployFloor2,
		DeployFloor3,
		DeployFloor4,
		DeployFloor5,
		DeployFloor6,
		
		/// <summary>
		/// Enter is 2, so Enter1 is 16 and Enter10 is 25; values 14 and 15 belong to no member, and
		/// Road, Item and Count follow at 26, 27 and 28.
		/// </summary>
		Enter1 = Enter + 14,
		Enter2,
		Enter3,
		Enter4,
		Enter5,
		Enter6,
		Enter7,
		Enter8,
		Enter9,
		Enter10,

		Road,
		Item,

		Count,
	}

	// マップ情報
	public const int cGridX = 75;
	public const int cGridY = 105;
	public const int cGridHxH = 32;

	/// <summary>
	/// Only Wall and Rock block here; Outer does not, unlike in isWall.
	/// </summary>
	public static bool isHit(int chip)
	{
		return (
			chip == (int)Chip.Wall ||
			chip == (int)Chip.Rock);
	}

	public static bool isEnter(int chip)
	{
		return (
			chip == (int)Chip.Enter ||
			(chip >= (int)Chip.Enter1 && chip <= (int)Chip.Enter10)
			);
	}

	// マス位置からキャラ配置位置に変換
	public static Vector2 ToPosition(IVector2 p)
	{
		// Square (2, 3) becomes (150, 315) before the deploy offset is added.
		return (Vector2)(p * Map.cGrid) + GameUtility.cMapDeployOffset;
	}

	// キャラ配置位置からマス位置に変換
	public static IVector2 ToIntPosition(Vector2 p)
	{
		// No offset is subtracted: Floor maps any point inside a square (ToPosition's
		// GameUtility.cMapDeployOffset of half a square included) back to that square, and keeps
		// negative positions on negative squares.
		return new IVector2(Mathf.FloorToInt(p.x / cGridX), Mathf.FloorToInt(p.y / cGridY));
	}
	/// <summary>
	/// Returns the two columns nearest px: the column px is in and its neighbour on the side px is
	/// closer to. The split is at 37 units (cGridX / 2). For px = 100, ix = 1 and leftPos = 25, so
	/// the range is 0..1; for px = 120, leftPos = 45, so the range is 1..2. Results are capped at 0
	/// and 10.
	/// </summary>
	public static void ToIntPositionRangeX(float px, ref int minX, ref int maxX)
	{
		int swPos = Mathf.FloorToInt(px);
		int ix = Mathf.FloorToInt(swPos / cGridX);
		int leftPos = swPos - cGridX * ix;            
		if (leftPos > cGridX / 2)
		{
			minX = ix;
			maxX = Mathf.Min(10, ix + 1);
		}
		else
		{
			minX = Mathf.Max(ix - 1, 0);
			maxX = ix;
		}
	}
	/// <summary>
	/// Works the same way along rows of 105 units, with the split also at 37. For py = 150, iy = 1
	/// and leftPos = 45, so the range is 1..2.
	/// </summary>
	public static void ToIntPositionRangeY(float py, ref int minY, ref int maxY)
	{
		int swPos = Mathf.FloorToInt(py);
		int iy = Mathf.FloorToInt(swPos / cGridY);
		int leftPos = swPos - cGridY * iy;            
		if (leftPos > cGridX / 2)
		{
			minY = iy;
			maxY = Mathf.Min(10, iy + 1);
		}
		else
		{
			minY = Mathf.Max(iy - 1, 0);
			maxY = iy;
		}
	}
	
	// マップ情報から指定の位置に何があるか取得
	public int GetMap(int x, int y)
	{
		return GetMap(x, y, map, mapContext);
	}
	public int GetMap(IVector2 p)
	{
		return GetMap(p.x, p.y, map, mapContext);
	}

	/// <summary>
	/// Out-of-range coordinates return Wall, so the map edge blocks movement and collision. Each
	/// entry in mc.walls is compared in turn.
	/// </summary>
	public static int GetMap(int x, int y, int[,] map, MapContext mc)
	{
		if (x < 0 ||
			x >= map.GetLength(1) ||
			y < 0 ||
			y >= map.GetLength(0))
		{
			return (int)Chip.Wall;
		}
		int chip = map[x, y];

		if (mc != null)
		{
			foreach (var w in mc.walls)
			{
				if (w.x == x && w.y == y)
				{
					chip = (int)Chip.Wall;
				}
			}
		}
		return chip;
	}
	/// <summary>
	/// The (int) cast truncates toward zero, so x between -75 and 0 reads square 0 here, whereas
	/// ToIntPosition's floor gives -1.
	/// </summary>
	public int GetMap(Vector2 p)
	{
		return GetMap((int)(p.x / cGridX), (int)(p.y / cGridY));
	}
	public bool isHit(int x, int y)
	{
		return isHit(GetMap(x, y));
	}
	public bool isHit(IVector2 p)
	{
		return isHit(GetMap(p.x, p.y));
	}
	public static bool isHit(int x, int y, int[,] map, MapContext mc)
	{
		return isHit(GetMap(x, y, map, mc));
	}
	public bool isHit(Vector3 p)
	{
		return isHit(GetMap((int)(p.x / cGridX), (int)(p.y / cGridY)));
	}
	/// <summary>
	/// Packs the eight neighbours into an 8-bit mask, reading rows top to bottom and left to right;
	/// the first neighbour read ends in bit 7. If only the right neighbour (i=1, j=0) blocks, it is
	/// the fifth one read, so the result is 8.
	/// </summary>
	private int GetHits(int x, int y)
	{
		int hits = 0;
		for (int j = -1; j <= 1; j++)
		{
			for (int i = -1; i <= 1; i++)
			{
				if (i == 0 && j == 0)
				{
					continue;
				}
				hits <<= 1;
				hits |= (isHit(x + i, y + j) ? 1 : 0);
			}
		}
		return hits;
	}
	
	/// <summary>
	/// Returns the total displacement, not the new position.
	/// </summary>
	public Vector2 MoveCircle(Vector2 position, Vector2 moveVector, float radius)
	{
		var length = moveVector.magnitude;
		// Splits the move into equal steps no longer than 24 units and pushes out of walls after
		// each step. For example, a length of 50 gives 3 steps of about 16.7 units. A zero move
		// still gets one check, which resolves any overlap already present.
		int divide = Mathf.FloorToInt(length / 24) + 1;
		Vector2 dv = moveVector / divide;
		moveVector = Vector2.zero;
		for (int i = 0; i < divide; i++)
		{
			moveVector += dv;
			Vector2 adjustVec = isHitCircle(position + moveVector, radius);
			moveVector += adjustVec;
		}
		return moveVector;
	}

	// 壁と当たっているか判定して押し戻しベクトルを返す
	// 衝突がなければゼロベクトル
	public Vector2 isHitCircle(Vector2 position, float radius)
	{
		Vector2 ret = new Vector2(0f, 0f);
		int minx = Mathf.FloorToInt((position.x - radius) / cGridX);
		int maxx = Mathf.FloorToInt((position.x + radius) / cGridX);
		int miny = Mathf.FloorToInt((position.y - radius) / cGridY);
		int maxy = Mathf.FloorToInt((position.y + radius) / cGridY);
		// Visits each square touched by the circle's bounding box. For a blocking square, its four
		// corners are tested first; a corner counts only when both squares beside it on those
		// sides are open, and the first corner in reach returns at once, ignoring the rest. Faces
		// are tested after the corners; a face counts only when the square across it is open, and
		// pushes gather in ret.
		for (var j = miny; j <= maxy; j++)
		{
			for (var i = minx; i <= maxx; i++)
			{
				if(isHit(GetMap(i, j)) == false)
				{
					continue;
				}
				// 左上と隣接が調べてない
				if (position.x <= i * cGridX &&
				    position.y <= j * cGridY &&
				    !isHit(GetMap(i - 1, j)) &&
				    !isHit(GetMap(i, j - 1)))
				{
					// d points from the corner to the centre, and scaling its direction by (radius
					// - length) moves the circle out to exactly radius. For radius 20 and d =
					// (-12, -9), length is 15 and the push is (-4, -3).
					Vector2 d = position - new Vector2(i * cGridX, j * cGridY);
					float length = d.magnitude;
					if (length <= radius)
					{
						return d.normalized * (radius - length);						
					}
				}
				// 右上と隣接が調べてない
				if (position.x >= i * cGridX + cGridX &&
					position.y <= j * cGridY &&
					!isHit(GetMap(i + 1, j)) &&
					!isHit(GetMap(i, j - 1)))
				{
					Vector2 d = position - new Vector2(i * cGridX + cGridX, j * cGridY);
					float length = d.magnitude;
					if (length <= radius)
					{
						return d.normalized * (radius - length);
					}
				}
				// 左下と隣接が調べてない
				if (position.x <= i * cGridX &&
					position.y >= j * cGridY + cGridY &&
					!isHit(GetMap(i - 1, j)) &&
					!isHit(GetMap(i, j + 1)))
				{
					Vector2 d = position - new Vector2(i * cGridX, j * cGridY + cGridY);
					float length = d.magnitude;
					if (length <= radius)
					{
						return d.normalized * (radius - length);
					}
				}
				// 右下と隣接が調べてない
				if (position.x >= i * cGridX + cGridX &&
					position.y >= j * cGridY + cGridY &&
					!isHit(GetMap(i + 1, j)) &&
					!isHit(GetMap(i, j + 1)))
				{
					Vector2 d = position - new Vector2(i * cGridX + cGridX, j * cGridY + cGridY);
					float length = d.magnitude;
					if (length <= radius)
					{
						return d.normalized * (radius - length);
					}
				}
				// 左面と当たっている
				if (position.x <= i * cGridX && !isHit(GetMap(i - 1, j)) &&
					isCrossLineAndCircle(new Vector2(i * cGridX, j * cGridY), new Vector2(i * cGridX, j * cGridY + cGridY), position, radius))
				{
					// 移動境界位置に押し戻し
					var dist = -(i * cGridX - (position.x + radius));
					// The overlap depth is the circle's right edge minus the square's left edge;
					// for a left edge at 150, a centre at x 140 and a radius of 20, it is 10,
					// giving ret.x = -10. Comparing against |ret.x| keeps only the deepest
					// overlap, so two adjacent walls do not add their pushes together.
					if (dist > Mathf.Abs(ret.x))
					{
						ret.x = -dist;
					}
				}
				// 右面と当たっている
				if (position.x >= i * cGridX + cGridX && !isHit(GetMap(i + 1, j)) &&
					isCrossLineAndCircle(new Vector2(i * cGridX + cGridX, j * cGridY), new Vector2(i * cGridX + cGridX, j * cGridY + cGridY), position, radius))
				{
					// 移動境界位置に押し戻し
					var dist = (i * cGridX + cGridX) - (position.x - radius);
					// The mirror case for the right face; a positive ret.x pushes the circle to
					// the right.
					if (dist > Mathf.Abs(ret.x))
					{
						ret.x = dist;
					}
				}
				// 上面と当たっている
				if (position.y <= j * cGridY && !isHit(GetMap(i, j - 1)) &&
					isCrossLineAndCircle(new Vector2(i * cGridX, j * cGridY), new Vector2(i * cGridX + cGridX, j * cGridY), position, radius))
				{
					// 移動境界位置に押し戻し
					var dist = -(j * cGridY - (position.y + radius));
					// The top face works on y the same way, with a negative ret.y pushing upward.
					if (dist > Mathf.Abs(ret.y))
					{
						ret.y = -dist;
					}
				}
				// 下面と当たっている
				if (position.y >= j * cGridY + cGridY && !isHit(GetMap(i, j + 1)) &&
					isCrossLineAndCircle(new Vector2(i * cGridX, j * cGridY + cGridY), new Vector2(i * cGridX + cGridX, j * cGridY + cGridY), position, radius))
				{
					// 移動境界位置に押し戻し
					var dist = (j * cGridY + cGridY) - (position.y - radius);
					if (dist > Mathf.Abs(ret.y))
					{
						ret.y = dist;
					}
				}
			}
		}
		return ret;
	}
	
	// 直線(p0-p1)と円体(cc-r)が交差しているか.		
	private static bool isCrossLineAndCircle(Vector2 p0, Vector2 p1, Vector2 cc, float r)
    {
        // Puts the point p0 + t*d into |p - cc|^2 = r^2 and solves the quadratic in t. It returns
        // true when a root falls in [0, 1], that is, when the segment meets the circle's outline.
        // A segment lying wholly inside the circle has both roots outside [0, 1] and returns
        // false.
        Vector2 d = p1 - p0;
        Vector2 m = p0 - cc;
        float da = d.x * d.x + d.y * d.y;
        float db = 2 * (d.x * m.x + d.y * m.y);
        float dc = m.x * m.x + m.y * m.y - r * r;

        float D = db * db - 4 * da * dc;
        if (D < 0f)
		{
			// 当たってない
		}
		else if(D == 0f)
		{
			D = Mathf.Sqrt(D);
			float t = -db / (2 * da);
			if (0f <= t && t <= 1f)
			{
				return true;
			}
		}
		else
		{
			D = Mathf.Sqrt(D);
			float t = (-db - D) / (2 * da);
			if (0f <= t && t <= 1f)
			{
				return true;
			}
			t = (-db + D) / (2 * da);
			if (0f <= t && t <= 1f)
			{
				return true;
			}
		}
		return false;
	}
	
	// 直線(p0-p1)と円体(cc-r)が交差している場合のN点.		
	private static List<Vector2> GetCrossLineAndCircle(Vector2 p0, Vector2 p1, Vector2 cc, float r)
    {
		// Uses the same quadratic as isCrossLineAndCircle but returns the meeting points. There
		// can be zero, one or two, and when there are two, the point nearer p0 comes first.
		var ret = new List<Vector2>();
        Vector2 d = p1 - p0;
        Vector2 m = p0 - cc;
        float da = d.x * d.x + d.y * d.y;
        float db = 2 * (d.x * m.x + d.y * m.y);
        float dc = m.x * m.x + m.y * m.y - r * r;

        float D = db * db - 4 * da * dc;
        if (D < 0f)
		{
			// 当たってない
		}
		else if(D == 0f)
		{
			D = Mathf.Sqrt(D);
			float t = -db / (2 * da);
			if (0f <= t && t <= 1f)
			{
				ret.Add(p0 + d * t);
			}
		}
		else
		{
			D = Mathf.Sqrt(D);
			float t = (-db - D) / (2 * da);
			if (0f <= t && t <= 1f)
			{
				ret.Add(p0 + d * t);
			}
			t = (-db + D) / (2 * da);
			if (0f <= t && t <= 1f)
			{
				ret.Add(p0 + d * t);
			}
		}
		return ret;
	}

	// 配置可能箇所か
	public static bool isPut(int chip)
	{
		// Lists the bare DeployFloor as well as the numbered ones because raw map data uses it;
		// SetMapChip replaces it in map.
		return (
			chip == (int)Chip.DeployFloor ||

			chip == (int)Chip.DeployFloor1 ||
			chip == (int)Chip.DeployFloor2 ||
			chip == (int)Chip.DeployFloor3 ||
			chip == (int)Chip.DeployFloor4 ||
			chip == (int)Chip.DeployFloor5 ||
			chip == (int)Chip.DeployFloor6);
	}

	/// <summary>
	/// Anything that is not Wall, Rock or Outer counts as floor, including Enter, Exit and deploy
	/// squares.
	/// </summary>
	public static bool isFloor(int chip)
	{
		return (!isWall(chip));
	}
	public static bool isWall(int chip)
	{
		return (
			chip == (int)Chip.Wall ||
			chip == (int)Chip.Rock ||
			chip == (int)Chip.Outer);
	}

	/// <summary>
	/// Reads mapInfo and mapBgInfo but changes neither. It does not set map; SetMapChip does that.
	/// </summary>
	public void Init(MapInfo mapInfo, MapBgInfo mapBgInfo, EnemySetData enemySetData, MapLoader.CallerType callerType)
	{
		// マップ基本情報
		title = mapInfo.title;
		subTitle = mapInfo.subTitle;
		clearCound = (MapInfo.ClearCond)mapInfo.clearCond;
		marutai = (MapInfo.Marutai)mapInfo.marutai;
		vipUnitId = mapInfo.vipUnitId;
		hp = mapInfo.hp;
		healRate = mapInfo.healRate;
		// The floors keep these values at least 10 and 1, so a 0 in the data becomes 10 and 1.
		poisonDamage = Mathf.Max(10, mapInfo.poisonDamage);
		spDamage = Mathf.Max(1, mapInfo.spDamage);
	
		// 背景情報
		shearShadowHeight = mapBgInfo.shearShadowHeight / 256f;
		// The shear values are stored as integers on a scale of 256, so the default 192 becomes
		// 0.75.
		shearShadowSlide = mapBgInfo.shearShadowSlide / 256f;
		shearShadowAlpha = mapBgInfo.shearShadowAlpha / 256f;
		shearShadowHeadAlpha = mapBgInfo.shearShadowHeadAlpha / 256f;
		
		// These lists are shared with the source info objects, not copied, so changes made through
		// Map reach them.
		mapItemList = mapInfo.mapItemList;
		isChangeMapChip = mapBgInfo.isChangeMapChip;
		mapObjList = mapBgInfo.mapObjList;
		mapEffList = mapBgInfo.envEffList;
		mapGimmickList = mapBgInfo.mapGimmickList;

		SetDeployWays(mapInfo);

		// 敵編成予約情報
		attackerSet.Clear();
		// attackerSet is cleared first so that a repeated Init does not pile up waves. In the
		// InGameFlow case, each wave is cloned and an empty result gets one default WaveInfo, so
		// the list is never empty; other caller types leave it empty.
		if (callerType == MapLoader.CallerType.InGameFlow)
		{
			if (enemySetData != null)
			{
				foreach (WaveInfo waveInfo in enemySetData.enemySet)
				{
					attackerSet.Add(waveInfo.Clone());
				}
			}
			if (attackerSet.Count == 0)
			{
				attackerSet.Add(new WaveInfo());
			}
		}
	}

	private void Awake()
	{
		// Each Map creates its own material, with a top-left pivot so the texture is laid out from
		// the map's corner.
		mapUiTexture = gameObject.AddComponent(typeof(UITexture)) as UITexture;
		mapUiTexture.pivot = UIWidget.Pivot.TopLeft;
		var mat = new Material(Shader.Find("Unlit/Transparent Colored"));
		mapUiTexture.material = mat;
	}

	/// <summary>
	/// Scans rows (y outer, x inner). For example, DeployFloor chips at (4,2), (1,5) and (7,5)
	/// become DeployFloor1, 2 and 3 in that order, and a seventh or later DeployFloor becomes
	/// Floor.
	/// </summary>
	public void SetMapChip(MapArray mapData)
	{
		enters.Clear();
		exits.Clear();
		map = mapData.ToArray();

		int count = 0;
		for (int y = 0; y < 11; y++)
		{
			for (int x = 0; x < 11; x++)
			{
				if (map[x, y] == (int)Chip.DeployFloor)
				{
					if (count < 6)
					{
						map[x, y] = (int)Chip.DeployFloor1 + count++;
					}
					else
					{
						map[x, y] = (int)Chip.Floor;
					}
				}
				else if (map[x, y] == (int)Chip.Exit)
				{
					exits.Add(new IVector2(x, y));
				}
				else if (map[x, y] == (int)Chip.Enter || (map[x, y] >= (int)Chip.Enter1 && map[x, y] <= (int)Chip.Enter10))
				{
					enters.Add(new IVector2(x, y));
				}
			}
		}

		// Slots with no matching chip keep the default (5, 8). If a number appears twice, the
		// square later in the scan wins.
		deployFloors = new IVector2[6];
		for (int i = 0; i < 6; i++)
		{
			deployFloors[i] = new IVector2(5, 8);
		}
		for (int y = 0; y < 11; y++)
		{
			for (int x = 0; x < 11; x++)
			{
				if (map[x, y] >= (int)Chip.DeployFloor1 && map[x, y] <= (int)Chip.DeployFloor6)
				{
					int i = map[x, y] - (int)Chip.DeployFloor1;
					deployFloors[i] = new IVector2(x, y);
				}
			}
		}
	}

	void SetDeployWays(MapInfo mapInfo)
	{
		// DEPLOY<n>_WAYS
		deployWays = new int[6];
		for (int i = 0; i < 6; i++)
		{
			// The map's values are used only when exactly six are given; otherwise every slot is
			// 5.
			deployWays[i] = (mapInfo.deployWays != null && mapInfo.deployWays.Length == 6) ? mapInfo.deployWays[i] : 5;
		}

		// VIP_DEPLOY_WAYS
		vipWay = mapInfo.vipWay;
	}

	/// <summary>
	/// enterId is 1-based: 3 matches Enter3 (value 18). Plain Enter squares are always included,
	/// with every square listed in scan order.
	/// </summary>
	public List<IVector2>GetEnterPositions(int enterId)
	{
		var ret = new List<IVector2>();
		for (int y = 0; y < 11; y++)
		{
			for (int x = 0; x < 11; x++)
			{
				if (map[x, y] == (int)Chip.Enter)
				{
					ret.Add(new IVector2(x, y));
				}
				if (map[x, y] == (int)Chip.Enter1 + enterId - 1)
				{
					ret.Add(new IVector2(x, y));
				}
			}
		}
		return ret;
	}

	public IVector2 GetVipPosition()
	{
		for (int y = 0; y < 11; y++)
		{
			for (int x = 0; x < 11; x++)
			{
				if (map[x, y] == (int)Chip.VipFloor)
				{
					return new IVector2(x, y);
				}
			}
		}
		// Returns the first VipFloor in row-by-row order, or (-1, -1) when there is none.
		return new IVector2(-1, -1);
	}

	public float GetDamageHealRate()
	{
		// healRate is a percentage, so 50 gives 0.5 and 150 is clamped to 1.
		return Mathf.Clamp01(healRate * 0.01f);
	}
}
