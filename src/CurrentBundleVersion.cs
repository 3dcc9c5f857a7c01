using UnityEngine;

/// <summary>
/// Static readonly rather than const, so other assemblies read the value at run time.
/// </summary>
public static class CurrentBundleVersion
{
    public static readonly string Version = "2.0.5"; // should be consistency between Both Asset Bundle and Assets that use asset bundle
	public static readonly string VerionDef="android-REL";
}
