using UnityEngine;

/// <summary>
/// The stat sentences of a chapter, loaded from Resources/ScriptedData/Stats/STAT_SENTENCES_n.
/// </summary>
public class ScriptableStatSentences : ScriptableObject
{
    [System.Serializable]
    public class StatSentence
    {
        public string questionId;
    }

    public StatSentence[] sentences;
}
