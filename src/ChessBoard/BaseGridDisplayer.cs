using UnityEngine;
using UnityEngine.UI;

namespace ElbeMex.ChessBoard
{
    public abstract class BaseGridDisplayer : MonoBehaviour
    {
        public IVector2Skeleton Vector2Skeleton { get; set; }
        public GameObject gridPrefab;
        /// <summary>
        /// 棋盘格对象阵列
        /// 先列后行，与棋盘对应
        /// </summary>
        public Array2D<GameObject> GridGos { get; private set; }

        private void Awake()
        {
            // A null prefab is replaced by an empty GameObject so later Instantiate calls always
            // have something to copy.
            if (gridPrefab == null)
                gridPrefab = new GameObject();
        }

        /// <summary>
        /// 初始化棋盘格对象，创建预制体
        /// </summary>
        /// <param name="chessBoard">棋盘数据</param>
        /// <param name="positionGenerator">位置转换函数</param>
        public virtual Array2D<GameObject> InitGrid<T>(ChessBoard<T> chessBoard,
            IVector2Skeleton positionGenerator) where T : ILocatable2D
        {

            // The display array is rebuilt with the board's own width and height, so an index
            // taken from the board addresses the same cell here.
            GridGos = new Array2D<GameObject>(chessBoard.Width, chessBoard.Height);
            Vector2Skeleton = positionGenerator;

            //创建棋盘格对象
            for (var x = 0; x < chessBoard.Width; x++)
                for (var y = 0; y < chessBoard.Height; y++)
                    if (chessBoard[x, y] != null)
                    {
                        var go = Instantiate(gridPrefab, transform);
                        // The local position comes from the skeleton, so the layout follows
                        // whichever IVector2Skeleton was passed in.
                        go.transform.localPosition = Vector2Skeleton.GetVector2(new Vector2Int(x, y));
                        GridGos[x, y] = go;
                        InitGrid(go, chessBoard[x, y], new Vector2Int(x, y));
                    }

            return GridGos;
        }

        /// <summary>
        /// 绑定棋盘事件
        /// </summary>
        public void BindEvent<T>(ChessBoard<T> chessBoard) where T : ILocatable2D
        {
            // Once bound, every board add, remove, move or change drives the display, so this
            // should be called once per board to avoid doubled objects.
            chessBoard.GridHasAdded += AddGrid;
            chessBoard.GridHasRemoved += RemoveGrid;
            chessBoard.GridHasChanged += UpdateGrid;
            chessBoard.GridHasMoved += MoveGrid;
        }

        /// <summary>
        /// 移动棋盘格
        /// </summary>
        public void MoveGrid(Vector2Int from, Vector2Int to)
        {
            // An object already on the target is removed first, as the board overwrites that
            // piece. The object is carried over before the source cell is cleared. Reversing these
            // two lines would lose the reference.
            if (GridGos[to] != null)
                RemoveGameObject(GridGos[to]);
            GridGos[to] = GridGos[from];
            GridGos[from] = null;
            MoveGameObject(GridGos[to], Vector2Skeleton.GetVector2(to));
        }

        /// <summary>
        /// 添加棋盘格
        /// </summary>
        public void AddGrid<T>(T data, Vector2Int position)
        {
            // Add may overwrite a piece; its object goes with it.
            if (GridGos[position] != null)
                RemoveGameObject(GridGos[position]);
            GameObject go = AddGameObject();
            go.transform.localPosition = Vector2Skeleton.GetVector2(position);
            GridGos[position] = go;
            InitGrid(go, data, position);
        }


        /// <summary>
        /// 移除棋盘格
        /// </summary>
        public void RemoveGrid<T>(T data, Vector2Int position)
        {
            // The object is destroyed before its slot is cleared. The removed piece itself is not
            // used here.
            RemoveGameObject(GridGos[position]);
            GridGos[position] = null;
        }

        /// <summary>
        /// 移动一个棋盘格对象
        /// </summary>
        /// <param name="go">棋盘格对象</param>
        /// <param name="target">目标</param>
        protected virtual void MoveGameObject(GameObject go, Vector3 target)
        {
            go.transform.localPosition = target;
        }

        /// <summary>
        /// 添加格子时额外执行的方法
        /// </summary>
        protected virtual GameObject AddGameObject()
        {
            return Instantiate(gridPrefab, transform);
        }

        /// <summary>
        /// 移除格子时额外执行的方法
        /// </summary>
        protected virtual void RemoveGameObject(GameObject go)
        {
            Destroy(go);
        }

        /// <summary>
        /// 刷新所有棋盘格信息
        /// 推荐在每次操作结束后再调用该方法，以节约性能
        /// </summary>
        public virtual void UpdateGrid()
        { }

        /// <summary>
        /// Subclasses set up a freshly created object from its piece and cell; both InitGrid and
        /// AddGrid call this.
        /// </summary>
        protected abstract void InitGrid<T>(GameObject go, T data, Vector2Int position);
    }
}
