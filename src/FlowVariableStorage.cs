using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using Yarn;
using Yarn.Unity;

// Code mainly based on Yarn.Unity's demo code
public class FlowVariableStorage : VariableStorageBehaviour
{
    private Dictionary<string, Yarn.Value> variables = new Dictionary<string, Yarn.Value>();
    private Dictionary<string, Yarn.Value> globalVariables = new Dictionary<string, Yarn.Value>();
    private bool pendingChanges = false;

    // A serialisable class containing a name and a value.
    [Serializable]
    public class DefaultVariable
    {
        public string name;
        public string value;
        public Value.Type type = Value.Type.Number;
    }

    public DefaultVariable[] defaultVariables;

    [Header("Optional debugging tools")]
    public Text debugTextView;

    // Whether this VariableStorage has been ready for the Runner to access yet
    [HideInInspector]
    public bool variablesReady = false;

    // Use this for initialization
    void Start()
    {
        EventManager.Instance.AddListener<DebugModeEvent>(OnDebugModeEvent);
        if (GameObject.FindGameObjectWithTag("DebugText") != null)
        {
            debugTextView = GameObject.FindGameObjectWithTag("DebugText").GetComponent<Text>();

            if (GameSettings.instance.showDebugMenu) debugTextView.enabled = true;
        }
    }

    void Update()
    {
        // debug text
        if (debugTextView == null)
        {
            // Do nothing if we don't have a debug text view set.
            return;
        }

        // Rebuilt every frame while visible. Only per-playthrough variables are listed, not
        // globals.
        if (debugTextView.isActiveAndEnabled)
        {
            StringBuilder stringBuilder = new StringBuilder(); 

            foreach (var pair in variables)
            {
                // Add a line for each key and value (as a string)
                stringBuilder.AppendLine($"{pair.Key} = {pair.Value.AsString}"); 
            }
            // Display the compiled string
            debugTextView.text = stringBuilder.ToString(); 
        }
    }

    protected void OnDestroy()
    {
        // The manager may already be gone during teardown.
        if (EventManager.Instance != null)
        {
            EventManager.Instance.RemoveListener<DebugModeEvent>(OnDebugModeEvent);
        }
    }

    void OnDebugModeEvent(DebugModeEvent e)
    {
        if (debugTextView != null)
        {
            debugTextView.enabled = e.showDebugText;
        }
        // Both branches go through SetValue, so every debug-mode toggle marks the store dirty.
        if (e.isDebug)
        {
            SetValue("$Yarn.ShuffleOptions", new Value(false)); // Turn off shuffle for both passes, because it sets options at random.
        }
        else
        {
            SetValue("$Yarn.ShuffleOptions", new Value(true)); // Else turn it on.
        }
    }

    /// Reset all "done_once" variables to false
    public void ResetDoneOnceVariables()
    {
        // Make a copy of keys to avoid editing them while iterating
        List<string> keysToIterate = new List<string>(variables.Keys);
        for (int i = 0; i < keysToIterate.Count; i++)
        {
            string key = keysToIterate[i];
            // See if key contains "$done_once_" at the start
            if (key.StartsWith("$done_once_"))
            {
                // we have a match
                variables[key] = new Value(false);
            }
        }
    }

    public Dictionary<string, Yarn.Value> GetGlobalVariables()
    {
        // Returns the live dictionary. Edits made through it do not set pendingChanges.
        return globalVariables;
    }

    public override void SaveIfNeeded()
    {
        // save Yarn user variable changes (value changes)
        if (pendingChanges)
        {
            PersistentDataController.instance.SaveYarnVariablesInPersistentData(variables);
            PersistentDataController.instance.SaveGlobalVariablesInPersistentData(globalVariables);
            // One flag covers both dictionaries, so any single change rewrites both of them.
            pendingChanges = false;
        }
    }

    /// <summary>
    /// Writes globals regardless of pendingChanges and does not reset the flag.
    /// </summary>
    public void SaveGlobalVariables()
    {
        PersistentDataController.instance.SaveGlobalVariablesInPersistentData(globalVariables);
    }

    /// Copy the default variable's values into the dictionary
    public override void ResetToDefaults()
    {
        // Only per-playthrough variables are erased here. Global variables survive a reset to
        // defaults.
        Clear();

        foreach (var defaultVariable in defaultVariables)
        {
            object v;
            switch (defaultVariable.type)
            {
                case Value.Type.Number:
                    float fv = 0;
                    // If parsing fails, fv ends up 0, so a value like "abc" becomes 0. The parse
                    // follows the invariant culture's number format.
                    float.TryParse(defaultVariable.value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out fv);
                    v = fv;
                    break;
                case Value.Type.String:
                    v = defaultVariable.value;
                    break;
                case Value.Type.Bool:
                    bool bv = false;
                    // Only "true" or "false" (any case) parse. Anything else leaves the variable
                    // false.
                    bool.TryParse(defaultVariable.value, out bv);
                    v = bv;
                    break;
                case Value.Type.Variable:
                    Debug.LogErrorFormat("Can't set variable {0} to {1}: " +
                        "You can't set a default variable to be another variable, because it may not have been initialised yet.",
                        defaultVariable.name, defaultVariable.value);
                    // Skips only this entry. The remaining defaults are still applied.
                    continue;
                case Value.Type.Null:
                    v = null;
                    break;
                default:
                    // Throwing here leaves the dictionary already cleared and only partly
                    // refilled.
                    throw new ArgumentOutOfRangeException();
            }

            Value variable = new Value(v);
            // Default names are entered without the "$" prefix. For example, "done_once_intro" is
            // stored as "$done_once_intro", which ResetDoneOnceVariables then matches.
            SetValue("$" + defaultVariable.name, variable);
        }
    }

    public override void SetValue(string variableName, Yarn.Value value)
    {
        variables[variableName] = new Value(value);
        // Marks the store dirty so the next SaveIfNeeded writes both dictionaries.
        pendingChanges = true;
    }

    public void SetGlobalValue(string variableName, Yarn.Value value)
    {
        globalVariables[variableName] = new Value(value);
        pendingChanges = true;
    }

    /// <summary>
    /// Leaves pendingChanges untouched. This value is written only when some other change triggers
    /// a save of the whole dictionary.
    /// </summary>
    public void SetValueWithoutSaving(string variableName, Yarn.Value value)
    {
        variables[variableName] = new Value(value);
    }

    public void SetGlobalValueWithoutSaving(string variableName, Yarn.Value value)
    {
        globalVariables[variableName] = new Value(value);
    }

    public override Value GetValue(string variableName)
    {
        if (variables.ContainsKey(variableName) == false)
        {
            // A missing name yields Value.NULL instead of throwing.
            return Value.NULL;
        }
        return variables[variableName];
    }

    public Value GetGlobalValue(string variableName)
    {
        if (globalVariables.ContainsKey(variableName) == false)
        {
            return Value.NULL;
        }
        return globalVariables[variableName];
    }

    /// Erase initial values. Called when starting a new game.
    public override void Clear()
    {
        variables.Clear();
    }

    /// Erase global values.
    public void ClearGlobal()
    {
        globalVariables.Clear();
    }

    public void DeleteGlobalData()
    {
        ClearGlobal();
        PersistentDataController.DeleteGlobalData();
    }
}
