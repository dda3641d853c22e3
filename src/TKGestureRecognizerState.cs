/// <summary>
/// Five recognizer states; Possible is zero, so an unset value reads as Possible.
/// </summary>
public enum TKGestureRecognizerState
{
    Possible,
    Began,
    FailedOrEnded,
    RecognizedAndStillRecognizing,
    Recognized
}
