// Stand-in for Unity's script attributes (AddComponentMenu, ExecuteInEditMode, HideInInspector, RequireComponent): markers only.
using System;

namespace UnityEngine
{
	public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	public class ExecuteInEditMode : Attribute { }
	public class HideInInspector : Attribute { }
	public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}
