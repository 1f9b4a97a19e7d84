// Stand-in for the Unity engine (UnityEngine.Scripting, UnityEngine.Scripting.APIUpdating): the code imports these
// namespaces but uses none of their types; they are declared so the imports resolve.
using System;

namespace UnityEngine.Scripting {
	[AttributeUsage(AttributeTargets.All, Inherited = false)]
	public class PreserveAttribute : Attribute {
	}
}

namespace UnityEngine.Scripting.APIUpdating {
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface | AttributeTargets.Delegate, Inherited = false)]
	public class MovedFromAttribute : Attribute {
		public MovedFromAttribute(string sourceNamespace) {
		}
	}
}
