#pragma warning disable 1591

namespace BellaLin.BCS.UI.Controls
{
    /// <summary>
    /// BcsRibbon
    /// </summary>
    public sealed partial class BcsRibbon : global::Microsoft.UI.Xaml.Controls.UserControl, global::Microsoft.UI.Xaml.Markup.IComponentConnector
    {
        private partial class BcsRibbon_obj1_Bindings : global::Microsoft.UI.Xaml.Markup.IComponentConnector, IBcsRibbon_Bindings
        {
            /// <summary>
            /// Receives a connection id and the element created for it. When the id has a case, the
            /// element is converted with CastExtensions.As to the type declared for that id and
            /// kept in the matching objN field, so later binding updates can write straight to the
            /// element without searching the tree. Nothing is returned and no check is made that
            /// the id was expected. The fields filled here are what the update helpers and the
            /// two-way listeners work on, so Connect must run for an element before its bindings
            /// can reach it.
            /// </summary>
            public void Connect(int connectionId, object target)
            {
                // The cases run in ascending id order, but a C# switch picks a branch by value and
                // not by position. The default branch written first is therefore taken only when
                // no case label equals connectionId.
                switch(connectionId)
                {
                    // Ids with no case fall here and change no field. This covers ids below 41 and
                    // above 211, and the gaps 54, 61, 63, 145, 147, 148, 153 to 159, 162, 180 to
                    // 192, 195, 200, 206 and 210, so those elements get no stored reference in
                    // this object.
                    default:
                    {
                        break;
                    }
                    case 41:
                    {
                        // Ids 41 through 48 are eight RibbonButtons in a row. Each one is only
                        // stored, with no two-way listener registered, so for these ids the object
                        // keeps the reference and nothing more.
                        this.obj41 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonButton>(target);
                        break;
                    }
                    case 42:
                    {
                        this.obj42 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonButton>(target);
                        break;
                    }
                    case 43:
                    {
                        this.obj43 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonButton>(target);
                        break;
                    }
                    case 44:
                    {
                        this.obj44 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonButton>(target);
                        break;
                    }
                    case 45:
                    {
                        this.obj45 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonButton>(target);
                        break;
                    }
                    case 46:
                    {
                        this.obj46 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonButton>(target);
                        break;
                    }
                    case 47:
                    {
                        this.obj47 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonButton>(target);
                        break;
                    }
                    case 48:
                    {
                        this.obj48 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonButton>(target);
                        break;
                    }
                    case 49:
                    {
                        // First RibbonToggleButton in the switch. The field is assigned before the
                        // listener is registered, so RegisterTwoWayListener_49 receives the very
                        // instance the update helpers will write to. The listener lives on
                        // bindingsTracking, and ReleaseAllListeners in StopTracking or SetDataRoot
                        // drops it along with all others.
                        this.obj49 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonToggleButton>(target);
                        this.bindingsTracking.RegisterTwoWayListener_49(this.obj49);
                        break;
                    }
                    case 50:
                    {
                        // Ids 49, 50 and 51 follow one pattern, and each id has its own
                        // RegisterTwoWayListener_N method. Adding another two-way bound element
                        // means adding a case that stores the field and calls the listener method
                        // numbered for that id.
                        this.obj50 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonToggleButton>(target);
                        this.bindingsTracking.RegisterTwoWayListener_50(this.obj50);
                        break;
                    }
                    case 51:
                    {
                        this.obj51 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonToggleButton>(target);
                        this.bindingsTracking.RegisterTwoWayListener_51(this.obj51);
                        break;
                    }
                    case 52:
                    {
                        this.obj52 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonButton>(target);
                        break;
                    }
                    case 53:
                    {
                        // Flyout ids such as 53, 60, 67, 75, 77 and 91 are stored like any other
                        // element, and no Flyout id registers a two-way listener.
                        this.obj53 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Flyout>(target);
                        break;
                    }
                    case 55:
                    {
                        // EventsOverviewControl appears under three ids, 55, 62 and 202. Each
                        // instance is kept in its own field, so bindings can reach each of them
                        // separately.
                        this.obj55 = global::WinRT.CastExtensions.As<global::BellaLin.BCS.UI.Controls.EventsOverviewControl>(target);
                        break;
                    }
                    case 56:
                    {
                        // The three CheckBox ids 56, 57 and 58 each register a two-way listener,
                        // in the same way as the ribbon toggle buttons, so their state is watched
                        // through bindingsTracking.
                        this.obj56 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.CheckBox>(target);
                        this.bindingsTracking.RegisterTwoWayListener_56(this.obj56);
                        break;
                    }
                    case 57:
                    {
                        this.obj57 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.CheckBox>(target);
                        this.bindingsTracking.RegisterTwoWayListener_57(this.obj57);
                        break;
                    }
                    case 58:
                    {
                        this.obj58 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.CheckBox>(target);
                        this.bindingsTracking.RegisterTwoWayListener_58(this.obj58);
                        break;
                    }
                    case 59:
                    {
                        // Plain Button ids (59, 173, 203 and 204) are only stored, with no
                        // listener.
                        this.obj59 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                        break;
                    }
                    case 60:
                    {
                        this.obj60 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Flyout>(target);
                        break;
                    }
                    case 62:
                    {
                        this.obj62 = global::WinRT.CastExtensions.As<global::BellaLin.BCS.UI.Controls.EventsOverviewControl>(target);
                        break;
                    }
                    case 64:
                    {
                        // Id 64 repeats the toggle pattern: assign the field first, then register
                        // that same instance with its own listener method.
                        this.obj64 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonToggleButton>(target);
                        this.bindingsTracking.RegisterTwoWayListener_64(this.obj64);
                        break;
                    }
                    case 65:
                    {
                        this.obj65 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonButton>(target);
                        break;
                    }
                    case 66:
                    {
                        this.obj66 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonToggleButton>(target);
                        this.bindingsTracking.RegisterTwoWayListener_66(this.obj66);
                        break;
                    }
                    case 67:
                    {
                        this.obj67 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Flyout>(target);
                        break;
                    }
                    case 68:
                    {
                        // TextBlock ids often come straight after a Flyout id, as 67 then 68, 75
                        // then 76 or 97 then 98. Every TextBlock is kept in its own field with no
                        // listener.
                        this.obj68 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    }
                    case 69:
                    {
                        this.obj69 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonToggleButton>(target);
                        this.bindingsTracking.RegisterTwoWayListener_69(this.obj69);
                        break;
                    }
                    case 70:
                    {
                        this.obj70 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonToggleButton>(target);
                        this.bindingsTracking.RegisterTwoWayListener_70(this.obj70);
                        break;
                    }
                    case 71:
                    {
                        this.obj71 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonToggleButton>(target);
                        this.bindingsTracking.RegisterTwoWayListener_71(this.obj71);
                        break;
                    }
                    case 72:
                    {
                        this.obj72 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonButton>(target);
                        break;
                    }
                    case 73:
                    {
                        this.obj73 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonButton>(target);
                        break;
                    }
                    case 74:
                    {
                        this.obj74 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonToggleButton>(target);
                        this.bindingsTracking.RegisterTwoWayListener_74(this.obj74);
                        break;
                    }
                    case 75:
                    {
                        this.obj75 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Flyout>(target);
                        break;
                    }
                    case 76:
                    {
                        this.obj76 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    }
                    case 77:
                    {
                        this.obj77 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Flyout>(target);
                        break;
                    }
                    case 78:
                    {
                        this.obj78 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    }
                    case 79:
                    {
                        // Border 79 is followed by RibbonGroup 80, and the same
                        // Border-then-RibbonGroup pairing repeats at 121/122 and 123/124. None of
                        // these register a listener.
                        this.obj79 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Border>(target);
                        break;
                    }
                    case 80:
                    {
                        this.obj80 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonGroup>(target);
                        break;
                    }
                    case 81:
                    {
                        // Ids 81 through 88 are eight RibbonToggleButtons in a row. Each is stored
                        // and then registered with the listener method carrying its own id.
                        this.obj81 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonToggleButton>(target);
                        this.bindingsTracking.RegisterTwoWayListener_81(this.obj81);
                        break;
                    }
                    case 82:
                    {
                        this.obj82 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonToggleButton>(target);
                        this.bindingsTracking.RegisterTwoWayListener_82(this.obj82);
                        break;
                    }
                    case 83:
                    {
                        this.obj83 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonToggleButton>(target);
                        this.bindingsTracking.RegisterTwoWayListener_83(this.obj83);
                        break;
                    }
                    case 84:
                    {
                        this.obj84 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonToggleButton>(target);
                        this.bindingsTracking.RegisterTwoWayListener_84(this.obj84);
                        break;
                    }
                    case 85:
                    {
                        this.obj85 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonToggleButton>(target);
                        this.bindingsTracking.RegisterTwoWayListener_85(this.obj85);
                        break;
                    }
                    case 86:
                    {
                        this.obj86 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonToggleButton>(target);
                        this.bindingsTracking.RegisterTwoWayListener_86(this.obj86);
                        break;
                    }
                    case 87:
                    {
                        this.obj87 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonToggleButton>(target);
                        this.bindingsTracking.RegisterTwoWayListener_87(this.obj87);
                        break;
                    }
                    case 88:
                    {
                        this.obj88 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonToggleButton>(target);
                        this.bindingsTracking.RegisterTwoWayListener_88(this.obj88);
                        break;
                    }
                    case 89:
                    {
                        this.obj89 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonButton>(target);
                        break;
                    }
                    case 90:
                    {
                        this.obj90 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonButton>(target);
                        break;
                    }
                    case 91:
                    {
                        this.obj91 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Flyout>(target);
                        break;
                    }
                    case 92:
                    {
                        this.obj92 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    }
                    case 93:
                    {
                        this.obj93 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonToggleButton>(target);
                        this.bindingsTracking.RegisterTwoWayListener_93(this.obj93);
                        break;
                    }
                    case 94:
                    {
                        this.obj94 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonButton>(target);
                        break;
                    }
                    case 95:
                    {
                        this.obj95 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonButton>(target);
                        break;
                    }
                    case 96:
                    {
                        this.obj96 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonButton>(target);
                        break;
                    }
                    case 97:
                    {
                        this.obj97 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Flyout>(target);
                        break;
                    }
                    case 98:
                    {
                        this.obj98 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    }
                    case 99:
                    {
                        this.obj99 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Flyout>(target);
                        break;
                    }
                    case 100:
                    {
                        this.obj100 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    }
                    case 101:
                    {
                        this.obj101 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Flyout>(target);
                        break;
                    }
                    case 102:
                    {
                        this.obj102 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    }
                    case 103:
                    {
                        this.obj103 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonButton>(target);
                        break;
                    }
                    case 104:
                    {
                        this.obj104 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonToggleButton>(target);
                        // Ids 104, 105 and 106 form another run of toggle buttons, each with its
                        // own two-way listener.
                        this.bindingsTracking.RegisterTwoWayListener_104(this.obj104);
                        break;
                    }
                    case 105:
                    {
                        this.obj105 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonToggleButton>(target);
                        this.bindingsTracking.RegisterTwoWayListener_105(this.obj105);
                        break;
                    }
                    case 106:
                    {
                        this.obj106 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonToggleButton>(target);
                        this.bindingsTracking.RegisterTwoWayListener_106(this.obj106);
                        break;
                    }
                    case 107:
                    {
                        this.obj107 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Flyout>(target);
                        break;
                    }
                    case 108:
                    {
                        this.obj108 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    }
                    case 109:
                    {
                        this.obj109 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonButton>(target);
                        break;
                    }
                    case 110:
                    {
                        this.obj110 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonButton>(target);
                        break;
                    }
                    case 111:
                    {
                        this.obj111 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonButton>(target);
                        break;
                    }
                    case 112:
                    {
                        this.obj112 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Flyout>(target);
                        break;
                    }
                    case 113:
                    {
                        this.obj113 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    }
                    case 114:
                    {
                        this.obj114 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Flyout>(target);
                        break;
                    }
                    case 115:
                    {
                        this.obj115 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    }
                    case 116:
                    {
                        this.obj116 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Flyout>(target);
                        break;
                    }
                    case 117:
                    {
                        this.obj117 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    }
                    case 118:
                    {
                        this.obj118 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonToggleButton>(target);
                        this.bindingsTracking.RegisterTwoWayListener_118(this.obj118);
                        break;
                    }
                    case 119:
                    {
                        this.obj119 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonToggleButton>(target);
                        this.bindingsTracking.RegisterTwoWayListener_119(this.obj119);
                        break;
                    }
                    case 120:
                    {
                        this.obj120 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonToggleButton>(target);
                        this.bindingsTracking.RegisterTwoWayListener_120(this.obj120);
                        break;
                    }
                    case 121:
                    {
                        this.obj121 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Border>(target);
                        break;
                    }
                    case 122:
                    {
                        this.obj122 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonGroup>(target);
                        break;
                    }
                    case 123:
                    {
                        this.obj123 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Border>(target);
                        break;
                    }
                    case 124:
                    {
                        this.obj124 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonGroup>(target);
                        break;
                    }
                    case 125:
                    {
                        this.obj125 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonToggleButton>(target);
                        this.bindingsTracking.RegisterTwoWayListener_125(this.obj125);
                        break;
                    }
                    case 126:
                    {
                        this.obj126 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonButton>(target);
                        break;
                    }
                    case 127:
                    {
                        this.obj127 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonButton>(target);
                        break;
                    }
                    case 128:
                    {
                        this.obj128 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Flyout>(target);
                        break;
                    }
                    case 129:
                    {
                        this.obj129 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    }
                    case 130:
                    {
                        this.obj130 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonToggleButton>(target);
                        this.bindingsTracking.RegisterTwoWayListener_130(this.obj130);
                        break;
                    }
                    case 131:
                    {
                        this.obj131 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonToggleButton>(target);
                        this.bindingsTracking.RegisterTwoWayListener_131(this.obj131);
                        break;
                    }
                    case 132:
                    {
                        this.obj132 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonButton>(target);
                        break;
                    }
                    case 133:
                    {
                        this.obj133 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonToggleButton>(target);
                        this.bindingsTracking.RegisterTwoWayListener_133(this.obj133);
                        break;
                    }
                    case 134:
                    {
                        this.obj134 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonToggleButton>(target);
                        this.bindingsTracking.RegisterTwoWayListener_134(this.obj134);
                        break;
                    }
                    case 135:
                    {
                        this.obj135 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonToggleButton>(target);
                        this.bindingsTracking.RegisterTwoWayListener_135(this.obj135);
                        break;
                    }
                    case 136:
                    {
                        // Id 136 is the only StackPanel connected here, and it is kept without a
                        // listener.
                        this.obj136 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.StackPanel>(target);
                        break;
                    }
                    case 137:
                    {
                        this.obj137 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonButton>(target);
                        break;
                    }
                    case 138:
                    {
                        this.obj138 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonButton>(target);
                        break;
                    }
                    case 139:
                    {
                        this.obj139 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonButton>(target);
                        break;
                    }
                    case 140:
                    {
                        this.obj140 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonToggleButton>(target);
                        this.bindingsTracking.RegisterTwoWayListener_140(this.obj140);
                        break;
                    }
                    case 141:
                    {
                        this.obj141 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonToggleButton>(target);
                        this.bindingsTracking.RegisterTwoWayListener_141(this.obj141);
                        break;
                    }
                    case 142:
                    {
                        this.obj142 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Flyout>(target);
                        break;
                    }
                    case 143:
                    {
                        this.obj143 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    }
                    case 144:
                    {
                        // Id 144 is the only LED element, and it is only stored.
                        this.obj144 = global::WinRT.CastExtensions.As<global::BellaLin.BCS.UI.Controls.LED>(target);
                        break;
                    }
                    case 146:
                    {
                        // ItemsControl ids 146, 152 and 179 are stored without listeners.
                        this.obj146 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ItemsControl>(target);
                        break;
                    }
                    case 149:
                    {
                        this.obj149 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    }
                    case 150:
                    {
                        this.obj150 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    }
                    case 151:
                    {
                        this.obj151 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    }
                    case 152:
                    {
                        this.obj152 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ItemsControl>(target);
                        break;
                    }
                    case 160:
                    {
                        this.obj160 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    }
                    case 161:
                    {
                        this.obj161 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    }
                    case 163:
                    {
                        this.obj163 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonButton>(target);
                        break;
                    }
                    case 164:
                    {
                        this.obj164 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonButton>(target);
                        break;
                    }
                    case 165:
                    {
                        this.obj165 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Flyout>(target);
                        break;
                    }
                    case 166:
                    {
                        this.obj166 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    }
                    case 167:
                    {
                        this.obj167 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    }
                    case 168:
                    {
                        this.obj168 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonToggleButton>(target);
                        this.bindingsTracking.RegisterTwoWayListener_168(this.obj168);
                        break;
                    }
                    case 169:
                    {
                        this.obj169 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonToggleButton>(target);
                        this.bindingsTracking.RegisterTwoWayListener_169(this.obj169);
                        break;
                    }
                    case 170:
                    {
                        this.obj170 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonButton>(target);
                        break;
                    }
                    case 171:
                    {
                        this.obj171 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Flyout>(target);
                        break;
                    }
                    case 172:
                    {
                        this.obj172 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    }
                    case 173:
                    {
                        this.obj173 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                        break;
                    }
                    case 174:
                    {
                        // Ids 174 and 175 are RibbonToggleButtons that get no
                        // RegisterTwoWayListener call here. Every other RibbonToggleButton id in
                        // this switch does get one.
                        this.obj174 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonToggleButton>(target);
                        break;
                    }
                    case 175:
                    {
                        this.obj175 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonToggleButton>(target);
                        break;
                    }
                    case 176:
                    {
                        // Id 176 is the only StatusDot, and it is only stored.
                        this.obj176 = global::WinRT.CastExtensions.As<global::BellaLin.BCS.UI.Controls.StatusDot>(target);
                        break;
                    }
                    case 177:
                    {
                        this.obj177 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    }
                    case 178:
                    {
                        this.obj178 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    }
                    case 179:
                    {
                        this.obj179 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ItemsControl>(target);
                        break;
                    }
                    case 193:
                    {
                        this.obj193 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonButton>(target);
                        break;
                    }
                    case 194:
                    {
                        this.obj194 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonButton>(target);
                        break;
                    }
                    case 196:
                    {
                        this.obj196 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.RibbonButton>(target);
                        break;
                    }
                    case 197:
                    {
                        this.obj197 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Flyout>(target);
                        break;
                    }
                    case 198:
                    {
                        this.obj198 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    }
                    case 199:
                    {
                        this.obj199 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Flyout>(target);
                        break;
                    }
                    case 201:
                    {
                        // Id 201 is the only InfoBar, kept without a listener.
                        this.obj201 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.InfoBar>(target);
                        break;
                    }
                    case 202:
                    {
                        this.obj202 = global::WinRT.CastExtensions.As<global::BellaLin.BCS.UI.Controls.EventsOverviewControl>(target);
                        break;
                    }
                    case 203:
                    {
                        this.obj203 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                        break;
                    }
                    case 204:
                    {
                        this.obj204 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                        break;
                    }
                    case 205:
                    {
                        // Id 205 is a plain ToggleButton from the Primitives namespace rather than
                        // a RibbonToggleButton. It is the highest id that registers a two-way
                        // listener.
                        this.obj205 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton>(target);
                        this.bindingsTracking.RegisterTwoWayListener_205(this.obj205);
                        break;
                    }
                    case 207:
                    {
                        // RadioButton ids 207, 208, 209 and 211 are the last elements connected.
                        // All four are stored without a two-way listener.
                        this.obj207 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.RadioButton>(target);
                        break;
                    }
                    case 208:
                    {
                        this.obj208 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.RadioButton>(target);
                        break;
                    }
                    case 209:
                    {
                        this.obj209 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.RadioButton>(target);
                        break;
                    }
                    case 211:
                    {
                        this.obj211 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.RadioButton>(target);
                        break;
                    }
                }
            }
            
