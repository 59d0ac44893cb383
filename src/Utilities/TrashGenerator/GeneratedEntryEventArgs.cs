/*
 * Carries the full name of a generated entry as event data.
 */
using System;

namespace Alvario.Modules.MyComputer.Utilities.TrashGenerator
{
	public class GeneratedEntryEventArgs : EventArgs
	{
		public GeneratedEntryEventArgs(string fullName)
		{
			this.FullName = fullName;
		}
		public string FullName { get; }
	}
}
