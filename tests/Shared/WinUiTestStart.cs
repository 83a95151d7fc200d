using System.Reflection;
using System.Runtime.CompilerServices;
using BellaLin.Framework.WinUI.Helpers;
using HarmonyLib;
using Microsoft.UI.Dispatching;

/// <summary>The start of the tests of WinUI parts, as on a machine without COM and WinRT: the resource loader's texts are their keys,
/// as when no resource holds them, and the screens are made as on a thread without a dispatcher queue.</summary>
internal static class WinUiTestStart
{
    [ModuleInitializer]
    internal static void Start()
    {
        new Harmony(nameof(WinUiTestStart)).Patch(AccessTools.Method(typeof(DispatcherQueue), nameof(DispatcherQueue.GetForCurrentThread)),
            new HarmonyMethod(typeof(WinUiTestStart), nameof(NoDispatcherQueue)));
        var loader = (SafeResourceLoader)RuntimeHelpers.GetUninitializedObject(typeof(SafeResourceLoader));
        foreach (var field in new[] { "_sources", "_cache" })
        {
            var f = typeof(SafeResourceLoader).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic)!;
            f.SetValue(loader, Activator.CreateInstance(f.FieldType));
        }
        typeof(SafeResourceLoader).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic)!.SetValue(null, loader);
    }

    private static bool NoDispatcherQueue() => false;
}
