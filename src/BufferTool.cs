/// <summary>
/// Byte buffer helpers.
/// </summary>
public static class BufferTool
{
	/// <summary>
	/// Copies count bytes from src at srcIndex into dst at dstIndex.
	/// </summary>
	public static void CopyMemory(byte[] dst, int dstIndex, byte[] src, int srcIndex, int count)
	{
		System.Array.Copy(src, srcIndex, dst, dstIndex, count);
	}
}
