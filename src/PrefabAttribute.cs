using System;

/// <summary>
/// Marks a singleton that the scene holds as a prefab instance with its fields set, rather than
/// one made empty on first use.
/// </summary>
[AttributeUsage(AttributeTargets.Class, Inherited = false)]
public class PrefabAttribute : Attribute
{
}
