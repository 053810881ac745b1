/// <summary>
/// Builds ten-slot goods-count arrays: all zeros, or a source's values copied into the leading
/// slots.
/// </summary>
public static class GoodHelper
{
    public static int[] EmptyGoods()
    {
        return new int[10];
    }
    public static int[] ConvertGoods(int[] source)
    {
        var result = new int[10];
        for (int i = 0; i < source.Length; i++)
        {
            result[i] = source[i];
        }
        return result;
    }
}
