/*
 * Shows the build time on the attached Text when OnShow is called, deriving that time from the
 * executing assembly's version numbers.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using System;


[RequireComponent(typeof(Text))]
public class BuildDate : MonoBehaviour
{
    public static BuildDate instance { get; private set; }

	[Tooltip("Date/time format.")]
	public string format = "g"; // For valid formats see https://msdn.microsoft.com/en-us/library/az4se3k1.aspx

    void Awake()
    {
        instance = this;
    }

    public void OnShow()
    {
        GetComponent<Text>().text = BuildDate.ToString(format);
    }

    public static Version Version()
    {
        return Assembly.GetExecutingAssembly().GetName().Version;
    }

    public static DateTime Date()
    {
        var version = Version();
        var jan2k = new DateTime(2000, 1, 1);
        // Build counts whole days from jan2k and Revision counts two-second steps. For example,
        // Build 7000 with Revision 21600 adds 7000 days and 43200 seconds, which is 12 hours.
        var offset = new TimeSpan(version.Build, 0, 0, version.Revision * 2);
        return jan2k.Add(offset);
    }

    public static string ToString(string format = null)
    {
        return Date().ToString(format);
    }
}
