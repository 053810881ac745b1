/*
 * A Target subclass with no members of its own, usable as a separate component type.
 */
using UnityEngine;

public class Fortress : Target
{
}
