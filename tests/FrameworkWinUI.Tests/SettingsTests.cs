using BellaLin.Framework.WinUI.Viewmodels;
using Xunit;

public class SettingsTests
{
    [Fact]
    public void Selecting_an_option_marks_the_profile_changed_and_resetting_clears_every_level()
    {
        var on = new SettingOption(true, typeof(bool), "On", isSelected: true);
        var off = new SettingOption(false, typeof(bool), "Off");
        var group = new GroupedOptions("g", "Sound", new[] { on, off });
        var profile = new SettingsProfileViewmodel("Club", new[] { new SettingViewmodel("s", "General", new[] { group }) });
        Assert.False(profile.HasChanges);
        Assert.True(on.IsSelected);

        off.IsSelected = true;

        Assert.Same(off, group.SelectedOption);
        Assert.False(on.IsSelected);
        Assert.True(profile.HasChanges);
        profile.HasChanges = false;
        Assert.False(group.HasChanges);
        Assert.False(profile.Settings[0].HasChanges);
    }

    [Fact]
    public void Setting_values_follow_the_input_rules()
    {
        var number = new SettingOption(5, typeof(int), "n");
        number.SettingValue = "abc";
        Assert.Equal(0, number.SettingValue);
        number.SettingValue = "42";
        Assert.Equal(42, number.SettingValue);

        var code = new SettingOption("", typeof(string), "c") { DigitsOnly = true, MaxLength = 3 };
        code.SettingValue = "a1b2c3d4";
        Assert.Equal("123", code.SettingValue);
    }

    [Fact]
    public void Undo_brings_back_the_value_before_the_change()
    {
        var rounds = new SettingOption(5, typeof(int), "Rounds");
        rounds.SettingValue = 7;

        rounds.UndoCommand.Execute(null);

        Assert.Equal(5, rounds.SettingValue);
    }

    [Fact]
    public void A_copied_profile_takes_its_own_changes()
    {
        var on = new SettingOption(true, typeof(bool), "On", isSelected: true);
        var off = new SettingOption(false, typeof(bool), "Off");
        var profile = new SettingsProfileViewmodel("Club", new[] { new SettingViewmodel("s", "General", new[] { new GroupedOptions("g", "Sound", new[] { on, off }) }) });

        var copy = profile.Clone("Copy");
        Assert.False(copy.HasChanges);
        Assert.False(profile.HasChanges);

        copy.Settings[0].OptionGroups[0].Options[1].IsSelected = true;

        Assert.True(copy.HasChanges);
        Assert.False(profile.HasChanges);
        Assert.Same(on, profile.Settings[0].OptionGroups[0].SelectedOption);
    }
}
