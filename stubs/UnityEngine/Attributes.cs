// Stand-in for UnityEngine's serialization and editor attributes (SerializeField, HideInInspector, RequireComponent).
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type m_Type;

		/// <summary>
		/// Takes exactly one type; Unity also accepts two or three.
		/// </summary>
		public RequireComponent(Type requiredComponent) { m_Type = requiredComponent; }
	}
}
