/*
 * Times one delayed battle action from the Time.time at construction, and runs the subclass's
 * OnTrigger once Update sees that the delay has passed.
 */
using UnityEngine;

public abstract class AbstractBattleActionQueueDat
{
	private float m_fStartTime;

	private float m_fDelayTime;

	private bool m_bFinish;

	protected abstract void OnTrigger();

	public AbstractBattleActionQueueDat(float delay_time)
	{
		this.m_fStartTime = Time.time;
		this.m_fDelayTime = delay_time;
		this.m_bFinish = false;
	}

	public void Update()
	{
		float elapsed_time = Time.time - this.m_fStartTime;
		// The comparison is strict, so even a delay of 0 fires only after Time.time has advanced
		// past the start, on a later frame.
		if (elapsed_time > this.m_fDelayTime)
		{
			this.OnTrigger();
			this.m_bFinish = true;
		}
	}

	public bool IsFinish()
	{
		return this.m_bFinish;
	}
}