            /// <summary>
            /// Returns null for every id and target, so no element in this markup is given a
            /// separate binding connector. The connection is handled entirely by Connect.
            /// </summary>
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::Microsoft.UI.Xaml.Markup.IComponentConnector GetBindingConnector(int connectionId, object target)
            {
                global::Microsoft.UI.Xaml.Markup.IComponentConnector returnValue = null;
                return returnValue;
            }

            /// <summary>
            /// Initialize the data context of the view.
            /// </summary>
            public void Initialize()
            {
                // Update runs only while initialized is false. Repeated Loading or Activated calls
                // therefore do not re-evaluate every binding; only the first call after
                // construction, or after StopTracking, does.
                if (!this.initialized)
                {
                    Update();
                }
            }
            
            /// <summary>
            /// Update the view with changes from its associated data context.
            /// </summary>
            public void Update()
            {
                // Passes the stored data root with NOT_PHASED, which is one of the flags Update_
                // accepts. With a non-null root, all three root paths are refreshed.
                this.Update_(this.dataRoot, NOT_PHASED);
                // The flag is set only after Update_ returns. If Update_ throws, initialized stays
                // false and the next Initialize tries the full update again.
                initialized = true;
            }
            
            
            /// <summary>
            /// Releases every two-way and child listener and clears initialized. dataRoot is left
            /// as it was, so a later Initialize or Update rebuilds the bindings against the same
            /// root.
            /// </summary>
            public void StopTracking()
            {
                this.bindingsTracking.ReleaseAllListeners();
                initialized = false;
            }
            
