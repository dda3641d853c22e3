/// <summary>
/// Game event carrying an animation set ID, fixed once at construction.
/// </summary>
public class AnimationSetChangeEvent : GameStandardEvent {
	public string animationSetID { get; private set; }

	public AnimationSetChangeEvent(string animationSetID) {
		this.animationSetID = animationSetID;
	}

}
