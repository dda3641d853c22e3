/*
 * Holds one text line with an integer owner code and an ID, plus static owner codes 1 to 5.
 */
using UnityEngine;

/// <summary>
/// Marked serializable so Unity can store and edit these fields.
/// </summary>
[System.Serializable()]
public struct Sentence
{
    public string text;
    public int owner;
    public string sentenceID;

    public Sentence(string text, int owner, string sentenceID)
    {
        this.text = text;
        this.owner = owner;
        this.sentenceID = sentenceID;
    }

    public static int K_CHARACTER_SENTENCE = 1;
    public static int K_PLAYER_SENTENCE = 2;
    public static int K_HACKER_SENTENCE = 3;
    public static int K_CHAPTER_TITLE = 4;
    public static int K_ITEM_SENTENCE = 5;
}
