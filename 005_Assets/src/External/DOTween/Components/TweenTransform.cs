using System;
using UnityEngine;

/// <summary>
/// Delegate for Tween class
/// </summary>
public delegate void TweenCallback();
