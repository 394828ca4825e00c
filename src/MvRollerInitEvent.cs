/*
 * A serializable UnityEvent that passes an MvInt, so listeners can be assigned in the inspector.
 */
using System;
using CoreLibs.Core;
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class MvRollerInitEvent : UnityEvent<MvInt>
{
}
