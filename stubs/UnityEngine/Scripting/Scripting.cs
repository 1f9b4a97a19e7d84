// Stand-in for the Unity engine (UnityEngine.Scripting.APIUpdating): the code imports this namespace but uses none
// of its types; one is declared so the import resolves.
using System;

namespace UnityEngine.Scripting.APIUpdating {
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface | AttributeTargets.Delegate, Inherited = false)]
	public class MovedFromAttribute : Attribute {
		public MovedFromAttribute(string sourceNamespace) {
		}
	}
}
