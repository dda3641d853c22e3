/*
 * Plain data holder for three lists: feedback texts, button texts and next chapter IDs.
 */
using System.Collections.Generic;

public class FeedbackModel
{
    public List<string> feedbackTexts;
    public List<string> buttonTexts;
    public List<int> nextChaptersID;

}
