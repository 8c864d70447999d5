/*
 * Helpers that keep an array index inside [0, len-1], by clamping or wrapping, and map a spline
 * position onto [0, len] according to a wrap mode.
 */
using UnityEngine;

/// <summary>
/// AR使ってる人専用Splineユーティリティ
/// </summary>
public class SplineUtil
{
	
	
	
	/// <summary>
	/// 配列のインデックスか確実に内部に収める
	/// </summary>
	/// <remarks>計算ではなく代入を使う事で、次の計算に含めれる</remarks>
	/// <returns>The index.</returns>
	/// <param name="idx">Index.</param>
	/// <param name="len">Length.</param>
	public static int ClampIndex(int idx, int len) 
	{
		//OutOfRange防止
		if(idx < 0)
		{
			//0未満なら補正
			idx = 0;
		}
		else if(idx > len-1)
		{
			//[len-1]より大きければ補正
			idx = len-1;
		}
		
		//答えを代入
		return idx;
	}
	
	/// <summary>
	/// 配列のインデックスか確実に内部に収める
	/// </summary>
	/// <remarks>計算ではなく代入を使う事で、次の計算に含めれる</remarks>
	/// <returns>The index.</returns>
	/// <param name="idx">Index.</param>
	/// <param name="len">Length.</param>
	public static int WrapIndex(int idx, int len) 
	{
		//OutOfRange防止
		if(idx < 0)
		{
			//0未満なら補正
			idx = (len + (idx % len)) % len;
		}
		else if((idx >= len-1))
		{
			//[len-1]以上なら補正
			idx = idx % len;
		}
		
		//答えを代入
		return idx;
	}
	
	/// <summary>
	/// ２次元的な値をスプライン用に整形する
	/// </summary>
	/// <param name="wrapmode">Wrapmode.</param>
	/// <param name="pos">Position.</param>
	/// <param name="len">Length.</param>
	public static float WrapPosition(BaseSpline.SplineWrapMode wrapmode, float pos, float len)
	{
		switch (wrapmode)
		{
		case BaseSpline.SplineWrapMode.Loop:
			if (pos < 0.0f)
			{
				// Adds whole lengths until the position is non-negative: with len 4, pos -5 gives
				// count 2 and pos 3, and pos -4 gives 0.
				int count = Mathf.CeilToInt((-pos) / len);
				pos += count * len;
			}
			else if (pos >= len)
			{
				// Subtracts whole lengths: with len 4, pos 9 gives 1, and pos exactly 4 gives 0.
				int count = (int)(pos / len);
				pos -= count * len;
			}
			break;
			
		case BaseSpline.SplineWrapMode.PingPong:
			if (pos < 0.0f)
			{
				// Odd counts mirror the position: with len 4, pos -1 gives count 1 and pos 1,
				// while pos -5 gives count 2 and, by shifting, pos 3.
				int	count = (int)((-pos) / len) + 1;
				if (count % 2 == 0)
				{
					pos += count * len;
				}
				else
				{
					pos = len - (pos + count * len);
				}
			}
			else if (pos >= len)
			{
				// With len 4, pos 5 gives count 1 and mirrors to 3, while pos 9 gives count 2 and
				// shifts to 1.
				int	count = (int)(pos / len);
				if (count % 2 == 0)
				{
					pos -= count * len;
				}
				else
				{
					pos = len - (pos - count * len);
				}
			}
			break;
			
		// Uses the same arithmetic as Loop.
		case BaseSpline.SplineWrapMode.Repeat:
			if (pos < 0.0f)
			{
				int	count = Mathf.CeilToInt((-pos) / len);
				pos += count * len;
			}
			else if (pos >= len)
			{
				int count = (int)(pos / len);
				pos -= count * len;
			}
			break;
			
		// Clamps only; unlike the other modes, a pos equal to len is kept rather than wrapped to
		// 0.
		case BaseSpline.SplineWrapMode.Once:
			if (pos < 0.0f)
			{
				pos = 0.0f;
			}
			else if (pos > len)
			{
				pos = len;
			}
			break;
		}
		
		return pos;
	}
	
}
