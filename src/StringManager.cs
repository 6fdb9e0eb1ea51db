namespace ElbeMex
{
    /// <summary>
    /// 字符串常量
    /// </summary>
    public class StringManager
    {
        /// <summary>
        /// Base menu path; Note builds on it, giving "ElbeMex/Note/".
        /// </summary>
        public static readonly string Q = "ElbeMex/";
        public static readonly string Note = Q + "Note/";
    }
}
