// Stand-in for the native install-check plugin (InstallCheckPlugin): not the plugin's code; no app is installed on this machine.
using UnityEngine;

public class InstallCheckPlugin : MonoBehaviour
{
    /// <summary>Always false: no app is installed here.</summary>
    public bool isInstalled(string packageName) { return false; }
}
