/*
 * Holds a sentence with one word string and two flags, all set together by the four-argument
 * constructor.
 */
using UnityEngine;

public struct MispelledSentence
{
    public string sentence;
    public string mispelledWord;
    public bool isMisspelled;
    public bool found;

    public MispelledSentence(string sentence, string mispelledWord, bool isMisspelled, bool found)
    {
        this.sentence = sentence;
        this.mispelledWord = mispelledWord;
        this.isMisspelled = isMisspelled;
        this.found = found;
    }
}
