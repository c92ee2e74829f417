/*
 * Declares an empty MonoBehaviour component with no fields or behaviour.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class SmartBarStatusIcon : MonoBehaviour
{
}
