namespace ElbeMex
{
    /// <summary>
    /// Makes new objects for a pool.
    /// </summary>
    public interface IObjectFactory<T>
    {
        T Create();
    }
}
