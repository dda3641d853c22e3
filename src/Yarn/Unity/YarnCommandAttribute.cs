/*
 * Names the Yarn command whose first word, matched against commandString, selects the marked
 * method for reflection dispatch.
 */
using System;

using UnityEngine;

namespace Yarn.Unity
{
	public class YarnCommandAttribute : System.Attribute
	{

		public YarnCommandAttribute (string commandString)
		{
			this.commandString = commandString;
		}

		public string commandString { get; private set;}
	}
}
