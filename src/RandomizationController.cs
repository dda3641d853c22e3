using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// "Natural" random choices: for each id, the numbers 0..count-1 come out in a shuffled order and
/// none comes again until all have come (nor twice in a row across two rounds). The orders are
/// kept in the save (RANDOMIZATION.txt) unless the id starts with DONT_SAVE, so a resumed game
/// goes on with the same draw.
/// </summary>
public class RandomizationController : MonoBehaviour
{
	public const string DONT_SAVE_PREFIX = "DONT_SAVE";

	public static RandomizationController instance;

	private class NaturalSequence
	{
		public int[] order;
		public int position;
	}

	private Dictionary<string, NaturalSequence> sequences = new Dictionary<string, NaturalSequence>();

	private void Awake()
	{
		if (FindObjectsOfType(typeof(RandomizationController)).Length > 1 && instance != null)
		{
			if (instance != this)
			{
				Destroy(this.gameObject);
			}
			return;
		}

		instance = this;
		DontDestroyOnLoad(this.gameObject);
	}

	/// <summary>
	/// Adds the id with a new order if it is missing or its count changed; otherwise moves on to
	/// the next number, shuffling a new round when the order is used up.
	/// </summary>
	public void AddIfNecessaryAndRandomize(string id, int count)
	{
		LoadSaved();

		NaturalSequence sequence;
		if (count == 0 || !sequences.TryGetValue(id, out sequence) || sequence.order.Length != count)
		{
			sequences[id] = NewSequence(count, -1);
		}
		else if (sequence.position + 1 < count)
		{
			sequence.position++;
		}
		else
		{
			sequences[id] = NewSequence(count, sequence.order[sequence.position]);
		}

		SaveIfNeeded(id);
	}

	/// <summary>
	/// The current number of the id; 0 for an id never added.
	/// </summary>
	public int GetNaturalElementForId(string id)
	{
		LoadSaved();

		NaturalSequence sequence;
		if (!sequences.TryGetValue(id, out sequence) || sequence.order.Length == 0)
		{
			return 0;
		}
		return sequence.order[sequence.position];
	}

	/// <summary>
	/// Starts the id over with a new order.
	/// </summary>
	public void ForceReset(string id, int count)
	{
		LoadSaved();
		sequences[id] = NewSequence(count, -1);
		// The draw that follows a reset takes the first element of the new order.
		sequences[id].position = -1;
		SaveIfNeeded(id);
	}

	private NaturalSequence NewSequence(int count, int previous)
	{
		NaturalSequence sequence = new NaturalSequence();
		sequence.order = new int[count];
		for (int i = 0; i < count; i++)
		{
			sequence.order[i] = i;
		}
		sequence.order.Shuffle();

		// The new round doesn't begin with the number that ended the last one.
		if (count > 1 && sequence.order[0] == previous)
		{
			int swap = Random.Range(1, count);
			sequence.order[0] = sequence.order[swap];
			sequence.order[swap] = previous;
		}
		return sequence;
	}

	#region Save
	private static string SavePath()
	{
		return PersistenceWrapper.PersistenceFilesPath() + "/" + SaveGameFiles.RANDOMIZATION_FILE;
	}

	/// <summary>
	/// The saved ids are read again from the file each time, so a wiped or restored game is seen
	/// at once. Lines are "id;position;order,separated,by,commas".
	/// </summary>
	private void LoadSaved()
	{
		List<string> savedIds = new List<string>();
		foreach (string id in sequences.Keys)
		{
			if (!id.StartsWith(DONT_SAVE_PREFIX)) savedIds.Add(id);
		}
		foreach (string id in savedIds)
		{
			sequences.Remove(id);
		}

		if (!File.Exists(SavePath()))
		{
			return;
		}

		foreach (string line in File.ReadAllLines(SavePath()))
		{
			string[] parts = line.Split(';');
			if (parts.Length != 3)
			{
				continue;
			}

			NaturalSequence sequence = new NaturalSequence();
			sequence.position = Utils.IntParseFast(parts[1]);
			string[] order = parts[2].Length > 0 ? parts[2].Split(',') : new string[0];
			sequence.order = new int[order.Length];
			for (int i = 0; i < order.Length; i++)
			{
				sequence.order[i] = Utils.IntParseFast(order[i]);
			}
			sequences[parts[0]] = sequence;
		}
	}

	private void SaveIfNeeded(string changedId)
	{
		if (changedId.StartsWith(DONT_SAVE_PREFIX))
		{
			return;
		}

		StringBuilder sb = new StringBuilder();
		foreach (KeyValuePair<string, NaturalSequence> pair in sequences)
		{
			if (!pair.Key.StartsWith(DONT_SAVE_PREFIX))
			{
				sb.AppendLine(pair.Key + ";" + pair.Value.position + ";" + string.Join(",", pair.Value.order));
			}
		}
		File.WriteAllText(SavePath(), sb.ToString());
	}
	#endregion
}
