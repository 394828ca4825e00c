/*
 * A UnityEvent that passes an int, serializable so listeners can be set in the inspector.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class MvRollerEvent : UnityEvent<int>
{
}
