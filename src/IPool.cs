namespace ElbeMex
{
    /// <summary>
    /// Hands out objects and takes them back for reuse.
    /// </summary>
    public interface IPool<T>
    {
        T Allocate();

        bool Recycle(T obj);
    }
}
