namespace ElbeMex.Network
{
    /// <summary>
    /// Turns messages into bytes to send and received bytes back into messages.
    /// </summary>
    public interface ICoder<T>
    {
        byte[] Encode(T data);

        T Decode(byte[] bytes, int length);
    }
}