            public void DisconnectUnloadedObject(int connectionId)
            {
                // Throws for any id. No element in this markup can be unloaded separately, so
                // every call counts as an invalid argument.
                throw new global::System.ArgumentException("No unloadable elements to disconnect.");
            }
            
            public bool SetDataRoot(object newDataRoot)
            {
                // Listeners are released before the null check. A null newDataRoot still detaches
                // everything watched on the old root, even though the root itself is not replaced.
                this.bindingsTracking.ReleaseAllListeners();
                // A null root returns false and leaves the previous dataRoot stored. A non-null
                // root is converted to BcsRibbon, stored and reported with true.
                if (newDataRoot != null)
                {
                    // Storing the root does not refresh any binding. The caller must still call
                    // Update or Initialize for the new root's values to reach the elements.
                    this.dataRoot = global::WinRT.CastExtensions.As<global::BellaLin.BCS.UI.Controls.BcsRibbon>(newDataRoot);
                    return true;
                }
                return false;
            }
            
            /// <summary>
            /// Event handler that is invoked when the root FrameworkElement is Activated,
            /// by default this will call Initialize() function.
            /// </summary>
            public void Activated(object obj, global::Microsoft.UI.Xaml.WindowActivatedEventArgs data)
            {
                // The window activation arguments are ignored. Activation only triggers
                // Initialize, which does nothing once initialized is true.
                this.Initialize();
            }

