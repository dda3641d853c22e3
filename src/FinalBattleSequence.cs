/*
 * Produces the integers 0 to maxSteps-1 in order and wraps back to 0. For example, maxSteps 3
 * yields 0, 1, 2, 0, and so on.
 */
using System.Collections.Generic;
using UnityEngine;

public class FinalBattleSequence
{
	public List<int> sequence;
	public int position;
	public int maxSteps;

	public FinalBattleSequence(int maxSteps)
	{
		this.sequence = new List<int>();
		this.position = 0;
		this.maxSteps = maxSteps;

		for(int i = 0; i < this.maxSteps; i++)
		{
			this.sequence.Add(i);
		}
	}

	public int GetInt()
	{
		// With maxSteps 0 the list is empty, so this index throws.
		int returnValue = this.sequence[this.position];
		position ++;

		if(position >= this.maxSteps)
		{
			position = 0 ;
		}
		return returnValue;
	}
}
