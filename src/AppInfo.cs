/*
 * Version constants; the title screen logs version beside the server's.
 */
using UnityEngine;

public class AppInfo
{
	public const string version = "1.0";
	public const int bundleVersion = 1;
}
