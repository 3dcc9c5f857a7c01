// Plug-in stand-in (PlayMaker): FSM variables, each holding a Value, and an FSM's named variables.
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	public abstract class NamedVariable
	{
		public bool IsNone;
		public abstract object RawValue { get; }
	}

	public abstract class NamedVariable<T> : NamedVariable
	{
		public T Value;
		public override object RawValue => Value;
	}

	public class FsmBool : NamedVariable<bool> { public static implicit operator FsmBool(bool value) => new FsmBool { Value = value }; }
	public class FsmInt : NamedVariable<int> { }
	public class FsmFloat : NamedVariable<float> { public static implicit operator FsmFloat(float value) => new FsmFloat { Value = value }; }
	public class FsmString : NamedVariable<string> { public static implicit operator FsmString(string value) => new FsmString { Value = value }; }
	public class FsmVector2 : NamedVariable<Vector2> { public static implicit operator FsmVector2(Vector2 value) => new FsmVector2 { Value = value }; }
	public class FsmVector3 : NamedVariable<Vector3> { }
	public class FsmGameObject : NamedVariable<GameObject> { }
	public class FsmObject : NamedVariable<Object> { }

	/// <summary>A parameter bound to a variable: UpdateValue takes the variable's current value, GetValue returns it.</summary>
	public class FsmVar
	{
		public NamedVariable Variable;
		object value;

		public void UpdateValue() { if (Variable != null) value = Variable.RawValue; }
		public object GetValue() => value;
	}

	public class FsmVariables
	{
		public readonly Dictionary<string, NamedVariable> Named = new Dictionary<string, NamedVariable>();

		/// <summary>Null when the FSM has no such variable.</summary>
		public FsmBool GetFsmBool(string name) => Named.GetValueOrDefault(name) as FsmBool;
		public FsmFloat GetFsmFloat(string name) => Named.GetValueOrDefault(name) as FsmFloat;
	}
}
