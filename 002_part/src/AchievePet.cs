/*
 * Declares an empty type with no fields, methods or behavior.
 */
using UnityEngine;
public class AchievePet
{
}
