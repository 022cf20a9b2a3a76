/*
 * Silences logging: every method is empty, and this global-namespace class takes precedence over
 * UnityEngine.Debug, so Debug calls here print nothing.
 */
using System;
using UnityEngine;

public static class Debug
{

	public static void LogInfo(string message, UnityEngine.Object obj=null) {}
	public static void Log(string message, UnityEngine.Object obj=null) {}
	public static void LogWarning(string message, UnityEngine.Object obj=null) {}
	public static void LogError(string message, UnityEngine.Object obj=null) {}
	public static void LogException(Exception e) {}
}
