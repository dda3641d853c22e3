// Stand-in for Yarn's Unity layer (Yarn.Unity.VariableStorageBehaviour): the component base of the game's variable storage.
using UnityEngine;

namespace Yarn.Unity
{
	public abstract class VariableStorageBehaviour : MonoBehaviour, VariableStorage
	{
		public abstract Value GetValue(string variableName);
		public abstract void SetValue(string variableName, Value value);
		public abstract void Clear();
		// Puts the variables back to their starting values.
		public abstract void ResetToDefaults();
		// Writes changed variables to the save, if any changed.
		public abstract void SaveIfNeeded();
	}
}
