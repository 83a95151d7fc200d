using System.Reflection;
using System.Runtime.CompilerServices;
using BellaLin.BCS.UI;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Framework.WinUI.Helpers;
using Xunit;

/// <summary>The main program's Bridgemate 3 settings page (its creator is internal, so it is reached by name).</summary>
public class Bridgemate3SettingsPageTests
{
    /// <summary>
    /// The resource loader's Windows App SDK part cannot start here (it needs COM), so the shared loader is one with
    /// no sources, which answers each key with the key itself.
    /// </summary>
    private static SafeResourceLoader KeysOnlyResourceLoader()
    {
        var type = typeof(SafeResourceLoader);
        var loader = RuntimeHelpers.GetUninitializedObject(type);
        foreach (var name in new[] { "_sources", "_cache" })
        {
            var field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance)!;
            field.SetValue(loader, Activator.CreateInstance(field.FieldType));
        }
        type.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static)!.SetValue(null, loader);
        return (SafeResourceLoader)loader;
    }

    [Fact]
    public void The_default_settings_made_into_the_page_and_back_are_the_same_settings()
    {
        var type = typeof(App).Assembly.GetType("BellaLin.BCS.Net.UI.Bridgemate3SettingsViewmodelCreator")!;
        var creator = Activator.CreateInstance(type, KeysOnlyResourceLoader());
        var defaults = new DefaultBridgemate3Options();

        var pages = type.GetMethod("GetBridgemate3SettingsViewmodels")!.Invoke(creator, [new List<(string, bool, IBridgemate3Settings)> { ("Club", true, defaults) }]);
        var back = (List<(string Name, bool Default, IBridgemate3Settings Settings)>)type.GetMethod("CreateBridgemate3Settings")!.Invoke(creator, [pages])!;

        Assert.Equal(defaults.GetBM3SettingsDictionary(), back.Single().Settings.GetBM3SettingsDictionary());
    }
}
