/*
 * Experiments with editing mesh vertices. Awake makes sure a MeshFilter exists and logs each
 * vertex of its mesh. Update nudges every vertex by a small random offset each frame through
 * MeshChange. MeshChange and ScaleChange copy the vertex array, change all vertices or only the
 * listed indices, and write the array back. CreateCube builds a separate 24-vertex cube object
 * from scratch.
 */
using UnityEngine;

namespace ElbeMex.Note
{
    public class MeshNote : MonoBehaviour
    {
        private MeshFilter meshFilter;
        private Mesh mesh;
        /// <summary>
        /// Maps a vertex position and a step size to a new position; RandomMove and ScaleUp both
        /// fit this shape.
        /// </summary>
        private delegate Vector3 PointTransformer(Vector3 origin, float delta);

        void Awake()
        {
            meshFilter = GetComponent<MeshFilter>();
            if (meshFilter == null)
            {
                meshFilter = gameObject.AddComponent<MeshFilter>();
            }
            // Reading mesh gives this object its own mesh instance, so the edits below leave the
            // shared mesh asset unchanged.
            mesh = meshFilter.mesh;
            foreach (var item in mesh.vertices)
            {
                Debug.Log(item);
            }
        }

        void Start()
        {

        }


        void Update()
        {
            // With delta 0.01, each coordinate moves by at most 0.01 per frame, so the shape
            // jitters and slowly drifts.
            MeshChange(RandomMove, 0.01f);
        }


        /// <summary>
        /// 根据变换形式对Mesh的点进行变化[selectPoints设置变换的点]
        /// </summary>
        /// <param name="transformer"></param>
        /// <param name="delta"></param>
        /// <param name="selectPoints"></param>
        void MeshChange(PointTransformer transformer, float delta, int[] selectPoints = null)
        {
            // vertices returns a copy, so the changes take effect only when the array is assigned
            // back at the end.
            Vector3[] v = meshFilter.mesh.vertices;
            if (selectPoints == null)
            {
                for (int i = 0; i < v.Length; i++)
                {
                    v[i] = transformer(v[i], delta);
                }
            }
            else
            {
                // An index listed twice is transformed twice, and an index outside the array
                // throws.
                foreach (int i in selectPoints)
                {
                    v[i] = transformer(v[i], delta);
                }
            }
            meshFilter.mesh.vertices = v;

        }

        /// <summary>
        /// 膨胀[selectPoints设置变换的点]
        /// </summary>
        /// <param name="delta"></param>
        /// <param name="selectPoints"></param>
        void ScaleChange(float delta, int[] selectPoints = null)
        {
            Vector3[] v = meshFilter.mesh.vertices;
            if (selectPoints == null)
            {
                for (int i = 0; i < v.Length; i++)
                {
                    // A vertex at the origin has no direction, so it stays put. Otherwise it moves
                    // outward: (0, 3, 4) with delta 1 becomes (0, 3.6, 4.8).
                    if (v[i].magnitude != 0)
                    {
                        v[i] += v[i].normalized * delta;
                    }
                }
            }
            else
            {
                foreach (int i in selectPoints)
                {
                    if (v[i].magnitude != 0)
                    {
                        v[i] += v[i].normalized * delta;
                    }
                }
            }
            meshFilter.mesh.vertices = v;
        }

        /// <summary>
        /// 向顶点方向移动一段距离
        /// </summary>
        /// <param name="origin"></param>
        /// <param name="delta"></param>
        /// <returns></returns>
        Vector3 ScaleUp(Vector3 origin, float delta)
        {
            // The origin is returned unchanged, since it has no direction to move along.
            if (origin.magnitude == 0)
            {
                return Vector3.zero;
            }
            else
            {
                return origin + origin.normalized * delta;
            }
        }

