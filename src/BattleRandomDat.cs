/*
 * Supplies the battle's random numbers from a seed. Each GetRandomVal call seeds a new Mersenne
 * Twister with the current seed and then increments it. The values therefore depend only on the
 * starting seed and on how many calls came before.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class BattleRandomDat
{
	private Queue<double> m_queueRandomNumber;

	private Queue<string> m_queueReason;

	private int m_iBattleSeed;

	private bool m_bIsOutputToFile = false;

	public delegate void VoidDelegate();

	public VoidDelegate DelegateConfirm;

	public BattleRandomDat(int seed)
	{
		this.m_queueRandomNumber = new Queue<double>();
		this.m_queueReason = new Queue<string>();
		this.m_iBattleSeed = seed;

		if (this.m_bIsOutputToFile)
		{
			Debug.Log("text random number, delete code later");
			FileStream fileStream = new FileStream("C:/Users/Administrator/Desktop/random result.txt", FileMode.OpenOrCreate, FileAccess.Write);
			fileStream.SetLength(0L);
			fileStream.Close();
		}
	}

	public int GetRandomVal(string reason)
	{
		// Post-increment uses the current seed and stores the next one. A seed of 7 produces this
		// value and leaves 8 for the following call.
		NPack.MersenneTwister mersenneTwister = new NPack.MersenneTwister(new int[]
		{
			this.m_iBattleSeed++
		});

		// The double is scaled by 100 and rounded up, so 0.423 becomes 43.
		int random_val = Mathf.CeilToInt((float)mersenneTwister.NextDouble() * 100f);

		if (this.m_bIsOutputToFile)
		{
			StreamWriter streamWriter = new StreamWriter("C:/Users/Administrator/Desktop/random result.txt", true);
			streamWriter.WriteLine(string.Concat(new object[]
			{
				this.m_iBattleSeed - 1,
				": ",
				random_val,
				":\u00a0",
				reason
			}));
			streamWriter.Flush();
			streamWriter.Close();
		}
		return random_val;
	}
}
