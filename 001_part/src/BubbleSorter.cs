/*
 * Sorts an int array in place into ascending order by bubble sort; Sort also stores the array and
 * its length in static fields.
 */
using UnityEngine;

public class BubbleSorter : MonoBehaviour
{
    //冒泡排序：由小到大
    //冒泡易被理解，但效率极差，最不推荐使用！

    private static int[] A;
    private static int N;

    /// <summary>
	/// 外部接口
	/// </summary>
	/// <param name="a">整数数组</param>
	public static void Sort(int[] a)
    {
        A = a;
        N = A.Length;

        BubbleSort(A);
    }


    /// <summary>
    /// Each outer pass i moves the largest remaining value to the end, so the inner loop stops i
    /// slots earlier; empty or one-element arrays skip both loops.
    /// </summary>
    public static void BubbleSort(int[] a)
    {
        //标准的冒泡排序
        for (int i = 0; i < a.Length - 1; i++)
            for (int j = 0; j < a.Length - 1 - i; j++)
                if (a[j] > a[j + 1])
                    Swap(ref a[j], ref a[j + 1]);
    }

    static void Swap(ref int m, ref int n)
    {
        int x = m;
        m = n;
        n = x;
    }
}
