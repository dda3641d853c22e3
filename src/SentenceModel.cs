/*
 * Plain data holder for a sentence, a list of sentences and a list of delete counts.
 */
using System.Collections.Generic;

public class SentenceModel
{
    public string sentence;
    public List<string> multipleSentences;
    public List<int> deleteQuantities;

}
