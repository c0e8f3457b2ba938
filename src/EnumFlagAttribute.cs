/*
 * Property attribute for an enum flag field, with an optional enum name kept in enumName.
 */
using UnityEngine;

public class EnumFlagAttribute : PropertyAttribute
{
    public string enumName;
    public EnumFlagAttribute() {}

    public EnumFlagAttribute(string name)
    {
        enumName = name;
    }
}