            /// <summary>
            /// Event handler that is invoked when the root FrameworkElement is loaded,
            /// by default this will call Initialize() function.
            /// </summary>
            public void Loading(global::Microsoft.UI.Xaml.FrameworkElement src, object data)
            {
                // Works like Activated: the source element and data are ignored, and the first
                // Loading call performs the full Update through Initialize.
                this.Initialize();
            }

            /// <summary>
            /// Set root of the visual tree for converter lookups.
            /// </summary>
            /// <param name="rootElement">the root for the lookup operation</param>
            public void SetConverterLookupRoot(global::Microsoft.UI.Xaml.FrameworkElement rootElement)
            {
                // Only a weak reference to the root element is kept, so this bindings object does
                // not keep that element alive. The root must still exist when the first converter
                // lookup runs.
                this.converterLookupRoot = new global::System.WeakReference<global::Microsoft.UI.Xaml.FrameworkElement>(rootElement);
            }
            
            /// <summary>
            /// Convenience method for lookup of converters.
            /// </summary>
            /// <param name="key">the key string to lookup</param>
            /// <returns>the object with the given key</returns>
            public global::Microsoft.UI.Xaml.Data.IValueConverter LookupConverter(string key)
            {
                // The first lookup resolves the weak reference and caches the root element's
                // Resources in localResources. Every later lookup uses that cache, so
                // SetConverterLookupRoot must have been called, with the root still alive, before
                // the first LookupConverter call.
                if (this.localResources == null)
                {
                    global::Microsoft.UI.Xaml.FrameworkElement thisElement;
                    converterLookupRoot.TryGetTarget(out thisElement);
                    // Only the root's own Resources dictionary is cached. Resources of other
                    // elements in the tree are not searched by this method.
                    this.localResources = thisElement.Resources;
                    // The weak reference is dropped after caching. Calling SetConverterLookupRoot
                    // again after the first lookup has no effect, because localResources is no
                    // longer null and this branch is skipped.
                    converterLookupRoot = null;
                }
                // The root's resources are checked first, and a key found there wins. Otherwise
                // the key is read from Application.Current.Resources. For example, a key defined
                // both in the control and in the application resolves to the control's entry. The
                // result is cast explicitly to IValueConverter, so a resource of another type
                // fails that cast.
                return (localResources.ContainsKey(key)) ? (global::Microsoft.UI.Xaml.Data.IValueConverter)(this.localResources[key]) : (global::Microsoft.UI.Xaml.Data.IValueConverter)(global::Microsoft.UI.Xaml.Application.Current.Resources[key]);
            }
            
            // Update all of the view bindings.
            /// <summary>
            /// Update_
            /// </summary>
            private void Update_(global::BellaLin.BCS.UI.Controls.BcsRibbon obj, int phase)
            {
                // Child listeners are refreshed before the null check, so this call runs even when
                // obj is null. Listener state is adjusted for the new root before any value is
                // pushed.
                this.bindingsTracking.UpdateChildListeners_(obj);
                // The condition passes when phase has bit 0 (1 << 0), NOT_PHASED or DATA_CHANGED
                // set. For example, phase = 1 passes through bit 0, and the NOT_PHASED value that
                // Update passes also passes. A null obj skips every path update.
                if (obj != null && (phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    // The three root paths are refreshed in a fixed order (Viewmodel, then
                    // RibbonRoot, then ShowLegacyRibbon), each with the same phase, so each helper
                    // applies its own phase filter.
                    this.Update_Viewmodel(obj.Viewmodel, phase);
                    this.Update_RibbonRoot(obj.RibbonRoot, phase);
                    this.Update_ShowLegacyRibbon(obj.ShowLegacyRibbon, phase);
                }
            }
            
        }
    }
}

#pragma warning restore 1591