        /// <summary>
        /// 随机移动一个顶点
        /// </summary>
        /// <param name="origin"></param>
        /// <param name="delta"></param>
        /// <returns></returns>
        Vector3 RandomMove(Vector3 origin, float delta)
        {
            // Each axis gets its own offset within [-delta, delta].
            return origin + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f)) * delta;
        }

        void CreateCube()
        {
            // Builds a new object in the scene and does not touch this object's mesh.
            GameObject go = new GameObject("cube");
            MeshFilter mf = go.AddComponent<MeshFilter>();
            MeshRenderer mr = go.AddComponent<MeshRenderer>();

            //顶点（24个）
            Vector3[] vertices = new Vector3[24];
            //三角形
            int[] triangles = new int[36];

            //通过Set函数来对每个顶点的定位进行赋值
            //4n0~3为第一面， n4~7为第二面，以此类推（呈左手系流）
            vertices[0].Set(0.5f, -0.5f, 0.5f);
            vertices[1].Set(-0.5f, -0.5f, 0.5f);
            vertices[2].Set(0.5f, 0.5f, 0.5f);
            vertices[3].Set(-0.5f, 0.5f, 0.5f);

            // Face 2 (4 to 7) is the z = -0.5 side: 4 and 5 take the top corners 2 and 3, and 6
            // and 7 take the bottom corners 0 and 1.
            vertices[4].Set(vertices[2].x, vertices[2].y, -0.5f);
            vertices[5].Set(vertices[3].x, vertices[3].y, -0.5f);

            vertices[6].Set(vertices[0].x, vertices[0].y, -0.5f);
            vertices[7].Set(vertices[1].x, vertices[1].y, -0.5f);

            // The top face (y = 0.5) copies the positions of 2, 3, 4 and 5 as new vertices,
            // because each face keeps four corners of its own.
            vertices[8] = vertices[2];
            vertices[9] = vertices[3];
            vertices[10] = vertices[4];
            vertices[11] = vertices[5];

            // The bottom face is the top face's corners moved down to y = -0.5.
            vertices[12].Set(vertices[10].x, -0.5f, vertices[10].z);
            vertices[13].Set(vertices[11].x, -0.5f, vertices[11].z);
            vertices[14].Set(vertices[8].x, -0.5f, vertices[8].z);
            vertices[15].Set(vertices[9].x, -0.5f, vertices[9].z);

            // The x = 0.5 face copies the positions of 6, 0, 4 and 2.
            vertices[16] = vertices[6];
            vertices[17] = vertices[0];
            vertices[18] = vertices[4];
            vertices[19] = vertices[2];

            // The x = -0.5 face is the previous face moved across to x = -0.5.
            vertices[20].Set(-0.5f, vertices[18].y, vertices[18].z);
            vertices[21].Set(-0.5f, vertices[19].y, vertices[19].z);
            vertices[22].Set(-0.5f, vertices[16].y, vertices[16].z);
            vertices[23].Set(-0.5f, vertices[17].y, vertices[17].z);


            //i表示顶点的首个索引 triangles每个面两个三角形 每个三角形由3个点构成，索引从0开始 顶点是逆时针输入 所以需要判断为正面的索引也需要逆时针输入
            int triangleIndex = 0;
            // Each face i to i+3 gives the triangles (i, i+3, i+1) and (i, i+2, i+3), so the first
            // face yields (0, 3, 1) and (0, 2, 3). Six faces times six indices fill all 36
            // entries.
            for (int i = 0; i < 24; i += 4)
            {
                triangles[triangleIndex++] = i;
                triangles[triangleIndex++] = i + 3;
                triangles[triangleIndex++] = i + 1;
                triangles[triangleIndex++] = i;
                triangles[triangleIndex++] = i + 2;
                triangles[triangleIndex++] = i + 3;
            }

            //将顶点数组和三角形数组赋值到相应Mesh的vertices和triangles当中
            mf.mesh.vertices = vertices;
            // Vertices are assigned first, because triangle indices must refer to vertices the
            // mesh already holds.
            mf.mesh.triangles = triangles;
        }
    }
}
