/*
 * Builds a radar-chart polygon mesh from five character stats when RadarChart_Input is called;
 * Start is empty, so nothing is drawn until a caller supplies values. Each stat is turned into a
 * spoke length by tier tables based on a unit of 20. One vertex is placed per spoke at that
 * length, and a fan of triangles around a center vertex fills the shape. The new mesh replaces the
 * MeshFilter's shared mesh, and the serialized material is put on the MeshRenderer; the
 * RequireComponent attributes make sure both components exist.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class RadarChart : MonoBehaviour
{
    public RadarChart()
    {
    }

    //Please input the Material you want to change from the inspector.
    [SerializeField]
    Material _mat;

    // 頂点数
    [SerializeField]
    private int VerticesCount = 5;

    // 頂点までの半径
    [SerializeField]
    private float Radius = 1f;

    // Use this for initialization

    void Start()
    {

    }

    /// <summary>
    /// Every call builds a fresh mesh, so repeated calls redraw the chart from the new values. A
    /// stat outside every tier, such as Attack of 1 or less or a Range string not in the table,
    /// keeps length 0, and its spoke collapses onto the center.
    /// </summary>
    public void RadarChart_Input(int Attack, int Hp, string Range, int Luck, int Cost)
    {
        // 頂点バッファ

        System.Collections.Generic.List<Vector3> vertices =

            new System.Collections.Generic.List<Vector3>();

        // 三角形バッファ（頂点インデックスを指定して）
        System.Collections.Generic.List<int> triangles =

            new System.Collections.Generic.List<int>();

        // Holds the Range spoke length, filled from the string table below.
        float point = 0;
        //攻撃力
        float nemu_at = 0;

        //体力
        float nemu_hp = 0;

        //幸運
        float nemu_luck = 0;

        //コスト
        float nemu_cost = 0;

        // Base spoke length that each tier multiplies; for example, Attack 1200 falls in 1001-1500
        // and gives 2 * 20 = 40.
        int flat = 20;

        // Runs once, adding the center vertex at index 0 that every triangle shares.
        for (int i = 0; i <= 0; i++)
        {
            vertices.Add(new Vector3(0, 0, 0));
        }


        //攻撃力が
        if (1 < Attack && 500 >= Attack)
        {
            nemu_at = flat;
        }
        else if (501 <= Attack && 1000 >= Attack)
        {
            nemu_at = 1.5f * flat;
        }
        else if (1001 <= Attack && 1500 >= Attack)
        {
            nemu_at = 2 * flat;
        }
        else if (1501 <= Attack && 2000 >= Attack)
        {
            nemu_at = 2.5f * flat;
        }

        else if (2001 <= Attack && 2500 >= Attack)
        {
            nemu_at = 3 * flat;
        }

        else if (2501 <= Attack)
        {
            nemu_at = 3.5f * flat;
        }


        //体力が
        if (1 < Hp && 500 >= Hp)
        {
            nemu_hp = flat;
        }
        else if (501 <= Hp && 1000 >= Hp)
        {
            nemu_hp = 1.5f * flat;
        }
        else if (1001 <= Hp && 1500 >= Hp)
        {
            nemu_hp = 2 * flat;
        }
        else if (1501 <= Hp && 2000 >= Hp)
        {
            nemu_hp = 2.5f * flat;
        }

        else if (2001 <= Hp && 2500 >= Hp)

        {
            nemu_hp = 3 * flat;
        }

        else if (2501 <= Hp)
        {
            nemu_hp = 3.5f * flat;
        }


        //間合い

        if (Range == "小")
        {
            point = flat;
        }
        else if (Range == "中")
        {
            point = 2 * flat;
        }
        else if (Range == "大")
        {
            point = 3 * flat;
        }
        else if (Range == "特大")
        {
            point = 3.5f * flat;
        }

        //幸運

        if (1 < Luck && 30 >= Luck)

        {
            nemu_luck = flat;
        }

        // These are separate ifs rather than else-if, but the ranges don't overlap, so at most one
        // sets the value; Luck 45 gives 2 * 20 = 40.
        if (31 <= Luck && 60 >= Luck)

        {
            nemu_luck = 2 * flat;
        }

        if (61 <= Luck)

        {
            nemu_luck = 3 * flat;
        }


        //コストが
        if (1 < Cost && 10 >= Cost)
        {
            // Cost uses finer tiers starting at half a unit, so Cost 5 gives 10 and Cost 90 gives
            // 70.
            nemu_cost = 0.5f * flat;
        }

        else if (11 <= Cost && 25 >= Cost)
        {
            nemu_cost = flat;
        }

        else if (26 <= Cost && 40 >= Cost)
        {
            nemu_cost = 1.5f * flat;
        }


        else if (41 <= Cost && 55 >= Cost)
        {
            nemu_cost = 2 * flat;
        }

        else if (56 <= Cost && 70 >= Cost)
        {
            nemu_cost = 2.5f * flat;
        }

        else if (71 <= Cost && 85 >= Cost)
        {
            nemu_cost = 3 * flat;
        }

        else if (86 <= Cost)
        {
            nemu_cost = 3.5f * flat;
        }


        for (int i = 1; i <= VerticesCount; i++)
        {
            // 1角の角度
            float angle = (90f - 360f / VerticesCount * (i - 1)) * Mathf.Deg2Rad;

            // Spoke 1 points straight up at 90 degrees, and each later spoke turns 360 /
            // VerticesCount degrees clockwise; with 5 spokes the angles are 90, 18, -54, -126 and
            // -198.
            float x = 0;

            float z = 0;

            // Spokes map in order to Attack, Hp, Range, Luck and Cost; if VerticesCount is above
            // 5, the extra spokes keep x and z at 0 and sit on the center.
            switch (i)
            {
                case 1:

                    // x and z become the vertex's X and Y, so the chart lies flat in the XY plane
                    // at Z -0.5.
                    x = Mathf.Cos(angle) * nemu_at;

                    z = Mathf.Sin(angle) * nemu_at;
                    break;
                case 2:

                    x = Mathf.Cos(angle) * nemu_hp;

                    z = Mathf.Sin(angle) * nemu_hp;
                    break;
                case 3:

                    x = Mathf.Cos(angle) * point;

                    z = Mathf.Sin(angle) * point;
                    break;
                case 4:

                    x = Mathf.Cos(angle) * nemu_luck;

                    z = Mathf.Sin(angle) * nemu_luck;
                    break;
                case 5:

                    x = Mathf.Cos(angle) * nemu_cost;

                    z = Mathf.Sin(angle) * nemu_cost;
                    break;
            }
            // 頂点追加
            vertices.Add(new Vector3(x, z, -0.5f));

            // 三角形追加
            triangles.Add(0);

            // Each triangle joins the center, vertex i and the next spoke's vertex.
            triangles.Add(i);

            // The last spoke wraps back to vertex 1 to close the fan; with 5 spokes the final
            // triangle is 0, 5, 1.
            triangles.Add(i == VerticesCount ? 1 : i + 1);
        }

        // Meshクラスを生成
        Mesh dstMesh = new Mesh();

        // Mesh情報を設定
        dstMesh.vertices = vertices.ToArray();

        dstMesh.triangles = triangles.ToArray();

        // MeshFilterに反映
        MeshFilter meshFilter = GetComponent<MeshFilter>();

        // The shared mesh is replaced with the newly built mesh on every call.
        meshFilter.sharedMesh = dstMesh;

        MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
        // Assigning through material rather than sharedMaterial gives this renderer its own
        // material instance.
        meshRenderer.material = _mat;
    }
}
