using System.Collections;
using UnityEngine;

namespace Yarn.Unity
{

	// Subclass to do whatever you need with this.
	public abstract class DialogueUIBehaviour : MonoBehaviour
	{
		
		// A Line is ready for showing to the user.
		// The returned IEnumerator should run until the line is
		// ready for the user to dismiss.
		public abstract IEnumerator RunLine (Line line, bool addSilently=false);
		
		
		// A set of options are ready for showing to the user.
		//
		// The options are listed in the same order as they appear
		// within the Yarn file.
		public abstract IEnumerator RunOptions(Options optionsCollection
			, OptionChooser optionChooser);

		// Run Command
		public abstract IEnumerator RunCommand (Command command);

		// Called by DialogueRunner when dialogue starts
		public virtual IEnumerator DialogueStarted()
		{
			// The runner waits for this before handling the first step.
			yield break;
		}

		// Called by DialogueRunner when the current node is complete,
		// but before the nextNode has been loaded (if any)
		public virtual IEnumerator NodeComplete (string nextNode)
		{
			// The runner waits for this before resetting the step count and saving the next node.
			yield break;
		}

		// Called by DialogueRunner when all dialogue is complete
		public virtual IEnumerator DialogueComplete()
		{
			// Runs after the chapter-complete event is queued. A CONFIG pass never calls it.
			yield break;
		}

	}
}
