// Plug-in stand-in (PlayMaker): the action categories and the attributes the editor reads off actions.
// There is no PlayMaker TooltipAttribute: actions' [Tooltip] is the engine's.
using System;

namespace HutongGames.PlayMaker
{
	public enum ActionCategory { Debug, Math, ScriptControl }
	public enum UIHint { Variable }

	public class ActionCategoryAttribute : Attribute
	{
		public ActionCategoryAttribute(ActionCategory category) { }
		public ActionCategoryAttribute(string category) { }
	}
	public class ActionSectionAttribute : Attribute { public ActionSectionAttribute(string section) { } }
	public class HasFloatSliderAttribute : Attribute { public HasFloatSliderAttribute(float min, float max) { } }
	public class ObjectTypeAttribute : Attribute { public ObjectTypeAttribute(Type objectType) { } }
	public class RequiredFieldAttribute : Attribute { }
	public class UIHintAttribute : Attribute { public UIHintAttribute(UIHint hint) { } }
}
